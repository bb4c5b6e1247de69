/*
 * Copies a bill stored in the device's local SQLite tables into SQL Server in one SQL Server
 * transaction, and can also register pallet/box serial numbers for each detail row. SN_Auto_Bill
 * reads the bill's serial-number settings from the shared XML message data set, asks a hook
 * whether saving may go ahead, and then calls Save_Order_UpData_SN. That method loads the master,
 * detail and serial rows from SQLite, settles the bill number and master ID, builds and runs the
 * master INSERT, and then calls Save_Order_GoodsList_SN. Save_Order_GoodsList_SN inserts each
 * detail row and its serials using the same SqlCommand and transaction. XH_Bill.User_ChangeClass
 * hooks run before and after each stage and can change the tables or parameters, or skip stages.
 * On success the transaction is committed, the local master row is stamped, and the new master ID
 * and bill number are returned.
 */
using Android.Content;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
    public partial class Save_Bill_SN_Class
    {
        /// <summary>
        /// 托盘/箱 自动反写
        /// </summary>
        /// <param name="BillData_Column">单据日期列名，为空或取值失败时使用单据起始日期</param>
        /// <param name="M_TableName_CE">主表CE表名</param>
        /// <param name="D_TableName_CE">从表CE表名</param>
        /// <param name="IsAutoUpData">是否是自动上传</param>
        /// <returns>反写成功时返回主表ID与单据单号；未反写或出错时为空列表</returns>
        public static List<string> SN_Auto_Bill(string XmlID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, FentaRix.User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            // Stays empty unless the save runs and returns a list. Any exception below is
            // swallowed by the empty catch, so callers get an empty list both when nothing was
            // saved and when saving failed.
            List<string> MsgList = new List<string>();
            // Serial-number settings handed to the save. They keep their defaults when BillName
            // has no row in the XML message table.
            FentaRix.SN_Class SN_Pris = new FentaRix.SN_Class();
            try
            {
                #region 权限信息
                // Looks up the bill's settings row by bill name. Only the first match is used.
                DataRow[] Row_SN = CommonVariable.DataSet_XML_Message.Tables[XML_MessageTableName].Select("Bill='" + BillName + "'");
                if (Row_SN.Length != 0)
                {
                    // A blank value or "0" in Is_Out means inbound (Is_Out = 0); any other value
                    // means outbound (1). The detail save turns this into the boolean it passes to
                    // UpLond_SaveSn_Add.
                    if (Row_SN[0]["Is_Out"].ToString().Trim() == "" || Row_SN[0]["Is_Out"].ToString().Trim() == "0")
                    {
                        SN_Pris.Is_Out = 0;
                    }
                    else
                    {
                        SN_Pris.Is_Out = 1;
                    }
                    // SN_Check is stored one higher than SN_Type. SN_Check 1 gives 0 (no serial
                    // handling) and 2 gives 1, the only value for which serial rows are read and
                    // saved later. A stored 0 would give -1, which the next line clamps to 0.
                    SN_Pris.SN_Type = Convert.ToInt32(Row_SN[0]["SN_Check"]) - 1;
                    if (SN_Pris.SN_Type == -1) { SN_Pris.SN_Type = 0; }
                    if (SN_Pris.SN_Type != 0)
                    {
                        #region 获取托盘/箱权限
                        // Takes the first SN configuration row for Bill_XMLID. If there is none,
                        // indexing [0] throws and the outer catch returns the empty list. The
                        // copied fields name the SQL Server and local serial tables and the
                        // columns that link serials to bills.
                        SN_Pris.SN_DataRow = CommonVariable.DataSet_XML_Message.Tables["SN"].Select("XML_ID=" + Bill_XMLID)[0];
                        SN_Pris.SN_TableName = SN_Pris.SN_DataRow["SN_TableName"].ToString();
                        SN_Pris.SN_TableName_CE = SN_Pris.SN_DataRow["SN_TableName_CE"].ToString();
                        SN_Pris.Sn_SerialNumberColumn = SN_Pris.SN_DataRow["SN_SerialNumberColumn"].ToString();
                        SN_Pris.SN_SelectSql = SN_Pris.SN_DataRow["SN_SelectSql"].ToString();
                        SN_Pris.SN_SNColumn = SN_Pris.SN_DataRow["SN_SNColumn"].ToString();
                        SN_Pris.MID_Column = SN_Pris.SN_DataRow["MID_Column"].ToString();
                        SN_Pris.QtyColumn = SN_Pris.SN_DataRow["QtyColumn"].ToString();
                        SN_Pris.GoodIDColumn = SN_Pris.SN_DataRow["GoodIDColumn"].ToString();
                        SN_Pris.KeyColumn = SN_Pris.SN_DataRow["KeyColumn"].ToString();
                        #endregion
                    }
                }
                #endregion
                #region 送货确认
                bool User_SH_IsCheck = true;
                #endregion

                // The hook receives User_SH_IsCheck by ref and can clear it to veto the save. The
                // flag starts true, so the save runs when the hook leaves it unchanged.
                User_SH_IsCheck = true;
                XH_Bill.User_ChangeClass.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, "", "", null, null, true, ref User_SH_IsCheck, false);
                if (User_SH_IsCheck)  //数据回写
                {
                    // Runs without a progress dialog or context. XmlID is passed in the Bill_XMLID
                    // position, and IsAutoUpData is passed as true, which turns on the stop-flag
                    // check in the detail loop.
                    MsgList = Save_Order_UpData_SN(null, null, XmlID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, SN_Pris, false, BillData_Column:BillData_Column, IsAutoUpData:true);
                }
            }
            catch { }
            return MsgList;
        }

        /// <summary>
        /// 订单反写
        /// </summary>
        /// <param name="SN_Privilege">批号，SN_Privilege=null，则不处理图号信息</param>
        /// <param name="CompleteEvent">调用:CompleteEvent.Invoke(sender, odj1, odj2);</param>
        /// <param name="CancelEvent">调用:CancelEvent.Invoke(sender, odj1, odj2,odj_Exception);</param>
        /// <param name="BillData_Column">单据日期列名，为空或取值失败时使用单据起始日期</param>
        public static List<string> Save_Order_UpData_SN(FentaRix.User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, FentaRix.SN_Class SN_Privilege, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false, FentaRix.CompleteHandlers CompleteEvent = null, FentaRix.CompleteHandlers CancelEvent = null)
        {
            try
            {
                List<string> MsgList = new List<string> ();
                // Checks that the SQL Server host answers before any data is touched. If it does
                // not, the error is shown on the UI thread (only when a context was given), the
                // progress dialog is closed, and an empty list is returned without throwing.
                if (FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, true) == false)
                { if (context != null) { ((Android.App.Activity)context).RunOnUiThread(() => { FunctionSet.MessgeError(context, null, "没有SQL Server数据库连接！", "", "", true); try { if (UDialog != null) { UDialog.Dismiss(); } } catch { } }); } return MsgList; }

                #region SQLite
                DataTable MTable = new DataTable ();
                DataTable DTable = new DataTable ();
                // Loads the bill's master rows from the local copy table, filtered by MID
                // formatted for SQLite according to MID_Type. Later code reads only Rows[0], so
                // one master row per MID is expected.
                SqliteDataAdapter SQ_Adapter = new SqliteDataAdapter ("select * from " + M_TableName_CE + " where " + MID_ColumnName + "=" + FunctionSet.SetSqliteValue (MID, MID_Type), DataBaseConnection.SqliteConn);
                SQ_Adapter.Fill(MTable);
                // Reuses the same adapter and connection to load the detail rows, which point to
                // the master through D_MID_ColumnName.
                SQ_Adapter.SelectCommand.CommandText = "select * from " + D_TableName_CE + " where " + D_MID_ColumnName + "=" + FunctionSet.SetSqliteValue (MID, MID_Type);
                SQ_Adapter.Fill(DTable);


                // Stays an empty table unless serial handling is on (SN_Type 1). Because it always
                // exists, later code can dispose it on every path.
                DataTable SN_Table = new DataTable ();
                if (SN_Privilege != null && SN_Privilege.SN_Type == 1)
                {
                    SQ_Adapter.SelectCommand.CommandText = "select * from " + SN_Privilege.SN_TableName_CE + " where " + SN_Privilege.MID_Column + "=" + FunctionSet.SetSqliteValue (MID, MID_Type);
                    SQ_Adapter.Fill(SN_Table);
                }
                // A bill without detail rows is rejected with error 1011 before anything is
                // written to SQL Server.
                if (DTable.Rows.Count == 0)
                {
                    FunctionSet.MessgeError(context, null, "1011:单据无明细！", "", BillName, true);
                    MsgList.Clear();
                    return MsgList;
                }
                SQ_Adapter.Dispose();
                #endregion
                // The connection is reset before the triggers step and before the transaction
                // begins, so every later command runs on the fresh SqlConn.
                FunctionSet.ReSet_SqlServer_Connection();
                #region 清空SQL_Server的触发器
                FunctionSet.Delete_XH_trigger(context);
                #endregion
                // Lets the bill-specific hook handle the save itself; it may edit the three tables
                // by ref and fill MsgList. When it returns false, the generic save is skipped and
                // MsgList[0] and MsgList[1] are read for CompleteEvent, so the hook must have
                // added at least two entries whenever a CompleteEvent is supplied.
                if (XH_Bill.User_ChangeClass.Save_Bill_IsGotoRoutine(ref MsgList, UDialog, context, ref MTable, ref DTable, ref SN_Table, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData, CompleteEvent, CancelEvent) == false)
                {
                    if (CompleteEvent != null) { CompleteEvent.Invoke(context, MsgList[0], MsgList[1]); }
                    return MsgList;
                }
                List<string> WYunstr = new List<string> ();
                bool _Bool = false;
                // M_InsertStr selects the master columns to write. If it contains "*", it is an
                // exclusion list: the part before the first '/' is split on commas and those
                // columns are skipped. Otherwise only the listed columns are written. Example:
                // "*,REMARK/x" skips REMARK, while "BILLNO,DATE" writes only BILLNO and DATE.
                // Names are compared in upper case.
                if (M_InsertStr.Contains ("*") == true)
                {
                    _Bool = true;
                    string[] Insert = M_InsertStr.Split ('/') [0].Split (',');
                    for (int i = 0; i < Insert.Length; i++)
                    {
                        WYunstr.Add (Insert [i].ToUpper ());
                    }
                }
                else
                {
                    string[] Insert = M_InsertStr.Split (',');
                    for (int i = 0; i < Insert.Length; i++)
                    {
                        WYunstr.Add (Insert [i].ToUpper ());
                    }
                }
                // The INSERT text is built column by column. Bracketed names go into M_InsertInto,
                // and M_InsertValue collects inline numbers or parameter placeholders in the same
                // order.
                string M_InsertInto = "Insert Into " + M_TableName + "(";
                string M_InsertValue = "";
                string Main = "";
                // One command and one transaction serve the master insert, every detail insert,
                // the serial rows and all hooks that take SqlComm by ref. Either all of them
                // commit together or the catch below rolls all of them back.
                SqlCommand SqlComm = new SqlCommand("", DataBaseConnection.SqlConn);
                SqlComm.Transaction = DataBaseConnection.SqlConn.BeginTransaction();     // 启动事物
                // Set when a hook takes over the master save. The master insert is then skipped,
                // and Save_SqlServer_GOTO_Detail_Last runs before the details.
                bool User_Save_Is_Detail = false;
                try
                {
                    #region 单据单号
                    string BillID = "";
                    if (NumberName != "") { BillID = MTable.Rows[0][NumberName].ToString(); }
                    #endregion
                    List<string> PN_List = new List<string>();
                    List<Object> PV_List = new List<Object>();
                    // Collects extra parameter names and values from the hook. They are applied to
                    // the master INSERT just before it executes and override the values taken from
                    // MTable.
                    XH_Bill.User_ChangeClass.Set_SaveBill_Parameters_M(context, ref SqlComm, BillName, M_TableName, D_TableName, ref  MTable, ref DTable, ref PN_List, ref PV_List);

                    // Date in yyyy-MM-dd form used for bill-number generation and by the later
                    // hooks. An empty column name uses Bill_StartDate. A column whose value is
                    // missing or is not a date falls back to the same start date through the
                    // catch.
                    string sCalcDate = "";
                    if (BillData_Column == "") { sCalcDate = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd"); }
                    else
                    {
                        try
                        { sCalcDate = Convert.ToDateTime(MTable.Rows[0][BillData_Column]).ToString("yyyy-MM-dd"); }
                        catch
                        { sCalcDate = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd"); }
                    }

                    BillID = "";
                    // When this hook returns true, no bill number or master ID is produced here,
                    // so BillID and Main keep their empty values.
                    if (XH_Bill.User_ChangeClass.Save_SqlServer_GOTO_Detail(context, BillName) == true) { User_Save_Is_Detail = true; }
                    else
                    {
                        if (NumberName != "")
                        {
                            // A local number without the USER_NULLYUN marker is kept as entered,
                            // but it must not already exist in M_TableName; otherwise the save
                            // fails with "单据原号已被使用". A number that contains the marker is replaced
                            // by a newly generated one.
                            if (!MTable.Rows[0][NumberName].ToString().Contains(USet.USER_NULLYUN))
                            {
                                BillID = MTable.Rows[0][NumberName].ToString();
                                if (BillID == "") { throw new Exception("单据单号获取异常！"); }
                                // Quotes in the number are doubled so the N'...' literal stays
                                // well formed.
                                SqlComm.CommandText = "Select COUNT(*) From " + M_TableName + " Where " + NumberName + "=N'" + BillID.Replace("'", "''") + "'";
                                if (Convert.ToInt32(SqlComm.ExecuteScalar().ToString()) > 0) { throw new Exception("单据原号已被使用！"); }
                            }
                            else
                            {
                                // Generates a number for sCalcDate through the shared command, so
                                // the lookup also sees rows already written in this transaction.
                                BillID = XH_Bill.User_ChangeClass.NewOrderNo(context, BillName, Bill_TypeID, NumberName, M_TableName, M_TableName_CE, SqlComm, false, sCalcDate, true);

                                if (BillID == "") { throw new Exception("单据单号获取异常！"); }
                                SqlComm.CommandText = "Select COUNT(*) From " + M_TableName + " Where " + NumberName + "=N'" + BillID.Replace("'", "''") + "'";
                                // If the generated number is already taken, the counter update is
                                // called with that number and its first flag set to true, and one
                                // more number is generated. That second number is used as it is.
                                if (Convert.ToInt32(SqlComm.ExecuteScalar().ToString()) > 0)
                                {
                                    XH_Bill.User_ChangeClass.Save_ADD_OrderNumberMax(null, ref SqlComm, BillName, Bill_TypeID, Main, Convert.ToDateTime(sCalcDate), BillID, true, false);
                                    BillID = XH_Bill.User_ChangeClass.NewOrderNo(context, BillName, Bill_TypeID, NumberName, M_TableName, M_TableName_CE, SqlComm, false, sCalcDate, true);
                                    if (BillID == "") { throw new Exception("单据单号获取异常！"); }
                                }
                            }
                        }
                        // Records the final number with the first flag set to false. This call is
                        // made even when NumberName is empty and BillID is therefore blank.
                        XH_Bill.User_ChangeClass.Save_ADD_OrderNumberMax(null, ref SqlComm, BillName, Bill_TypeID, Main, Convert.ToDateTime(sCalcDate), BillID, false, false);
                        // Chooses the master ID. When the ID column is also the number column, the
                        // bill number is the ID. Otherwise a non-identity ID comes from
                        // Return_Bill_MaxID now, and an identity ID is read with @@IDENTITY after
                        // the insert.
                        if (MID_ColumnName.ToUpper() != NumberName.ToUpper())
                        {
                            if (M_IsIdentity == false)
                            {
                                Main = XH_Bill.User_ChangeClass.Return_Bill_MaxID(context, ref SqlComm, BillName, Bill_TypeID, MID_ColumnName, Main, M_TableName, true);
                            }
                        }
                        else
                        {
                            Main = BillID;
                        }

                        #region 主表
                        // Removes parameters left over from the number checks before the master
                        // columns are added.
                        SqlComm.Parameters.Clear();
                        // Stays true until the first column is appended, so neither the column
                        // list nor the value list starts with a separator.
                        bool BNON = true;
                        for (int Kber = 0; Kber < MTable.Columns.Count; Kber++)
                        {
                            #region 检查隐藏字段
                            // Columns flagged IsIntoData = TRUE in this XML_ID's column settings
                            // are left out of the insert when their value is null, DBNull or
                            // empty. With a non-empty value they pass on to the normal filters
                            // below.
                            DataRow[] Row_P = CommonVariable.DataSet_XML_Message.Tables[XML_ColumnTableName].Select("XML_ID='" + Bill_XMLID + "' and Column_Name='" + MTable.Columns[Kber].ColumnName + "'");
                            string HIDE_IntoData = "";
                            if (Row_P.Length != 0) { HIDE_IntoData = Row_P[0]["IsIntoData"].ToString(); }
                            #endregion
                            if (HIDE_IntoData.ToUpper() == "TRUE")
                            {
                                try
                                {
                                    object HIDE_Vale = MTable.Rows[0][Kber];
                                    if (HIDE_Vale == null) { HIDE_Vale = ""; }
                                    if (HIDE_Vale.ToString() == "") { continue; }
                                }
                                catch { }
                            }
                            // Applies the M_InsertStr list: in "*" mode a listed column is
                            // skipped; in list mode an unlisted column is skipped.
                            if (_Bool)
                            {
                                if (WYunstr.Contains(MTable.Columns[Kber].ColumnName.ToUpper()))
                                { continue; }
                            }
                            else
                            {
                                if (!WYunstr.Contains(MTable.Columns[Kber].ColumnName.ToUpper()))
                                { continue; }
                            }

                            // An identity MID column is never written, because SQL Server assigns
                            // its value.
                            if (M_IsIdentity && MTable.Columns[Kber].ColumnName.ToUpper() == MID_ColumnName.ToUpper())
                            { }
                            else
                            {
                                // Row-identity columns (Sql_UID, SC_Sql_UID) and bitmap or binary
                                // columns are never copied to SQL Server.
                                if (MTable.Columns[Kber].ColumnName.ToUpper() != USet.Sql_UID.ToUpper() &&
                                  MTable.Columns[Kber].ColumnName.ToUpper() != XH_StockCheck.SC_Sql_UID.ToUpper() &&
                                  MTable.Columns[Kber].DataType.Name.ToUpper() != "BITMAP" &&
                                  MTable.Columns[Kber].DataType.Name.ToUpper() != "BINARY")
                                {
                                    string _ValueType = MTable.Columns[Kber].DataType.Name.ToUpper();
                                    object _ValueData = MTable.Rows[0][Kber];
                                    // Non-null numeric values are written straight into the VALUES
                                    // text after DecmailToString formatting, rather than as
                                    // parameters. The match is on the upper-case DataType.Name, so
                                    // Int32, Int64 and Decimal columns take this path. A null
                                    // numeric value falls through to the parameter path.
                                    if (_ValueType == "LONG".ToUpper() || _ValueType == "INTEGER".ToUpper()
                                        || _ValueType == "INT".ToUpper() || _ValueType == "INT32".ToUpper()
                                        || _ValueType == "INT64".ToUpper() || _ValueType == "SHORT".ToUpper()
                                        || _ValueType == "DECIMAL".ToUpper())
                                    {
                                        if (_ValueData != null && _ValueData != System.DBNull.Value)
                                        {
                                            string _ValueData_Str = FunctionSet.DecmailToString(_ValueData.ToString());
                                            // On the inline path, the MID column value is replaced
                                            // by Main (when the column is not an identity) and the
                                            // number column value by BillID. The values read from
                                            // SQLite are not used for these keys.
                                            if (MTable.Columns.Contains(MID_ColumnName) == true && MID_ColumnName.ToUpper() == MTable.Columns[Kber].ColumnName.ToUpper())
                                            {
                                                if (M_IsIdentity == false)
                                                { _ValueData_Str = Main; }
                                            }
                                            if (MTable.Columns.Contains(NumberName) == true && NumberName.ToUpper() == MTable.Columns[Kber].ColumnName.ToUpper())
                                            { _ValueData_Str = BillID; }
                                            if (BNON)
                                            {
                                                BNON = false;
                                                M_InsertInto = M_InsertInto + "[" + MTable.Columns[Kber].ColumnName + "]";
                                                M_InsertValue = _ValueData_Str;
                                            }
                                            else
                                            {
                                                M_InsertInto = M_InsertInto + ",[" + MTable.Columns[Kber].ColumnName + "]";
                                                M_InsertValue = M_InsertValue + "," + _ValueData_Str;
                                            }
                                            continue;
                                        }
                                    }
                                    // All other types are added as parameters, and
                                    // SetSQLParameters returns true when it added one. The VALUES
                                    // list names the parameter as IsNullYunIN plus the upper-case
                                    // column name, with the IsNullYunIN and IsNullYunOut markers
                                    // removed. The same key is used below to overwrite the MID and
                                    // number values. Placeholders after the first are joined with
                                    // USet.IsNullYunBh rather than a plain comma.
                                    if (FunctionSet.SetSQLParameters(SqlComm,
                                        MTable.Columns[Kber].ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, ""),
                                        _ValueType, MTable.Rows[0][Kber],
                                          BillName, false) == true)
                                    {
                                        if (BNON)
                                        {
                                            BNON = false;
                                            M_InsertInto = M_InsertInto + "[" + MTable.Columns[Kber].ColumnName.ToUpper() + "]";
                                            M_InsertValue = USet.IsNullYunIN + MTable.Columns[Kber].ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "");
                                        }
                                        else
                                        {
                                            M_InsertInto = M_InsertInto + ",[" + MTable.Columns[Kber].ColumnName.ToUpper() + "]";
                                            M_InsertValue = M_InsertValue + USet.IsNullYunBh + USet.IsNullYunIN + MTable.Columns[Kber].ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "");
                                        }
                                    }

                                }
                            }
                        }
                        // Example: an inline column QTY = 5 followed by a parameter column NOTE
                        // gives "Insert Into T([QTY],[NOTE]) Values (5", then IsNullYunBh,
                        // IsNullYunIN and NOTE, then ")".
                        M_InsertInto = M_InsertInto + ") Values (" + M_InsertValue + ")";
                        // If the MID or number column went in as a parameter because it is not
                        // numeric, its value is replaced here by Main or BillID. This matches what
                        // the inline path does for numeric columns.
                        if (MID_ColumnName.Trim().ToUpper() != NumberName.Trim().ToUpper() &&
                            M_IsIdentity == false)
                        {
                            if (SqlComm.Parameters.Contains(USet.IsNullYunIN + MID_ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")))
                            {
                                SqlComm.Parameters[USet.IsNullYunIN + MID_ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")].Value = Main;
                            }
                        }
                        if (NumberName != "" &&
                            SqlComm.Parameters.Contains(USet.IsNullYunIN + NumberName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")))
                        {
                            SqlComm.Parameters[USet.IsNullYunIN + NumberName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")].Value = BillID;
                        }
                        SqlComm.CommandText = M_InsertInto;
                        // Hook-supplied values are applied last. Each PN_List name that matches an
                        // existing parameter (in upper case) gets the PV_List value at the same
                        // index. Names with no matching parameter, or with no value at that index,
                        // are ignored.
                        if (PN_List != null)
                        {
                            for (int Kber = 0; Kber < PN_List.Count; Kber++)
                            {
                                if (SqlComm.Parameters.Contains(PN_List[Kber].ToUpper()) && PV_List.Count > Kber)
                                {
                                    SqlComm.Parameters[PN_List[Kber].ToUpper()].Value = PV_List[Kber];
                                }
                            }
                        }
                        int SqlEx = SqlComm.ExecuteNonQuery();
                        SqlComm.Parameters.Clear();

                        // @@IDENTITY is read on the same connection and transaction straight after
                        // the insert, before any other statement runs, so it returns the identity
                        // generated by that insert.
                        if (MID_ColumnName.Trim().ToUpper() != NumberName.Trim().ToUpper())
                        {
                            if (M_IsIdentity)
                            {
                                SqlComm.CommandText = "SELECT @@IDENTITY";
                                Main = SqlComm.ExecuteScalar().ToString();
                            }
                        }

                        // Post-insert hook for the master. It receives the final Main, so it can
                        // write related rows in the same transaction.
                        XH_Bill.User_ChangeClass.SaveSqlServer_MTable_Last(context, BillName, ref SqlComm, Main, MID_ColumnName, M_TableName, Bill_TypeID, MTable, DTable, MID);

                        #endregion
                    }
                    #region 明细表
                    if (User_Save_Is_Detail == true)
                    {
                        XH_Bill.User_ChangeClass.Save_SqlServer_GOTO_Detail_Last(context,ref SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, MID_ColumnName);
                    }
                    // Details are saved with Main as their master ID. They share SqlComm and the
                    // transaction, so a failing row also rolls back the master.
                    Save_Order_GoodsList_SN(UDialog, context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main, MID_Type, D_TableName, D_InsertStr, D_MID_ColumnName, DID_ColumnName, D_IsIdentity, MTable, DTable, D_Index_Column, SN_Privilege, SN_Table, IsAutoUpData);
                    #endregion

                    // Receives Main by ref, so this hook can change the ID that is returned and
                    // written to SAVE_TIME below.
                    XH_Bill.User_ChangeClass.SavePDA_D_Last(context, BillName, ref SqlComm, ref Main, FunctionSet.SetSqliteValue(Main, MID_Type), MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, MTable, DTable, Convert.ToDateTime(sCalcDate), true, BillID);

                    #region 返回ID
                    string SQLJZ = "";
                    try
                    {
                        SQLJZ = FunctionSet.DataTableToJson(MTable.Rows[0]);
                        if (SQLJZ.Length > 4000) { SQLJZ = SQLJZ.Substring(0, 3950); }
                    }
                    catch { }

                    // The result order is fixed: index 0 is the SQL Server master ID and index 1
                    // is the bill number, the same pair CompleteEvent receives.
                    MsgList.Add(Main.ToString ());
                    MsgList.Add(BillID);
                    // The commit happens only after every insert and hook above has succeeded. The
                    // steps below run after it and can no longer be rolled back.
                    SqlComm.Transaction.Commit();

                    // Writes Main into the SAVE_TIME column of the local master row, matched by
                    // the original local MID, so the SQLite row records the SQL Server ID it was
                    // saved under.
                    string SQLPDADORERWINDOW = "update [" + M_TableName_CE + "] set SAVE_TIME = '" + Main.Replace("'", "''") + "' where " + MID_ColumnName + "=" + FunctionSet.SetSqliteValue(MID, MID_Type);
                    FunctionSet.Sqlite_ExecuteNonQuery(context, FentaRix.ConnectionType.Default, SQLPDADORERWINDOW, true, 60, false, true);

                    try
                    {
                        SqlComm.Dispose();
                        MTable.Dispose();
                        DTable.Dispose();
                        SN_Table.Dispose();
                    }
                    catch (System.Exception) { }
                    #endregion
                    // Final hook, run after the commit with the bill date and number.
                    XH_Bill.User_ChangeClass.SaveSqlServer_Last(context, BillName, MID, Main, MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, MTable, DTable, Convert.ToDateTime(sCalcDate), true, BillID);
                    if (CompleteEvent != null) { CompleteEvent.Invoke(context, Main, BillID); }
                }
                catch (Exception SQE)
                {
                    // Any failure inside the transaction rolls it back, releases the command and
                    // tables, and rethrows with the same message. The outer catch then raises
                    // CancelEvent.
                    try
                    {
                        if (SqlComm != null)
                        {
                            if (SqlComm.Transaction != null) { SqlComm.Transaction.Rollback(); }
                            SqlComm.Dispose();
                        }
                        if (MTable != null) { MTable.Dispose(); }
                        if (DTable != null) { DTable.Dispose(); }
                        if (SN_Table != null) { SN_Table.Dispose(); }
                    }
                    catch { }

                    throw new Exception(SQE.Message, SQE);
                }
                return MsgList;
            }
            catch (Exception err)
            {
                // Every exception after the connection check ends up here, including the stop
                // request from the detail loop. CancelEvent receives empty strings and the
                // exception, and the error is then rethrown to the caller.
                if (CancelEvent != null) { CancelEvent.Invoke(context, "", "", err); }
                throw new Exception(err.Message, err);
            }
        }

        /// <summary>
        /// 保存物料的方法
        /// </summary>
        public static void Save_Order_GoodsList_SN(FentaRix.User_ProgressBarDialog UDialog, Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, string MID_ColumnName_Type, string D_TableName, string D_InsertStr, string D_MID_ColumnName, string DID_ColumnName, bool D_IsIdentity, DataTable MTable, DataTable DTable, string D_IndexColumn, FentaRix.SN_Class SN_Privilege, DataTable SN_Table, bool IsAutoUpData = false)
        {
            #region 参数
            // D_InsertStr is read the same way as M_InsertStr: with "*" the listed columns are
            // skipped; otherwise only the listed columns are written.
            List<string> WYunstr = new List<string>();
            bool _Bool = false;
            if (D_InsertStr.Contains("*"))
            {
                _Bool = true;
                string[] Insert = D_InsertStr.Split('/')[0].Split(',');
                for (int i = 0; i < Insert.Length; i++)
                {
                    WYunstr.Add(Insert[i].ToUpper());
                }
            }
            else
            {
                string[] Insert = D_InsertStr.Split(',');
                for (int i = 0; i < Insert.Length; i++)
                {
                    WYunstr.Add(Insert[i].ToUpper());
                }
            }
            // Adds the row-identity and PDA row-number columns to the list. In "*" mode this
            // excludes them. In list mode it lets them pass the filter, and only PDA_RowNum is
            // then dropped by the name check below.
            WYunstr.Add(USet.Sql_UID.ToUpper());
            WYunstr.Add(XH_StockCheck.SC_Sql_UID.ToUpper());
            WYunstr.Add((CommonVariable.PDA_RowNum).ToUpper());
            // Declared outside the row loop, so a row that does not assign it keeps the previous
            // row's detail ID. The value is passed to the row hook and to the serial save.
            string DID = "";
            #endregion
            for (int iRow = 0; iRow < DTable.Rows.Count; iRow++)
            {
                // A detail row with no master link gets one before the insert: numeric and string
                // columns get 0, other types an empty string. The real Main_ID is substituted
                // later, when the insert is built.
                if (D_MID_ColumnName != "")
                {
                    try
                    {
                        if (DTable.Rows[iRow][D_MID_ColumnName] == null || DTable.Rows[iRow][D_MID_ColumnName] == DBNull.Value)
                        {
                            string _ValueType = DTable.Columns[D_MID_ColumnName].DataType.Name.ToUpper();
                            if (_ValueType == "LONG".ToUpper() || _ValueType == "INTEGER".ToUpper()
                                                        || _ValueType == "INT".ToUpper() || _ValueType == "INT32".ToUpper()
                                                        || _ValueType == "INT64".ToUpper() || _ValueType == "SHORT".ToUpper()
                                                        || _ValueType == "String".ToUpper() || _ValueType == "STRING".ToUpper()
                                                        || _ValueType == "DECIMAL".ToUpper())
                            {
                                try
                                {
                                    DTable.Rows[iRow][D_MID_ColumnName] = 0;
                                }
                                catch { }
                            }
                            else
                            {
                                try { DTable.Rows[iRow][D_MID_ColumnName] = ""; }
                                catch { }
                            }
                        }
                    }
                    catch { }
                }
                #region 自动反写线程终止
                // Lets the auto-transfer thread stop between rows. The flag is cleared and an
                // exception is thrown, which the caller turns into a rollback of the whole bill.
                if (IsAutoUpData == true)
                {
                    if (XH_Bill.Auto_Bill_Class.IsAuto_Bill_Row_IsStop == true)
                    {
                        XH_Bill.Auto_Bill_Class.IsAuto_Bill_Row_IsStop = false;
                        throw new Exception("自动转单中止！");
                    }
                }
                #endregion
                // The progress text shows the zero-based row index against the row count, for
                // example "0/5" for the first of five rows.
                if (context != null && UDialog != null) { ((Android.App.Activity)context).RunOnUiThread(() => { try { UDialog.SetMessage("正在保存单据第【" + iRow.ToString () + "/" + DTable.Rows.Count.ToString () + "】明细!"); } catch { } }); }
                // Each row starts with an empty parameter set, so values from the previous row
                // cannot leak into this insert.
                SqlComm.Parameters.Clear();

                // When this hook says the bill has no detail save, the insert and detail ID steps
                // are skipped. Serial numbers below are still saved for the row.
                if (XH_Bill.User_ChangeClass.Save_Is_Deatil(BillName))
                {
                    List<string> PN_List = new List<string> ();
                    List<Object> PV_List = new List<Object> ();
                    // Collects per-row extra parameters from the hook, applied just before the
                    // insert executes.
                    XH_Bill.User_ChangeClass.Set_SaveBill_Parameters_D (context, ref SqlComm, BillName, M_TableName, D_TableName,
                                               ref MTable, ref DTable, ref PN_List, ref PV_List, iRow);
                    string D_InsertInto = "Insert Into " + D_TableName + "(";
                    string D_InsertValue = "";

                    #region 获取明细ID
                    // A non-identity detail ID is fetched from Return_Bill_MaxID for each row,
                    // unless the ID column is the same as the master link column.
                    if (DID_ColumnName != "" && D_IsIdentity == false)
                    {
                        if (DID_ColumnName.ToUpper() != D_MID_ColumnName.ToUpper())
                        {
                            DID = XH_Bill.User_ChangeClass.Return_Bill_MaxID(context, ref SqlComm, BillName, Bill_TypeID, DID_ColumnName, Main_ID, D_TableName, false);
                        }
                    }
                    #endregion
                    #region 明细表
                    bool BNON = true;
                    for (int Kber = 0; Kber < DTable.Columns.Count; Kber++)
                    {
                        if (_Bool)
                        {
                            if (WYunstr.Contains(DTable.Columns[Kber].ColumnName.ToUpper()))
                            { continue; }
                        }
                        else
                        {
                            if (!WYunstr.Contains(DTable.Columns[Kber].ColumnName.ToUpper()))
                            { continue; }
                        }
                        if (DTable.Columns[Kber].DataType.Name.ToUpper() != "BITMAP" &&
                            DTable.Columns[Kber].DataType.Name.ToUpper() != "BINARY" &&
                            DTable.Columns[Kber].ColumnName.ToUpper() != CommonVariable.PDA_RowNum.ToUpper())
                        {
                            // An identity detail ID column is left for SQL Server to assign.
                            if (D_IsIdentity && DTable.Columns[Kber].ColumnName.ToUpper() == DID_ColumnName.ToUpper())
                            { }
                            else
                            {
                                string _ValueType = DTable.Columns[Kber].DataType.Name.ToUpper();
                                // Numeric values are inlined as in the master insert. The index
                                // column is renumbered from 1 in row order (the third row, iRow 2,
                                // gets 3), the master link becomes Main_ID, and a non-identity ID
                                // becomes DID.
                                if (_ValueType == "LONG".ToUpper() || _ValueType == "INTEGER".ToUpper()
                                    || _ValueType == "INT".ToUpper() || _ValueType == "INT32".ToUpper()
                                     || _ValueType == "INT64".ToUpper() || _ValueType == "SHORT".ToUpper()
                                    || _ValueType == "DECIMAL".ToUpper())
                                {
                                    // A null numeric value skips the inline path and is passed to
                                    // SQL Server through SetSQLParameters instead.
                                    if (DTable.Rows[iRow][Kber] != null && DTable.Rows[iRow][Kber] != DBNull.Value)
                                    {
                                        string _ValueData_Str = FunctionSet.DecmailToString(DTable.Rows[iRow][Kber].ToString());
                                        if (DTable.Columns.Contains(D_IndexColumn) == true && D_IndexColumn.ToUpper() == DTable.Columns[Kber].ColumnName.ToUpper())
                                        {
                                            _ValueData_Str = (iRow + 1).ToString();
                                        }
                                        if (DTable.Columns.Contains(D_MID_ColumnName) == true && D_MID_ColumnName.ToUpper() == DTable.Columns[Kber].ColumnName.ToUpper())
                                        { _ValueData_Str = Main_ID; }
                                        if (DTable.Columns.Contains(DID_ColumnName) == true && DID_ColumnName.ToUpper() == DTable.Columns[Kber].ColumnName.ToUpper())
                                        {
                                            if (D_IsIdentity == false)
                                            { _ValueData_Str = DID; }
                                        }
                                        if (BNON)
                                        {
                                            BNON = false;
                                            D_InsertInto = D_InsertInto + "[" + DTable.Columns[Kber].ColumnName + "]";
                                            D_InsertValue = _ValueData_Str;
                                        }
                                        else
                                        {
                                            D_InsertInto = D_InsertInto + ",[" + DTable.Columns[Kber].ColumnName + "]";
                                            D_InsertValue = D_InsertValue + "," + _ValueData_Str;
                                        }
                                        continue;
                                    }
                                }

                                // Detail parameters are joined with a plain comma, unlike the
                                // IsNullYunBh separator used in the master insert.
                                if (FunctionSet.SetSQLParameters(SqlComm,
                                    DTable.Columns[Kber].ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, ""),
                                    _ValueType, DTable.Rows[iRow][Kber],
                                    "", true))
                                {
                                    if (BNON)
                                    {
                                        BNON = false;
                                        D_InsertInto = D_InsertInto + "[" + DTable.Columns[Kber].ColumnName.ToUpper() + "]";
                                        D_InsertValue = USet.IsNullYunIN + DTable.Columns[Kber].ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "");
                                    }
                                    else
                                    {
                                        D_InsertInto = D_InsertInto + ",[" + DTable.Columns[Kber].ColumnName.ToUpper() + "]";
                                        D_InsertValue = D_InsertValue + "," + USet.IsNullYunIN + DTable.Columns[Kber].ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "");
                                    }
                                }
                            }
                        }
                    }
                    // Keys that went through the parameter path get the same overrides as on the
                    // inline path: DID, the 1-based index and Main_ID.
                    if (DID_ColumnName != "" && D_IsIdentity == false)
                    {
                        if (SqlComm.Parameters.Contains(USet.IsNullYunIN + DID_ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")))
                        {
                            SqlComm.Parameters[USet.IsNullYunIN + DID_ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")].Value = DID;
                        }
                    }
                    if (DTable.Columns.Contains(D_IndexColumn) == true && D_IndexColumn != "")
                    {
                        if (SqlComm.Parameters.Contains(USet.IsNullYunIN + D_IndexColumn.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")))
                        {
                            SqlComm.Parameters[USet.IsNullYunIN + D_IndexColumn.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")].Value = (iRow + 1);
                        }
                        // The index is also written back into DTable, so later hooks and the
                        // serial save see the stored row number.
                        DTable.Rows[iRow][D_IndexColumn.ToUpper()] = iRow + 1;
                    }
                    if (SqlComm.Parameters.Contains(USet.IsNullYunIN + D_MID_ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")))
                    {
                        SqlComm.Parameters[USet.IsNullYunIN + D_MID_ColumnName.ToUpper().Replace(USet.IsNullYunIN, "").Replace(USet.IsNullYunOut, "")].Value = Main_ID;
                    }
                    SqlComm.CommandText = D_InsertInto + ") Values (" + D_InsertValue + ")";
                    // The hook may write the row itself or cancel it. The INSERT built above
                    // executes only when the hook returns true.
                    if (XH_Bill.User_ChangeClass.Save_SqlServer_Not_Detail(context, ref SqlComm, BillName, ref MTable, ref DTable,
                                     M_TableName, D_TableName, D_MID_ColumnName, iRow, Main_ID, Bill_TypeID) == true)
                    {
                        if (PN_List != null)
                        {
                            for (int Kber = 0; Kber < PN_List.Count; Kber++)
                            {
                                if (SqlComm.Parameters.Contains(PN_List[Kber].ToUpper()) && PV_List.Count > Kber)
                                {
                                    SqlComm.Parameters[PN_List[Kber].ToUpper()].Value = PV_List[Kber];
                                }
                            }
                        }
                        int SqlEx = SqlComm.ExecuteNonQuery();
                        SqlComm.Parameters.Clear();
                    }
                    #endregion
                    #region 获取最新的明细ID
                    // For identity detail tables the new ID is read right after the insert. A
                    // failure here is reported as "获取明细ID出错！" and aborts the whole save.
                    if (D_IsIdentity)
                    {
                        SqlComm.CommandText = "SELECT @@IDENTITY";
                        try
                        { DID = SqlComm.ExecuteScalar().ToString(); }
                        catch { throw new Exception("获取明细ID出错！"); }
                    }
                    #endregion
                    // Per-row hook that receives this row's master and detail IDs inside the
                    // transaction.
                    XH_Bill.User_ChangeClass.SaveSqlServer_D_OnRow(context, BillName, ref SqlComm, Main_ID, DID, D_TableName, Bill_TypeID, MTable, DTable, iRow);
                }
                // Serial numbers are saved per detail row only when SN_Type is 1 and a serial
                // table is loaded, and Is_Out 1 is passed as true. Row_Main and Row_Detail are
                // copied into locals because ref arguments must be variables.
                if (SN_Privilege != null && SN_Privilege.SN_Type == 1 && SN_Table != null)
                {
                    DataRow Row_Main = MTable.Rows[0];
                    DataRow Row_Detail = DTable.Rows[iRow];
                    SN_ChangeClass.UpLond_SaveSn_Add(null, ref SqlComm, BillName, Bill_TypeID,
                                                      SN_Privilege.Is_Out == 0 ? false : true,
                                                      Main_ID, MID_ColumnName_Type, DID, SN_Privilege.SN_TableName,
                                                      ref SN_Table, ref Row_Main, ref Row_Detail, ref SN_Privilege, iRow);
                }
            }
        }
    }
}
