/*
 * Manages serial-number records for goods lines on four kinds of bill, keeping an in-memory serial
 * table keyed by MaterialID in step with the goods rows. Rows are added or removed in that table,
 * and each change is mirrored into SQLite backups through FunctionSet when the matching
 * CommonVariable backup flag is set. Before a serial is accepted, it is checked against the
 * SN_billflow table on the server. Incoming serials must be unknown for the goods, while outgoing
 * ones must already exist in the chosen store. On upload, the table's rows are stamped with the
 * bill's id, date and running flow ids, then inserted one by one through a parameterized command
 * supplied by the caller.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.Content;
using FentaRix;
using Mono.Data.Sqlite;


namespace AndroidSystem.Type_SN
{
    /// <summary>
    /// Most methods catch their own exceptions, report them through FunctionSet.MessgeError with
    /// the bill name and a caption, and return false, null or an empty string instead of throwing.
    /// Change_Del_Bill_SN and UpLond_SaveSn_Add let errors from the caller's command propagate.
    /// </summary>
    internal class IUser_SN : XH_Bill_SN.ISN_ChangeClass
    {

        /// <summary>
        /// The bill name is first normalised through FunctionSet.BillNameValue before the switch.
        /// The statement then runs on the caller's SqlCommand, so it uses that command's connection
        /// and any transaction already set on it.
        /// </summary>
        public void Change_Del_Bill_SN(Context context, ref System.Data.SqlClient.SqlCommand SqlComm, string BillName, string M_TableName, string D_TableName, bool IsOut, string Main_ID, string MID_ColumnName_Type, ref SN_Class SN_Privileg)
        {
            string strSql = "";
            switch (FunctionSet.BillNameValue(BillName))
            {
                case "验收单":
                     strSql = "";
                    break;
                case "销售出库":
                     strSql = "";
                    break;
                case "备货单":
                     strSql = "";
                    break;
                case "盘点单":
                    strSql = "";
                    break;    
            }
            // Execution is skipped when the selected text is blank, which also covers bill names
            // that match no case.
            if (!string.IsNullOrWhiteSpace(strSql))
            {
                SqlComm.CommandText = strSql;
                SqlComm.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Removes every serial row whose MaterialID equals the goods row's, then repeats the
        /// delete in the SQLite backup. IsCheck picks the stock-count backup (flag
        /// Temporary_Check_BackUp, suffix "_BackUp_Check"). Otherwise the new-bill or change backup
        /// is used (suffix "BackUp"). Returns true even when no rows matched.
        /// </summary>
        public bool Del_Goods_SN(Context context, string BillName, ref DataTable SN_Table, ref DataRow GoodsRow, string SN_TableName_CE, bool IsCheck)
        {
            try
            {
                // DataTable.Select returns a separate array, so removing those rows from the table
                // inside the loop does not disturb the iteration.
                DataRow[] dr = SN_Table.Select("MaterialID='" + GoodsRow["MaterialID"] + "' ");
                if (dr.Length > 0)
                {
                    for (int i = 0; i < dr.Length; i++)
                    {
                        SN_Table.Rows.Remove(dr[i]);
                    }
                }
                if (IsCheck)
                {
                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        FunctionSet.Temporary_Sqlite_New_Delete_SN(context, SN_TableName_CE, "MaterialID", GoodsRow["MaterialID"].ToString(), "", "", "", "", "", "", "_BackUp_Check");
                    }
                }
                else
                {
                    if (CommonVariable.Temporary_NewBill_BackUp || CommonVariable.Temporary_Change_BackUp)
                    {
                        FunctionSet.Temporary_Sqlite_New_Delete_SN(context, SN_TableName_CE, "MaterialID", GoodsRow["MaterialID"].ToString(), "", "", "", "", "", "", "BackUp");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context,ex,"", "删除商品序列号", BillName);
                return false;
            }
        }

        /// <summary>
        /// Builds a serial from the selected goods row's Code, the bill start date and No_Value
        /// left-padded with '0' to No_Number characters. For example, format "编号+序号" with Code
        /// "A01", No_Value "7" and No_Number 4 gives "A010007". PadLeft never truncates, so "12345"
        /// with 4 stays "12345". A null SelectRow gives an empty code part, and an unknown format
        /// returns "". A negative No_Number throws inside PadLeft and ends in the catch, which
        /// returns "".
        /// </summary>
        public string Get_Auto_Sn_Number(Context context, string BillName, ref DataRow SelectRow, string Code_CSS, string No_Value, int No_Number)
        {
            try
            {
                string pCode = "";
                if (SelectRow != null)
                {
                    pCode = SelectRow["Code"].ToString();
                }
                string sn_value = "";
                //编号+年月日+序列号
                switch (Code_CSS)
                {
                    case "编号+序号":
                        sn_value = pCode + No_Value.PadLeft(No_Number, '0');
                        break;
                    case "编号+年月日+序号":
                        // "yyyyMMdd" adds eight digits of the bill start date, while the "yyyyMM"
                        // cases below add six.
                        sn_value = pCode + CommonVariable.Bill_StartDate.ToString("yyyyMMdd") + No_Value.PadLeft(No_Number, '0');
                        break;
                    case "编号+年月+序号":
                        sn_value = pCode + CommonVariable.Bill_StartDate.ToString("yyyyMM") + No_Value.PadLeft(No_Number, '0');
                        break;
                    case "年月日+序号":
                        sn_value = CommonVariable.Bill_StartDate.ToString("yyyyMMdd") + No_Value.PadLeft(No_Number, '0');
                        break;
                    case "年月+序号":
                        sn_value = CommonVariable.Bill_StartDate.ToString("yyyyMM") + No_Value.PadLeft(No_Number, '0');
                        break;
                    case "序号":
                        sn_value = No_Value.PadLeft(No_Number, '0');
                        break;
                }
                return sn_value;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context,ex,"", "Get_Auto_Sn_Number", BillName, false);
                return "";
            }
        }

        /// <summary>
        /// Counts SN_billflow rows for the serial. Outbound bills also filter by store and need at
        /// least one row, meaning the serial is present there. Inbound bills ignore the store and
        /// need zero rows, so a serial already recorded for that goods anywhere is rejected.
        /// </summary>
        public bool Get_GoodsSN_IsAdd(Context context, string BillName, bool IsOut, string GoodsID, string StockID, string SN_Value, DataRow GoodsRow, List<CtrlMessage> D_CtrlList)
        {

            try
            {
                
                string strSql = "";
                if (IsOut)
                {
                    strSql = "select Count(SNCode) from SN_billflow where MaterialID = '" + SqlText(GoodsID) + "' and Storeid = '" + SqlText(StockID) + "' and [SNCode] = '" + SqlText(SN_Value) + "'";
                }
                else
                {
                    strSql = "select Count(SNCode) from SN_billflow where MaterialID = '" + SqlText(GoodsID) + "' and [SNCode] = '" + SqlText(SN_Value) + "'";
                }
                int Count = 0;
                // Convert.ToInt32 maps a null scalar to 0, which counts as "unknown serial".
                Count = System.Convert.ToInt32(FunctionSet.ExecuteScalar(context, strSql, null, true, false));
                if (IsOut)
                {
                    if (Count > 0)
                    {
                        return true;
                    }
                }
                else
                {
                    if (Count == 0)   
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context,ex,"", "序列号能否录入", BillName);
                return false;
            }
            
        }
        /// <summary>
        /// Batch form of the single check. SN_Value_List is a comma-separated list, and SqlInList
        /// normalises it for the IN clause. For outbound bills, the result is the serials found for
        /// the goods in that store. For inbound bills, the result is the input serials minus those
        /// already recorded.
        /// </summary>
        public List<string> Get_GoodsSN_IsAdd_List(Context context, string BillName, bool IsOut, string GoodsID, string StockID, string SN_Value_List, DataRow GoodsRow, List<CtrlMessage> D_CtrlList)
        {
            try
            {

                string strSql = "";
                if (IsOut)
                {
                    strSql = "select [SNCode],ioflag from SN_billflow where MaterialID = '" + SqlText(GoodsID) + "' and Storeid = '" + SqlText(StockID) + "' and SNCode in (" + SqlInList(SN_Value_List) + ")";
                }
                else
                {
                    strSql = "select [SNCode] from SN_billflow where MaterialID = '" + SqlText(GoodsID) + "' and SNCode in (" + SqlInList(SN_Value_List) + ")";
                }
                System.Data.DataTable LoginDataSet = FunctionSet.ExecuteFill(context, strSql, null, true, false);
                // Returns null rather than an empty list when the query yields no table, so
                // callers can tell a failed lookup from "no serials".
                if (LoginDataSet == null)
                {
                    return null;
                }
                List<string> use_SN = new List<string>();
                if (IsOut)
                {
                    for (int i = 0; i < LoginDataSet.Rows.Count; i++)
                    {
                        use_SN.Add(LoginDataSet.Rows[i][0].ToString());
                    }
                }
                else
                {
                    // Quotes are stripped for the result list, but the removal test below looks
                    // for the code wrapped in single quotes. For example, "'A','B','C'" with B
                    // already recorded returns A and C. List.Remove drops only the first copy, so
                    // a duplicated input code can survive once.
                    string[] temp_SN = SN_Value_List.Split(',');
                    for (int i = 0; i < temp_SN.Length; i++)
                    {
                        use_SN.Add(temp_SN[i].Replace("'", ""));
                    }
                    for (int i = 0; i < LoginDataSet.Rows.Count; i++)
                    {
                        if (SN_Value_List.Contains("'" + LoginDataSet.Rows[i][0].ToString() + "'"))
                        {
                            use_SN.Remove(LoginDataSet.Rows[i][0].ToString());
                        }
                        
                    }
                    
                }
                return use_SN;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context,ex,"", "批量序列号能否录入", BillName);
                return null;
            }

        }
        /// <summary>
        /// Lists the serials of this goods in this store whose code contains FilerStr anywhere and
        /// whose flow row has ioflag 1. An empty filter matches all of them. SqlText only doubles
        /// quotes, so a % or _ in the filter still acts as a LIKE wildcard. Returns an empty list
        /// when the query gives no table and null on an exception.
        /// </summary>
        public List<string> Get_GoodsSN_Out_List(Context context, string BillName, string GoodsID, string StockID, string FilerStr, DataRow SelectRow, List<CtrlMessage> D_CtrlList)
        {
            try
            {
                List<string> SN_List = new List<string>();
                string strSql = "select [SNCode] from SN_billflow where MaterialID = '" + SqlText(GoodsID) + "' and Storeid = '" + SqlText(StockID) + "' and [SNCode] like '%" + SqlText(FilerStr) + "%' and ioflag=1 ";
                System.Data.DataTable SNTable = FunctionSet.ExecuteFill(context, strSql, null, true, false);
                if (SNTable != null)
                {
                    for (int i = 0; i < SNTable.Rows.Count; i++)
                    {
                        SN_List.Add(SNTable.Rows[i][0].ToString());
                    }
                }
                return SN_List;
            }
            catch(Exception ex)
            {
                FunctionSet.MessgeError(context,ex,"", "查询已有序列号", BillName);
                return null;
            }
            
        }
        /// <summary>
        /// A non-empty GoodsID takes precedence over SelectRow and triggers a lookup of
        /// material.IsSerial by id. The row's IsSerial column is read only when a row is supplied
        /// and GoodsID is "". Only the value "1" means serial-managed; the row value is trimmed
        /// first, the database value is not.
        /// </summary>
        public bool Get_Goods_IsSN(Context context, string BillName, ref DataRow SelectRow, string GoodsID)
        {

            try
            {
                if (SelectRow == null || GoodsID != "")
                {
                    string ifSN_Str = FunctionSet.ExecuteScalar(null, "select IsSerial ifSerial from material where MaterialID='" + SqlText(GoodsID) + "'", null, true, false).ToString();
                    if (ifSN_Str == null)
                    {
                        ifSN_Str = "";
                    }
                    if (ifSN_Str == "1")
                    {
                        return true;
                    }
                }
                else
                {
                    if (SelectRow["IsSerial"].ToString().Trim() == "1")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "是否序列号", BillName);
                return false;
            }
        }
        /// <summary>
        /// Returns the matching serial rows, or null both when GoodsRow is null and when nothing
        /// matches, so callers never receive an empty array.
        /// </summary>
        public DataRow[] Get_Goods_SNList(Context context, string BillName, ref DataTable SN_Table, ref DataRow GoodsRow)
        {
            try
            {
                if (GoodsRow != null)
                {
                    DataRow[] dr = SN_Table.Select("MaterialID='" + GoodsRow["MaterialID"] + "' ");
                    if (dr.Length > 0)
                    {
                        return dr;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "商品下属序列号", BillName);
                return null;
            }
        }

        /// <summary>
        /// Finds which goods a serial belongs to, limited to one store when stockID is non-empty
        /// and across all stores otherwise. isnull(Max(...),'') makes the query return "" when the
        /// serial is unknown. If the code appears under several goods, the largest MaterialID is
        /// returned.
        /// </summary>
        public string Get_SN_IsStock(Context context, string BillName, string SN_Value, ref string stockID)
        {
            try
            {
                string strSql = "";
                if (stockID != "")
                {
                    strSql = "select isnull(Max(MaterialID),'') GoodsID from SN_billflow where SNCode = '" + SqlText(SN_Value) + "' and storeid='" + SqlText(stockID) + "'";
                }
                else
                {
                    strSql = "select isnull(Max(MaterialID),'') GoodsID from SN_billflow where SNCode = '" + SqlText(SN_Value) + "'";
                }
                return FunctionSet.ExecuteScalar(context, strSql, null, true, false).ToString();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context,ex,"", "判断序列号", BillName);
                return "";
            }
        }

        /// <summary>
        /// Appends one serial row for the goods line and mirrors it into the SQLite backup chosen
        /// by IsCheck, as in Del_Goods_SN. The backup is keyed by the goods row's PDA row number,
        /// which ties serial rows to their goods line.
        /// </summary>
        public bool GoodsSN_AddRow(Context context, string BillName, string BillTypeValue, bool IsOut, ref DataTable SN_Table, ref DataRow GoodsRow, string StockID, string SN_Value, string SN_TableName_CE, bool IsCheck)
        {
            try
            {
                // NewRow only creates the row with the table's schema; it becomes part of SN_Table
                // when Rows.Add runs below.
                DataRow NewMRow_S = SN_Table.NewRow();
                string saveStr = "storeid,unitid,batchcode,empid,isgift";
                if (!string.IsNullOrWhiteSpace(saveStr))
                {
                    string[] array = saveStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string columnName in array)
                    {
                        // A column is copied only when both tables have it, so goods tables
                        // lacking some of these columns still work.
                        if (SN_Table.Columns.Contains(columnName) && GoodsRow.Table.Columns.Contains(columnName))
                        {
                            NewMRow_S[columnName] = GoodsRow[columnName];
                        }
                    }
                }
                NewMRow_S["MaterialID"] = GoodsRow["MaterialID"];
                // storeid is overwritten with StockID even if it was just copied from the goods
                // row.
                NewMRow_S["storeid"] = StockID;
                NewMRow_S["sncode"] = SN_Value;
                if (IsOut)
                {
                    // ioflag records direction: -1 for outbound bills, 1 for inbound.
                    NewMRow_S["ioflag"] = -1;
                }
                else
                {
                    NewMRow_S["ioflag"] = 1;
                }
                // This switch compares the raw bill name, unlike Change_Del_Bill_SN. For any other
                // name, billtype keeps the column's default.
                switch (BillName)
                {
                    case "验收单":
                        NewMRow_S["billtype"] = 205;
                        break;
                    case "销售出库":
                        NewMRow_S["billtype"] = 50;
                        break;
                    case "备货单":
                        NewMRow_S["billtype"] = 66;
                        break;
                    case "盘点单":
                        NewMRow_S["billtype"] = 58;
                        break;
                }
                NewMRow_S["remark"] = "1111";
                NewMRow_S["itemno"] = 1;
                try
                {
                    // The empty catch lets the row be added even when either table lacks the PDA
                    // row-number column.
                    NewMRow_S[CommonVariable.PDA_RowNum] = GoodsRow[CommonVariable.PDA_RowNum];
                }
                catch
                {
                }
                SN_Table.Rows.Add(NewMRow_S);
                if (IsCheck)
                {


                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        FunctionSet.Temporary_Sqlite_Check_Save(context, SN_TableName_CE, Convert.ToInt32(GoodsRow[CommonVariable.PDA_RowNum]), NewMRow_S, "_BackUp_Check");
                    }
                }
                else
                {
                    if (CommonVariable.Temporary_NewBill_BackUp || CommonVariable.Temporary_Change_BackUp)
                    {
                        FunctionSet.Temporary_Sqlite_New_Save(context, SN_TableName_CE, Convert.ToInt32(GoodsRow[CommonVariable.PDA_RowNum]), NewMRow_S, "BackUp");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context,ex,"", "增加序列号一行", BillName);
                return false;
            }

        }

        public void Save_SN_Android(Context context, ref SqliteCommand SqlComm, string BillName, string Bill_TypeID, string M_ID, string D_ID, DataRow M_DataRow, DataRow D_DataRow, DataRow SN_Row)
        {
        }

        /// <summary>
        /// Uploads the serial rows belonging to one detail line into SN_TableName. The caller's
        /// command must already have its connection (and any transaction) set.
        /// </summary>
        public void UpLond_SaveSn_Add(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, bool IsOut, string M_Main_ID, string MID_ColumnName_Type, string D_ID, string SN_TableName, ref DataTable SN_Table, ref DataRow M_DataRow, ref DataRow D_DataRow, ref SN_Class SN_Privilege, int D_Index)
        {
            // Parameters are cleared at the start and after each insert, so every statement gets a
            // fresh set built by FunctionSet.SetSQLParameters.
            SqlComm.Parameters.Clear();
            List<string> notSave = new List<string>();
            notSave.Add("ID".ToUpper());
            notSave.Add("Block".ToUpper());
            notSave.Add("UnitCode".ToUpper());
            notSave.Add("largess".ToUpper());
            notSave.Add(CommonVariable.PDA_RowNum.ToUpper());//PDA录入行号
            string strColumns = "";
            string strValues = "";
            List<string> saveColumns = new List<string>();
            int pIndex = 0;
            try
            {
                // Flow ids continue from the largest billflowid in SN_billflow_temp. For example,
                // a max of 40 gives rows 41, 42, 43. Any failure of this query, including an empty
                // result, restarts numbering at 1.
                SqlComm.CommandText = "select isnull(max(billflowid),0) from SN_billflow_temp ";
                pIndex = Convert.ToInt32(SqlComm.ExecuteScalar().ToString());
                pIndex++;
            }
            catch (Exception)
            {
                pIndex = 1;
            }
            // Every row in SN_Table is stamped here, not just this detail line's rows. Each call
            // therefore renumbers all of them from the current maximum.
            foreach (DataRow row in SN_Table.Rows)
            {
                row["billid"] = M_Main_ID;
                row["billdate"] = M_DataRow["billdate"]; 
                row["billflowid"] = pIndex;
                pIndex++;
            }
            // Column matching against the excluded names is case-insensitive. Parameter names use
            // the upper-cased column name, so the names in strValues line up with those created by
            // SetSQLParameters.
            for (int i = 0; i < SN_Table.Columns.Count; i++)
            {
                string columnName = SN_Table.Columns[i].ColumnName;
                if (!notSave.Contains(columnName.ToUpper()))
                {
                    if (strColumns == "")
                    {
                        strColumns += "[" + columnName + "]";
                        strValues += "@" + columnName.ToUpper();
                    }
                    else
                    {
                        strColumns += ",[" + columnName + "]";
                        strValues += ",@" + columnName.ToUpper();
                    }
                    saveColumns.Add(columnName);
                }
            }
            string where = "storeid,unitid,batchcode,empid,isgift";
            // whereStr starts non-empty, so " and " is always added before a key column. For
            // example, a detail row with storeid S1 and a blank batchcode gives "MaterialID='M1'
            // and  storeid ='S1' ". Blank detail values are left out, so they do not narrow the
            // match.
            string whereStr = "MaterialID='" + D_DataRow["MaterialID"] + "'";
            if (!string.IsNullOrWhiteSpace(where))
            {
                string[] array = where.Split(new char[] { ',' });
                foreach (string columnName in array)
                {
                    if (SN_Table.Columns.Contains(columnName) && D_DataRow.Table.Columns.Contains(columnName) && (!string.IsNullOrWhiteSpace(D_DataRow[columnName].ToString())))
                    {
                        if (!string.IsNullOrWhiteSpace(whereStr))
                        {
                            whereStr = whereStr + " and ";
                        }
                        whereStr = whereStr + " " + columnName + " ='" + D_DataRow[columnName].ToString() + "' ";
                    }
                }

            }
            string sqlText = "Insert into [" + SN_TableName + "] (" + strColumns + ") values (" + strValues + ")";
            DataRow[] Rows = SN_Table.Select(whereStr);
            if (Rows.Length > 0)
            {
                for (int j = 0; j < Rows.Length; j++)
                {
                    for (int h = 0; h < saveColumns.Count; h++)
                    {
                        string DataType = SN_Table.Columns[saveColumns[h].ToString()].DataType.Name.ToUpper();
                        FunctionSet.SetSQLParameters(SqlComm, saveColumns[h].ToString().ToUpper(), DataType, Rows[j][saveColumns[h].ToString()], "");
                    }
                    // The master-id parameter is overwritten with M_Main_ID converted to the MID
                    // column's type. The MID column must therefore be among the saved columns, or
                    // this indexer throws.
                    SqlComm.Parameters["@" + SN_Privilege.MID_Column.ToUpper()].Value = FunctionSet.SetSqliteValue(M_Main_ID, MID_ColumnName_Type);
                    SqlComm.CommandText = sqlText;
                    SqlComm.ExecuteNonQuery();
                    SqlComm.Parameters.Clear();
                }
            }
            
        }

        /// <summary>
        /// Uses the raw bill names, the same four that GoodsSN_AddRow maps to a billtype.
        /// </summary>
        public bool IsBarCode_SN_Bill(string BillName)
        {
            try
            {
                if (BillName == "验收单" || BillName == "销售出库" || BillName == "备货单" || BillName == "盘点单")
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        public void Check_Bill_Call_SN(Context context, string Source_BillName, string BillName, ref DataTable CallTable, ref DataTable DTable)
        {

        }

        #region 订单调用序列号参照

        /// <summary>
        /// Returns an empty string for every input, as do the two SetSelectSql methods below.
        /// </summary>
        public string Check_Select_SN_Str(Context context, string BillName, string SourceBillName, string MID)
        {
            return "";
        }
        #endregion

        public string SetSelectSql_Master(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, Dictionary<string, string> Filters)
        {
            return "";
        }
        public string SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID)
        {
            return "";
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// a'b becomes a''b. A null value stays null, which string concatenation then treats as
        /// empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma list into quoted SQL literals. Each item is trimmed, one pair of
        /// surrounding quotes is removed, inner quotes are doubled, and the item is re-quoted: "
        /// 'A', B " becomes "'A','B'". An empty string yields "''". A serial containing a comma
        /// cannot be expressed, because splitting happens first.
        /// </summary>
        private static string SqlInList(string valueList)
        {
            List<string> items = new List<string>();
            foreach (string item in valueList.Split(','))
            {
                string v = item.Trim();
                if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
                {
                    v = v.Substring(1, v.Length - 2);
                }
                items.Add("'" + SqlText(v) + "'");
            }
            return string.Join(",", items);
        }

    }
}
