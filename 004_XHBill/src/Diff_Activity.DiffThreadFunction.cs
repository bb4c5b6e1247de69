/*
 * Runs a version-difference job in three phases over the bills in DiffDataList. Phase 1 runs each
 * bill's server queries and keeps the resulting column layouts in one DataSet, which a local
 * dictionary indexes by table name. Phase 2 writes the new query texts into the local SQLite
 * settings, passes each layout to UpdateTableStructure for the bill's tables, and reconciles the
 * field definitions in Txs_Bill_D_Normal and Txs_Bill_SN_Normal. Phase 3 runs only when no bill
 * failed; it records the run on SQL Server and adds columns there. Threadflag, DiffState and
 * DataRead are class state that this method reads and writes, and every UI step goes through
 * RunOnUiThread.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using FentaRix;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Android.Graphics;
using Mono.Data.Sqlite;
using Android.Content;

namespace XH_Bill
{
    public partial class Diff_Activity : Activity
    {
        /// <summary>
        /// Worker body for the version-difference run. It loads each bill's server layouts, then
        /// rewrites the local bill settings and table structures, and finally records the run on
        /// the server. Every UI update is marshalled through RunOnUiThread because this runs off
        /// the UI thread.
        /// </summary>
        private void DiffThreadFunction()
        {
            // Three things end in the catch at the bottom: a phase 1 failure, the empty-data check
            // and the failed-run exception. Each of them finishes with Diff_ThreadStop and then
            // Diff_Cancel or Diff_Fail. The plain returns taken when Threadflag is cleared bypass
            // that catch, so they post neither of those callbacks.
            try
            {
                // RunOnUiThread, called from a worker thread, posts the action to the UI queue and
                // returns at once. This callback and every later one may therefore run after the
                // worker has moved on. They still run in the order they were posted.
                RunOnUiThread(() => { Diff_ThreadStart(); });
                // DiffState starts at None. Any per-bill failure sets it to Error, and only a run
                // without errors is promoted to Success after the loop.
                DiffState = DiffStat.None;

                // D maps a table name to its index in the DataSet that is built below. The tables
                // are added in the same order as Index increments, so D[name] is always a valid
                // position in DS.Tables and later in DataRead.Tables.
                System.Collections.Generic.Dictionary<string, int> D = new System.Collections.Generic.Dictionary<string,int>();
                // Index is the next free position in DS.Tables. For example, bill 1 brings new
                // names A for M and B for D, which get 0 and 1. Bill 2 reuses A for M and B for D
                // and brings C for SN, so only C is added, at 2. Phase 2 then reads A from
                // position 0 for both bills.
                int Index = 0;
                // Phase 1 loads the server layouts. Any exception here escapes to the outer catch
                // and ends the whole run; a failure does not stay with one bill.
                try
                {
                    // This is posted once, before the loop. Its matching end callback,
                    // Diff_BillDataEnd, is reached only when every fetch succeeded and no cancel
                    // occurred.
                    RunOnUiThread(() => { Diff_BillDataLoadStart(); });
                    // The tables are added to DS without a name, so nothing looks them up by name.
                    // The positions stored in D are the only link between a table name and its
                    // layout.
                    DataSet DS = new DataSet();
                    // Every bill is fetched here, including BARCODE, GOODS and STOCK. Their M_SQL
                    // layouts are fetched even though phase 2 stores only their query text and
                    // never reads those tables.
                    for (int k = 0; k < DiffDataList.Count; k++)
                    {
                        // Threadflag is the cancel signal. Returning here leaves DiffState and the
                        // UI as they are, with no end or cancel callback.
                        if (!Threadflag) { return; }
                        FentaRix.DiffData diffData = DiffDataList[k];

                        // PBar is copied before the lambda below, so the UI callback gets this
                        // bill's value and not a later one.
                        ProgressBar PBar = diffData.ProgressBar;
                        // IsLoad marks bills already loaded, so a rerun over the same list does
                        // not fetch them again.
                        if (!diffData.IsLoad)
                        {
                            // A table shared by several bills is fetched only once. The
                            // ContainsKey check keeps D.Add from throwing on a duplicate name, and
                            // it keeps D's indexes aligned with DS.Tables.
                            if (!string.IsNullOrWhiteSpace(diffData.M_SQL) && D.ContainsKey(diffData.M_TableName) == false)
                            {
                                // Strerr collects every query text tried, so a failure report can
                                // show them.
                                Strerr = Strerr + "   SQL：" + diffData.M_SQL + "    TableName：" + diffData.M_TableName + "\r\n";
                                // The name is recorded before Fill runs. If Fill throws, the whole
                                // phase aborts anyway, so a key can never point at a missing
                                // table.
                                D.Add(diffData.M_TableName, Index++);
                                // Each fetch builds its own connection from the global connection
                                // string. The shared SqlConn is neither used nor changed by this
                                // phase.
                                SqlConnection SqlConn = new SqlConnection(FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString);
                                // A failed open throws out of phase 1. The whole run then ends
                                // through the outer catch with Diff_Fail, and no later bill is
                                // fetched.
                                SqlConn.Open();
                                // Fill on a connection that is already open leaves it open. That
                                // is why the connection is closed and disposed explicitly once the
                                // adapter block finishes.
                                using (SqlDataAdapter SqlDa = new SqlDataAdapter(diffData.M_SQL, SqlConn))
                                {
                                    DataTable DtTabletemp = new DataTable();
                                    // Fill builds the table's columns from the result schema.
                                    // Phase 2 reads only Columns: their count, their names and
                                    // their data types. So each query supplies a column layout,
                                    // and the fetched rows themselves are never used.
                                    SqlDa.Fill(DtTabletemp);
                                    // The table lands at DS.Tables.Count - 1, which equals the
                                    // index that was just stored in D for this name.
                                    DS.Tables.Add(DtTabletemp);
                                }
                                SqlConn.Close();
                                SqlConn.Dispose();
                            }
                            // Same pattern as the M table for the detail (D) layout. Each block
                            // opens and disposes its own connection.
                            if (!string.IsNullOrWhiteSpace(diffData.D_SQL) && D.ContainsKey(diffData.D_TableName) == false)
                            {
                                // The D, SN and CS blocks repeat the M block with their own query
                                // and table name. The ContainsKey check covers names added by any
                                // earlier part or bill. So if M and D share one table name, only
                                // the M query runs, and both parts later use that one table.
                                Strerr = Strerr + "   SQL：" + diffData.D_SQL + "    TableName：" + diffData.D_TableName + "\r\n";
                                D.Add(diffData.D_TableName, Index++);
                                string SQLD = diffData.D_SQL;
                                SqlConnection SqlConn = new SqlConnection(FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString);
                                SqlConn.Open();
                                using (SqlDataAdapter SqlDa = new SqlDataAdapter(SQLD, SqlConn))
                                {
                                    DataTable DtTabletemp = new DataTable();
                                    SqlDa.Fill(DtTabletemp);
                                    DS.Tables.Add(DtTabletemp);
                                }
                                SqlConn.Close();
                                SqlConn.Dispose();

                            }
                            // Same pattern for the SN layout. The SN block runs before CS, so the
                            // index order in D is M, D, SN, CS for each new name.
                            if (!string.IsNullOrWhiteSpace(diffData.SN_SQL) && D.ContainsKey(diffData.SN_TableName) == false)
                            {
                                Strerr = Strerr + "   SQL：" + diffData.SN_SQL + "    TableName：" + diffData.SN_TableName + "\r\n";
                                D.Add(diffData.SN_TableName, Index++);
                                string SQLSN = diffData.SN_SQL;
                                SqlConnection SqlConn = new SqlConnection(FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString);
                                SqlConn.Open();
                                using (SqlDataAdapter SqlDa = new SqlDataAdapter(SQLSN, SqlConn))
                                {
                                    DataTable DtTabletemp = new DataTable();
                                    SqlDa.Fill(DtTabletemp);
                                    DS.Tables.Add(DtTabletemp);
                                }
                                SqlConn.Close();
                                SqlConn.Dispose();
                            }
                            // Same pattern for the CS layout.
                            if (!string.IsNullOrWhiteSpace(diffData.CS_SQL) && D.ContainsKey(diffData.CS_TableName) == false)
                            {
                                Strerr = Strerr + "   SQL：" + diffData.CS_SQL + "    TableName：" + diffData.CS_TableName + "\r\n";
                                D.Add(diffData.CS_TableName, Index++);
                                SqlConnection SqlConn = new SqlConnection(FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString);
                                SqlConn.Open();
                                using (SqlDataAdapter SqlDa = new SqlDataAdapter(diffData.CS_SQL, SqlConn))
                                {
                                    DataTable DtTabletemp = new DataTable();
                                    SqlDa.Fill(DtTabletemp);
                                    DS.Tables.Add(DtTabletemp);
                                }
                                SqlConn.Close();
                                SqlConn.Dispose();
                            }
                            // This is set only after every fill for this bill has succeeded. A
                            // throw leaves IsLoad false.
                            diffData.IsLoad = true;
                        }
                        // This is posted for every bill on each pass, including bills skipped
                        // because IsLoad was already true. Each bill's bar is therefore updated
                        // once per run of this loop.
                        RunOnUiThread(() => { ProgressBar(PBar); });
                    }
                    // An existing DataRead is kept. If it was set earlier, the tables just filled
                    // into DS are not used. This matters because the indexes in D refer to DS's
                    // order.
                    if (DataRead == null)
                    {
                        DataRead = DS;
                    }
                    // This is reached only after the loop completes. A cancel or a fetch error
                    // leaves the callback unposted.
                    RunOnUiThread(() => { Diff_BillDataEnd(); });
                }
                catch (SqlException E) {
                    // Both catches rethrow with the same message and keep the original as
                    // InnerException. The outer catch reads only Message, so a fetch error is
                    // reported as Diff_Fail unless its text happens to contain "qx".
                    throw new Exception(E.Message, E);
                }
                catch (Exception E) {
                    throw new Exception(E.Message, E);
                }

                // An empty result is treated as fatal. The message goes to the outer catch and is
                // reported through Diff_Fail.
                if (DataRead == null)
                {
                    throw new Exception("后台单据读取为空！");
                }

                // Phase 2 applies the layouts locally.
                RunOnUiThread(() => { Diff_DataOptimizeStart(); });
                try
                {
                    // The settings connection is closed before the file copy, so the .db file is
                    // not held open while it is copied. Errors are ignored because the connection
                    // may already be closed.
                    FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML.Close();
                    FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML.Dispose();
                }
                catch { }
                try
                {
                    // If BillSet.db exists it is copied to BillSet.bak. If it is missing, the
                    // backup is restored instead. File.Copy without overwrite throws when the
                    // target exists, and the empty catch swallows that, so an existing .bak is
                    // left unchanged.
                    if (File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "BillSet.db"))
                    {
                        // The paths are joined by plain concatenation. CE_FileAddress_Path must
                        // already end with a directory separator, or the file names will not land
                        // inside that folder.
                        File.Copy(Global_Variables.CommonVariable.CE_FileAddress_Path + "BillSet.db", Global_Variables.CommonVariable.CE_FileAddress_Path + "BillSet.bak");
                    }
                    else
                    {
                        // If neither file exists, this copy throws FileNotFoundException. The
                        // empty catch swallows it, and the run goes on to the reopen below.
                        File.Copy(Global_Variables.CommonVariable.CE_FileAddress_Path + "BillSet.bak", Global_Variables.CommonVariable.CE_FileAddress_Path + "BillSet.db");
                    }
                }
                catch (Exception) { }
                try
                {
                    // The settings connection is reopened for the per-bill transactions below. A
                    // failure here is swallowed, and BeginTransaction will then throw inside each
                    // bill.
                    FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML.Open();
                }
                catch { }

                // Phase 2 walks DiffDataList again in the same order. Tables are attached through
                // D from phase 1, so a bill whose table names were never fetched finds no key and
                // its layout tables stay unset.
                for (int i = 0; i < DiffDataList.Count; i++)
                {
                    // A cancel between bills returns without any end callback. Bills already
                    // committed keep their local changes, and the remaining bills are left
                    // untouched.
                    if (!Threadflag) { return; }
                    FentaRix.DiffData diffData = DiffDataList[i];
                    // PBar belongs to this iteration, so each callback posted for this bill
                    // captures this bill's own bar. PBar is also passed by ref to
                    // UpdateTableStructure, which may therefore reassign it.
                    ProgressBar PBar = diffData.ProgressBar;
                    // Errors are caught per bill: the bill is marked Error and the loop goes on to
                    // the next bill. A "qx" cancel instead returns out of the whole method.
                    try
                    {
                        // SameSelectStr stays false for every bill that is not BARCODE or GOODS.
                        // STOCK and normal bills therefore never take the merged path.
                        bool SameSelectStr = false;
                        // When the barcode and goods query strings match (trimmed,
                        // case-insensitive), both bills are treated as one. SameSelectStr then
                        // sends a GOODS bill down the BARCODE branch.
                        if (diffData.BillName.ToUpper() == "BARCODE" || diffData.BillName.ToUpper() == "GOODS")
                        {
                            // For example, " SELECT A FROM T" and "select a from t " both reduce
                            // to "select a from t" and match. Any difference inside the text, such
                            // as an extra space between words, keeps the two bills apart.
                            if (Global_Variables.CommonVariable.Select_BarCodeStr_CE.Trim().ToLower() == Global_Variables.CommonVariable.Select_GoodsStr_CE.Trim().ToLower())
                            {
                                SameSelectStr = true;
                            }
                        }
                        // These arrays are filled only on the normal-bill path. Each of the three
                        // special branches below ends with continue before reaching that code.
                        DataRow[] DR_M, DR_D, DR_CS, DR_SN, D_Normal, SN_Normal;
                        // BARCODE keeps only its query text in Txs_Bill.JS_SQL. It has no
                        // table-structure step, and the branch ends with continue.
                        if (diffData.BillName.ToUpper() == "BARCODE" || SameSelectStr)
                        {
                            // The DataTable filter is built by concatenating BillID. A quote in
                            // BillID would break the filter expression.
                            DataRow[] DR = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill"].Select("UniId='" + diffData.BillID + "'");
                            // The global is assigned before the transaction opens. A rollback or a
                            // cancel below therefore leaves it holding the new text.
                            FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr = diffData.M_SQL;
                            // The using blocks dispose the transaction and the command in every
                            // case. The catches roll back explicitly first, so nothing is left
                            // pending when the using ends.
                            using (SqliteTransaction tran = FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML.BeginTransaction())
                            {
                                using (SqliteCommand cm = new SqliteCommand("", FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML))
                                {
                                    // Assigning the transaction ties every statement run through
                                    // cm to it. The Commit or Rollback below therefore covers the
                                    // UPDATE.
                                    cm.Transaction = tran;
                                    try
                                    {
                                        // Throwing "qx" inside the try routes cancellation through
                                        // the rollback. The catch then returns instead of
                                        // rethrowing.
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        // If this bill has no settings row, nothing is written to
                                        // SQLite and the in-memory DataSet is left as it was.
                                        if (DR.Length != 0)
                                        {
                                            // The in-memory row keeps the plain text. Only a
                                            // cloned copy is encrypted and written, so
                                            // DataSet_XML_Message stays readable.
                                            DR[0]["JS_SQL"] = diffData.M_SQL;
                                            // Clone copies only the schema, so DT starts empty.
                                            // The row added next is a separate copy, and changing
                                            // it leaves DR[0] as it is.
                                            DataTable DT = DR[0].Table.Clone();
                                            DT.Rows.Add(DR[0].ItemArray);
                                            FDataEncrypt.Encrypt(DT.Rows[0], FDataEncrypt.IsNewSqlite_PWType, "");
                                            cm.Parameters.Clear();
                                            // The statement is parameterized, so the query text
                                            // and BillID reach SQLite as values, whatever
                                            // characters they contain.
                                            cm.CommandText = @"UPDATE Txs_Bill SET JS_SQL=@JS_SQL where UniId=@UniId";
                                            cm.Parameters.Add("@JS_SQL", System.Data.DbType.String).Value = DT.Rows[0]["JS_SQL"].ToString();
                                            cm.Parameters.Add("@UniId", System.Data.DbType.String).Value = diffData.BillID;
                                            cm.ExecuteNonQuery();
                                        }
                                        // Commit runs even when no row matched. Then the
                                        // transaction is empty and only the global query string
                                        // has changed.
                                        tran.Commit();
                                    }
                                    catch (SqliteException E)
                                    {
                                        tran.Rollback();
                                        // Cancellation is detected by the text "qx" in the
                                        // message. Any other error message containing "qx" is also
                                        // treated as a cancel.
                                        if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                    }
                                    catch (Exception E)
                                    {
                                        tran.Rollback();
                                        // Both catches rethrow as a plain Exception, keeping the
                                        // message. The per-bill handler at the end of the loop
                                        // therefore reports these errors through OtherError rather
                                        // than SqliteError.
                                        if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                    }
                                }
                            }
                            // Special bills post Diff_DataOptimizeBill with their bar, and normal
                            // bills end with Diff_DataOptimizeEnd instead. Neither path posts the
                            // other's callback.
                            RunOnUiThread(() => { Diff_DataOptimizeBill(PBar); });
                            // continue skips the progress maximum, the structure transaction and
                            // the field-definition transaction. None of these apply to a bill that
                            // only stores query text.
                            continue;
                        }
                        // The GOODS branch mirrors BARCODE but writes JP_SQL. If the strings
                        // match, this branch is never reached for GOODS, because the BARCODE
                        // branch catches it first and continues.
                        if (diffData.BillName.ToUpper() == "GOODS" || SameSelectStr)
                        {
                            FentaRix.Global_Variables.CommonVariable.Select_GoodsStr = diffData.M_SQL;
                            // Here the row is selected after the global is set, the reverse of the
                            // BARCODE branch. Both steps happen before the transaction, so the
                            // order has no effect on what is written.
                            DataRow[] DR = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill"].Select("UniId='" + diffData.BillID + "'");
                            using (SqliteTransaction tran = FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML.BeginTransaction())
                            {
                                using (SqliteCommand cm = new SqliteCommand("", FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML))
                                {
                                    cm.Transaction = tran;
                                    // This transaction mirrors the BARCODE one line for line. Only
                                    // the target column JP_SQL and the assigned global differ, so
                                    // the three special branches must be kept in step whenever the
                                    // pattern changes.
                                    try
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        if (DR.Length != 0)
                                        {
                                            DR[0]["JP_SQL"] = diffData.M_SQL;
                                            DataTable DT = DR[0].Table.Clone();
                                            DT.Rows.Add(DR[0].ItemArray);
                                            FDataEncrypt.Encrypt(DT.Rows[0], FDataEncrypt.IsNewSqlite_PWType, "");
                                            cm.Parameters.Clear();
                                            cm.CommandText = @"UPDATE Txs_Bill SET JP_SQL=@JP_SQL where UniId=@UniId";
                                            cm.Parameters.Add("@JP_SQL", System.Data.DbType.String).Value = DT.Rows[0]["JP_SQL"].ToString();
                                            cm.Parameters.Add("@UniId", System.Data.DbType.String).Value = diffData.BillID;
                                            cm.ExecuteNonQuery();
                                        }
                                        tran.Commit();
                                    }
                                    catch (SqliteException E)
                                    {
                                        tran.Rollback();
                                        if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                    }
                                    catch (Exception E)
                                    {
                                        tran.Rollback();
                                        if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                    }
                                }
                            }
                            RunOnUiThread(() => { Diff_DataOptimizeBill(PBar); });
                            continue;
                        }
                        // STOCK keeps its query in Txs_Stock.ST_SQL. Like the two branches above,
                        // it updates only the settings and continues.
                        if (diffData.BillName.ToUpper() == "STOCK")
                        {
                            // Unlike BARCODE and GOODS, STOCK assigns no global query string, and
                            // its row comes from Txs_Stock instead of Txs_Bill.
                            DataRow[] DR = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Stock"].Select("UniId='" + diffData.BillID + "'");
                            using (SqliteTransaction tran = FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML.BeginTransaction())
                            {
                                using (SqliteCommand cm = new SqliteCommand("", FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML))
                                {
                                    cm.Transaction = tran;
                                    try
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        if (DR.Length != 0)
                                        {
                                            // The same pattern applies as in the other branches:
                                            // plain text in memory and an encrypted clone in
                                            // SQLite, here on the ST_SQL column.
                                            DR[0]["ST_SQL"] = diffData.M_SQL;
                                            DataTable DT = DR[0].Table.Clone();
                                            DT.Rows.Add(DR[0].ItemArray);
                                            FDataEncrypt.Encrypt(DT.Rows[0], FDataEncrypt.IsNewSqlite_PWType, "");
                                            cm.Parameters.Clear();
                                            cm.CommandText = @"UPDATE Txs_Stock SET ST_SQL=@ST_SQL where UniId=@UniId";
                                            cm.Parameters.Add("@ST_SQL", System.Data.DbType.String).Value = DT.Rows[0]["ST_SQL"].ToString();
                                            cm.Parameters.Add("@UniId", System.Data.DbType.String).Value = diffData.BillID;
                                            cm.ExecuteNonQuery();
                                        }
                                        tran.Commit();
                                    }
                                    catch (SqliteException E)
                                    {
                                        tran.Rollback();
                                        if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                    }
                                    catch (Exception E)
                                    {
                                        tran.Rollback();
                                        if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                    }
                                }
                            }
                            // This is posted only after a commit. The catches either return or
                            // rethrow before reaching it.
                            RunOnUiThread(() => { Diff_DataOptimizeBill(PBar); });
                            continue;
                        }
                        // Normal bills: the setting rows for each part are collected before any
                        // change. D_Normal and SN_Normal are selected again later, after
                        // deletions.
                        DR_M = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_M"].Select("UniId='" + diffData.BillID + "'");
                        DR_D = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_D"].Select("UniId='" + diffData.BillID + "'");
                        DR_CS = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_CS"].Select("UniId='" + diffData.BillID + "'");
                        DR_SN = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_SN"].Select("UniId='" + diffData.BillID + "'");
                        // Select returns a separate array. The deletion loops below can therefore
                        // remove rows from the table while they iterate these arrays.
                        D_Normal = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_D_Normal"].Select("UniId='" + diffData.BillID + "'");
                        SN_Normal = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_SN_Normal"].Select("UniId='" + diffData.BillID + "'");

                        // Count is the total number of columns across the layouts that are
                        // present. For example, M with 10 columns and D with 8 gives 18 for the
                        // progress maximum.
                        int Count = 0;
                        // The layouts are attached from DataRead only if not already set. The
                        // table's position comes from D, filled in phase 1.
                        if (diffData.M_Table == null && D.ContainsKey(diffData.M_TableName))
                        {
                            // For example, with D["T1"] equal to 2, the M layout is the third
                            // table in DataRead. Once attached, the table stays on diffData, so a
                            // later run keeps using it and skips the lookup.
                            diffData.M_Table = DataRead.Tables[D[diffData.M_TableName]];
                        }
                        // A part with a blank query or table name has no key in D. Its table stays
                        // null and adds nothing to Count.
                        if (diffData.M_Table != null)
                        {
                            Count = Count + diffData.M_Table.Columns.Count;
                        }
                        if (diffData.D_Table == null && D.ContainsKey(diffData.D_TableName))
                        {
                            // The D, SN and CS tables are attached exactly like M, each by its own
                            // name in D. Two parts that share a name attach the same DataTable
                            // object.
                            diffData.D_Table = DataRead.Tables[D[diffData.D_TableName]];
                        }
                        if (diffData.D_Table != null)
                        {
                            Count = Count + diffData.D_Table.Columns.Count;
                        }
                        if (diffData.SN_Table == null && D.ContainsKey(diffData.SN_TableName))
                        {
                            diffData.SN_Table = DataRead.Tables[D[diffData.SN_TableName]];
                        }
                        if (diffData.SN_Table != null)
                        {
                            Count = Count + diffData.SN_Table.Columns.Count;
                        }
                        if (diffData.CS_Table == null && D.ContainsKey(diffData.CS_TableName))
                        {
                            diffData.CS_Table = DataRead.Tables[D[diffData.CS_TableName]];
                        }
                        if (diffData.CS_Table != null)
                        {
                            Count = Count + diffData.CS_Table.Columns.Count;
                        }
                        RunOnUiThread(() => { Diff_ProgressMax(Count); });
                        // A cancel here returns before either transaction begins, so nothing has
                        // been written for this bill yet.
                        if (!Threadflag) { return; }

                        // The data connection is opened on demand. A failed open is ignored and
                        // shows up as an exception from BeginTransaction.
                        if (Global_Variables.DataBaseConnection.SqliteConn.State == ConnectionState.Closed)
                        {
                            try
                            {
                                // Only the Closed state triggers an open. A connection in any
                                // other state is used as it is.
                                Global_Variables.DataBaseConnection.SqliteConn.Open();
                            }
                            catch { }
                        }
                        // All structure changes for one bill share one transaction on the data
                        // connection. A failure rolls back every derived table of that bill
                        // together.
                        using (SqliteTransaction tran = Global_Variables.DataBaseConnection.SqliteConn.BeginTransaction())
                        {
                            using (SqliteCommand cm = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn))
                            {
                                cm.Transaction = tran;
                                try
                                {
                                    // Up to 36 UpdateTableStructure calls run per bill: 3 for M
                                    // and 11 each for D, SN and CS. All of them go through cm, so
                                    // they share this bill's single transaction on the data
                                    // connection.
                                    if (!string.IsNullOrWhiteSpace(diffData.M_SQL) && !string.IsNullOrWhiteSpace(diffData.M_TableName))
                                    {
                                        // A cancel at this first check still runs the rollback,
                                        // even though nothing has been changed for this bill yet.
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        // The M layout is applied to the base, _Temp and _Del
                                        // tables. The fourth argument differs per table: BillNo,
                                        // none, then DelTime.
                                        UpdateTableStructure(cm, diffData.M_Table, diffData.M_TableName, "BillNo", ref PBar);
                                        // A Threadflag check precedes every call. A cancel between
                                        // tables throws "qx" and rolls back everything done
                                        // through cm for this bill, including the tables already
                                        // altered.
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.M_Table, diffData.M_TableName + "_Temp", "", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.M_Table, diffData.M_TableName + "_Del", "DelTime", ref PBar);
                                    }
                                    if (!string.IsNullOrWhiteSpace(diffData.D_SQL) && !string.IsNullOrWhiteSpace(diffData.D_TableName))
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        // The D layout is applied to the base table and to every
                                        // derived table (_Temp, _Sale, _Buy, _In, _Out, _Check,
                                        // _Move, _Return, _Loss, _Gain). The fourth argument is
                                        // SaleNo for _Sale/_Buy, StoreNo for _In/_Out, and CheckNo
                                        // for the rest.
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName, "", ref PBar);
                                        // For a D table name X, the calls touch X, X_Temp, X_Sale,
                                        // X_Buy, X_In, X_Out, X_Check, X_Move, X_Return, X_Loss
                                        // and X_Gain, in that order.
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Temp", "", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Sale", "SaleNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Buy", "SaleNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_In", "StoreNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Out", "StoreNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Check", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Move", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Return", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Loss", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.D_Table, diffData.D_TableName + "_Gain", "CheckNo", ref PBar);
                                    }
                                    if (!string.IsNullOrWhiteSpace(diffData.SN_SQL) && !string.IsNullOrWhiteSpace(diffData.SN_TableName))
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        // The SN layout goes to the same set of derived tables as
                                        // D, with the same fourth arguments.
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName, "", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Temp", "", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Sale", "SaleNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Buy", "SaleNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_In", "StoreNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Out", "StoreNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Check", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Move", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Return", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Loss", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.SN_Table, diffData.SN_TableName + "_Gain", "CheckNo", ref PBar);
                                    }
                                    if (!string.IsNullOrWhiteSpace(diffData.CS_SQL) && !string.IsNullOrWhiteSpace(diffData.CS_TableName))
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        // The CS layout goes to the same set of derived tables as
                                        // D, with the same fourth arguments.
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName, "", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Temp", "", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Sale", "SaleNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Buy", "SaleNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_In", "StoreNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Out", "StoreNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Check", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Move", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Return", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Loss", "CheckNo", ref PBar);
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        UpdateTableStructure(cm, diffData.CS_Table, diffData.CS_TableName + "_Gain", "CheckNo", ref PBar);
                                    }
                                    // If a part's SQL or table name is blank, that part is
                                    // skipped, and the transaction still commits what was applied.
                                    tran.Commit();
                                }
                                catch (SqliteException E)
                                {
                                    // A rollback here undoes every table of this bill. The
                                    // settings transaction below never starts, so the bill's
                                    // Bill_SQL rows and field definitions stay unchanged.
                                    tran.Rollback();
                                    if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                }
                                catch (Exception E)
                                {
                                    tran.Rollback();
                                    if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                }
                            }
                        }
                        // The settings are updated in a second, separate transaction. If it fails
                        // after the structure transaction above has committed, the table
                        // structures stay changed.
                        using (SqliteTransaction tran = FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML.BeginTransaction())
                        {
                            // This transaction is opened on the settings connection, separate from
                            // the data connection above. The four Bill_SQL updates and both
                            // definition passes commit or roll back together.
                            using (SqliteCommand cm = new SqliteCommand("", FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML))
                            {
                                cm.Transaction = tran;
                                try
                                {
                                    if (!Threadflag) { throw new Exception("qx"); }
                                    DataRow NewDataRow;
                                    string GroupUniId;
                                    int AutoID;
                                    // Md5OBJ carries the text written to DefFuncStr, and Type
                                    // carries the text written to FieldType. The switch sets both
                                    // for every new column before they are used.
                                    string Md5OBJ;
                                    string Type;
                                    //M
                                    if (DR_M.Length != 0)
                                    {
                                        // Each part's Bill_SQL follows the same pattern: the plain
                                        // text goes into the in-memory row, and an encrypted clone
                                        // is written to SQLite.
                                        DR_M[0]["Bill_SQL"] = diffData.M_SQL;
                                        DataTable DT = DR_M[0].Table.Clone();
                                        DT.Rows.Add(DR_M[0].ItemArray);
                                        FDataEncrypt.Encrypt(DT.Rows[0], FDataEncrypt.IsNewSqlite_PWType, "");
                                        // Parameters are cleared before each statement because cm
                                        // is reused for every write in this transaction.
                                        cm.Parameters.Clear();
                                        cm.CommandText = @"UPDATE Txs_Bill_M SET Bill_SQL=@Bill_SQL where UniId=@UniId";
                                        cm.Parameters.Add("@Bill_SQL", System.Data.DbType.String).Value = DT.Rows[0]["Bill_SQL"].ToString();
                                        cm.Parameters.Add("@UniId", System.Data.DbType.String).Value = diffData.BillID;
                                        cm.ExecuteNonQuery();
                                    }
                                    // Threadflag is checked between the Bill_SQL updates. A cancel
                                    // at any of these points rolls back the updates already made
                                    // in this transaction.
                                    if (!Threadflag) { throw new Exception("qx"); }
                                    //D
                                    if (DR_D.Length != 0)
                                    {
                                        DR_D[0]["Bill_SQL"] = diffData.D_SQL;
                                        DataTable DT = DR_D[0].Table.Clone();
                                        DT.Rows.Add(DR_D[0].ItemArray);
                                        FDataEncrypt.Encrypt(DT.Rows[0], FDataEncrypt.IsNewSqlite_PWType, "");
                                        cm.Parameters.Clear();
                                        cm.CommandText = @"UPDATE Txs_Bill_D SET Bill_SQL=@Bill_SQL where UniId=@UniId";
                                        cm.Parameters.Add("@Bill_SQL", System.Data.DbType.String).Value = DT.Rows[0]["Bill_SQL"].ToString();
                                        cm.Parameters.Add("@UniId", System.Data.DbType.String).Value = diffData.BillID;
                                        cm.ExecuteNonQuery();
                                    }
                                    if (!Threadflag) { throw new Exception("qx"); }
                                    //CS
                                    if (DR_CS.Length != 0)
                                    {
                                        // The write order here is M, D, CS, SN. Each UPDATE
                                        // targets its own table, so the order does not change the
                                        // result.
                                        DR_CS[0]["Bill_SQL"] = diffData.CS_SQL;
                                        DataTable DT = DR_CS[0].Table.Clone();
                                        DT.Rows.Add(DR_CS[0].ItemArray);
                                        FDataEncrypt.Encrypt(DT.Rows[0], FDataEncrypt.IsNewSqlite_PWType, "");
                                        cm.Parameters.Clear();
                                        cm.CommandText = @"UPDATE Txs_Bill_CS SET Bill_SQL=@Bill_SQL where UniId=@UniId";
                                        cm.Parameters.Add("@Bill_SQL", System.Data.DbType.String).Value = DT.Rows[0]["Bill_SQL"].ToString();
                                        cm.Parameters.Add("@UniId", System.Data.DbType.String).Value = diffData.BillID;
                                        cm.ExecuteNonQuery();
                                    }
                                    if (!Threadflag) { throw new Exception("qx"); }
                                    //SN
                                    if (DR_SN.Length != 0)
                                    {
                                        DR_SN[0]["Bill_SQL"] = diffData.SN_SQL;
                                        DataTable DT = DR_SN[0].Table.Clone();
                                        DT.Rows.Add(DR_SN[0].ItemArray);
                                        FDataEncrypt.Encrypt(DT.Rows[0], FDataEncrypt.IsNewSqlite_PWType, "");
                                        cm.Parameters.Clear();
                                        cm.CommandText = @"UPDATE Txs_Bill_SN SET Bill_SQL=@Bill_SQL where UniId=@UniId";
                                        cm.Parameters.Add("@Bill_SQL", System.Data.DbType.String).Value = DT.Rows[0]["Bill_SQL"].ToString();
                                        cm.Parameters.Add("@UniId", System.Data.DbType.String).Value = diffData.BillID;
                                        cm.ExecuteNonQuery();
                                    }
                                    //m_Normal
                                    foreach (DataRow item in D_Normal)
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        // r starts true and becomes false when the M layout has a
                                        // column with the definition's name. For example, a
                                        // definition with FieldName "qty" is kept when the layout
                                        // has "QTY", because both sides are lowercased.
                                        bool r = true;
                                        // FieldName is the value compared against the layout. The
                                        // delete below identifies the row by its CodeID instead.
                                        string NameString = item["FieldName"].ToString();
                                        foreach (DataColumn dc in diffData.M_Table.Columns)
                                        {
                                            if (!Threadflag) { throw new Exception("qx"); }
                                            if (dc.ColumnName.ToLower() == NameString.ToLower())
                                            {
                                                r = false;
                                                // break ends the search at the first matching
                                                // column, because one match is enough to keep the
                                                // definition.
                                                break;
                                            }
                                        }
                                        if (r)
                                        {
                                            // The delete matches the Code column against the row's
                                            // CodeID value, trimmed and bound as text. It runs on
                                            // the settings connection inside this transaction.
                                            string CodeID = item["CodeID"].ToString().Trim();
                                            cm.Parameters.Clear();
                                            cm.CommandText = "DELETE from Txs_Bill_D_Normal where Code=@Code";
                                            cm.Parameters.Add("@Code", System.Data.DbType.String).Value = CodeID;
                                            cm.ExecuteNonQuery();
                                            // The in-memory row is removed as well, so the Select
                                            // below sees the current set.
                                            Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_D_Normal"].Rows.Remove(item);
                                        }
                                        // Progress advances once per existing definition, whether
                                        // it was removed or kept.
                                        RunOnUiThread(() => { TableLoading.MainThreadAdd(); });
                                        // Progress advances on the worker once for each original
                                        // definition, whether it was kept or removed, separately
                                        // from the UI counter posted just before.
                                        diffData.Progress++;
                                    }
                                    // D_Normal is selected again after the deletions. Indexing [0]
                                    // throws if none remain, which fails this bill.
                                    D_Normal = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_D_Normal"].Select("UniId='" + diffData.BillID + "'");
                                    // Every new definition added below gets the GroupUniId of this
                                    // first remaining row. All definitions of the bill are
                                    // therefore treated as one group.
                                    GroupUniId = D_Normal[0]["GroupUniId"].ToString();
                                    // The parameters are cleared because cm may still hold the
                                    // @Code parameter from the last delete.
                                    cm.Parameters.Clear();
                                    cm.CommandText = "SELECT  AutoID  from  Txs_Bill_D_Normal where ParentCode=@ParentCode";
                                    // The group id is bound as text, matching the string read from
                                    // the row above.
                                    cm.Parameters.Add("@ParentCode", System.Data.DbType.String).Value = GroupUniId;
                                    // AutoID is taken from the first matching row and incremented
                                    // once per layout column. ExecuteScalar returning null (no
                                    // match) throws here.
                                    AutoID = Convert.ToInt32(cm.ExecuteScalar().ToString());

                                    // Both values are reset once before the loop. The switch
                                    // overwrites them for each new column, so nothing carries over
                                    // from one column to the next.
                                    Md5OBJ = "";
                                    Type = "";
                                    // New definitions are added for the M layout columns that have
                                    // no definition yet. AutoID still advances for columns that
                                    // already have one, so ParentCode follows column position.
                                    foreach (DataColumn dc in diffData.M_Table.Columns)
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        bool r = true;
                                        foreach (DataRow item in D_Normal)
                                        {
                                            // There is no break, so every definition is compared,
                                            // and any single match keeps r false. For example, a
                                            // layout of 20 columns against 30 definitions makes
                                            // 600 comparisons.
                                            if (dc.ColumnName.ToLower() == item["FieldName"].ToString().ToLower())
                                            {
                                                r = false;
                                            }
                                        }
                                        if (r)
                                        {
                                            // The .NET column type picks the default text and
                                            // field type. For example, Int32 gives "0" and
                                            // N(32,0), Decimal gives "0.00" and N(32,0), and
                                            // String or anything unlisted gives "" and C(254,0).
                                            switch (dc.DataType.ToString())
                                            {
                                                // dc.DataType.ToString() yields the full type name,
                                                // such as "System.Int32", which is the form these
                                                // cases match.
                                                case "System.Byte":
                                                case "System.SByte":
                                                case "System.Int16":
                                                case "System.Int32":
                                                case "System.Int64":
                                                    Md5OBJ = "0";
                                                    Type = "N(32,0)";
                                                    break;
                                                case "System.Boolean":
                                                    // Boolean columns get the text "False" as their
                                                    // default and the character type C(254,0), not a
                                                    // numeric type.
                                                    Md5OBJ = "False";
                                                    Type = "C(254,0)";
                                                    break;
                                                case "System.Decimal":
                                                case "System.Single":
                                                case "System.Double":
                                                // UInt32 falls in the fractional group with "0.00".
                                                // UInt16 and UInt64 have no case, so they fall to
                                                // default and get "" and C(254,0).
                                                case "System.UInt32":
                                                    Md5OBJ = "0.00";
                                                    Type = "N(32,0)";
                                                    break;
                                                case "System.DateTime":
                                                    // DateTime leaves both values empty, so the
                                                    // definition is written with an empty FieldType and
                                                    // an empty DefFuncStr.
                                                    Md5OBJ = "";
                                                    Type = "";
                                                    break;
                                                case "System.String":
                                                default:
                                                    Md5OBJ = "";
                                                    Type = "C(254,0)";
                                                    break;
                                            }
                                            // NewRow returns a detached row with the table's
                                            // columns and default values. Any column not assigned
                                            // below keeps its default.
                                            NewDataRow = null;
                                            NewDataRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_D_Normal"].NewRow();
                                            // Every new definition is written with Code 0. CodeID,
                                            // which the deletes above use, is not assigned here.
                                            NewDataRow["Code"] = 0;
                                            NewDataRow["GroupUniId"] = GroupUniId;
                                            // FieldNameUnicode and FieldName both take the layout
                                            // column's name, so a new definition matches its
                                            // column exactly, including letter case.
                                            NewDataRow["FieldNameUnicode"] = dc.ColumnName;
                                            NewDataRow["FieldName"] = dc.ColumnName;
                                            NewDataRow["ParentCode"] = AutoID;
                                            // All flag fields of a new definition start at 0. All
                                            // text fields other than DefFuncStr and FieldType
                                            // start empty.
                                            NewDataRow["AllowNull"] = 0;
                                            NewDataRow["EditCanNull"] = 0;
                                            // IsGroupSave and AllowEdit are set only on the
                                            // in-memory copy, because the INSERT below has no
                                            // column for them.
                                            NewDataRow["IsGroupSave"] = 0;
                                            NewDataRow["AllowEdit"] = 0;
                                            NewDataRow["DefValue"] = "";
                                            // DefValue stays empty, and the type-dependent default
                                            // text goes into DefFuncStr instead.
                                            NewDataRow["DefFuncStr"] = Md5OBJ;
                                            NewDataRow["FieldType"] = Type;
                                            NewDataRow["DefAddFirst"] = "";
                                            NewDataRow["DefAddEnd"] = "";
                                            NewDataRow["CaptionStr"] = "";
                                            NewDataRow["CaptionStrLian"] = "";
                                            NewDataRow["CaptionStrJian"] = "";
                                            NewDataRow["CaptionStrFan"] = "";
                                            NewDataRow["ItemsStr"] = "";
                                            NewDataRow["SaveMustSelect"] = "";
                                            NewDataRow["DataPrecision"] = "";
                                            NewDataRow["RelatedFoxproTable"] = "";
                                            NewDataRow["RelatedKey"] = "";
                                            NewDataRow["RelatedField"] = "";
                                            NewDataRow["RelatedResultFirst"] = "";
                                            NewDataRow["RelatedResultEnd"] = "";
                                            NewDataRow["DefType"] = 0;
                                            NewDataRow["RelatedStopOrReturn"] = "";
                                            NewDataRow["IsUnique"] = 0;
                                            NewDataRow["ReadWriteSplit"] = 0;
                                            NewDataRow["TypeChangeType"] = 0;
                                            NewDataRow["RelatedQueryResult"] = "";
                                            NewDataRow["FormatStr"] = "";
                                            NewDataRow["InputMask"] = "";
                                            NewDataRow["MinValue"] = "";
                                            NewDataRow["MaxValue"] = "";
                                            NewDataRow["IsMd5FieldValue"] = 0;
                                            NewDataRow["RelatedWhere"] = "";
                                            NewDataRow["IsNoCheck"] = 0;
                                            NewDataRow["IsRelated"] = 0;
                                            NewDataRow["IsHide"] = 0;
                                            NewDataRow["Remark"] = "";
                                            // The plain values are added to the in-memory table
                                            // through ItemArray. The row itself is then encrypted
                                            // and used for the insert, so the memory copy stays
                                            // unencrypted.
                                            Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_D_Normal"].Rows.Add(NewDataRow.ItemArray);
                                            FDataEncrypt.Encrypt(NewDataRow, FDataEncrypt.IsNewSqlite_PWType, "");
                                            cm.Parameters.Clear();
                                            // The INSERT column list differs from the fields set
                                            // above. AllowBrowse and AllowPrint are read from the
                                            // new row's defaults.
                                            cm.CommandText = @"INSERT INTO Txs_Bill_D_Normal (Code,GroupUniId,FieldNameUnicode,FieldName,ParentCode,AllowNull,EditCanNull,AllowBrowse,AllowPrint,DefValue,DefFuncStr,FieldType,DefAddFirst,DefAddEnd,CaptionStr,CaptionStrLian,CaptionStrJian,CaptionStrFan,ItemsStr,SaveMustSelect,DataPrecision,RelatedFoxproTable,RelatedKey,RelatedField,RelatedResultFirst,RelatedResultEnd,DefType,RelatedStopOrReturn,IsUnique,ReadWriteSplit,TypeChangeType,RelatedQueryResult,FormatStr,InputMask,MinValue,MaxValue,IsMd5FieldValue,RelatedWhere,IsNoCheck,IsRelated,IsHide,Remark)" + System.Environment.NewLine;
                                            cm.CommandText = cm.CommandText + @"values" + System.Environment.NewLine;
                                            cm.CommandText = cm.CommandText + @"(@Code,@GroupUniId,@FieldNameUnicode,@FieldName,@ParentCode,@AllowNull,@EditCanNull,@AllowBrowse,@AllowPrint,@DefValue,@DefFuncStr,@FieldType,@DefAddFirst,@DefAddEnd,@CaptionStr,@CaptionStrLian,@CaptionStrJian,@CaptionStrFan,@ItemsStr,@SaveMustSelect,@DataPrecision,@RelatedFoxproTable,@RelatedKey,@RelatedField,@RelatedResultFirst,@RelatedResultEnd,@DefType,@RelatedStopOrReturn,@IsUnique,@ReadWriteSplit,@TypeChangeType,@RelatedQueryResult,@FormatStr,@InputMask,@MinValue,@MaxValue,@IsMd5FieldValue,@RelatedWhere,@IsNoCheck,@IsRelated,@IsHide,@Remark)" + System.Environment.NewLine;
                                            cm.Parameters.Add("@Code", System.Data.DbType.Int32).Value = NewDataRow["Code"];
                                            cm.Parameters.Add("@GroupUniId", System.Data.DbType.Int32).Value = NewDataRow["GroupUniId"];
                                            cm.Parameters.Add("@FieldNameUnicode", System.Data.DbType.String).Value = NewDataRow["FieldNameUnicode"];
                                            cm.Parameters.Add("@FieldName", System.Data.DbType.String).Value = NewDataRow["FieldName"];
                                            cm.Parameters.Add("@ParentCode", System.Data.DbType.Int32).Value = NewDataRow["ParentCode"];
                                            cm.Parameters.Add("@AllowNull", System.Data.DbType.Int32).Value = NewDataRow["AllowNull"];
                                            cm.Parameters.Add("@EditCanNull", System.Data.DbType.Int32).Value = NewDataRow["EditCanNull"];
                                            cm.Parameters.Add("@AllowBrowse", System.Data.DbType.Int32).Value = NewDataRow["AllowBrowse"];
                                            cm.Parameters.Add("@AllowPrint", System.Data.DbType.Int32).Value = NewDataRow["AllowPrint"];
                                            cm.Parameters.Add("@DefValue", System.Data.DbType.String).Value = NewDataRow["DefValue"];
                                            cm.Parameters.Add("@DefFuncStr", System.Data.DbType.String).Value = NewDataRow["DefFuncStr"];
                                            cm.Parameters.Add("@FieldType", System.Data.DbType.String).Value = NewDataRow["FieldType"];
                                            cm.Parameters.Add("@DefAddFirst", System.Data.DbType.String).Value = NewDataRow["DefAddFirst"];
                                            cm.Parameters.Add("@DefAddEnd", System.Data.DbType.String).Value = NewDataRow["DefAddEnd"];
                                            cm.Parameters.Add("@CaptionStr", System.Data.DbType.String).Value = NewDataRow["CaptionStr"];
                                            cm.Parameters.Add("@CaptionStrLian", System.Data.DbType.String).Value = NewDataRow["CaptionStrLian"];
                                            cm.Parameters.Add("@CaptionStrJian", System.Data.DbType.String).Value = NewDataRow["CaptionStrJian"];
                                            cm.Parameters.Add("@CaptionStrFan", System.Data.DbType.String).Value = NewDataRow["CaptionStrFan"];
                                            cm.Parameters.Add("@ItemsStr", System.Data.DbType.String).Value = NewDataRow["ItemsStr"];
                                            cm.Parameters.Add("@SaveMustSelect", System.Data.DbType.String).Value = NewDataRow["SaveMustSelect"];
                                            cm.Parameters.Add("@DataPrecision", System.Data.DbType.String).Value = NewDataRow["DataPrecision"];
                                            cm.Parameters.Add("@RelatedFoxproTable", System.Data.DbType.String).Value = NewDataRow["RelatedFoxproTable"];
                                            cm.Parameters.Add("@RelatedKey", System.Data.DbType.String).Value = NewDataRow["RelatedKey"];
                                            cm.Parameters.Add("@RelatedField", System.Data.DbType.String).Value = NewDataRow["RelatedField"];
                                            cm.Parameters.Add("@RelatedResultFirst", System.Data.DbType.String).Value = NewDataRow["RelatedResultFirst"];
                                            cm.Parameters.Add("@RelatedResultEnd", System.Data.DbType.String).Value = NewDataRow["RelatedResultEnd"];
                                            cm.Parameters.Add("@DefType", System.Data.DbType.Int32).Value = NewDataRow["DefType"];
                                            cm.Parameters.Add("@RelatedStopOrReturn", System.Data.DbType.String).Value = NewDataRow["RelatedStopOrReturn"];
                                            cm.Parameters.Add("@IsUnique", System.Data.DbType.Int32).Value = NewDataRow["IsUnique"];
                                            cm.Parameters.Add("@ReadWriteSplit", System.Data.DbType.Int32).Value = NewDataRow["ReadWriteSplit"];
                                            cm.Parameters.Add("@TypeChangeType", System.Data.DbType.Int32).Value = NewDataRow["TypeChangeType"];
                                            cm.Parameters.Add("@RelatedQueryResult", System.Data.DbType.String).Value = NewDataRow["RelatedQueryResult"];
                                            cm.Parameters.Add("@FormatStr", System.Data.DbType.String).Value = NewDataRow["FormatStr"];
                                            cm.Parameters.Add("@InputMask", System.Data.DbType.String).Value = NewDataRow["InputMask"];
                                            cm.Parameters.Add("@MinValue", System.Data.DbType.String).Value = NewDataRow["MinValue"];
                                            cm.Parameters.Add("@MaxValue", System.Data.DbType.String).Value = NewDataRow["MaxValue"];
                                            cm.Parameters.Add("@IsMd5FieldValue", System.Data.DbType.Int32).Value = NewDataRow["IsMd5FieldValue"];
                                            cm.Parameters.Add("@RelatedWhere", System.Data.DbType.String).Value = NewDataRow["RelatedWhere"];
                                            cm.Parameters.Add("@IsNoCheck", System.Data.DbType.Int32).Value = NewDataRow["IsNoCheck"];
                                            cm.Parameters.Add("@IsRelated", System.Data.DbType.Int32).Value = NewDataRow["IsRelated"];
                                            cm.Parameters.Add("@IsHide", System.Data.DbType.Int32).Value = NewDataRow["IsHide"];
                                            cm.Parameters.Add("@Remark", System.Data.DbType.String).Value = NewDataRow["Remark"];
                                            // The insert runs inside the settings transaction, so
                                            // a failure later in this bill undoes it together with
                                            // the deletes and the Bill_SQL updates.
                                            cm.ExecuteNonQuery();
                                            cm.Parameters.Clear();
                                        }
                                        // For example, AutoID starts at 40 and the layout has
                                        // columns A, B and C, with a definition already present
                                        // for B. A gets ParentCode 40, B is skipped, C gets 42,
                                        // and AutoID ends at 43.
                                        AutoID++;
                                    }

                                    // Same cleanup for SN definitions, checked against the D
                                    // layout's columns. D_Table is dereferenced without a null
                                    // check.
                                    foreach (DataRow item in SN_Normal)
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        bool r = true;
                                        string NameString = item["FieldName"].ToString();
                                        foreach (DataColumn dc in diffData.D_Table.Columns)
                                        {
                                            if (!Threadflag) { throw new Exception("qx"); }
                                            if (dc.ColumnName.ToLower() == NameString.ToLower())
                                            {
                                                r = false;
                                                break;
                                            }
                                        }
                                        if (r)
                                        {
                                            string CodeID = item["CodeID"].ToString().Trim();
                                            cm.Parameters.Clear();
                                            cm.CommandText = "DELETE from Txs_Bill_SN_Normal where Code=@Code";
                                            cm.Parameters.Add("@Code", System.Data.DbType.String).Value = CodeID;
                                            cm.ExecuteNonQuery();
                                            Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_SN_Normal"].Rows.Remove(item);
                                        }
                                        // This is posted once per original SN definition. Over a
                                        // bill, the UI counter therefore advances once for each
                                        // definition in the M pass and in the SN pass combined.
                                        RunOnUiThread(() => { TableLoading.MainThreadAdd(); });
                                        diffData.Progress++;
                                    }
                                    // This is selected again after the deletions; [0] throws if
                                    // the SN set is empty.
                                    SN_Normal = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_SN_Normal"].Select("UniId='" + diffData.BillID + "'");
                                    NewDataRow = null;
                                    // The SN group id comes from the first remaining SN row and is
                                    // given to every new SN definition.
                                    GroupUniId = SN_Normal[0]["GroupUniId"].ToString();
                                    cm.Parameters.Clear();
                                    // The starting AutoID is looked up in Txs_Bill_SN_Normal,
                                    // apart from the M pass's counter, so the two passes number
                                    // their ParentCode values separately.
                                    cm.CommandText = "SELECT  AutoID  from  Txs_Bill_SN_Normal where ParentCode=@ParentCode";
                                    cm.Parameters.Add("@ParentCode", System.Data.DbType.String).Value = GroupUniId;
                                    AutoID = Convert.ToInt32(cm.ExecuteScalar().ToString());

                                    Md5OBJ = "";
                                    Type = "";
                                    // New SN definitions come from D layout columns, with the same
                                    // type mapping and AutoID stepping as the M pass.
                                    foreach (DataColumn dc in diffData.D_Table.Columns)
                                    {
                                        if (!Threadflag) { throw new Exception("qx"); }
                                        bool r = true;
                                        // Unlike the M pass, this inner loop also checks
                                        // Threadflag on every definition row, so a cancel is
                                        // noticed between comparisons.
                                        foreach (DataRow item in SN_Normal)
                                        {
                                            if (!Threadflag) { throw new Exception("qx"); }
                                            if (dc.ColumnName.ToLower() == item["FieldName"].ToString().ToLower())
                                            {
                                                // Again there is no break: every SN row is compared,
                                                // and any match keeps r false.
                                                r = false;
                                            }
                                        }
                                        if (r)
                                        {
                                            // The mapping is the same as in the M pass. For
                                            // example, a layout column of type Int64 gets "0" and
                                            // N(32,0).
                                            switch (dc.DataType.ToString())
                                            {
                                                case "System.Byte":
                                                case "System.SByte":
                                                case "System.Int16":
                                                case "System.Int32":
                                                case "System.Int64":
                                                    Md5OBJ = "0";
                                                    Type = "N(32,0)";
                                                    break;
                                                case "System.Boolean":
                                                    Md5OBJ = "False";
                                                    Type = "C(254,0)";
                                                    break;
                                                case "System.Decimal":
                                                case "System.Single":
                                                case "System.Double":
                                                case "System.UInt32":
                                                    Md5OBJ = "0.00";
                                                    Type = "N(32,0)";
                                                    break;
                                                case "System.DateTime":
                                                    Md5OBJ = "";
                                                    Type = "";
                                                    break;
                                                case "System.String":
                                                default:
                                                    Md5OBJ = "";
                                                    Type = "C(254,0)";
                                                    break;
                                            }
                                            NewDataRow = null;
                                            NewDataRow = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_SN_Normal"].NewRow();
                                            // The SN row carries DefFuncParam, RelatedTable,
                                            // RelatedShow, IsSum and SumStr, which the M-pass row
                                            // does not. It lacks DefValue, DefType and the other
                                            // fields that only the M pass sets.
                                            NewDataRow["Code"] = 0;
                                            // GroupUniId, FieldNameUnicode, FieldName and
                                            // ParentCode are filled as in the M pass, from the SN
                                            // group id and the D layout column.
                                            NewDataRow["GroupUniId"] = GroupUniId;
                                            NewDataRow["FieldNameUnicode"] = dc.ColumnName;
                                            NewDataRow["FieldName"] = dc.ColumnName;
                                            NewDataRow["ParentCode"] = AutoID;
                                            NewDataRow["AllowNull"] = 0;
                                            NewDataRow["EditCanNull"] = 0;
                                            NewDataRow["IsGroupSave"] = 0;
                                            NewDataRow["AllowEdit"] = 0;
                                            NewDataRow["DefFuncStr"] = Md5OBJ;
                                            NewDataRow["FieldType"] = Type;
                                            NewDataRow["DefFuncParam"] = "";
                                            NewDataRow["DefAddFirst"] = "";
                                            NewDataRow["DefAddEnd"] = "";
                                            NewDataRow["CaptionStr"] = "";
                                            NewDataRow["CaptionStrLian"] = "";
                                            NewDataRow["CaptionStrJian"] = "";
                                            NewDataRow["CaptionStrFan"] = "";
                                            NewDataRow["ItemsStr"] = "";
                                            NewDataRow["SaveMustSelect"] = "";
                                            NewDataRow["DataPrecision"] = "";
                                            NewDataRow["RelatedFoxproTable"] = "";
                                            NewDataRow["RelatedKey"] = "";
                                            NewDataRow["RelatedField"] = "";
                                            NewDataRow["RelatedResultFirst"] = "";
                                            NewDataRow["RelatedResultEnd"] = "";
                                            NewDataRow["RelatedTable"] = "";
                                            NewDataRow["RelatedShow"] = "";
                                            NewDataRow["IsUnique"] = 0;
                                            NewDataRow["ReadWriteSplit"] = 0;
                                            // AllowPrint is set to 0 here, while the M pass takes
                                            // it from the row's default.
                                            NewDataRow["AllowPrint"] = 0;
                                            NewDataRow["MaxValue"] = "";
                                            NewDataRow["IsMd5FieldValue"] = 0;
                                            NewDataRow["RelatedWhere"] = "";
                                            NewDataRow["IsNoCheck"] = 0;
                                            NewDataRow["IsRelated"] = 0;
                                            NewDataRow["IsSum"] = 0;
                                            NewDataRow["IsHide"] = 0;
                                            NewDataRow["Remark"] = "";
                                            NewDataRow["SumStr"] = "";
                                            // Plain values go to memory and the encrypted row goes
                                            // to SQLite, as in the M pass.
                                            Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_SN_Normal"].Rows.Add(NewDataRow.ItemArray);
                                            FDataEncrypt.Encrypt(NewDataRow, FDataEncrypt.IsNewSqlite_PWType, "");
                                            cm.Parameters.Clear();
                                            // The SN column list includes DataType, which has no
                                            // field on the row and is bound to a constant below.
                                            cm.CommandText = @"INSERT INTO Txs_Bill_SN_Normal (Code,GroupUniId,FieldNameUnicode,FieldName,ParentCode,AllowNull,EditCanNull,DataType,AllowBrowse,AllowPrint,DefFuncStr,FieldType,DefFuncParam,DefAddFirst,DefAddEnd,CaptionStr,CaptionStrLian,CaptionStrJian,CaptionStrFan,ItemsStr,SaveMustSelect,DataPrecision,RelatedFoxproTable,RelatedKey,RelatedField,RelatedResultFirst,RelatedResultEnd,RelatedTable,RelatedShow,IsUnique,ReadWriteSplit,MaxValue,IsMd5FieldValue,RelatedWhere,IsNoCheck,IsRelated,IsSum,IsHide,Remark,SumStr)" + System.Environment.NewLine;
                                            cm.CommandText = cm.CommandText + @"values" + System.Environment.NewLine;
                                            cm.CommandText = cm.CommandText + @"(@Code,@GroupUniId,@FieldNameUnicode,@FieldName,@ParentCode,@AllowNull,@EditCanNull,@DataType,@AllowBrowse,@AllowPrint,@DefFuncStr,@FieldType,@DefFuncParam,@DefAddFirst,@DefAddEnd,@CaptionStr,@CaptionStrLian,@CaptionStrJian,@CaptionStrFan,@ItemsStr,@SaveMustSelect,@DataPrecision,@RelatedFoxproTable,@RelatedKey,@RelatedField,@RelatedResultFirst,@RelatedResultEnd,@RelatedTable,@RelatedShow,@IsUnique,@ReadWriteSplit,@MaxValue,@IsMd5FieldValue,@RelatedWhere,@IsNoCheck,@IsRelated,@IsSum,@IsHide,@Remark,@SumStr)" + System.Environment.NewLine;
                                            cm.Parameters.Add("@Code", System.Data.DbType.Int32).Value = NewDataRow["Code"];
                                            cm.Parameters.Add("@GroupUniId", System.Data.DbType.Int32).Value = NewDataRow["GroupUniId"];
                                            cm.Parameters.Add("@FieldNameUnicode", System.Data.DbType.String).Value = NewDataRow["FieldNameUnicode"];
                                            cm.Parameters.Add("@FieldName", System.Data.DbType.String).Value = NewDataRow["FieldName"];
                                            cm.Parameters.Add("@ParentCode", System.Data.DbType.Int32).Value = NewDataRow["ParentCode"];
                                            cm.Parameters.Add("@AllowNull", System.Data.DbType.Int32).Value = NewDataRow["AllowNull"];
                                            cm.Parameters.Add("@EditCanNull", System.Data.DbType.Int32).Value = NewDataRow["EditCanNull"];
                                            // DataType is written as a fixed 5 rather than taken
                                            // from the row.
                                            cm.Parameters.Add("@DataType", System.Data.DbType.Int32).Value = 5;
                                            cm.Parameters.Add("@AllowBrowse", System.Data.DbType.Int32).Value = NewDataRow["AllowBrowse"];
                                            cm.Parameters.Add("@AllowPrint", System.Data.DbType.Int32).Value = NewDataRow["AllowPrint"];
                                            cm.Parameters.Add("@DefFuncStr", System.Data.DbType.String).Value = NewDataRow["DefFuncStr"];
                                            cm.Parameters.Add("@FieldType", System.Data.DbType.String).Value = NewDataRow["FieldType"];
                                            cm.Parameters.Add("@DefFuncParam", System.Data.DbType.String).Value = NewDataRow["DefFuncParam"];
                                            cm.Parameters.Add("@DefAddFirst", System.Data.DbType.String).Value = NewDataRow["DefAddFirst"];
                                            cm.Parameters.Add("@DefAddEnd", System.Data.DbType.String).Value = NewDataRow["DefAddEnd"];
                                            cm.Parameters.Add("@CaptionStr", System.Data.DbType.String).Value = NewDataRow["CaptionStr"];
                                            cm.Parameters.Add("@CaptionStrLian", System.Data.DbType.String).Value = NewDataRow["CaptionStrLian"];
                                            cm.Parameters.Add("@CaptionStrJian", System.Data.DbType.String).Value = NewDataRow["CaptionStrJian"];
                                            cm.Parameters.Add("@CaptionStrFan", System.Data.DbType.String).Value = NewDataRow["CaptionStrFan"];
                                            cm.Parameters.Add("@ItemsStr", System.Data.DbType.String).Value = NewDataRow["ItemsStr"];
                                            cm.Parameters.Add("@SaveMustSelect", System.Data.DbType.String).Value = NewDataRow["SaveMustSelect"];
                                            cm.Parameters.Add("@DataPrecision", System.Data.DbType.String).Value = NewDataRow["DataPrecision"];
                                            cm.Parameters.Add("@RelatedFoxproTable", System.Data.DbType.String).Value = NewDataRow["RelatedFoxproTable"];
                                            cm.Parameters.Add("@RelatedKey", System.Data.DbType.String).Value = NewDataRow["RelatedKey"];
                                            cm.Parameters.Add("@RelatedField", System.Data.DbType.String).Value = NewDataRow["RelatedField"];
                                            cm.Parameters.Add("@RelatedResultFirst", System.Data.DbType.String).Value = NewDataRow["RelatedResultFirst"];
                                            cm.Parameters.Add("@RelatedResultEnd", System.Data.DbType.String).Value = NewDataRow["RelatedResultEnd"];
                                            cm.Parameters.Add("@RelatedTable", System.Data.DbType.String).Value = NewDataRow["RelatedTable"];
                                            cm.Parameters.Add("@RelatedShow", System.Data.DbType.String).Value = NewDataRow["RelatedShow"];
                                            cm.Parameters.Add("@IsUnique", System.Data.DbType.Int32).Value = NewDataRow["IsUnique"];
                                            cm.Parameters.Add("@ReadWriteSplit", System.Data.DbType.Int32).Value = NewDataRow["ReadWriteSplit"];
                                            // @AllowPrint is added twice. The command text names
                                            // it once.
                                            cm.Parameters.Add("@AllowPrint", System.Data.DbType.Int32).Value = NewDataRow["AllowPrint"];
                                            cm.Parameters.Add("@MaxValue", System.Data.DbType.String).Value = NewDataRow["MaxValue"];
                                            cm.Parameters.Add("@IsMd5FieldValue", System.Data.DbType.Int32).Value = NewDataRow["IsMd5FieldValue"];
                                            cm.Parameters.Add("@RelatedWhere", System.Data.DbType.String).Value = NewDataRow["RelatedWhere"];
                                            cm.Parameters.Add("@IsNoCheck", System.Data.DbType.Int32).Value = NewDataRow["IsNoCheck"];
                                            cm.Parameters.Add("@IsRelated", System.Data.DbType.Int32).Value = NewDataRow["IsRelated"];
                                            cm.Parameters.Add("@IsSum", System.Data.DbType.Int32).Value = NewDataRow["IsSum"];
                                            cm.Parameters.Add("@IsHide", System.Data.DbType.Int32).Value = NewDataRow["IsHide"];
                                            cm.Parameters.Add("@Remark", System.Data.DbType.String).Value = NewDataRow["Remark"];
                                            cm.Parameters.Add("@SumStr", System.Data.DbType.String).Value = NewDataRow["SumStr"];
                                            cm.ExecuteNonQuery();
                                            cm.Parameters.Clear();
                                        }
                                        // AutoID advances once per D layout column, as in the M
                                        // pass. A layout of 12 columns moves it by 12.
                                        AutoID++;
                                    }
                                    // One commit covers the four Bill_SQL updates and the deletes
                                    // and inserts of both passes.
                                    tran.Commit();
                                }
                                catch (SqliteException E)
                                {
                                    tran.Rollback();
                                    if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                }
                                catch (Exception E)
                                {
                                    tran.Rollback();
                                    if (E.Message.Contains("qx")) { return; } else { throw new Exception(E.Message, E); }
                                }
                            }
                        }
                        // This is reached only when the bill finished without error or
                        // cancellation.
                        RunOnUiThread(() => { Diff_DataOptimizeEnd(); });
                    }
                    catch (SqlException ex)
                    {
                        // Once the state is Exit, errors are dropped silently and the worker
                        // returns.
                        if (DiffState == DiffStat.Exit) { return; }
                        // Each handler posts its own UI callback with the caught exception, then
                        // records the failure on the bill and on the run.
                        RunOnUiThread(() => { DiffError(ex); });
                        // State holds the enum value's name as text, here "Error".
                        diffData.State = DiffStat.Error.ToString();
                        diffData.Msg = ex.Message;
                        // Once Error is set it stays for this run. Later bills still run, but
                        // phase 3 is skipped and the run ends with Diff_Fail.
                        DiffState = DiffStat.Error;
                    }
                    catch (SqliteException ex)
                    {
                        if (DiffState == DiffStat.Exit) { return; }
                        RunOnUiThread(() => { SqliteError(ex); });
                        diffData.State = DiffStat.Error.ToString();
                        diffData.Msg = ex.Message;
                        DiffState = DiffStat.Error;
                    }
                    catch (Exception ex)
                    {
                        if (DiffState == DiffStat.Exit) { return; }
                        RunOnUiThread(() => { OtherError(ex); });
                        diffData.State = DiffStat.Error.ToString();
                        diffData.Msg = ex.Message;
                        DiffState = DiffStat.Error;
                    }
                }

                // Phase 3 records the run on the server, only when no bill failed. Everything in
                // this block is inside an empty catch, so server errors never change Success.
                if (DiffState != DiffStat.Error)
                {
                    DiffState = DiffStat.Success;
                    // All the server statements below share one try. The first failure ends the
                    // whole block, including any bills not yet visited.
                    try
                    {
                        // IF OBJECT_ID(...) IS NULL creates the table only when it does not exist
                        // yet, so repeat runs leave it as it is.
                        Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(null, null, "IF OBJECT_ID('Txs_Diff_Set') IS NULL CREATE TABLE Txs_Diff_Set (AutoID INT IDENTITY(1,1), SetTime DATETIME)", false, 60, false);
                        // UPDATE STATISTICS refreshes SQL Server's optimizer statistics for the
                        // table before the table is counted.
                        Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(null, null, "UPDATE STATISTICS Txs_Diff_Set", false, 60, false);
                        // SetCount is read before the insert. A zero count marks the first run,
                        // which also adds the DiffVer columns below.
                        int SetCount = Convert.ToInt32(Global_Variables.FunctionSet.SqlServer_ExecuteScalar(null, null, "SELECT COUNT(*) FROM Txs_Diff_Set", false, 60, false));
                        // Only the first run inserts a row here. A later run that finds the row
                        // counts 1 and skips the DiffVer block.
                        if (SetCount == 0)
                        {
                            // The row's SetTime comes from the server clock through GETDATE().
                            Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(null, null, "INSERT INTO Txs_Diff_Set (SetTime) VALUES (GETDATE())", false, 60, false);
                        }
                        Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(null, null, "IF OBJECT_ID('Txs_Diff_Log') IS NULL CREATE TABLE Txs_Diff_Log (AutoID INT IDENTITY(1,1), LogTime DATETIME)", false, 60, false);
                        // Unlike Txs_Diff_Set, the log gets a new row on every run that reaches
                        // this point.
                        Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(null, null, "INSERT INTO Txs_Diff_Log (LogTime) VALUES (GETDATE())", false, 60, false);
                        // The bill list and the M and D settings are read from the in-memory
                        // settings DataSet, not from SQLite.
                        DataTable BillList = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_List"];
                        DataTable BillM = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_M"];
                        DataTable BillD = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Txs_Bill_D"];
                        // This uses the shared global SqlConnection. It is assumed to be open;
                        // otherwise it throws into the empty catch.
                        SqlCommand SqlCm = new SqlCommand("", Global_Variables.DataBaseConnection.SqlConn);
                        // Every bill in Txs_Bill_List is visited, not only the bills in
                        // DiffDataList.
                        for (int b = 0; b < BillList.Rows.Count; b++)
                        {
                            // Both sides are uppercased, so BillKind matches "Normal" in any
                            // letter case.
                            if (BillList.Rows[b]["BillKind"].ToString().ToUpper() == "Normal".ToUpper())
                            {
                                // [0] assumes every Normal bill has an M and a D row. A missing
                                // row throws and skips all remaining bills.
                                DataRow RowM = BillM.Select("CodeID=" + BillList.Rows[b]["CodeID"].ToString())[0];
                                // The CodeID value goes into the filter without quotes. For
                                // example, a CodeID of 12 gives the filter "CodeID=12".
                                DataRow RowD = BillD.Select("CodeID=" + BillList.Rows[b]["CodeID"].ToString())[0];
                                // Table names are bracket-quoted, and the values are passed as
                                // parameters.
                                string SQL = "UPDATE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Set") + " SET M_SQL=@M_SQL,D_SQL=@D_SQL";
                                // The UPDATE has no WHERE clause, so every row of the
                                // <TableName>_Set table receives these two texts.
                                SqlCm.Parameters.Add("@M_SQL", SqlDbType.NVarChar).Value = RowM["SQLStr"].ToString();
                                SqlCm.Parameters.Add("@D_SQL", SqlDbType.NVarChar).Value = RowD["SQLStr"].ToString();
                                SqlCm.CommandText = SQL;
                                SqlCm.ExecuteNonQuery();
                                // Clearing is needed because SqlCm is reused for every bill.
                                // Adding @M_SQL again without it would leave two parameters with
                                // the same name on the command.
                                SqlCm.Parameters.Clear();
                                // The SQLite filter escapes quotes by doubling them. Rows with an
                                // empty SqlType are not added as server columns.
                                DataTable FieldM = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteXML, "SELECT FieldName,SqlType FROM Txs_Bill_D_Normal WHERE UniId='" + BillList.Rows[b]["CodeID"].ToString().Replace("'", "''") + "' ORDER BY AutoID", true, "", 60, false, true);
                                DataTable FieldSN;
                                // Rows arrive ordered by AutoID, so the server columns are added
                                // in definition order. The ALTER statements run on SqlCm with its
                                // parameters already cleared.
                                for (int f = 0; f < FieldM.Rows.Count; f++)
                                {
                                    if (FieldM.Rows[f]["SqlType"].ToString() != "")
                                    {
                                        // ADD is issued for every defined field on each run. A
                                        // column that already exists makes SQL Server throw, which
                                        // ends the loop through the empty catch.
                                        SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString()) + " ADD " + QuoteIdentifier(FieldM.Rows[f]["FieldName"].ToString()) + " " + FieldM.Rows[f]["SqlType"].ToString() + " NULL";
                                        SqlCm.CommandText = SQL;
                                        SqlCm.ExecuteNonQuery();
                                    }
                                }
                                // SN definitions map to the <TableName>_SN server table, with the
                                // same per-field ALTER as above.
                                FieldSN = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteXML, "SELECT FieldName,SqlType FROM Txs_Bill_SN_Normal WHERE UniId='" + BillList.Rows[b]["CodeID"].ToString().Replace("'", "''") + "' ORDER BY AutoID", true, "", 60, false, true);
                                for (int f = 0; f < FieldSN.Rows.Count; f++)
                                {
                                    if (FieldSN.Rows[f]["SqlType"].ToString() != "")
                                    {
                                        SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_SN") + " ADD " + QuoteIdentifier(FieldSN.Rows[f]["FieldName"].ToString()) + " " + FieldSN.Rows[f]["SqlType"].ToString() + " NULL";
                                        SqlCm.CommandText = SQL;
                                        SqlCm.ExecuteNonQuery();
                                    }
                                }
                                // DiffVer columns are added only on the first recorded run. The
                                // _His table gets a <TableName>_Ver column instead.
                                if (SetCount == 0)
                                {
                                    // For a table name X, DiffVer is added to X, X_Temp, X_Del,
                                    // X_Sale, X_Buy, X_In, X_Out, X_Check, X_Move, X_Return and
                                    // X_Loss. X_His then gets X_Ver, and X_Gain gets DiffVer last.
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString()) + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    // Each ALTER runs on its own. A failure on any table stops the
                                    // rest of this list and all later bills, through the empty
                                    // catch.
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Temp") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Del") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Sale") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Buy") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_In") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Out") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Check") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Move") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Return") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Loss") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_His") + " ADD " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Ver") + " INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                    SQL = "ALTER TABLE " + QuoteIdentifier(BillList.Rows[b]["TableName"].ToString() + "_Gain") + " ADD DiffVer INT NULL";
                                    SqlCm.CommandText = SQL;
                                    SqlCm.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                    catch { }
                    // This is posted whenever no bill failed, whether or not the server block
                    // succeeded.
                    RunOnUiThread(() => { Diff_SaveEnd(); });
                }
                else
                {
                    // A failed run ends through the outer catch with Diff_Fail.
                    throw new Exception("版本差异处理失败！");
                }
                // Clearing Threadflag before the end callback tells the UI that the worker is no
                // longer running.
                Threadflag = false;
                RunOnUiThread(() => { Diff_ThreadEnd(); });
            }
            catch (Exception ex)
            {
                Threadflag = false;
                // Diff_ThreadStop is posted on every failure or cancel that reaches this catch,
                // ahead of the Cancel or Fail callback. Diff_ThreadEnd is not reached on this
                // path.
                RunOnUiThread(() => { Diff_ThreadStop(); });
                // The message is checked for "qx": a match shows Diff_Cancel, anything else shows
                // Diff_Fail.
                if (ex.Message.Contains("qx"))
                {
                    // Diff_Cancel is posted after Diff_ThreadStop, so the UI receives the stop
                    // first and then the cancel.
                    RunOnUiThread(() => { Diff_Cancel(); });
                }
                else
                {
                    // This covers phase 1 errors, the failed-run exception and any rethrown error
                    // whose message lacks "qx".
                    RunOnUiThread(() => { Diff_Fail(); });
                }
            }
        }

        /// <summary>
        /// Wraps a name in SQL Server brackets and doubles any ']', so a name like a]b becomes
        /// [a]]b].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            // Only ']' is doubled, because '[' needs no escaping inside brackets, so "[x" becomes
            // "[[x]". A null name throws NullReferenceException from Replace.
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
