/*
 * Builds customer sales-history tables for an Android client by querying SQL Server.
 * CustomerSalesRecord_Handle reads a default setting and sends control either to the last-order
 * query or to the latest-line-per-goods query, then passes the result through
 * BillUtils.Set_Select_D_Table and sets IsGoCtrl. Both query methods append a WHERE clause to the
 * shared CommonVariable.SalesRecord_SqlSelectString, so that select text must alias the detail
 * table as D. Queries run only when CommonVariable.System_IsPDA is false. Otherwise, and on a null
 * result or an exception, an empty DataTable is returned. Customer IDs and text keys are passed
 * through SqlQuote before being placed in the SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Android.App;
using Android.Content;

using XH_Login;
using FentaRix;
using static FentaRix.Global_Variables;

using XH_Bill;

namespace AndroidSystem.SoftCode
{
    class SalesRecordUtils
    {
        public static string SalesRecord_Set_Def_Format()
        {
            return "";
        } 
        public static string SalesRecord_Set_Now_Format()
        {
            return "";
        }
        public static string SalesRecord_Set_SqlSelectString()
        {
            return "";
        } 
        #region 客户历史交易记录

        /// <summary>
        /// 客户历史交易记录
        /// </summary>
        static public DataTable CustomerSalesRecord_Handle(Context context, string BillName, string M_TableName, string D_TableName,
                                                     string M_KeyColumn, string D_KeyColumn,string D_M_KeyColumn, string KeyColumn_DataType,
                                                     string CustomerID, string CustomerColumn, string DateColumn, DateTime LastDate, string GoodsIDColumn,
                                                     string Other_OnlyColumn, string Other_Condition,
                                                     ref bool IsGoCtrl)
        {
            try
            {
                // This empty table is kept when the setting matches neither value, and it is still
                // passed on to Set_Select_D_Table below.
                DataTable SalesRecord_ShowDT = new DataTable();
                // The returned ID picks the query: "上次交易记录" selects the lines of the single latest
                // order, and "历史交易汇总" selects the latest line per goods since LastDate.
                string Analyse_Type = FunctionSet.Get_DefValue_ID("客户交易记录");
                if(Analyse_Type=="上次交易记录")
                {
                    SalesRecord_ShowDT = CustomerSalesRecord_Last(context, M_TableName, M_KeyColumn, D_M_KeyColumn, CustomerID, CustomerColumn, DateColumn, Other_Condition);
                }
                else if(Analyse_Type == "历史交易汇总")
                {
                    SalesRecord_ShowDT = CustomerSalesRecord(context, D_TableName, D_KeyColumn, KeyColumn_DataType, CustomerID, CustomerColumn, DateColumn, LastDate, GoodsIDColumn, Other_OnlyColumn, Other_Condition); 
                }
                
                //设置可选列
                DataTable GoodsOptionalColumnsDT = new DataTable();
                List<Struct_Class.CtrlMessage> OptionalColumnsCtrlMessage_List = new List<Struct_Class.CtrlMessage>();
                List<Struct_Class.CtrlMessage> CustomerColumnsCtrlMessage_List = new List<Struct_Class.CtrlMessage>();
                
                // The table is passed by ref, so the call may change or replace it, and the method
                // returns whatever the table holds afterwards. The optional-column table and both
                // message lists are local and are dropped after the call.
                BillUtils.Set_Select_D_Table(context, false, BillName, ref GoodsOptionalColumnsDT, ref SalesRecord_ShowDT, ref OptionalColumnsCtrlMessage_List, ref CustomerColumnsCtrlMessage_List, false, "");
                // IsGoCtrl is set only on this success path. If an exception is thrown, the
                // caller's value stays unchanged.
                IsGoCtrl = true;
                return SalesRecord_ShowDT;


            }
            catch (Exception ex)
            {
                // The error is shown through MessgeError, and an empty table takes the place of a
                // result.
                FunctionSet.MessgeError(context, ex, "", "", "客户历史交易记录处理", true);
                return new DataTable();
            }
        }
        /// <summary>
        /// 上次交易记录
        /// M_TableName 主表名
        /// M_KeyColumn 主表主键
        /// D_M_KeyColumn 明细表对应主表的主键
        /// CustomerID 客户
        /// CustomerColumn 主表客户列
        /// DateColumn 主表日期列
        /// Other_Condition 其他条件       
        /// </summary>
        static public DataTable CustomerSalesRecord_Last(Context context, string M_TableName, string M_KeyColumn, string D_M_KeyColumn,
                                                        string CustomerID, string CustomerColumn, string DateColumn, string Other_Condition)
        {
            try
            {
                // In PDA mode no query is sent, and an empty table is returned.
                if (CommonVariable.System_IsPDA == false)
                {
                    // Picks the single newest master row for the customer, ordered by date and
                    // then by key so rows with the same date resolve to the highest key.
                    // isnull(...,-1) makes the subquery yield -1 when the customer has no orders,
                    // so the detail filter matches nothing instead of comparing against NULL.
                    // Other_Condition (the bill type column of the master table) narrows the
                    // choice of that master row.
                    string OtherWhere = string.IsNullOrEmpty(Other_Condition) ? "" : " and M." + Other_Condition;
                    string PublicWhere = "where D.[" + D_M_KeyColumn + "] =isnull((Select top 1 M.[" + M_KeyColumn + "] from [" + M_TableName + "] M where M.[" + CustomerColumn + "]='" + SqlQuote(CustomerID) + "'" + OtherWhere + "  order by M.["+ DateColumn + "] Desc,M.["+M_KeyColumn+"] Desc),-1)";
                    // The shared select text must end so that a WHERE clause can follow it
                    // directly.
                    string SqlSelectString = CommonVariable.SalesRecord_SqlSelectString + PublicWhere;
                    DataTable CustomerHistoryDT = FunctionSet.SqlServer_ExecuteFill(context, null, SqlSelectString);
                    // A null fill result is turned into an empty table, so callers never get null.
                    if (CustomerHistoryDT == null)
                    {
                        return new DataTable();
                    }
                    return CustomerHistoryDT;
                }
                else
                {
                    return new DataTable();
                }

            }
            catch (Exception ex)
            {
                // Exceptions are reported and turned into an empty table, the same as the PDA and
                // null cases.
                FunctionSet.MessgeError(context, ex, "", "", "客户历史交易记录", true);
                return new DataTable();
            }
        }
        /// <summary>
        /// 客户历史交易记录
        /// TableName 表名
        /// KeyColumn 主键
        /// KeyColumn_DataType 主键数据类型
        /// CustomerID 客户
        /// CustomerColumn 客户列
        /// DateColumn 日期列
        /// LastDate 上次收货日至今
        /// GoodsIDColumn 商品列
        /// Other_OnlyColumn 每个商品的唯一区分条件
        /// Other_Condition 其他条件       
        /// </summary>
        static public DataTable CustomerSalesRecord(Context context, string TableName, string KeyColumn, string KeyColumn_DataType,
                                                   string CustomerID, string CustomerColumn, string DateColumn, DateTime LastDate, string GoodsIDColumn,
                                                   string Other_OnlyColumn, string Other_Condition)
        {
            try
            {
                if (CommonVariable.System_IsPDA == false)
                {
                    string SqlStr_Temp1 = "";
                    string SqlStr_Temp2 = "";
                    string SqlStr_Temp3 = "";
                    // When set, goods are split further by this column, both when the latest date
                    // is matched (D3 against D2) and in both GROUP BY lists.
                    if (Other_OnlyColumn != "")
                    {
                        SqlStr_Temp1 = "and D3.[" + Other_OnlyColumn + "]=D2.[" + Other_OnlyColumn + "]";
                        SqlStr_Temp2 = ",[" + Other_OnlyColumn + "]";
                    }
                    if (Other_Condition != "")
                    {
                        // The text is appended directly after "D.", so it must begin with a column
                        // of the detail table.
                        SqlStr_Temp3 = " and D." + Other_Condition;
                    }
                    // The inner query keeps this customer's detail rows dated on or after LastDate
                    // whose date equals the customer's latest date for that goods. The outer query
                    // groups by goods and takes MAX of the key, giving one key per goods. Example:
                    // goods A has key 10 on 03-01 and keys 12 and 15 on 03-05. The latest date is
                    // 03-05, so keys 12 and 15 remain, and 15 is chosen. A goods whose latest date
                    // is before LastDate drops out.
                    string LastDateSql = "select [" + GoodsIDColumn + "]" + SqlStr_Temp2 + ",MAX([" + KeyColumn + "]) [" + KeyColumn + "] from ( select [" + GoodsIDColumn + "]" + SqlStr_Temp2 + ",[" + DateColumn + "],[" + KeyColumn + "] from " + TableName + " as D where exists(select [" + GoodsIDColumn + "] from " + TableName + " as D2 where D2.[" + GoodsIDColumn + "]=D.[" + GoodsIDColumn + "] and D2.[" + DateColumn + "]=D.[" + DateColumn + "]" +
                                                "                    and D2.[" + DateColumn + "]=(select max(D3.[" + DateColumn + "]) from " + TableName + " as D3 where D3.[" + GoodsIDColumn + "]=D2.[" + GoodsIDColumn + "] and D3.[" + CustomerColumn + "]='" + SqlQuote(CustomerID) + "' " + SqlStr_Temp1 + "))" +
                                                "          and D.[" + DateColumn + "]>='" + LastDate.ToString("yyyy-MM-dd") + "' and D.[" + CustomerColumn + "]='" + SqlQuote(CustomerID) + "' " + SqlStr_Temp3 + " group by [" + GoodsIDColumn + "]" + SqlStr_Temp2 + ",[" + DateColumn + "],[" + KeyColumn + "] ) AAA group by [" + GoodsIDColumn + "]" + SqlStr_Temp2 + "";

                    DataTable LastDateDT = FunctionSet.SqlServer_ExecuteFill(context, null, LastDateSql);
                    if (LastDateDT == null)
                    {
                        return new DataTable();
                    }
                    // Returning here on zero rows also keeps the IN list below from being empty.
                    if (LastDateDT.Rows.Count == 0)
                    {
                        return new DataTable();
                    }
                    // Builds the comma-separated IN list. For the type "Int", compared without
                    // regard to case, values are written bare; otherwise each value is quoted.
                    // Example: keys 15 and 22 give 15,22 or '15','22'.
                    string SqlStr_In = "";
                    for (int i = 0; i < LastDateDT.Rows.Count; i++)
                    {
                        // The first value is written without a leading comma.
                        if (SqlStr_In == "")
                        {
                            if (KeyColumn_DataType.ToUpper() == "Int".ToUpper())
                            {
                                SqlStr_In = SqlStr_In + LastDateDT.Rows[i][KeyColumn].ToString();
                            }
                            else
                            {
                                SqlStr_In = SqlStr_In + "'" + SqlQuote(LastDateDT.Rows[i][KeyColumn].ToString()) + "'";
                            }
                        }
                        else
                        {
                            if (KeyColumn_DataType.ToUpper() == "Int".ToUpper())
                            {
                                SqlStr_In = SqlStr_In + "," + LastDateDT.Rows[i][KeyColumn].ToString();
                            }
                            else
                            {
                                SqlStr_In = SqlStr_In + ",'" + SqlQuote(LastDateDT.Rows[i][KeyColumn].ToString()) + "'";
                            }
                        }
                    }
                    // Only the detail rows chosen per goods above are fetched with the shared
                    // select text.
                    string PublicWhere = " where D.[" + KeyColumn + "] in (" + SqlStr_In + ")";
                    string SqlSelectString = CommonVariable.SalesRecord_SqlSelectString + PublicWhere;
                    // As in CustomerSalesRecord_Last, a null fill result becomes an empty table
                    // below.
                    DataTable CustomerHistoryDT = FunctionSet.SqlServer_ExecuteFill(context, null, SqlSelectString);
                    if (CustomerHistoryDT == null)
                    {
                        return new DataTable();
                    }
                    return CustomerHistoryDT;
                }
                else
                {
                    return new DataTable();
                }

            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "", "客户历史交易记录", true);
                return new DataTable();
            }
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a SQL string literal; for
        /// example, a'b becomes a''b. Null is returned as null, and when concatenated it adds empty
        /// text.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
