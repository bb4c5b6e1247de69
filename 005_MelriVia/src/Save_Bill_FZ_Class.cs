/*
 * Saves a bill that was entered on the device into SQL Server. Master and detail rows are read
 * from local SQLite "_CE" tables, turned into INSERT statements one column at a time, and run
 * inside one SqlTransaction on the shared SqlConn. FZ_Auto_Bill is the unattended entry point: it
 * builds a SizeColor_Class from the BillData row for the bill and, when allowed, calls
 * Save_Order_UpData. Save_Order_UpData checks the server connection, loads the local tables,
 * resolves the bill number and master ID, inserts the master row and then calls
 * Save_Order_GoodsList_FZ. That method inserts each detail row and its size/colour rows through
 * the same SqlCommand, passed by ref, so everything commits or rolls back together.
 * User_ChangeClass hooks run at fixed points before and after each insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

using System.Data.Sql;
using System.Data.SqlClient;
using Mono.Data.Sqlite;

using FentaRix;
using XH_Bill;




namespace MelriVia
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own; connections, XML metadata and flags
    /// come from FentaRix.Global_Variables.
    /// </summary>
    public class Save_Bill_FZ_Class
    {



        /// <summary>
        /// Runs a save with no UI. Save_Order_UpData receives a null dialog and context, so no
        /// progress or connection message is shown. IsMsg is false and IsAutoUpData is true, so the
        /// detail loop honours the auto-bill stop flag. Every exception is swallowed, and callers
        /// see failure only as an empty list. On success the list holds the master ID followed by
        /// the bill number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> FZ_Auto_Bill(string XmlID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName,
            string M_TableName, string D_TableName,
            string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column,
            string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            // Returned empty if any step throws or if the pre-save hook denies the save.
            List<string> RetValue = new List<string>();

            SizeColor_Class SCClass = new SizeColor_Class();
            try
            {

                // Barcode lookups are fixed to Goods_Barcode and keyed on goods, size and colour.
                SCClass.BarCode_SelectSql = "Select * from Goods_Barcode";
                SCClass.BarCode_SelectSql_Column = "GoodsID,SizeID,ColorID";
                // Takes the first BillData row whose XmlID matches. If nothing matches, [0] throws
                // and the outer catch turns that into an empty result. XmlID goes into the filter
                // text as is.
                SCClass.SizeRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["BillData"].Select("XmlID='" + XmlID + "'")[0];
                SCClass.SizeInsertStr = SCClass.SizeRow["Size_InsertStr"].ToString();
                SCClass.GoodsSize_SelectSql = SCClass.SizeRow["GoodsSize_SelectSql"].ToString();
                SCClass.SizeTableName = SCClass.SizeRow["TableName"].ToString();
                // TableName_CE is optional in the metadata. A missing column throws here, the
                // error is ignored, and the class keeps its own value.
                try
                {
                    SCClass.SizeTableName_CE = SCClass.SizeRow["TableName_CE"].ToString();
                }
                catch
                { }
                // When the read gives an empty string, the local name is derived from the server
                // table. For example, SizeTableName "Goods_Size" with Bill_TypeID "3" gives
                // "Goods_Size_CE3".
                if (SCClass.SizeTableName_CE == "")
                {
                    SCClass.SizeTableName_CE = SCClass.SizeTableName + "_CE" + Bill_TypeID;
                }
                // These column names are required. A missing one throws and ends the save with an
                // empty result.
                SCClass.SizeColumn_ID = SCClass.SizeRow["Size_ColumnID"].ToString();
                SCClass.ColorColumn_ID = SCClass.SizeRow["Color_ColumnID"].ToString();
                SCClass.SizeGoodsColumn = SCClass.SizeRow["Size_GoodsColumn"].ToString();
                SCClass.SizeIDColumn = SCClass.SizeRow["Size_IDColumn"].ToString();
                SCClass.SizeMIDColumn = SCClass.SizeRow["Size_MIDColumn"].ToString();
                SCClass.SizeQtyColumn = SCClass.SizeRow["Size_QtyColumn"].ToString();

                // IsIdentity starts true and is passed by ref. The save goes ahead only if the
                // hook leaves it true, so clearing it cancels the save without an error.
                bool IsIdentity = true;
                User_ChangeClass.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, "", "", null, null, true, ref IsIdentity, false);
                if (IsIdentity)
                {
                    // XmlID is passed as Bill_XMLID, so the master column loop looks up
                    // BillData_Column keywords by this id.
                    RetValue = Save_Order_UpData(null, null, XmlID, BillName, Bill_TypeID, Bill_Type_Type, NumberName,
                        M_TableName, D_TableName,
                        M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column,
                        M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, SCClass, false,BillData_Column,true);
                }
            }
            catch
            {

            }

            return RetValue;
        }

        /// <summary>
        /// Main save routine. After the commit it returns [Main_ID, Bill_No]. It returns an empty
        /// list without throwing when the server ping fails. It returns whatever
        /// Save_Bill_IsGotoRoutine placed in RetValue when that routine takes over. Any other
        /// failure rolls back, calls CancelEvent and rethrows. Fixed order: ping, read local
        /// tables, reset connection, routine check, begin transaction, number, master insert,
        /// details, hooks, commit, local update, final hook, CompleteEvent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> Save_Order_UpData(User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName,
            string M_TableName, string D_TableName,
            string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column,
            string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, SizeColor_Class Size_Privilege, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false,
            CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null)
        {


            try
            {
                List<string> RetValue = new List<string>();

                // The connectivity check comes first, so nothing is read and no transaction is
                // started while the server is unreachable. This path neither throws nor calls
                // CancelEvent.
                if (!FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, true))
                {

                    // With a null context, as from FZ_Auto_Bill, the failure is silent. The
                    // message and the dialog dismissal are posted to the UI thread because Android
                    // widgets can only be touched there.
                    if (context != null)
                    {
                        ((Activity)context).RunOnUiThread(delegate ()
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(context, null, "与服务器连接失败,请检查网络或账号设置是否有误", "", "", true);
                            try
                            {
                                if (UDialog != null)
                                {
                                    UDialog.Dismiss();
                                }
                            }
                            catch { }
                        });
                    }
                    return RetValue;
                }



                DataTable MTable = new DataTable();
                DataTable DTable = new DataTable();
                DataTable Size_Table = new DataTable();
                DataTable Home_Table = new DataTable();
                // Master rows come from the local M_TableName_CE, filtered by MID formatted
                // through SetSqliteValue for MID_Type. Later code reads only Rows[0], so an empty
                // result makes the master step throw inside the transaction.
                SqliteDataAdapter MyDataAdapter1 = new SqliteDataAdapter("Select * from " + M_TableName_CE + " where " + MID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(MID, MID_Type), FentaRix.Global_Variables.DataBaseConnection.SqliteConn);
                MyDataAdapter1.Fill(MTable);
                // The adapter is reused by swapping its SelectCommand text. Each table is filled
                // once, so no rows are appended twice.
                MyDataAdapter1.SelectCommand.CommandText = "Select * from " + D_TableName_CE + " where " + D_MID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(MID, MID_Type);

                MyDataAdapter1.Fill(DTable);
                // Size rows are loaded only in colour/size mode with a known local size table.
                // Otherwise Size_Table stays empty but is still passed on to the detail save.
                if (FentaRix.Global_Variables.Is_ColorSize)
                {
                    if (Size_Privilege != null)
                    {
                        if (Size_Privilege.SizeTableName_CE != "")
                        {
                            MyDataAdapter1.SelectCommand.CommandText = "Select * from " + Size_Privilege.SizeTableName_CE + " where " + Size_Privilege.SizeMIDColumn + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(MID, MID_Type);

                            MyDataAdapter1.Fill(Size_Table);
                        }
                    }
                }
                // The SQLite reads finish before the server connection is reset, so the
                // transaction below begins on the freshly reset SqlConn.
                MyDataAdapter1.Dispose();
                FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                FentaRix.Global_Variables.FunctionSet.Delete_XH_trigger(context);
                // The tables go in by ref and may be replaced. A false return means the routine
                // handled the save itself. It must then have put at least two entries in RetValue,
                // because they are read as ID and number. Fewer entries make the indexing throw,
                // which ends in the outer catch and CancelEvent.
                if (!User_ChangeClass.Save_Bill_IsGotoRoutine(ref RetValue, UDialog, context, ref MTable, ref DTable, ref Size_Table,
                     Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName,
            M_TableName, D_TableName,
            M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column,
            M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData,
                    CompleteEvent, CancelEvent))
                {
                    if (CompleteEvent != null)
                    {
                        CompleteEvent(context, RetValue[0], RetValue[1]);
                    }
                    return RetValue;
                }




                #region M Page
                List<string> MList = new List<string>();
                Boolean IsestrM = false;

                if (M_InsertStr.Contains('*'))
                {
                    IsestrM = true;
                    string[] Ms = M_InsertStr.Split('/')[0].Split(',');
                    for (int i = 0; i < Ms.Length; i++)
                    {
                        MList.Add(Ms[i].ToUpper());
                    }
                }
                else
                {
                    string[] Ms = M_InsertStr.Split(',');
                    for (int i = 0; i < Ms.Length; i++)
                    {
                        MList.Add(Ms[i].ToUpper());
                    }
                }

                // Grown one column at a time; ValueString holds the matching literals or
                // @parameters in the same order.
                string SqlString = "Insert Into " + M_TableName + " (";
                string ValueString = "";
                string Main_ID = "";
                string Bill_No = "";
                // One command and one transaction carry the number checks, the master insert and
                // every detail and size insert, so they succeed or fail as a unit.
                SqlCommand SqlComm = new SqlCommand("", FentaRix.Global_Variables.DataBaseConnection.SqlConn);
                SqlComm.Transaction = FentaRix.Global_Variables.DataBaseConnection.SqlConn.BeginTransaction();
                bool IsGoto = false;
                try
                {
                    // Reading the number column before any SQL runs makes a missing column or an
                    // empty MTable throw here, inside the try, so the transaction is rolled back
                    // at once.
                    if (NumberName != "")
                    {
                        MTable.Rows[0][NumberName].ToString();
                    }

                    List<string> Main_ColumnList = new List<string>();
                    List<object> Main_ValueList = new List<object>();
                    // Fills Main_ColumnList and Main_ValueList, which are applied after the
                    // statement is built. Any parameters this call adds are cleared before the
                    // column loop.
                    User_ChangeClass.Set_SaveBill_Parameters_M(context, ref SqlComm, BillName, M_TableName, D_TableName, ref MTable, ref DTable, ref Main_ColumnList, ref Main_ValueList);

                    string Date = "";

                    // Any failure to read or convert the bill-date column falls back to
                    // Bill_StartDate. This covers DBNull, bad text and the default null column
                    // name. Date is kept as "yyyy-MM-dd" and parsed back with Convert.ToDateTime
                    // by the hooks below.
                    if (BillData_Column != "")
                    {
                        try
                        {
                            Date = Convert.ToDateTime(MTable.Rows[0][BillData_Column]).ToString("yyyy-MM-dd");
                        }
                        catch
                        {
                            Date = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                        }
                    }
                    else
                    {
                        Date = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                    }

                    // When this returns true, numbering and the master insert are skipped. Main_ID
                    // and Bill_No stay empty unless SavePDA_D_Last, which takes Main_ID by ref,
                    // sets the ID.
                    if (User_ChangeClass.Save_SqlServer_GOTO_Detail(context, BillName))
                    {
                        IsGoto = true;
                    }
                    else
                    {
                        /*获取单号*/
                        if (NumberName != "")
                        {
                            // A number without '*' was assigned on the device and is kept. It must
                            // be non-empty and must not already exist in M_TableName, or the save
                            // aborts. A '*' marks a placeholder to be replaced by a number
                            // generated on the server.
                            if (!MTable.Rows[0][NumberName].ToString().Contains("*"))
                            {
                                Bill_No = MTable.Rows[0][NumberName].ToString();
                                if (Bill_No == "")
                                {
                                    throw new Exception("单据号为空");
                                }
                                // Parameterised duplicate count. The parameter is removed right
                                // away so the command can be reused for the next statement.
                                SqlComm.CommandText = "Select Count(*) from " + M_TableName + " where " + NumberName + "=@Check_Bill_No";
                                SqlComm.Parameters.AddWithValue("@Check_Bill_No", Bill_No);
                                int Bill_No_Count = Convert.ToInt32(SqlComm.ExecuteScalar().ToString());
                                SqlComm.Parameters.RemoveAt("@Check_Bill_No");
                                if (Bill_No_Count > 0)
                                {
                                    throw new Exception("单据号重复,请重试!");
                                }
                            }
                            else
                            {
                                // NewOrderNo receives SqlComm, so the number is drawn inside the
                                // transaction. If the drawn number already exists,
                                // Save_ADD_OrderNumberMax is called with true and a second number
                                // is drawn. That second number is only checked for being empty.
                                Bill_No = User_ChangeClass.NewOrderNo(context, BillName, Bill_TypeID, NumberName, M_TableName, M_TableName_CE, SqlComm, false, Date, true);
                                if (Bill_No == "")
                                {
                                    throw new Exception("单据号为空");
                                }
                                SqlComm.CommandText = "Select Count(*) from " + M_TableName + " where " + NumberName + "=@Check_Bill_No";
                                SqlComm.Parameters.AddWithValue("@Check_Bill_No", Bill_No);
                                int Bill_No_Count = Convert.ToInt32(SqlComm.ExecuteScalar().ToString());
                                SqlComm.Parameters.RemoveAt("@Check_Bill_No");
                                if (Bill_No_Count > 0)
                                {
                                    // Main_ID is still empty here, because it is resolved only
                                    // after numbering.
                                    User_ChangeClass.Save_ADD_OrderNumberMax(null, ref SqlComm, BillName, Bill_TypeID, Main_ID, Convert.ToDateTime(Date), Bill_No, true, false);
                                    Bill_No = User_ChangeClass.NewOrderNo(context, BillName, Bill_TypeID, NumberName, M_TableName, M_TableName_CE, SqlComm, false, Date, true);
                                    if (Bill_No == "")
                                    {
                                        throw new Exception("单据号为空");
                                    }
                                }
                            }
                        }

                        // Records the number in use, with the flag false, whether it came from the
                        // device or the server. It also runs when NumberName is empty, with
                        // Bill_No "".
                        User_ChangeClass.Save_ADD_OrderNumberMax(null, ref SqlComm, BillName, Bill_TypeID, Main_ID, Convert.ToDateTime(Date), Bill_No, false, false);


                        /*获取表头ID*/
                        if (MID_ColumnName.ToUpper() != NumberName.ToUpper())
                        {
                            if (!M_IsIdentity)
                            {
                                Main_ID = User_ChangeClass.Return_Bill_MaxID(context, ref SqlComm, BillName, Bill_TypeID, MID_ColumnName, Main_ID, M_TableName, true);
                            }
                        }
                        else
                        {
                            Main_ID = Bill_No;
                        }

                        // Drops every parameter added so far. The lists from
                        // Set_SaveBill_Parameters_M can later reach only parameters that the
                        // column loop recreates.
                        SqlComm.Parameters.Clear();

                        /*构建表头插入语句*/
                        Boolean IsFirst4 = true;
                        for (int j = 0; j < MTable.Columns.Count; j++)
                        {
                            // Per-column metadata is looked up by Bill_XMLID and column name. With
                            // keyword NOCOMMIT, an empty value leaves the column out of the
                            // insert; DBNull counts as empty because its ToString is "".
                            DataRow[] BillRow1 = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["BillData_Column"].Select("XmlID='" + Bill_XMLID + "' and ColumnName='" + MTable.Columns[j].ColumnName + "'");
                            string KeyWord = "";
                            if (BillRow1.Length > 0)
                            {
                                KeyWord = BillRow1[0]["KeyWord"].ToString();
                            }

                            if (KeyWord.ToUpper() == "NOCOMMIT")
                            {
                                try
                                {
                                    if (MTable.Rows[0][j] == null || MTable.Rows[0][j].ToString() == "")
                                    {
                                        continue;
                                    }
                                }
                                catch { }
                            }
                            // The empty branches mean "keep this column"; continue drops it
                            // according to the exclusion or inclusion rule.
                            if (IsestrM)
                            {
                                if (!MList.Contains(MTable.Columns[j].ColumnName.ToUpper()))
                                {

                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (MList.Contains(MTable.Columns[j].ColumnName.ToUpper()))
                                {

                                }
                                else
                                {
                                    continue;
                                }
                            }

                            // An identity master ID column is left for the server to fill.
                            if (M_IsIdentity && MTable.Columns[j].ColumnName.ToUpper() == MID_ColumnName.ToUpper())
                            {


                            }
                            else
                            {
                                // GOODSSIZE and COLORSIZE columns, byte arrays and columns typed
                                // XH_Image are never written by the master insert.
                                if (MTable.Columns[j].ColumnName.ToUpper() != "GOODSSIZE" && MTable.Columns[j].ColumnName.ToUpper() != "COLORSIZE" && MTable.Columns[j].DataType.Name.ToUpper() != "Byte[]".ToUpper() && MTable.Columns[j].DataType.Name.ToUpper() != "XH_Image".ToUpper())
                                {
                                    string DataType = MTable.Columns[j].DataType.Name.ToUpper();
                                    object MyObject = MTable.Rows[0][j];
                                    // DataType is Type.Name upper-cased, so Int32 gives "INT32"
                                    // and Decimal gives "DECIMAL". Non-null numeric and boolean
                                    // values are written into the SQL text as literals through
                                    // DecmailToString. Null or DBNull values fall through to the
                                    // parameter path.
                                    if (DataType == "boolean".ToUpper()
                                         || DataType == "bool".ToUpper()
                                            || DataType == "INT16".ToUpper()
                                                || DataType == "INT32".ToUpper() || DataType == "Int".ToUpper()
                                                    || DataType == "Int32".ToUpper()
                                                        || DataType == "INT64".ToUpper() || DataType == "Long".ToUpper()
                                                            || DataType == "Double".ToUpper() || DataType == "Decimal".ToUpper())
                                    {
                                        if (MyObject != null && MyObject != System.DBNull.Value)
                                        {
                                            string myValueString = FentaRix.Global_Variables.FunctionSet.DecmailToString(MyObject.ToString());
                                            // The ID and number columns are overwritten with the
                                            // values resolved above. For example, a device row
                                            // holding 0 with Main_ID "57" produces the literal 57.
                                            if (MTable.Columns.Contains(MID_ColumnName) && MID_ColumnName.ToUpper() == MTable.Columns[j].ColumnName.ToUpper())
                                            {
                                                if (!M_IsIdentity)
                                                {
                                                    myValueString = Main_ID;
                                                }
                                            }
                                            if (MTable.Columns.Contains(NumberName) && NumberName.ToUpper() == MTable.Columns[j].ColumnName.ToUpper())
                                            {
                                                myValueString = Bill_No;
                                            }

                                            if (IsFirst4)
                                            {
                                                IsFirst4 = false;
                                                SqlString = SqlString + " " + MTable.Columns[j].ColumnName + " ";
                                                ValueString = myValueString;
                                            }
                                            else
                                            {
                                                SqlString = SqlString + ", " + MTable.Columns[j].ColumnName + " ";
                                                ValueString = ValueString + "," + myValueString;
                                            }
                                            // Skips the parameter path so no column is listed
                                            // twice.
                                            continue;
                                        }
                                    }
                                    // Other columns are listed only when SetSQLParameters returns
                                    // true. The parameter is "@" plus the upper-cased name without
                                    // brackets, so "[Memo]" gives "@MEMO" while SqlString gets
                                    // "[MEMO]".
                                    if (FentaRix.Global_Variables.FunctionSet.SetSQLParameters(SqlComm, MTable.Columns[j].ColumnName.ToUpper().Replace("[", "").Replace("]",""), DataType, MTable.Rows[0][j], BillName, false))
                                    {
                                        if (IsFirst4)
                                        {
                                            IsFirst4 = false;
                                            SqlString = SqlString + " " + MTable.Columns[j].ColumnName.ToUpper() + " ";
                                            ValueString = "@" + MTable.Columns[j].ColumnName.ToUpper().Replace("[", "").Replace("]", "");
                                        }
                                        else
                                        {
                                            SqlString = SqlString + ", " + MTable.Columns[j].ColumnName.ToUpper() + " ";
                                            ValueString = ValueString + ",@" + MTable.Columns[j].ColumnName.ToUpper().Replace("[", "").Replace("]", "");
                                        }
                                    }
                                }
                                else
                                {

                                }
                            }


                        }
                        // Gives text like "Insert Into T ( BILLID , MEMO ) Values (57,@MEMO)
                        // ;declare ...". ExecuteNonQuery ignores the trailing select, so the
                        // identity is read separately below.
                        SqlString = SqlString + ") Values (" + ValueString + ") ;declare @v int = @@IDENTITY;Select @v as MainID";
                        // ID or number columns that took the parameter path, because they were
                        // non-numeric or null, get their resolved values here, matching the
                        // literal overrides.
                        if (MID_ColumnName.Trim().ToUpper() != NumberName.Trim().ToUpper() && !M_IsIdentity && SqlComm.Parameters.Contains("@" + MID_ColumnName.ToUpper().Replace("[", "").Replace("]", "")))
                        {
                            SqlComm.Parameters["@" + MID_ColumnName.ToUpper().Replace("[", "").Replace("]", "")].Value = Main_ID;
                        }
                        if (NumberName != "" && SqlComm.Parameters.Contains("@" + NumberName.ToUpper().Replace("[", "").Replace("]", "")))
                        {
                            SqlComm.Parameters["@" + NumberName.ToUpper().Replace("[", "").Replace("]", "")].Value = Bill_No;
                        }
                        SqlComm.CommandText = SqlString;
                        // Names are matched upper-cased, with no "@" added, so entries must carry
                        // the same prefix as the parameters. Unknown names and missing values are
                        // skipped.
                        if (Main_ColumnList != null)
                        {
                            for (int k = 0; k < Main_ColumnList.Count; k++)
                            {
                                if (SqlComm.Parameters.Contains(Main_ColumnList[k].ToUpper()) && Main_ValueList.Count > k)
                                {
                                    SqlComm.Parameters[Main_ColumnList[k].ToUpper()].Value = Main_ValueList[k];
                                }
                            }
                        }




                        SqlComm.ExecuteNonQuery();
                        SqlComm.Parameters.Clear();
                        // For identity masters, the new key is read on the same connection and
                        // transaction right after this insert, before any detail insert can change
                        // @@IDENTITY.
                        if (MID_ColumnName.Trim().ToUpper() != NumberName.Trim().ToUpper())
                        {
                            if (M_IsIdentity)
                            {
                                SqlComm.CommandText = "SELECT @@IDENTITY ActualINC;";
                                Main_ID = SqlComm.ExecuteScalar().ToString();
                            }
                        }
                        // The post-master hook receives both the server Main_ID and the local MID.
                        User_ChangeClass.SaveSqlServer_MTable_Last(context, BillName, ref SqlComm, Main_ID, MID_ColumnName, M_TableName, Bill_TypeID, MTable, DTable, MID);
                    }

                    /*创建表身跳转行*/
                    if (IsGoto)
                    {
                        // In the goto case this hook takes the place of the master insert and may
                        // replace the tables.
                        User_ChangeClass.Save_SqlServer_GOTO_Detail_Last(context, ref SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, MID_ColumnName);
                    }
                    /*构建表身*/
                    Save_Order_GoodsList_FZ(UDialog, context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main_ID, D_TableName,
                        D_InsertStr, D_MID_ColumnName, DID_ColumnName, D_IsIdentity, MTable, DTable, D_Index_Column, Size_Privilege, Size_Table,IsAutoUpData);

                    #region 跳转库手机端赋值

                    // Main_ID is passed by ref, so RetValue holds the value as it stands after
                    // this hook.
                    User_ChangeClass.SavePDA_D_Last(context, BillName, ref SqlComm, ref Main_ID, FentaRix.Global_Variables.FunctionSet.SetSqliteValue(Main_ID, MID_Type), MID_ColumnName, D_MID_ColumnName,
                       M_TableName, D_TableName, Bill_TypeID, MTable, DTable, Convert.ToDateTime(Date), true, Bill_No);

                    RetValue.Add(Main_ID.ToString());
                    RetValue.Add(Bill_No);

                    string MasterJson = "";
                    try
                    {
                        MasterJson = FentaRix.Global_Variables.FunctionSet.DataTableToJson(MTable.Rows[0]);
                        if (MasterJson.Length > 4000)
                        {
                            MasterJson = MasterJson.Substring(0, 3950);
                        }
                    }
                    catch { }
                    #endregion
                    // The commit comes only after every insert and hook. Anything that throws
                    // before this point rolls back the whole bill.
                    SqlComm.Transaction.Commit();

                    // After the commit, the local master row stores the server ID in
                    // LastMasterData, with single quotes doubled for the SQLite literal. This runs
                    // outside the transaction and cannot undo the server bill.
                    FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.Position, "Update " + M_TableName_CE + " Set LastMasterData='" + Main_ID.Replace("'", "''") + "' where " + MID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(MID, MID_Type), true, 60, false, true);
                    SqlComm.Dispose();


                    MTable.Dispose(); DTable.Dispose(); Size_Table.Dispose(); Home_Table.Dispose();

                    // The final hook runs after the commit with the resolved ID, number and date.
                    User_ChangeClass.SaveSqlServer_Last(context, BillName, MID, Main_ID, MID_ColumnName,
                        D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, MTable, DTable, Convert.ToDateTime(Date), true, Bill_No);

                    // The caller receives the final ID and number.
                    if (CompleteEvent != null)
                    {
                        CompleteEvent(context, Main_ID, Bill_No);
                    }

                }
                catch (Exception e)
                {
                    // Cleanup is best effort. Rollback or dispose errors are ignored so the
                    // original message is the one rethrown.
                    try
                    {
                        if (SqlComm != null)
                        {
                            if (SqlComm.Transaction != null)
                            {
                                SqlComm.Transaction.Rollback();
                            }
                            SqlComm.Dispose();
                        }
                        if (MTable != null)
                        {
                            MTable.Dispose();
                        }
                        if (DTable != null)
                        {
                            DTable.Dispose();
                        }
                        if (Size_Table != null)
                        {
                            Size_Table.Dispose();
                        }
                        if (Home_Table != null)
                        {
                            Home_Table.Dispose();
                        }
                    }
                    catch
                    {
                    }
                    throw new Exception(e.Message, e);
                }

                #endregion


                return RetValue;
            }
            catch (Exception e)
            {
                // Also catches failures from before the transaction, such as the local reads.
                // CancelEvent receives an empty ID and number plus the exception.
                if (CancelEvent != null)
                {
                    CancelEvent(context,"", "",e);
                }
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Inserts the detail rows for one master. SqlComm must already hold the open transaction,
        /// and Main_ID must be resolved. For each DTable row it fills a null foreign key, checks
        /// the stop flag, reports progress, inserts the detail row when enabled, then saves size
        /// rows. Any exception ends the loop, and the caller rolls back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Save_Order_GoodsList_FZ(User_ProgressBarDialog UDialog, Context context, ref SqlCommand SqlComm, string BillName, string M_TableName,
            string Bill_TypeID, string Main_ID, string D_TableName,
            string D_InsertStr, string D_MID_ColumnName, string DID_ColumnName, bool D_IsIdentity, DataTable MTable, DataTable DTable, string D_IndexColumn, SizeColor_Class Size_Privilege, DataTable Size_Table, bool IsAutoUpData = false)
        {
            #region D Page
            // Same exclusion and inclusion rules as M_InsertStr.
            List<string> DList = new List<string>();
            Boolean IsestrD = false;
            if (D_InsertStr.Contains('*'))
            {
                IsestrD = true;
                string[] Ds = D_InsertStr.Split('/')[0].Split(',');
                for (int i = 0; i < Ds.Length; i++)
                {
                    DList.Add(Ds[i].ToUpper());
                }
            }
            else
            {
                string[] Ds = D_InsertStr.Split(',');
                for (int i = 0; i < Ds.Length; i++)
                {
                    DList.Add(Ds[i].ToUpper());
                }
            }
            // With exclusion, ISREMOVE and the PDA row-number column are never inserted. With
            // inclusion they pass the list check, but the row-number column is still dropped
            // further down.
            DList.Add("ISREMOVE");
            DList.Add("ISREMOVE");
            DList.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum.ToUpper());

            // DID is shared across rows. A row that does not refresh it reuses the earlier value,
            // and the size save uses whatever DID holds.
            string DID = "";

            for (int j = 0; j < DTable.Rows.Count; j++)
            {
                // A null foreign key becomes 0 for numeric types and "" for others. Either way the
                // column is non-null and later takes Main_ID: numbers through the literal path,
                // others through the parameter override near the end. Assignment errors are
                // ignored.
                if (D_MID_ColumnName != "")
                {
                    try
                    {
                        if (DTable.Rows[j][D_MID_ColumnName] == null || DTable.Rows[j][D_MID_ColumnName] == System.DBNull.Value)
                        {
                            string DataType = DTable.Columns[D_MID_ColumnName].DataType.Name.ToUpper();
                            if (DataType == "boolean".ToUpper()
                                 || DataType == "bool".ToUpper()
                                    || DataType == "INT16".ToUpper()
                                        || DataType == "INT32".ToUpper() || DataType == "Int".ToUpper()
                                            || DataType == "Int32".ToUpper()
                                                || DataType == "INT64".ToUpper() || DataType == "Long".ToUpper()
                                                    || DataType == "Double".ToUpper() || DataType == "Decimal".ToUpper())
                            {
                                try
                                {
                                    DTable.Rows[j][D_MID_ColumnName] = 0;
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                try
                                {
                                    DTable.Rows[j][D_MID_ColumnName] = "";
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
                // The stop request is cleared and then thrown. Save_Order_UpData catches it and
                // rolls back the whole bill. Only unattended saves check the flag.
                if (IsAutoUpData && Auto_Bill_Class.IsAuto_Bill_Row_IsStop)
                {
                    Auto_Bill_Class.IsAuto_Bill_Row_IsStop = false;
                    throw new Exception("自动化录入中途主动结束了单据录入");
                }
                // The progress counter is zero-based, so the first of five rows shows "0/5".
                if (context != null && UDialog != null)
                {
                    ((Activity)context).RunOnUiThread(delegate ()
                    {
                        try
                        {
                            UDialog.SetMessage("保存表身" + j.ToString() + "/" + DTable.Rows.Count.ToString() + "...");
                        }
                        catch
                        {

                        }
                    }
                );

                }



                // Cleared for every row so values from the previous row never reach this insert.
                SqlComm.Parameters.Clear();
                // When this returns false, no detail insert happens and DID is not refreshed, but
                // size rows are still saved below.
                if (User_ChangeClass.Save_Is_Deatil(BillName))
                {
                    List<string> Detail_ColumnList = new List<string>();
                    List<object> Detail_ValueList = new List<object>();
                    User_ChangeClass.Set_SaveBill_Parameters_D(context, ref SqlComm, BillName, M_TableName, D_TableName, ref MTable, ref DTable, ref Detail_ColumnList, ref Detail_ValueList, j);
                    string SqlString2 = "Insert Into " + D_TableName + " (";
                    string ValueString2 = "";

                    // A non-identity detail ID is drawn for each row, unless the ID column is the
                    // foreign-key column.
                    if (DID_ColumnName != "")
                    {
                        if (!D_IsIdentity)
                        {
                            if (DID_ColumnName.ToUpper() == D_MID_ColumnName.ToUpper())
                            {

                            }
                            else
                            {
                                DID = User_ChangeClass.Return_Bill_MaxID(context, ref SqlComm, BillName, Bill_TypeID, DID_ColumnName, Main_ID, D_TableName, false);
                            }
                        }
                    }
                    /*构建表身插入语句*/
                    Boolean IsFirst5 = true;

                    for (int i = 0; i < DTable.Columns.Count; i++)
                    {
                        if (IsestrD)
                        {
                            if (!DList.Contains(DTable.Columns[i].ColumnName.ToUpper()))
                            {

                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (DList.Contains(DTable.Columns[i].ColumnName.ToUpper()))
                            {

                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Byte arrays, XH_Image columns and the row-number column are never
                        // written. An identity ID column is left for the server.
                        if (DTable.Columns[i].DataType.Name.ToUpper() != "Byte[]".ToUpper() && DTable.Columns[i].DataType.Name.ToUpper() != "XH_Image".ToUpper() && DTable.Columns[i].ColumnName.ToUpper() != FentaRix.Global_Variables.CommonVariable.PDA_RowNum.ToUpper())
                        {

                            if (D_IsIdentity && DTable.Columns[i].ColumnName.ToUpper() == DID_ColumnName.ToUpper())
                            {

                            }
                            else
                            {
                                string DataType = DTable.Columns[i].DataType.Name.ToUpper();
                                if (DataType == "boolean".ToUpper()
                                 || DataType == "bool".ToUpper()
                                    || DataType == "INT16".ToUpper()
                                        || DataType == "INT32".ToUpper() || DataType == "Int".ToUpper()
                                            || DataType == "Int32".ToUpper()
                                                || DataType == "INT64".ToUpper() || DataType == "Long".ToUpper()
                                                    || DataType == "Double".ToUpper() || DataType == "Decimal".ToUpper())
                                {
                                    if (DTable.Rows[j][i] != null && DTable.Rows[j][i] != System.DBNull.Value)
                                    {
                                        string myValue = FentaRix.Global_Variables.FunctionSet.DecmailToString(DTable.Rows[j][i].ToString());
                                        // The index column is renumbered by position, whatever the
                                        // device stored: j = 2 becomes 3. The foreign key becomes
                                        // Main_ID, and a non-identity ID becomes DID.
                                        if (DTable.Columns.Contains(D_IndexColumn) && D_IndexColumn.ToUpper() == DTable.Columns[i].ColumnName.ToUpper())
                                        {
                                            myValue = (j + 1).ToString();
                                        }
                                        if (DTable.Columns.Contains(D_MID_ColumnName) && D_MID_ColumnName.ToUpper() == DTable.Columns[i].ColumnName.ToUpper())
                                        {
                                            myValue = Main_ID;
                                        }
                                        if (DTable.Columns.Contains(DID_ColumnName) && DID_ColumnName.ToUpper() == DTable.Columns[i].ColumnName.ToUpper())
                                        {
                                            if (!D_IsIdentity)
                                            {
                                                myValue = DID;
                                            }
                                        }
                                        if (IsFirst5)
                                        {
                                            IsFirst5 = false;
                                            SqlString2 = SqlString2 + " " + DTable.Columns[i].ColumnName + " ";
                                            ValueString2 = myValue;
                                        }
                                        else
                                        {
                                            SqlString2 = SqlString2 + ", " + DTable.Columns[i].ColumnName + " ";
                                            ValueString2 = ValueString2 + "," + myValue;
                                        }
                                        continue;
                                    }
                                }
                                // Unlike the master call, BillName is passed empty here.
                                if (FentaRix.Global_Variables.FunctionSet.SetSQLParameters(SqlComm, DTable.Columns[i].ColumnName.ToUpper().Replace("[", "").Replace("]", ""), DataType, DTable.Rows[j][i], "", false))
                                {
                                    if (IsFirst5)
                                    {
                                        IsFirst5 = false;
                                        SqlString2 = SqlString2 + " " + DTable.Columns[i].ColumnName.ToUpper() + " ";
                                        ValueString2 = "@" + DTable.Columns[i].ColumnName.ToUpper().Replace("[", "").Replace("]", "");
                                    }
                                    else
                                    {
                                        SqlString2 = SqlString2 + ", " + DTable.Columns[i].ColumnName.ToUpper() + " ";
                                        ValueString2 = ValueString2 + ",@" + DTable.Columns[i].ColumnName.ToUpper().Replace("[", "").Replace("]", "");
                                    }
                                }
                            }
                        }
                    }
                    // Parameter-path overrides mirror the literal overrides: ID to DID, index to j
                    // + 1, foreign key to Main_ID.
                    if (DID_ColumnName != "")
                    {
                        if (!D_IsIdentity)
                        {
                            if (SqlComm.Parameters.Contains("@" + DID_ColumnName.ToUpper().Replace("[", "").Replace("]", "")))
                            {
                                SqlComm.Parameters["@" + DID_ColumnName.ToUpper().Replace("[", "").Replace("]", "")].Value = DID;
                            }
                        }
                    }
                    if (DTable.Columns.Contains(D_IndexColumn))
                    {
                        if (D_IndexColumn != "")
                        {
                            if (SqlComm.Parameters.Contains("@" + D_IndexColumn.ToUpper().Replace("[", "").Replace("]", "")))
                            {
                                SqlComm.Parameters["@" + D_IndexColumn.ToUpper().Replace("[", "").Replace("]", "")].Value = (j + 1);
                            }
                            // The DTable row is updated as well, so the hooks and the size save
                            // see the new index. The upper-cased name works because DataTable
                            // column lookup ignores case.
                            DTable.Rows[j][D_IndexColumn.ToUpper()] = (j + 1);
                        }
                    }
                    if (SqlComm.Parameters.Contains("@" + D_MID_ColumnName.ToUpper().Replace("[", "").Replace("]", "")))
                    {
                        SqlComm.Parameters["@" + D_MID_ColumnName.ToUpper().Replace("[", "").Replace("]", "")].Value = Main_ID;
                    }
                    SqlComm.CommandText = SqlString2 + ") Values (" + ValueString2 + ") ;declare @v int = @@IDENTITY;Select @v as MainID";
                    // The hook sees the finished statement for row j. The insert runs only if it
                    // returns true, after the list values are applied by parameter name.
                    if (User_ChangeClass.Save_SqlServer_Not_Detail(context, ref SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, D_MID_ColumnName, j, Main_ID, Bill_TypeID))
                    {
                        if (Detail_ColumnList != null)
                        {
                            for (int k = 0; k < Detail_ColumnList.Count; k++)
                            {
                                if (SqlComm.Parameters.Contains(Detail_ColumnList[k].ToUpper()) && Detail_ValueList.Count > k)
                                {
                                    SqlComm.Parameters[Detail_ColumnList[k].ToUpper()].Value = Detail_ValueList[k];
                                }
                            }
                        }
                        SqlComm.ExecuteNonQuery();
                        SqlComm.Parameters.Clear();
                    }


                    // An identity detail key is read right after the insert. Any failure is
                    // rethrown with a failed-to-get-ID message, which aborts the bill.
                    if (D_IsIdentity)
                    {
                        SqlComm.CommandText = "SELECT @@IDENTITY ActualINC;";

                        try
                        {
                            DID = SqlComm.ExecuteScalar().ToString();
                        }
                        catch
                        {
                            throw new Exception("获取表身ID失败");
                        }
                    }

                    // Per-row hook, run after the detail insert with the row's DID.
                    User_ChangeClass.SaveSqlServer_D_OnRow(context, BillName, ref SqlComm, Main_ID, DID, D_TableName, Bill_TypeID, MTable, DTable, j);



                }

                #endregion


                // Size rows are saved for every detail row whenever Size_Privilege is given, even
                // when the detail insert was skipped. The row and Size_Table are passed by ref
                // with the current DID.
                if (Size_Privilege != null)
                {
                    DataRow MyRow = DTable.Rows[j];

                    SizeColor_ChangeClass.SaveColorSize_Add(null, ref SqlComm, BillName, Bill_TypeID,
                            ref MyRow, Size_Privilege.SizeGoodsColumn, D_MID_ColumnName,
                            M_TableName, D_TableName, Main_ID, DID, ref Size_Table, ref Size_Privilege, j);
                   
                }


            }
        }




    }
}
