/*
 * Saves the bill being edited into local SQLite tables. The header is the first row of
 * M_DataTable, the detail lines are in D_DataTable, and serial-number rows go to an optional SN
 * table. The method first settles the bill number and main ID. It then deletes any rows already
 * stored under that ID, inserts the header through a parameterised statement, and inserts each
 * detail row with its SN rows. All of this runs on one shared SqliteCommand whose Parameters are
 * rebound at each step. User_ChangeClass, SN_ChangeClass and billHandler hooks are called between
 * the steps and receive that command. Afterwards it updates the trial counter, clears the working
 * tables, and either resets the form (PDA) or hands the bill to the upload routine, with all UI
 * work marshalled through RunOnUiThread.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;
using System;
using System.Data;
using System.Data.SqlClient;
using Mono.Data.Sqlite;
using Android.Graphics;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Reports its outcome only through dialogs and the progress bar and returns nothing. Act
        /// is handed to the helper calls, while this is used for the dialogs.
        /// </summary>
        private void SaveBillOrder(Activity Act)
        {
            // This outer try covers the steps before the inner try at 101: numbering, ID lookup,
            // the first deletes and building the header SQL. Both catches hide the progress bar
            // and show the full exception text.
            try
            {
                // These locals start out as the same objects as the fields. DTable is passed by
                // ref at 160, so the detail loop uses whatever table that hook leaves there.
                DataTable MainTable = M_DataTable;
                DataTable DTable = D_DataTable;
                string InsertSql = "";
                string VColumn = "";
                string VParameters = "";

                // NewNO is the generated number when Ctrl_Bill_Number exists. A typed number that
                // differs from AutoBillNumber overrides it: with AutoBillNumber "A001" and a
                // header holding "A010", NewNO becomes "A010". If neither case applies, NewNO
                // stays empty.
                string NewNO = "";
                if (Ctrl_Bill_Number != null)      //按设置生成单号
                {
                    NewNO = User_ChangeClass.NewOrderNo(Act, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null);
                }
                // Reading Rows[0] requires the header table to have a row. Without one, the
                // exception lands in the outer catch.
                if (AutoBillNumber != "" && MainTable.Rows[0][M_BillNo_ColumnName].ToString() != AutoBillNumber)
                {
                    NewNO = MainTable.Rows[0][M_BillNo_ColumnName].ToString();    //手输单号
                }

                // A single command serves every statement below. Header parameters pile up on it
                // until Parameters.Clear at 177.
                SqliteCommand SqliteCmm = new SqliteCommand("",Global_Variables.DataBaseConnection.SqliteConn);
                // An empty M_Main_ID means the bill has never been stored. If the ID column is the
                // bill-number column, the ID is just NewNO. Otherwise it is max+1 of the ID
                // column: a max of 41 gives 42, and an empty table gives ifnull(null,0)+1 = 1.
                if (M_Main_ID == "")
                {
                    if (M_ID_ColumnName.Trim().ToUpper() == M_BillNo_ColumnName.Trim().ToUpper())
                    {
                        M_Main_ID = NewNO;
                    }
                    else
                    {
                        //取IDENTITYID
                        SqliteCmm.CommandText = "select ifnull(max(" + M_ID_ColumnName + "),0)+1 from " + M_TableName_CE;
                        // Preset so that a failed lookup leaves the ID as "0" rather than empty.
                        M_Main_ID = "0";
                        try
                        {
                            M_Main_ID = SqliteCmm.ExecuteScalar().ToString();
                        }
                        catch { }
                    }
                }

                //删临时单单头
                SqliteCmm.CommandText = "delete from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                // SetSqliteValue formats M_Main_ID to suit M_ID_ColumnType. Removing the header
                // and detail rows stored under this ID makes a re-save replace the bill instead of
                // duplicating it.
                SqliteCmm.ExecuteNonQuery();
                //删临时单单身
                SqliteCmm.CommandText = "delete from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                SqliteCmm.ExecuteNonQuery();
                //删临时单SN
                if (SN_Privilege != null)
                {
                    // The SN rows for this ID are deleted only when an SN table name is
                    // configured. Any error here is ignored.
                    try
                    {
                        if (SN_Privilege.SN_TableName_CE != "")
                        {
                            SqliteCmm.CommandText = "delete from " + SN_Privilege.SN_TableName_CE + " where " + SN_Privilege.MID_Column + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            SqliteCmm.ExecuteNonQuery();
                        }
                    }
                    catch { }
                }
                // Runs before the header columns are collected, so edits it makes to the rows of
                // that table are included in the insert.
                User_ChangeClass.Save_PDA_MaterTable(Act, ref SqliteCmm, BillName, ref M_CtrlList, ref M_DataTable, M_TableName_CE, D_TableName_CE);

                // Builds "(Col1,Col2," and "VALUES(@Col1,@Col2," and binds each parameter to the
                // header row. Binary columns (Byte[], Int16[]) and the BillStatus and BillRemark
                // columns are skipped. Parameter names drop square brackets, so column "[Qty]"
                // keeps its brackets in the column list but binds as "@Qty".
                for (int k = 0; k < MainTable.Columns.Count; k++)//单头数据
                {
                    if (MainTable.Columns[k].DataType.Name.ToUpper() != "BYTE[]".ToUpper() &&
                        MainTable.Columns[k].DataType.Name.ToUpper() != "Int16[]".ToUpper() &&
                        MainTable.Columns[k].ColumnName.ToUpper() != "BillStatus".ToUpper() &&
                        MainTable.Columns[k].ColumnName.ToUpper() != "BillRemark".ToUpper())
                    {
                        if (VColumn == "")
                            VColumn = "(" + MainTable.Columns[k].ColumnName + ",";
                        else
                            VColumn = VColumn + MainTable.Columns[k].ColumnName + ",";
                        if (VParameters == "")
                            VParameters = "VALUES(" + "@" + MainTable.Columns[k].ColumnName.Replace("[", "").Replace("]", "") + ",";
                        else
                            VParameters = VParameters + "@" + MainTable.Columns[k].ColumnName.Replace("[", "").Replace("]", "") + ",";
                        Global_Variables.FunctionSet.SetSqliteParameters(SqliteCmm, MainTable.Columns[k].ColumnName.Replace("[", "").Replace("]", ""),
                                                                         MainTable.Columns[k].DataType.Name, MainTable.Rows[0][k], BillName, false);
                    }
                }
                // Substring drops the trailing comma: "(A,B," becomes "(A,B" followed by ") ". If
                // no column qualified, the list is empty, Substring(0,-1) throws, and the outer
                // catch reports it.
                InsertSql = "insert into " + M_TableName_CE + VColumn.Substring(0, VColumn.Length - 1) + ") " + VParameters.Substring(0, VParameters.Length - 1) + ")";

                try
                {
                    // && binds tighter than ||, so this reads (IsCheck_IsPDA and ID set) or
                    // (IsNewBill and ID set). These deletes repeat the earlier ones, but SN errors
                    // are not swallowed here.
                    if (IsCheck_IsPDA && M_Main_ID != "" || IsNewBill && M_Main_ID != "")
                    {
                        //删正式单单头
                        SqliteCmm.CommandText = "delete from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SqliteCmm.ExecuteNonQuery();
                        //删正式单单身
                        SqliteCmm.CommandText = "delete from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SqliteCmm.ExecuteNonQuery();
                        //删正式单SN
                        if (SN_Privilege.SN_Type == 1 && !string.IsNullOrWhiteSpace(SN_Privilege.SN_TableName_CE))
                        {
                            SqliteCmm.CommandText = "delete from " + SN_Privilege.SN_TableName_CE + " where " + SN_Privilege.MID_Column + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            SqliteCmm.ExecuteNonQuery();
                        }
                    }

                    // The header parameters bound in the loop are still on the command. The steps
                    // below only overwrite or add specific ones.
                    SqliteCmm.CommandText = InsertSql;
                    if (M_BillNo_ColumnName != "")
                    {
                        // The bill number is always taken from NewNO, whatever value the header
                        // row held. When the ID column is the bill-number column, the ID follows
                        // it.
                        SqliteCmm.Parameters["@" + M_BillNo_ColumnName].Value = NewNO;      //单号会根据换单号规则重新产生
                        if (M_ID_ColumnName.ToUpper() == M_BillNo_ColumnName.ToUpper())
                        {
                            M_Main_ID = NewNO;
                        }
                    }
                    //id != 单号
                    if (M_ID_ColumnName.ToUpper() != M_BillNo_ColumnName.ToUpper())
                    {
                        // The ID parameter is overwritten if the loop bound it; otherwise it is
                        // added as a string, so the ID column must already appear in the column
                        // list.
                        if (SqliteCmm.Parameters.Contains("@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")))
                        {
                            SqliteCmm.Parameters["@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = M_Main_ID;
                        }
                        else
                        {
                            SqliteCmm.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), DbType.String).Value = M_Main_ID;
                        }
                    }
                    // The bill-type and creator columns must have survived the column filter and
                    // become parameters. If not, the thrown message names the column and asks for
                    // a LinkType in the bill XML, and the inner catch shows it.
                    if (Bill_TypeColumnName != "")
                    {
                        if (!SqliteCmm.Parameters.Contains("@" + Bill_TypeColumnName.Replace("[", "").Replace("]", "")))
                        {
                            throw new Exception(Bill_TypeColumnName + "必须在单据xml中有定义连接类型(LinkType)");
                        }
                        SqliteCmm.Parameters["@" + Bill_TypeColumnName.Replace("[", "").Replace("]", "")].Value = Bill_TypeID;
                    }
                    if (M_Creater_ColumnName != "")
                    {
                        if (!SqliteCmm.Parameters.Contains("@" + M_Creater_ColumnName.Replace("[", "").Replace("]", "")))
                        {
                            throw new Exception(M_Creater_ColumnName + "必须在单据xml中有定义连接类型(LinkType)");
                        }
                        // The creator value is the current CommonVariable.OpenID, not what the
                        // header row held.
                        SqliteCmm.Parameters["@" + M_Creater_ColumnName.Replace("[", "").Replace("]", "")].Value = CommonVariable.OpenID;
                    }
                    
                    
                    // Executes the header insert built at 99.
                    SqliteCmm.ExecuteNonQuery();

                    // Runs after the header insert and before any detail row is written. DTable is
                    // passed by ref.
                    User_ChangeClass.SavePDA_M_Last(Act, BillName, ref SqliteCmm, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName,
                                                    M_TableName_CE, D_TableName_CE, Bill_TypeID, MainTable, ref DTable, M_CtrlList);

                    // Clears the string builders so they can be rebuilt for the detail table's
                    // columns.
                    InsertSql = "";
                    VColumn = "";
                    VParameters = "";
                    //单身插入数据
                    for (int i = 0; i < DTable.Rows.Count; i++)
                    {
                        // Progress runs from 20 to 95 using integer division. With 200 rows, i=99
                        // gives 20+100*75/200 = 57, and the last row gives 95. Every 50th row is
                        // also recorded through SaveProgress.
                        RunOnUiThread(() =>
                            {
                                UProgressBar.Progress = 20 + ((i + 1) * 75 / DTable.Rows.Count);
                                if (((i + 1) % 50) == 0)
                                {
                                    CompareDataSetClass.CDS.SaveProgress("单据保存(插入数据)  " + NewNO, Title, (i + 1).ToString() + "/" + DTable.Rows.Count.ToString(), (20 + ((i + 1) * 75 / DTable.Rows.Count)).ToString());
                                }
                            });
                        // Cleared per row because every row rebinds all of its parameters.
                        SqliteCmm.Parameters.Clear();
                        for (int k = 0; k < DTable.Columns.Count; k++)
                        {
                            if (DTable.Columns[k].DataType.Name.ToUpper() != "BYTE[]".ToUpper() &&
                                DTable.Columns[k].DataType.Name.ToUpper() != "Int16[]".ToUpper() &&
                                DTable.Columns[k].ColumnName.ToUpper() != CommonVariable.PDA_RowNum.ToUpper())
                            {
                                // The column and parameter lists are built only while i is 0 and
                                // reused for later rows. Binding still happens for every row. The
                                // PDA_RowNum column and binary columns are left out.
                                if (i == 0)
                                {
                                    if (VColumn == "")
                                        VColumn = "(" + DTable.Columns[k].ColumnName + ",";
                                    else
                                        VColumn = VColumn + DTable.Columns[k].ColumnName + ",";
                                    if (VParameters == "")
                                        VParameters = "VALUES(" + "@" + DTable.Columns[k].ColumnName.Replace("[", "").Replace("]", "") + ",";
                                    else
                                        VParameters = VParameters + "@" + DTable.Columns[k].ColumnName.Replace("[", "").Replace("]", "") + ",";
                                }
                                FunctionSet.SetSqliteParameters(SqliteCmm, DTable.Columns[k].ColumnName.Replace("[", "").Replace("]", ""),
                                                    DTable.Columns[k].DataType.Name, DTable.Rows[i][k], "", true);
                            }
                        }
                        // Rebuilt each row from the same lists. Only the bound values change.
                        SqliteCmm.CommandText = "insert into " + D_TableName_CE + VColumn.Substring(0, VColumn.Length - 1) + ") " + VParameters.Substring(0, VParameters.Length - 1) + ")";
                        // Links the detail row to the header by overwriting its main-ID parameter.
                        // The indexer throws if that column was not among the inserted ones.
                        if (D_M_ID_ColumnName != "")
                        {
                            SqliteCmm.Parameters["@" + D_M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = (M_Main_ID);
                        }
                        // Writes a 1-based line number both to the parameter and back into the
                        // row, so the third row gets 3.
                        if (DTable.Columns.Contains(D_Index_ColumnName) && D_Index_ColumnName != "")
                        {
                            SqliteCmm.Parameters["@" + D_Index_ColumnName.Replace("[", "").Replace("]", "")].Value = (i + 1);
                            DTable.Rows[i][D_Index_ColumnName] = i + 1;
                        }
                        SqliteCmm.ExecuteNonQuery();

                        // Per-row hook, called after the detail insert with the row index i.
                        User_ChangeClass.SavePDA_D_OnRow(Act, BillName, ref SqliteCmm, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName,
                                                    D_TableName_CE, Bill_TypeID, MainTable, DTable, i);
                        // For SN_Type 1, the SN rows for this detail line are fetched and each one
                        // is inserted into the SN table. SN parameter names are upper-cased, so
                        // "[Sn]" binds as "@SN". Binary, PDA_RowNum, IsUpload and BillStatus
                        // columns are excluded.
                        if (SN_Privilege.SN_Type == 1)
                        {
                            DataRow MRow = DTable.Rows[i];
                            DataRow[] SN_Rows = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table, ref MRow);
                            // The SN column lists are local to each detail row and are built on
                            // its first SN row (Srow 0).
                            string _VColumn = "";
                            string _VParameters = "";
                            if (SN_Rows != null)
                                for (int Srow = 0; Srow < SN_Rows.Length; Srow++)
                                {
                                    SqliteCmm.Parameters.Clear();
                                    for (int Scol = 0; Scol < SN_Privilege.SN_Table.Columns.Count; Scol++)
                                    {
                                        if (SN_Privilege.SN_Table.Columns[Scol].DataType.Name.ToUpper() != "BYTE[]".ToUpper() &&
                                            SN_Privilege.SN_Table.Columns[Scol].DataType.Name.ToUpper() != "Int16[]".ToUpper() &&
                                            SN_Privilege.SN_Table.Columns[Scol].ColumnName.ToUpper() != CommonVariable.PDA_RowNum.ToUpper() &&
                                            SN_Privilege.SN_Table.Columns[Scol].ColumnName.ToUpper() != "IsUpload".ToUpper() &&
                                            SN_Privilege.SN_Table.Columns[Scol].ColumnName.ToUpper() != "BillStatus".ToUpper())
                                        {
                                            if (Srow == 0)
                                            {
                                                if (_VColumn == "")
                                                    _VColumn = "(" + SN_Privilege.SN_Table.Columns[Scol].ColumnName + ",";
                                                else
                                                    _VColumn = _VColumn + SN_Privilege.SN_Table.Columns[Scol].ColumnName + ",";
                                                if (_VParameters == "")
                                                    _VParameters = "VALUES(" + "@" + SN_Privilege.SN_Table.Columns[Scol].ColumnName.ToUpper().Replace("[", "").Replace("]", "") + ",";
                                                else
                                                    _VParameters = _VParameters + "@" + SN_Privilege.SN_Table.Columns[Scol].ColumnName.ToUpper().Replace("[", "").Replace("]", "") + ",";
                                            }
                                            FunctionSet.SetSqliteParameters(SqliteCmm, SN_Privilege.SN_Table.Columns[Scol].ColumnName.ToUpper().Replace("[", "").Replace("]", ""),
                                                                SN_Privilege.SN_Table.Columns[Scol].DataType.Name, SN_Rows[Srow][Scol], BillName, false);
                                        }
                                    }
                                    SqliteCmm.CommandText = "insert into " + SN_Privilege.SN_TableName_CE + _VColumn.Substring(0, _VColumn.Length - 1) + ") " 
                                                            + _VParameters.Substring(0, _VParameters.Length - 1) + ")";
                                    // Ties each SN row to the header ID when MID_Column is set.
                                    if (SN_Privilege.MID_Column != "")
                                        SqliteCmm.Parameters["@" + SN_Privilege.MID_Column.ToUpper().Replace("[", "").Replace("]", "")].Value = M_Main_ID;

                                    // Called before the SN insert executes, so it can still change
                                    // the command. The line number is passed as text, i+1.
                                    SN_ChangeClass.Save_SN_Android(Act, ref SqliteCmm, BillName, Bill_TypeID, M_Main_ID, (i + 1).ToString(),
                                        MainTable.Rows[0], DTable.Rows[i], SN_Rows[Srow]);

                                    SqliteCmm.ExecuteNonQuery();
                                }
                        }
                    }//单身插入数据

                    // Runs once after all detail rows and their SN rows are inserted.
                    User_ChangeClass.SavePDA_D_Last(Act, BillName, ref SqliteCmm, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName,
                                                    M_TableName_CE, D_TableName_CE, Bill_TypeID, MainTable, DTable);

                    // Post-save hook. Any exception it throws is discarded and the save continues.
                    if (billHandler != null)
                    {
                        try
                        {
                            billHandler.Save_NewOrder_After(Act, ref SqliteCmm, M_Main_ID, MainTable, DTable, SN_Privilege.SN_Table);
                        }
                        catch
                        {
                        }
                    }

                    //试用版，单据记数
                    try
                    {
                        try
                        {
                            // Trial counting applies only to new bills in trial mode. The text
                            // "next,total" (current 4 and total 30 give "5,30") passes through
                            // SetPassWord twice. It is then stored in a one-row table and written
                            // to three files under Sdcard_Path. The in-memory count rises only
                            // after the writes, and every failure is ignored.
                            if (
                                IsNewBill  &&
                                Global_Variables.Struct_TrialVersion.IsTrial
                                )
                            {
                                string Str_Number=(Global_Variables.Struct_TrialVersion.CurrentNumber + 1).ToString() + "," + Global_Variables.Struct_TrialVersion.ALLNumber.ToString();
                                Str_Number=Global_Variables.FunctionSet.SetPassWord(Str_Number,963);
                                Str_Number=Global_Variables.FunctionSet.SetPassWord(Str_Number,1357);
                                 
                                DataTable Version_dt=new DataTable();
                                Version_dt.Columns.Add("CustomVSN", typeof(string));
                                Version_dt.Columns.Add("CustomVSN_EN", typeof(string));
                                Version_dt.Rows.Add(Str_Number, Global_Variables.Struct_TrialVersion.Trial_Remark);
                                 
                                FunctionSet.SaveXML(Version_dt, "Version", CommonVariable.Sdcard_Path + "XHServer_Android.exe");
                                FunctionSet.SaveXML(Version_dt, "LiveVersion", CommonVariable.Sdcard_Path + "XHLiveServer.exe");
                                FunctionSet.SaveXML(Version_dt, "iFillVersion", CommonVariable.Sdcard_Path + "XHiFillServer.exe");
                                 
                                Global_Variables.Struct_TrialVersion.CurrentNumber += 1;
                                Version_dt.Dispose();
                            }
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }

                    //插入单身后删除原临时单
                    SqliteCmm.Parameters.Clear();
                    // Deletes every row of D_TableName_CE, not only this bill's, through the
                    // helper rather than SqliteCmm.
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.SqlServerConnection, "delete from " + D_TableName_CE + "",false);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.SqlServerConnection, "delete from " + D_TableName_CE + "",false);
                    if (billHandler != null)
                    {
                        // Lets the handler finish its own clean-up of temporary data.
                        billHandler.Bill_TemporaryDel_Last(this, BillName, true);
                    }
                    if (SN_Privilege != null)
                    {
                        // When SN_Type is non-zero and the name is set, every row of the SN table
                        // is deleted.
                        if (SN_Privilege.SN_Type != 0 && SN_Privilege.SN_TableName_CE != "")
                        {
                            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.SqlServerConnection, "delete from " + SN_Privilege.SN_TableName_CE , false);
                        }
                    }
                    // The command is disposed here, so no later step may use it.
                    SqliteCmm.Dispose();

                    FunctionSet.Record_Create_BillNumber(Act.PackageName, BillName, false);
                    
                    // Always true at this point.
                    bool IsShowMessage = true;
                    // PDA branch. Everything runs on the UI thread: progress is set to 100,
                    // success is shown with NewNO, and the update hook runs with its errors
                    // ignored. StartNewOrder then resets the form before Bill_Copy, which runs
                    // only when an ID exists and IsBillCopy is set.
                    if (CommonVariable.System_IsPDA)
                    {
                        RunOnUiThread(() =>
                            {
                                UProgressBar.Progress = 100;
                                if (IsShowMessage)
                                    new UAlertDialog(this).DialogShow("提示", "单据保存成功 :" + NewNO + "!", UShowDialog.MessageTime);
                                try
                                {
                                    billHandler.Save_Bill_Android_After_IsUpdate(this, BillName, Bill_XMLID, M_Main_ID, D_GoodsID_ColumnName, M_DataTable, D_DataTable, false);
                                }
                                catch { }

                                StartNewOrder();
                                if (M_Main_ID != "" && UShowDialog.IsBillCopy)
                                    Bill_Copy();
                                UProgressBar.Visibility = ViewStates.Gone;
                            });
                    }
                    else
                    {
                        // Copies are passed so the helper works on detached tables. If copying
                        // fails, empty tables are passed. MainIsSql comes back by ref and picks
                        // the branch below.
                        bool MainIsSql = true;
                        DataTable MTable = new DataTable();
                        DataTable DTableCopy = new DataTable();
                        try
                        {
                            MTable = MainTable.Copy();
                            DTableCopy = DTable.Copy();
                        }
                        catch { }
                        User_ChangeClass.Save_Bill_Android_After_IsUpdate(Act, BillName, Bill_XMLID, M_Main_ID, D_GoodsID_ColumnName, MTable, DTableCopy, false, ref MainIsSql, true);
                        if (MainIsSql)
                        {
                            RunOnUiThread(() =>
                            {
                                new UAlertDialog(this).DialogShow("提示", "单据保存成功!", UShowDialog.MessageTime);
                            });
                            // Hands the bill to the SN upload step with SaveComplete and
                            // SaveCancel as completion callbacks. isActive is set afterwards.
                            Save_Bill_SN_Class.Save_Order_UpData_SN(UShowDialog, Act, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE,
                              M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName, M_Insert_ColumnList, D_Insert_ColumnList, MasterActive, DetailActive, SN_Privilege, true, BillData_Column, false,
                              new CompleteHandlers(SaveComplete), new CompleteHandlers(SaveCancel));
                            isActive = true;
                        }
                        else
                        {
                            // The bill stays stored only locally. The form is reset as in the PDA
                            // branch.
                            RunOnUiThread(() =>
                            {
                                new UAlertDialog(this).DialogShow("提示", "单据已保存在本机，待网络畅通后，将自动上传单据!", UShowDialog.MessageTime);
                                StartNewOrder();
                                if (M_Main_ID != "" && UShowDialog.IsBillCopy)
                                    Bill_Copy();
                                UProgressBar.Visibility = ViewStates.Gone;
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Two separate UI posts: the first hides the progress bar, the second shows
                    // the full exception text.
                    RunOnUiThread(() =>
                        {
                            UProgressBar.Visibility = ViewStates.Gone;
                        });
                    RunOnUiThread(() =>
                        {
                            new FentaRix.UAlertDialog(this).DialogShow("提示", "单据保存失败:" + ex.ToString());
                        });
                }
            }
            catch (Exception ex)
            {
                // Same reporting as the inner catch, for failures before the header insert phase.
                RunOnUiThread(() =>
                {
                    UProgressBar.Visibility = ViewStates.Gone;
                });
                RunOnUiThread(() =>
                {
                    new FentaRix.UAlertDialog(this).DialogShow("提示", "单据保存失败:" + ex.ToString());
                });
            }
        }
    }
}
