/*
 * Uploads one bill from the local SQLite tables to SQL Server. The master row and detail rows for
 * one ID are read from SQLite, then inserted into the server tables inside one transaction, and
 * the bill number and server ID are assigned along the way. Save_Order_UpData drives the flow and
 * hands its open SqlCommand and transaction to Save_Order_GoodsList, so the master and detail
 * inserts commit or roll back together. Column choice, value overrides and extra steps come from
 * User_ChangeClass hooks keyed by bill name. Callers learn the outcome from the returned list,
 * CompleteEvent on success and CancelEvent with the exception on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using System.Data;
using System.Data.SqlClient;
using static FentaRix.Global_Variables;
using FentaRix;
using Mono.Data.Sqlite;
using Android.App;


namespace XH_Bill
{
    /// <summary>
    /// Stateless holder for the static upload routines; all shared state lives in
    /// DataBaseConnection, CommonVariable and the User_ChangeClass hooks.
    /// </summary>
    public class Save_Bill_Class
    {
        /// <summary>
        /// 单据新建过账
		/// </summary>
        /// <returns>单据ID与单据编号</returns>
        //添加订单[订单头表，订单身表]
        public static List<string> Save_Order_UpData(FentaRix.User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity,bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false, FentaRix.CompleteHandlers CompleteEvent = null, FentaRix.CompleteHandlers CancelEvent = null)
        {
            // Filled on success with exactly two strings: the server bill ID first, then the bill
            // number.
            List<string> reValue = null;

            // Every failure, including one rethrown by the inner catch, ends in the outer catch,
            // which raises CancelEvent and rethrows wrapped.
            try
            {
                reValue = new List<string>();
                DataTable MTable = new DataTable();
                DataTable DTable = new DataTable();
                // CheckTable and MTable_Show are only created, passed on and disposed here.
                DataTable CheckTable = new DataTable();
                DataTable MTable_Show = new DataTable();

                // Both queries filter the SQLite tables by the same MID. SetSqliteValue formats it
                // for MID_Type, so MTable should hold one master row and DTable its detail rows.
                SqliteDataAdapter sqlda = new SqliteDataAdapter("Select * from "+M_TableName_CE + " Where "+MID_ColumnName+"=" + FunctionSet.SetSqliteValue(MID, MID_Type), DataBaseConnection.SqliteConn);
                sqlda.Fill(MTable);
                sqlda.SelectCommand.CommandText = "Select * from " + D_TableName_CE + " Where " + D_MID_ColumnName + "=" + FunctionSet.SetSqliteValue(MID, MID_Type);
                sqlda.Fill(DTable);
                sqlda.Dispose();

                // The server connection is reset before any server work, because the transaction
                // below is opened on DataBaseConnection.SqlConn.
                FunctionSet.ReSet_SqlServer_Connection();
                FunctionSet.Delete_XH_trigger(context);

                // A false result means the hook has already dealt with the bill. reValue must then
                // hold at least two entries, because CompleteEvent reads reValue[0] and reValue[1]
                // before the early return.
                if (!User_ChangeClass.Save_Bill_IsGotoRoutine(ref reValue, UDialog, context, ref MTable, ref DTable, ref MTable_Show, Bill_XMLID, BillName, Bill_TypeID,Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData, CompleteEvent, CancelEvent))
                {
                    if (CompleteEvent != null)
                    {
                        CompleteEvent.Invoke(new object[3] { context, reValue[0], reValue[1] });
                    }
                    return reValue;
                }
                //主表数据
                List<string> MInsert = new List<string>();
                // When true, MInsert is a list of master columns to leave out; when false, it is
                // the only columns allowed in.
                bool MIs_BL = false;
                //没有选择插入字段
                if (M_InsertStr.Contains('*'))
                {
                    MIs_BL = true;
                    string[] InsertArray = M_InsertStr.Split(new char[1] { '/' })[0].Split(new char[1] { ',' });
                    for (int x = 0; x < InsertArray.Length; x++)
                    {
                        MInsert.Add(InsertArray[x].ToUpper());
                    }
                }
                else
                {
                    // Without '*', the whole string is a comma list of included names. Names are
                    // upper-cased so the case-insensitive checks in the column loop can match.
                    string[] InsertArray = M_InsertStr.Split(new char[1] { ',' });
                    for (int x = 0; x < InsertArray.Length; x++)
                    {
                        MInsert.Add(InsertArray[x].ToUpper());
                    }
                }

                // Column list and value list are built in step. Columns keep their original names
                // in brackets, and values use the matching @ parameter names.
                string InsertM_Str = "Insert into " + M_TableName + "(";
                string InsertM_V ="";
                // Stays empty until assigned from the bill number, the max-ID hook or @@identity;
                // on the GOTO path it stays empty.
                string BillID = "";

                SqlCommand Scom = new SqlCommand("", DataBaseConnection.SqlConn);
                // Every server statement from here on, including those inside the hooks and the
                // detail inserts, runs on Scom under this single transaction.
                Scom.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                // Set when the bill name takes the GOTO route, which skips numbering and the
                // master insert and uses the GOTO detail hook instead.
                bool ISGOTOR = false;
                try
                {
                    if (NumberName != "")
                    {
                        MTable.Rows[0][NumberName].ToString();
                    }

                    List<string> ParameterNames = new List<string>();
                    List<object> ParameterValues = new List<object>();

                    // The hook may set values on Scom and fills name/value pairs that are applied
                    // over the built parameters just before the master insert runs.
                    User_ChangeClass.Set_SaveBill_Parameters_M(context, ref Scom, BillName, M_TableName, D_TableName, ref MTable, ref DTable, ref ParameterNames, ref ParameterValues);

                    string BillData = "";
                    // BillData_Column defaults to null, and null differs from "". The lookup then
                    // throws and the catch falls back to Bill_StartDate, as it also does for
                    // missing or unconvertible values.
                    if (BillData_Column != "")
                    {
                        try
                        {
                            // The fixed format with milliseconds is later turned back into a
                            // DateTime for the numbering and save hooks.
                            BillData = Convert.ToDateTime(MTable.Rows[0][BillData_Column]).ToString("yyyy-MM-dd HH:mm:ss.fff");
                        }
                        catch
                        {
                            BillData = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        }
                    }
                    else
                    {
                        BillData = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    }

                    string BillNumMax = "";
                    if (User_ChangeClass.Save_SqlServer_GOTO_Detail(context, BillName))
                    {
                        ISGOTOR = true;
                    }
                    else
                    {
                        #region 单据编号处理（1、单据编号输入窗体会给确定的编号2、单据自动生成的）
                        // With an empty NumberName no number is checked or generated, and
                        // BillNumMax is passed on as an empty string.
                        if (NumberName != "")
                        {
                            // A value containing the new-number placeholder text means the number
                            // must be generated; any other value is taken as a number typed by the
                            // user.
                            if (!MTable.Rows[0][NumberName].ToString().Contains("新单号"))
                            {//1、单据编号手动输入客户输入的编号（判断是否存在）
                                BillNumMax = MTable.Rows[0][NumberName].ToString();

                                if (BillNumMax == "")
                                {
                                    throw new Exception("单据编号不能为空");
                                }

                                // Only the number value is a parameter; the table and column names
                                // are concatenated into the SQL. A count above zero means the
                                // typed number is already on the server, and the save aborts.
                                Scom.CommandText = "Select Count(*) From " + M_TableName + " Where " + NumberName + " = @CheckBillNumber";
                                Scom.Parameters.AddWithValue("@CheckBillNumber", BillNumMax);
                                int BillNumCount = Convert.ToInt32(Scom.ExecuteScalar().ToString());
                                // The check parameter is removed so it does not leak into the
                                // insert that later reuses Scom.
                                Scom.Parameters.RemoveAt("@CheckBillNumber");
                                if (BillNumCount > 0)
                                {
                                    throw new Exception("单据编号重复");
                                }
                            }
                            else
                            {//2、单据编号是自动生成的
                                // Runs inside the transaction through Scom, so the generated
                                // number is checked against server data visible to this
                                // transaction.
                                BillNumMax = User_ChangeClass.NewOrderNo(context, BillName, Bill_TypeID , NumberName, M_TableName, M_TableName_CE, Scom, false, BillData, true, MTable, null, null, null, null);
                                if (BillNumMax == "")
                                {
                                    throw new Exception("单据编号不能为空");
                                }

                                Scom.CommandText = "Select Count(*) From " + M_TableName + " Where " + NumberName + " = @CheckBillNumber";
                                Scom.Parameters.AddWithValue("@CheckBillNumber", BillNumMax);
                                int BillNumCount = Convert.ToInt32(Scom.ExecuteScalar().ToString());
                                Scom.Parameters.RemoveAt("@CheckBillNumber");
                                // On a collision the clashing number is recorded as used, then one
                                // fresh number is requested. That second number is not counted
                                // again before use.
                                if(BillNumCount > 0)
                                {
                                    User_ChangeClass.Save_ADD_OrderNumberMax(null, ref Scom, BillName, Bill_TypeID, BillID, Convert.ToDateTime(BillData), BillNumMax, true, false);
                                    BillNumMax = User_ChangeClass.NewOrderNo(context, BillName, Bill_TypeID , NumberName, M_TableName, M_TableName_CE, Scom, false, BillData, true, MTable, null, null, null, null);
                                    if (BillNumMax == "")
                                    {
                                        throw new Exception("单据编号不能为空");
                                    }
                                }
                            }
                        }
                        //获取单号最大编号（记录单据编号最大值）
                        User_ChangeClass.Save_ADD_OrderNumberMax(context, ref Scom, BillName, Bill_TypeID, BillID, Convert.ToDateTime(BillData), BillNumMax, false, false);
                        #endregion

                        #region 单据ID处理
                        // If the ID column is the number column, the bill number doubles as the
                        // ID. Otherwise a non-identity ID comes from the max-ID hook now, and an
                        // identity ID is read after the insert.
                        if (MID_ColumnName.ToUpper() != NumberName.ToUpper())
                        {
                            if (!M_IsIdentity)
                            {
                                BillID = User_ChangeClass.Return_Bill_MaxID(context, ref Scom, BillName, Bill_TypeID,
                                                                                MID_ColumnName, BillID, M_TableName, true);
                            }
                        }
                        else
                        {
                            BillID = BillNumMax;
                        }
                        #endregion

                        // Clears leftovers from the numbering and ID queries, so only the
                        // parameters added in the column loop reach the insert.
                        Scom.Parameters.Clear();
                        // True until the first column is appended; it decides whether a leading
                        // comma is written.
                        bool Is_C = true;
                        for (int i = 0; i < MTable.Columns.Count; i++)
                        {
                            // Looks up this column's metadata row for the bill in the XML settings
                            // table; a column with no metadata row is treated as not marked.
                            DataRow[] MI = CommonVariable.DataSet_XML_Message.Tables[1].Select("BILL_XMLID=" + Bill_XMLID + " And COLUMNSNAME='" + MTable.Columns[i].ColumnName + "'");
                            string IsCanNull = "";
                            if (MI.Length > 0)
                            {
                                IsCanNull = MI[0]["COLUMNSNOTNULL"].ToString();
                            }
                            // Columns marked "NO" are left out when empty. DBNull also gives an
                            // empty string, so null values in those columns are skipped too.
                            if (IsCanNull.ToUpper() == "NO")
                            {
                                try
                                {
                                    object MObject = MTable.Rows[0][i];
                                    if (MObject == null)
                                    {
                                        MObject = "";
                                    }
                                    if (MObject.ToString() == "")
                                    {
                                        continue;
                                    }
                                }
                                catch
                                {

                                }
                            }

                            // Applies the include/exclude list built from M_InsertStr; names are
                            // compared in upper case.
                            if (MIs_BL)
                            {
                                if (MInsert.Contains(MTable.Columns[i].ColumnName.ToUpper()))
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (!MInsert.Contains(MTable.Columns[i].ColumnName.ToUpper()))
                                {
                                    continue;
                                }
                            }

                            // For an identity master table the ID column is left out so the server
                            // generates it; for a non-identity table every column may pass.
                            if ((M_IsIdentity && MTable.Columns[i].ColumnName.ToUpper() != MID_ColumnName.ToUpper()) || !M_IsIdentity)
                            {
                                // The two marker columns and DataRowView or HexBinary typed
                                // columns are never inserted.
                                if (MTable.Columns[i].ColumnName.ToUpper() != "LEAKINSERT".ToUpper() && MTable.Columns[i].ColumnName.ToUpper() != "ExceptLeak".ToUpper()
                                    && MTable.Columns[i].DataType.Name.ToUpper() != "DATAROWVIEW".ToUpper() && MTable.Columns[i].DataType.Name.ToUpper() != "HexBinary".ToUpper())
                                {
                                    string ValueType = MTable.Columns[i].DataType.Name.ToUpper();
                                    object ColumnValue = MTable.Rows[0][i];

                                    // Plain value types with a non-null value are bound directly;
                                    // other types and null values fall through to
                                    // SetSQLParameters.
                                    if (ValueType == "String".ToUpper() || ValueType == "Byte".ToUpper() || ValueType == "Boolean".ToUpper() || ValueType == "Int32".ToUpper() || ValueType == "Int64".ToUpper()
                                        || ValueType == "DateTime".ToUpper() || ValueType == "Single".ToUpper() || ValueType == "Double".ToUpper() || ValueType == "Decimal".ToUpper())
                                    {
                                        if (ColumnValue != null && ColumnValue != DBNull.Value)
                                        {
                                            object ParamValue = ColumnValue;

                                            // The local ID and number are replaced by the
                                            // server-side BillID and BillNumMax, so the inserted
                                            // row carries the new identifiers rather than the
                                            // SQLite ones.
                                            if (MTable.Columns.Contains(MID_ColumnName) && MID_ColumnName.ToUpper() == MTable.Columns[i].ColumnName.ToUpper() && !M_IsIdentity)
                                            {
                                                ParamValue = BillID;
                                            }
                                            if (MTable.Columns.Contains(NumberName) && NumberName.ToUpper() == MTable.Columns[i].ColumnName.ToUpper())
                                            {
                                                ParamValue = BillNumMax;
                                            }

                                            // The parameter name is the upper-cased column name
                                            // with the connection prefix and extension name
                                            // removed, e.g. column "Qty" gives "@QTY" when neither
                                            // text occurs in it.
                                            string ParamName = "@" + MTable.Columns[i].ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "");
                                            Scom.Parameters.AddWithValue(ParamName, ParamValue);

                                            if (Is_C)
                                            {
                                                Is_C = false;
                                                InsertM_Str += "[" + MTable.Columns[i].ColumnName + "]";
                                                InsertM_V += ParamName;
                                            }
                                            else
                                            {
                                                InsertM_Str += ",[" + MTable.Columns[i].ColumnName + "]";
                                                InsertM_V += "," + ParamName;
                                            }
                                            continue;
                                        }
                                    }


                                    // SetSQLParameters decides whether a parameter was added; the
                                    // column goes into the statement only when it returns true.
                                    if (FunctionSet.SetSQLParameters(Scom, MTable.Columns[i].ColumnName.Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "").ToUpper(), ValueType,
                                        MTable.Rows[0][i], BillName, false))
                                    {
                                        if (Is_C)
                                        {
                                            Is_C = false;
                                            InsertM_Str += "[" + MTable.Columns[i].ColumnName + "]";
                                            InsertM_V = "@" + MTable.Columns[i].ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "");
                                        }
                                        else
                                        {
                                            InsertM_Str += ",[" + MTable.Columns[i].ColumnName + "]";
                                            InsertM_V += ",@" + MTable.Columns[i].ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "");
                                        }
                                    }
                                }
                            }
                        }

                        // SqlDataPrefix is appended after the closing parenthesis of the values
                        // list.
                        InsertM_Str = InsertM_Str + ") values (" + InsertM_V + ")" + CommonVariable.SqlDataPrefix;

                        // Writes BillID and BillNumMax again into the named parameters, also
                        // covering columns that were bound through SetSQLParameters rather than
                        // the direct path.
                        if (MID_ColumnName.Trim().ToUpper() != NumberName.Trim().ToUpper() && !M_IsIdentity && Scom.Parameters.Contains("@"+MID_ColumnName.Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "").ToUpper()))
                        {
                            Scom.Parameters["@" + MID_ColumnName.Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "").ToUpper()].Value = BillID;
                        }

                        if (NumberName != "" && Scom.Parameters.Contains("@" + NumberName.Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "").ToUpper()))
                        {
                            Scom.Parameters["@" + NumberName.Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "").ToUpper()].Value = BillNumMax;
                        }

                        Scom.CommandText = InsertM_Str;
                        // Hook values override built ones by position. A name applies only if its
                        // upper-cased form is already a parameter and a value exists at the same
                        // index.
                        if (ParameterNames != null)
                        {
                            for (int i = 0; i < ParameterNames.Count; i++)
                            {
                                if (Scom.Parameters.Contains(ParameterNames[i].ToUpper()) && ParameterValues.Count > i)
                                {
                                    Scom.Parameters[ParameterNames[i].ToUpper()].Value = ParameterValues[i];
                                }
                            }
                        }
                        //1.保存主表
                        Scom.ExecuteNonQuery();
                        Scom.Parameters.Clear();

                        #region 单据ID处理
                        // @@identity returns the last identity produced on this connection, so it
                        // must run right after the master insert and before any other insert.
                        if (MID_ColumnName.Trim().ToUpper() != NumberName.Trim().ToUpper())
                        {
                            if (M_IsIdentity)
                            {
                                Scom.CommandText = "Select @@identity";
                                BillID = Scom.ExecuteScalar().ToString();
                            }
                        }
                        #endregion
                        

                        //保存SqlServer主表的数据最后 [有需要将SqlServer转换为PDA的数据库 例如：条码生成时 ]
                        User_ChangeClass.SaveSqlServer_MTable_Last(context, BillName, ref Scom, BillID, MID_ColumnName, M_TableName, Bill_TypeID, MTable, DTable,MID);
                    }
                    #region 保存SqlServer GOTO 表的数据
                    // The GOTO hook runs instead of the master insert, using the same transaction.
                    if (ISGOTOR)
                    {
                        User_ChangeClass.Save_SqlServer_GOTO_Detail_Last(context, ref Scom, BillName, ref MTable, ref DTable, M_TableName, D_TableName, MID_ColumnName);
                    }
                    #endregion



                    //插入订单明细表事务级
                    Save_Order_GoodsList(UDialog, context, ref Scom, BillName, M_TableName, Bill_TypeID, BillID,
                         D_TableName, D_InsertStr, D_MID_ColumnName, DID_ColumnName, D_IsIdentity, MTable, DTable, D_Index_Column, IsAutoUpData); 


                    //3.保存PDA数据库订单主表数据
                    User_ChangeClass.SavePDA_D_Last(context, BillName, ref Scom, ref BillID, FunctionSet.SetSqliteValue(BillID, MID_Type),
                        MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, MTable, DTable, Convert.ToDateTime(BillData), true, BillNumMax);

                    string strPDA_MJson = "";
                    try
                    {
                        strPDA_MJson = FunctionSet.DataTableToJson(MTable.Rows[0]);
                        if (strPDA_MJson.Length > 4000)
                        {
                            strPDA_MJson = strPDA_MJson.Substring(0, 3950);
                        }
                    }
                    catch
                    {
                    }


                    // Added before the commit, but a failed commit still throws, and the caller
                    // never receives the list in that case.
                    reValue.Add(BillID.ToString());
                    reValue.Add(BillNumMax);

                    // Commits master and detail together. The SQLite update that follows is
                    // outside this transaction.
                    Scom.Transaction.Commit();

                    // Marks the local master row as uploaded and writes BillID into
                    // Bill_RowUpdateTime, using the original local MID to find the row.
                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.SQLSERVER_PDA, "UPDATE " + M_TableName_CE + " SET Bill_UpLoad='是',Bill_RowUpdateTime='" + BillID + "'"
                    + " Where " + MID_ColumnName + "=" + FunctionSet.SetSqliteValue(MID, MID_Type), true, 60, false, true);

                    try
                    {
                        Scom.Dispose();
                        MTable.Dispose();
                        DTable.Dispose();
                        CheckTable.Dispose();
                        MTable_Show.Dispose();
                    }
                    catch
                    {

                    }
                    //该存储过程用于保存订单最新数据到SqlServer存储过程
                    User_ChangeClass.SaveSqlServer_Last(context, BillName, MID, BillID, MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, MTable, DTable, Convert.ToDateTime(BillData), true, BillNumMax);
                    if (CompleteEvent != null)
                    {
                        // Success reports the server ID and number, matching the two entries in
                        // reValue.
                        CompleteEvent.Invoke(new object[3] { context, BillID, BillNumMax });
                    }
                }
                catch (Exception er)
                {
                    try
                    {
                        // Rolls back whatever the transaction has done so far, then disposes the
                        // command and tables; errors during cleanup are swallowed so the original
                        // exception is the one rethrown.
                        if (Scom != null)
                        {
                            if (Scom.Transaction != null)
                            {
                                Scom.Transaction.Rollback();
                            }
                            Scom.Dispose();
                        }

                        if (MTable != null)
                        {
                            MTable.Dispose();
                        }
                        if (DTable != null)
                        {
                            DTable.Dispose();
                        }
                        if (CheckTable != null)
                        {
                            CheckTable.Dispose();
                        }
                        if (MTable_Show != null)
                        {
                            MTable_Show.Dispose();
                        }
                    }
                    catch
                    {

                    }


                    // The message is kept and the cause becomes the inner exception; the outer
                    // catch wraps it once more.
                    throw new Exception(er.Message, er);
                }
                return reValue;
            }
            catch(Exception er)
            {
                if (CancelEvent != null)
                {
                    // Failure passes empty ID and number strings plus the exception, so handlers
                    // can tell it from the three-element success call.
                    CancelEvent.Invoke(new object[4] { context, "", "", er });
                }
                throw new Exception(er.Message, er);
            }
        }

        /// <summary>
        /// 添加订单明细
        /// </summary>
        public static void Save_Order_GoodsList(FentaRix.User_ProgressBarDialog UDialog, Context context, ref SqlCommand SqlComm, string BillName, string M_TableName,string Bill_TypeID, string Main_ID,
             string D_TableName, string D_InsertStr, string D_MID_ColumnName, string DID_ColumnName, bool D_IsIdentity, DataTable MTable, DataTable DTable, string D_IndexColumn, bool IsAutoUpData = false)
        {
            // Inserts each detail row with the caller's command and transaction, so nothing
            // commits here. Main_ID links each row to its master; DInsert works like the master
            // column list.
            List<string> DInsert = new List<string>();

            bool DIs_BL = false;
            //没有选择插入字段
            if (D_InsertStr.Contains('*'))
            {
                DIs_BL = true;
                string[] InsertArray = D_InsertStr.Split(new char[1] { '/' })[0].Split(new char[1] { ',' });
                for (int x = 0; x < InsertArray.Length; x++)
                {
                    DInsert.Add(InsertArray[x].ToUpper());
                }
            }
            else
            {
                string[] InsertArray = D_InsertStr.Split(new char[1] { ',' });
                for (int x = 0; x < InsertArray.Length; x++)
                {
                    DInsert.Add(InsertArray[x].ToUpper());
                }
            }
            // The three bookkeeping columns always join the list. In exclude mode they are never
            // inserted; in include mode the update-time and state columns are, while the
            // row-number column is filtered below in both modes.
            DInsert.Add(CommonVariable.Row_LastUpDateTime.ToUpper());
            DInsert.Add(CommonVariable.Row_StateName.ToUpper());
            DInsert.Add(CommonVariable.PDA_RowNum.ToUpper());

            // Kept across rows; it holds the ID from the max-ID hook or @@identity for the current
            // row, and the previous row's value otherwise.
            string Insert_ID = "";
            //2.保存订单商品
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if (D_MID_ColumnName != "")
                {
                    try
                    {
                        // An empty link column is filled with 0 for plain types or "" otherwise,
                        // so it passes the null check and is bound directly, where it is then
                        // replaced by Main_ID.
                        if (DTable.Rows[i][D_MID_ColumnName] == null || DTable.Rows[i][D_MID_ColumnName] == DBNull.Value)
                        {
                            string ParameValueType = DTable.Columns[D_MID_ColumnName].DataType.Name.ToUpper();
                            if (ParameValueType == "String".ToUpper() || ParameValueType == "Byte".ToUpper() || ParameValueType == "Boolean".ToUpper()
                                            || ParameValueType == "Int32".ToUpper() || ParameValueType == "Int64".ToUpper() || ParameValueType == "DateTime".ToUpper()
                                            || ParameValueType == "Single".ToUpper() || ParameValueType == "Double".ToUpper() || ParameValueType == "Decimal".ToUpper())
                            {
                                try
                                {
                                    DTable.Rows[i][D_MID_ColumnName] = 0;
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                try
                                {
                                    DTable.Rows[i][D_MID_ColumnName] = "";
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }


                // Checked once per row. The flag is cleared before throwing, so the next upload
                // starts unblocked, and the exception makes the caller roll back the whole bill.
                if (IsAutoUpData && Auto_Bill_Class.IsAuto_Bill_Row_IsStop)
                {
                    Auto_Bill_Class.IsAuto_Bill_Row_IsStop = false;
                    throw new Exception("停止上传");
                }

                // The progress text is set on the UI thread; it requires the context to be an
                // Activity, and its row number counts from zero.
                if (context != null && UDialog != null)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        try
                        {
                            UDialog.SetMessage("正在上传第" + i.ToString() + "行 / 共" + DTable.Rows.Count.ToString() + "行");
                        }
                        catch
                        {
                        }
                    });
                }
                SqlComm.Parameters.Clear();

                #region 保存创建订单明细
                // When the hook returns false no detail row is inserted, but the stop check and
                // progress update still run for every row.
                if (User_ChangeClass.Save_Is_Deatil(BillName))
                {
                    string InsertDe = "Insert into " + D_TableName + "(";
                    string InsertDV = "";

                    List<string> ParameterNames = new List<string>();
                    List<object> ParameterValues = new List<object>();

                    // Fills per-row override pairs for row i, which are applied only if the insert
                    // below is executed.
                    User_ChangeClass.Set_SaveBill_Parameters_D(context, ref SqlComm, BillName, M_TableName, D_TableName, ref MTable, ref DTable,ref ParameterNames, ref ParameterValues,i);

                    //分录
                    if (DID_ColumnName != "" && !D_IsIdentity && DID_ColumnName.ToUpper() != D_MID_ColumnName.ToUpper())
                    {
                        //创建订单详情的字段最大值
                        Insert_ID = User_ChangeClass.Return_Bill_MaxID(context, ref SqlComm, BillName, Bill_TypeID, DID_ColumnName, Main_ID, D_TableName, false);
                    }
                    bool DIs_C = true;
                    for (int J = 0; J < DTable.Columns.Count; J++)
                    {
                        if (DIs_BL)
                        {
                            if (DInsert.Contains(DTable.Columns[J].ColumnName.ToUpper()))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!DInsert.Contains(DTable.Columns[J].ColumnName.ToUpper()))
                            {
                                continue;
                            }
                        }

                        if (DTable.Columns[J].DataType.Name.ToUpper() != "DATAROWVIEW".ToUpper()
                            && DTable.Columns[J].DataType.Name.ToUpper() != "HexBinary".ToUpper()
                            && DTable.Columns[J].ColumnName.ToUpper() != CommonVariable.PDA_RowNum.ToUpper())
                        {
                            // For an identity detail table the entry ID column is left out so the
                            // server generates it.
                            if ((D_IsIdentity && DTable.Columns[J].ColumnName.ToUpper() != DID_ColumnName.ToUpper()) || !D_IsIdentity)
                            {

                                string ValueType = DTable.Columns[J].DataType.Name.ToUpper();

                                if (ValueType == "String".ToUpper() || ValueType == "Byte".ToUpper() || ValueType == "Boolean".ToUpper() || ValueType == "Int32".ToUpper() || ValueType == "Int64".ToUpper()
                                        || ValueType == "DateTime".ToUpper() || ValueType == "Single".ToUpper() || ValueType == "Double".ToUpper() || ValueType == "Decimal".ToUpper())
                                {
                                    if (DTable.Rows[i][J] != null && DTable.Rows[i][J] != DBNull.Value)
                                    {
                                        object ParamValue = DTable.Rows[i][J];

                                        // The index column is renumbered from one, e.g. the third
                                        // row (i = 2) gets 3, whatever value it held locally.
                                        if (DTable.Columns.Contains(D_IndexColumn) && D_IndexColumn.ToUpper() == DTable.Columns[J].ColumnName.ToUpper())
                                        {
                                            ParamValue = i + 1;
                                        }
                                        if (DTable.Columns.Contains(D_MID_ColumnName) && D_MID_ColumnName.ToUpper() == DTable.Columns[J].ColumnName.ToUpper())
                                        {
                                            ParamValue = Main_ID;
                                        }
                                        if (DTable.Columns.Contains(DID_ColumnName) && DID_ColumnName.ToUpper() == DTable.Columns[J].ColumnName.ToUpper() && !D_IsIdentity)
                                        {
                                            ParamValue = Insert_ID;
                                        }

                                        string ParamName = "@" + DTable.Columns[J].ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "");
                                        SqlComm.Parameters.AddWithValue(ParamName, ParamValue);

                                        if (DIs_C)
                                        {
                                            DIs_C = false;

                                            InsertDe += "[" + DTable.Columns[J].ColumnName + "]";
                                            InsertDV = ParamName;
                                        }
                                        else
                                        {
                                            InsertDe += ",[" + DTable.Columns[J].ColumnName + "]";
                                            InsertDV += "," + ParamName;
                                        }
                                        continue;
                                    }
                                }

                                
                                if (FunctionSet.SetSQLParameters(SqlComm, DTable.Columns[J].ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, ""), ValueType,
                                    DTable.Rows[i][J], "", false))
                                {
                                    if (DIs_C)
                                    {
                                        DIs_C = false;
                                        InsertDe += "[" + DTable.Columns[J].ColumnName + "]";
                                        InsertDV = "@" + DTable.Columns[J].ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "");
                                    }
                                    else
                                    {
                                        InsertDe += ",[" + DTable.Columns[J].ColumnName + "]";
                                        InsertDV += ",@" + DTable.Columns[J].ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "");
                                    }
                                }
                            }
                        }
                    }

                    if (DID_ColumnName != "" && !D_IsIdentity && SqlComm.Parameters.Contains("@"+DID_ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "")))
                    {
                        // As for the master, the server values are written again into the named
                        // parameters to cover columns bound through SetSQLParameters.
                        SqlComm.Parameters["@" + DID_ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "")].Value = Insert_ID;
                    }
                    if (DTable.Columns.Contains(D_IndexColumn) && D_IndexColumn != "")
                    {
                        if (SqlComm.Parameters.Contains("@" + D_IndexColumn.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "")))
                        {
                            SqlComm.Parameters["@" + D_IndexColumn.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "")].Value = i + 1;
                        }
                        // The new index is also written back into DTable, so the hooks called
                        // afterwards see the renumbered value.
                        DTable.Rows[i][D_IndexColumn.ToUpper()] = i+1;
                    }
                    if (SqlComm.Parameters.Contains("@"+D_MID_ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "")))
                    {
                        SqlComm.Parameters["@" + D_MID_ColumnName.ToUpper().Replace(CommonVariable.SqlConnectPrefix, "").Replace(CommonVariable.SqlConnectExtName, "")].Value = Main_ID;
                    }
                    // SqlDataPrefix is appended after the values list, as for the master insert.
                    SqlComm.CommandText = InsertDe + ") values (" + InsertDV + ")" + CommonVariable.SqlDataPrefix;

                    #region 保存到门店数据库明细
                    // The standard insert runs only when this hook returns true; a false result
                    // leaves the row to the hook.
                    if (User_ChangeClass.Save_SqlServer_Not_Detail(context, ref SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, D_MID_ColumnName, i, Main_ID, Bill_TypeID))
                    {
                        if (ParameterNames != null)
                        {
                            for (int x = 0; x < ParameterNames.Count; x++)
                            {
                                if (SqlComm.Parameters.Contains(ParameterNames[x].ToUpper()) && ParameterValues.Count > x)
                                {
                                    SqlComm.Parameters[ParameterNames[x].ToUpper()].Value = ParameterValues[x];
                                }
                            }
                        }
                        SqlComm.ExecuteNonQuery();
                        // Parameters are cleared so the @@identity query and the next row start
                        // with no leftover values.
                        SqlComm.Parameters.Clear();
                    }
                    #endregion


                    if (D_IsIdentity)
                    {
                        // Reads the identity generated on this connection, so it depends on the
                        // detail insert being the most recent one.
                        SqlComm.CommandText = "Select @@identity";
                        try
                        {
                            Insert_ID = SqlComm.ExecuteScalar().ToString();
                        }
                        catch
                        {
                            throw new Exception("创建订单详情的ID或分录ID有误，请选中的创建订单详情表的ID或分录ID不是主键自增字段");
                        }
                    }

                    // Runs for each row after its insert, with the row index, the master ID and
                    // this row's entry ID.
                    User_ChangeClass.SaveSqlServer_D_OnRow(context, BillName, ref SqlComm, Main_ID, Insert_ID, D_TableName, Bill_TypeID, MTable, DTable, i);
                   
                }
                #endregion
            }


        }

     }
}
