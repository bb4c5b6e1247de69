/*
 * Supplies static hooks that a bill-saving flow calls around its database writes, mostly switching
 * on the bill name to decide which extra work applies. Save_Bill_Before_Judge tidies the in-memory
 * master and detail DataTables before saving. For POS bills it also stamps device and deal
 * settings from Version_Diff_Class and rejects underpayment. On SQL Server, Change_MTable_Before
 * clears a POS sheet's payment rows, and SaveSqlServer_D_Last writes payment rows plus a t_sys_log
 * entry, both on the caller's connection and transaction. Bill_Check approves wholesale sales,
 * wholesale return and stock correction bills in a transaction of its own, after a stock-count
 * lock check and, for sales, a stock sufficiency check. It reports the outcome in a dialog on the
 * UI thread.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Android.Content;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using System.Collections.Generic;
using Mono.Data.Sqlite;

using Android.Provider;
using Android.Media;
using Android.Database;
using Java.Sql;
using System.Linq;
using Android.Hardware;
using Android.Locations;

namespace AndroidSystem.SoftCode
{
    class UpdateUtils
    {
        

        /// <summary>
        /// 保存单据之前判断
        /// </summary>
        public static bool Save_Bill_Before_Judge(Context context, string BillName, string Bill_Type, ref DataTable M_Table, ref DataTable D_Table,
            ref DataTable S_DTable, DataTable Source_DTable, DataTable S_Source_DTable, bool IsChange, bool isCheck, CompleteHandler CompleteEvnt,
            CompleteHandler CompleteEvnt_Clear, ref bool IsClear)
        {
            // flag is never set to false, so callers get either true or the underpayment exception
            // thrown below.
            bool flag = true;

            // The value BillNameValue returns for BillName is compared here. Only "POS" gets the
            // extra master-row handling; every other bill goes straight to the unit cleanup.
            switch (Global_Variables.FunctionSet.BillNameValue(BillName))
            {
                case "POS":

                    // Each stamp writes only when its Version_Diff_Class setting is non-blank and
                    // the master table has the column; otherwise the row keeps its current value.
                    // All of them use Rows[0], so M_Table must hold at least one row or an
                    // IndexOutOfRangeException is thrown.
                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.DealNo) && M_Table.Columns.Contains("deal_no"))
                    {
                        M_Table.Rows[0]["deal_no"] = Version_Diff_Class.DealNo;
                    }
                    if (M_Table.Columns.Contains("payment_amt") && M_Table.Columns.Contains("pos_total_amt"))
                    {
                        // Blank or the exact text "0" counts as no payment and is replaced by the
                        // total. This is a string compare, so "0.00" stays as it is. Example:
                        // payment_amt "" and pos_total_amt 58.5 gives payment_amt 58.5.
                        if (string.IsNullOrWhiteSpace(M_Table.Rows[0]["payment_amt"].ToString()) || M_Table.Rows[0]["payment_amt"].ToString() == "0")
                        {
                            M_Table.Rows[0]["payment_amt"] = M_Table.Rows[0]["pos_total_amt"];
                        }

                        string PayAmt = M_Table.Rows[0]["payment_amt"].ToString();
                        string TotalAmt = M_Table.Rows[0]["pos_total_amt"].ToString();
                        // maling defaults to "0" when the column is absent or the cell is blank,
                        // so the subtraction below always gets a number.
                        string maling = "0";
                        if (M_Table.Columns.Contains("maling"))
                        {
                            maling = M_Table.Rows[0]["maling"].ToString();
                        }
                        if (string.IsNullOrWhiteSpace(maling))
                        {
                            maling = "0";
                        }

                        if (Convert.ToDouble(PayAmt) < Convert.ToDouble(TotalAmt) - Convert.ToDouble(maling))
                        {
                            throw (new Exception("收款金额【" + PayAmt + "】不能小于实收金额【" + (Convert.ToDouble(TotalAmt) - Convert.ToDouble(maling)) + "】！"));
                        }

                    }
                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.DealClass) && M_Table.Columns.Contains("deal_class"))
                    {
                        M_Table.Rows[0]["deal_class"] = Version_Diff_Class.DealClass;
                    }

                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.PosStoreID) && M_Table.Columns.Contains("branch_no"))
                    {
                        M_Table.Rows[0]["branch_no"] = Version_Diff_Class.PosStoreID;
                    }

                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.PosMachineID) && M_Table.Columns.Contains("jh"))
                    {
                        M_Table.Rows[0]["jh"] = Version_Diff_Class.PosMachineID;
                    }
                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.Deal_Order) && M_Table.Columns.Contains("deal_order"))
                    {
                        M_Table.Rows[0]["deal_order"] = Version_Diff_Class.Deal_Order;
                    }

                    // A blank vip_no is turned into DBNull, so the saved column gets NULL rather
                    // than an empty string.
                    if (M_Table.Columns.Contains("vip_no") && string.IsNullOrWhiteSpace(M_Table.Rows[0]["vip_no"].ToString()))
                    {
                        M_Table.Rows[0]["vip_no"] = DBNull.Value;
                    }

                    break;
            }


            // For every bill type, the placeholder text "未定义" (undefined) is cleared to an empty
            // string in each detail row. There are two separate loops because either column can
            // exist without the other.
            if (D_Table.Columns.Contains("now_unit"))
            {
                foreach (DataRow D_Row in D_Table.Rows)
                {
                    if (D_Row != null)
                    {
                        if (D_Row["now_unit"].ToString() == "未定义")
                        {
                            D_Row["now_unit"] = "";
                        }
                    }
                }
            }

            if (D_Table.Columns.Contains("item_unit"))
            {
                foreach (DataRow D_Row in D_Table.Rows)
                {
                    if (D_Row != null)
                    {
                        if (D_Row["item_unit"].ToString() == "未定义")
                        {
                            D_Row["item_unit"] = "";
                        }
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// 安卓保存单据之后判断是否需要更新（主要用户审核）
        /// </summary>
        public static void Save_Bill_Android_After_IsUpdate(Context context, string BillName, string Bill_XMLID, string M_Bill_ID,
            string D_GoodsID_ColumnName, DataTable M_Table, DataTable D_Table, bool IsCheck, ref bool IsUpdate, bool Is_BillSave)
        {
        }




        public static void Del_Sqlite_Bill_Last(Context context, string XMLID, string BillName, string MID)
        {
        }

        #region 自定义安卓保存单据


        /// <summary>
        /// 保存PDAM表
        /// </summary>
        public static void Save_PDA_MaterTable(Context context, ref SqliteCommand _SqliteComm, string BillName, ref List<CtrlMessage> M_CtrlList,
            ref DataTable MTable, string M_TableName_CE, string D_TableName_CE)
        {

        }


        /// <summary>
        /// 保存单据之前，语言有冲突，先将M表保存下来
        /// </summary>
        public static void SavePDA_M_Last(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string M_TableName_CE, string D_TableName_CE, string Bill_TypeID, DataTable M_Table, ref DataTable D_Table, List<CtrlMessage> M_CtrlList)
        {

        }


        /// <summary>
        /// 保存PDAD表,逐条保存
        /// </summary>
        /// <param name="M_ID">主表编号</param>
        public static void SavePDA_D_OnRow(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string D_TableName_CE, string Bill_TypeID, DataTable M_Table, DataTable D_Table, int D_Index)
        {
        }

        /// <summary>
        /// 保存PDA单据，全部保存
        /// </summary>
        public static void SavePDA_D_Last(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string M_TableName_CE,
            string D_TableName_CE, string Bill_TypeID, DataTable M_Table, DataTable D_Table)
        {

        }


        /// <summary>
        /// 单据能否从DataTListName里面查询明细表 true:可以 false ：不可以
        /// </summary>
        public static bool Save_Is_Deatil(string BillName)
        {
            // Returns true for every bill name; BillName is not consulted.
            bool flag = true;
            return flag;
        }


        /// <summary>
        /// 配送单修改M表修改之前，赊销单修改备份
        /// </summary>
        public static void Change_MTable_Before(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID,
            string Main_ID, DataTable MTable, DataTable MTable_Old)
        {
            // Only POS bills do anything here; other bill names fall through with no database
            // work.
            switch (Global_Variables.FunctionSet.BillNameValue(BillName))
            {
                case "POS":
                    // Removes every payment row of this sheet. Without it, a later
                    // SaveSqlServer_D_Last for the same sheet would add its sheet_sort 1 to 3 rows
                    // beside the old ones.
                    string SqlSR = "Delete From t_pos_sale_payment where sheet_no=@sheet_no";
                    if (!string.IsNullOrWhiteSpace(SqlSR))
                    {
                        // The delete runs on SqlComm's connection and transaction, so it commits
                        // or rolls back together with the caller's save, and SqlComm's own
                        // CommandText is left untouched. A null Main_ID is sent as "".
                        using (SqlCommand DelComm = new SqlCommand(SqlSR, SqlComm.Connection, SqlComm.Transaction))
                        {
                            DelComm.Parameters.AddWithValue("@sheet_no", Main_ID ?? "");
                            DelComm.ExecuteNonQuery();
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// 保存单据之前删除商品
        /// </summary>
        public static void Delete_GoodsList_Before(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, string D_TableName, string D_MID_ColumnName, string DID_ColumnName,
            DataTable MTable, DataTable DTable, DataTable ODTable, string D_IndexColumn, ref bool isDel_Goods, DataTable Size_Table = null, SN_Class SN_Privilege = null, DataTable SN_Table = null)
        {
        }


        /// <summary>
        /// Post 保存单据之后删除商品
        /// </summary>
        public static void Delete_GoodsList_After(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID,
            string Main_ID, string D_TableName, string D_MID_ColumnName, string DID_ColumnName, DataTable MTable, DataTable DTable, DataTable ODTable,
            string D_IndexColumn, string M_TableNameCE, string D_TableNameCE, List<CtrlMessage> M_CtrlList)
        {
            Global_Variables.FunctionSet.BillNameValue(BillName);
            string NewString = "";

            if (!string.IsNullOrWhiteSpace(NewString))
            {
                SqlComm.CommandText = NewString;
                SqlComm.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// 设置保存sqlserver底单参数 M参数
        /// </summary>
        public static void Set_SaveBill_Parameters_M(Context context, SqlCommand Comm, string BillName, string M_TableName, string D_TableName,
            ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue)
        {
        }

        /// <summary>
        /// 保存底单 M
        /// </summary>
        public static void SaveSqlServer_MTable_Last(Context context, string BillName, ref SqlCommand SqlComm, string MID, string MID_ColumnName, string M_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, string PDA_MID)
        {
        }

        /// <summary>
        /// 设置保存SQLSERVER参数 ，D表
        /// </summary>
        public static void Set_SaveBill_Parameters_D(Context context, ref SqlCommand Comm, string BillName, string M_TableName, string D_TableName, ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue, int Index)
        {
        }


        /// <summary>
        /// 保存单据之后操作SqlServerD每一行
        /// </summary>
        /// <param name="D_ID_Value">:D表编号</param>
        public static void SaveSqlServer_D_OnRow(Context context, string BillName, ref SqlCommand SqlComm, string M_ID, string D_ID_Value, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, int D_Index)
        {
        }

        public static void SaveSqlServer_D_Last(Context context, string BillName, ref SqlCommand SqlComm, ref string M_ID_Old, string M_ID, string MID_ColumnName, string D_MID_ColumnName, string M_TableName, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, DateTime Bill_Date, bool IsAdd, string NewOrder)
        {
            // tmpName decides whether POS payment rows are written; the log entry further down is
            // written for every bill.
            string tmpName = Global_Variables.FunctionSet.BillNameValue(BillName);


            string NewString = "";
            List<SqlParameter> ParList = new List<SqlParameter>();

            if (tmpName == "POS")
            {
                // payamt falls back to pos_total_amt when payment_amt is missing, blank or
                // numerically zero. Unlike Save_Bill_Before_Judge this is a numeric compare, so
                // "0.00" also falls back. Example: payment_amt "0", pos_total_amt 58.5 gives
                // payamt "58.5".
                string payamt = "0";
                if (M_Table.Columns.Contains("payment_amt"))
                {
                    payamt = M_Table.Rows[0]["payment_amt"].ToString();
                }

                if (string.IsNullOrWhiteSpace(payamt) || Convert.ToDouble(payamt) == 0)
                {
                    if (M_Table.Columns.Contains("pos_total_amt"))
                    {
                        payamt = M_Table.Rows[0]["pos_total_amt"].ToString();
                    }
                }
                // The sheet_sort 1 row copies payment_no and coin_no from the t_data_payment row
                // with payment_no '01', and coin_rate from t_data_coin through a left join, which
                // gives NULL when no coin matches. If no such payment row exists, the insert adds
                // nothing and raises no error.
                NewString += Environment.NewLine + "Insert Into t_pos_sale_payment(sheet_no, sheet_sort, payment_no, payment_amt, is_order, coin_no, coin_rate, par_amt) select @sheet_no sheet_no,1 sheet_sort,payment_no,@payamt payment_amt,0 is_order,pm.coin_no,dc.coin_rate,0.0 par_amt From t_data_payment pm left join t_data_coin dc on pm.coin_no =dc.coin_no where payment_no='01'";
                ParList.Add(new SqlParameter("@payamt", payamt ?? ""));


                // Rows for maling (sheet_sort 2, payment_no '34') and odd (sheet_sort 3,
                // payment_no '31') are added only for non-blank, non-zero values. Each parameter
                // is added together with its statement, so the parameter list always matches the
                // placeholders in the batch. Example: maling "0.5" and odd "0" give two payment
                // rows and the parameters @payamt and @maling.
                string maling = "0";
                if (M_Table.Columns.Contains("maling"))
                {
                    maling = M_Table.Rows[0]["maling"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(maling) && Convert.ToDouble(maling) != 0)
                {
                    NewString += Environment.NewLine + "Insert Into t_pos_sale_payment(sheet_no, sheet_sort, payment_no, payment_amt, is_order, coin_no, coin_rate, par_amt) select @sheet_no sheet_no,2 sheet_sort,payment_no,@maling payment_amt,0 is_order,pm.coin_no,dc.coin_rate,0.0 par_amt From t_data_payment pm left join t_data_coin dc on pm.coin_no =dc.coin_no where payment_no='34'";
                    ParList.Add(new SqlParameter("@maling", maling));

                }
                string odd = "0";
                if (M_Table.Columns.Contains("odd"))
                {
                    odd = M_Table.Rows[0]["odd"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(odd) && Convert.ToDouble(odd) != 0)
                {
                    NewString += Environment.NewLine + "Insert Into t_pos_sale_payment(sheet_no, sheet_sort, payment_no, payment_amt, is_order, coin_no, coin_rate, par_amt) select @sheet_no sheet_no,3 sheet_sort,payment_no,@odd payment_amt,0 is_order,pm.coin_no,dc.coin_rate,0.0 par_amt From t_data_payment pm left join t_data_coin dc on pm.coin_no =dc.coin_no where payment_no='31'";
                    ParList.Add(new SqlParameter("@odd", odd));

                }

            }

            // IsAdd picks the new-bill or modified-bill wording for description and memo.
            // computer_name is the machine-number label followed by @android_no.
            if (IsAdd)
            {
                NewString += Environment.NewLine + "insert into t_sys_log(oper_date,user_id,computer_name,module_name,description,memo) " +
             "select getdate() [oper_date],@user_id [user_id],'机器号：' + @android_no [computer_name],@module_name module_name,'新增单据[' + @sheet_no + ']成功！' [description],'新增' [memo]";
            }
            else
            {
                NewString += Environment.NewLine + "insert into t_sys_log(oper_date,user_id,computer_name,module_name,description,memo) " +
               "select getdate() [oper_date],@user_id [user_id],'机器号：' + @android_no [computer_name],@module_name module_name,'修改单据[' + @sheet_no + ']成功！' [description],'修改' [memo]";
            }


            // The log statement is always appended above, so this check always passes and the
            // batch runs for POS and non-POS bills alike.
            if (!string.IsNullOrWhiteSpace(NewString))
            {
                // All statements go to the server as one batch on the caller's connection and
                // transaction. A failing statement surfaces as a SqlException; this method does
                // not roll back, which is left to whoever owns the transaction.
                using (SqlCommand LogComm = new SqlCommand(NewString, SqlComm.Connection, SqlComm.Transaction))
                {
                    LogComm.Parameters.AddRange(ParList.ToArray());
                    // @sheet_no is bound to M_ID_Old, not M_ID, for both the payment rows and the
                    // log text; null becomes "". Prefixing "" turns a null OpenID or
                    // Android_Number into an empty string.
                    LogComm.Parameters.AddWithValue("@sheet_no", M_ID_Old ?? "");
                    LogComm.Parameters.AddWithValue("@user_id", "" + CommonVariable.OpenID);
                    LogComm.Parameters.AddWithValue("@android_no", "" + CommonVariable.Android_Number);
                    LogComm.Parameters.AddWithValue("@module_name", BillName ?? "");
                    LogComm.ExecuteNonQuery();
                }
            }
        }




        /// <summary>
        /// 保存单据之前 ，是否插入订单编号
        /// </summary>
        public static void Save_ADD_OrderNumberMax(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string MainID, DateTime Bill_Date, string BillCode, bool IsRepeat, bool IsSave_after)
        {

        }

        /// <summary>
        /// 返回单据最大编号
        /// </summary>
        public static string Return_Bill_MaxID(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string MID_ColumnName, string TableName, bool IsM)
        {
            // Example: a highest value of 57 returns "58", and an empty table returns "1" because
            // isnull turns the NULL max into 0. Column and table names are placed into the text in
            // brackets rather than passed as parameters. The caller's SqlComm keeps this
            // CommandText afterwards.
            SqlComm.CommandText = "select isnull(Max([" + MID_ColumnName + "]),0)+1  MaxID from [" + TableName + "]";
            return SqlComm.ExecuteScalar().ToString();
        }

        /// <summary>
        ///  库存不足，是否允许过账
        /// </summary>
        /// <returns>true:允许过 false:不允许过</returns>
        public static bool ZeroOnhand_Check(Context context, string BillName, ref SqlCommand SqlComm, string GoodsID, string StockID, string GoodsName, string BatchNo, double Qty)
        {
            bool flag = true;

            return flag;

        }

        /// <summary>
        /// 发送至下一个单据，保存至数据库
        /// </summary>
        public static void Save_SqlServer_GOTO_Detail_Last(Context context, ref SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable, string M_TableName, string D_TableName, string MID_ColumnName)
        {
        }


        /// <summary>
        /// 发送至下一个单据，保存至数据库
        /// </summary>
        public static bool Save_SqlServer_GOTO_Detail(Context context, string BillName)
        {
            bool flag = false;

            return flag;



        }



        //非明细单据发送下一个单据方法(盘点--->商品)
        public static bool Save_SqlServer_Not_Detail(Context context, ref SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable, string M_TableName, string D_TableName,
            string D_MID_ColumnName, int D_Index, string MID, string Bill_TypeID)
        {
            return true;
        }

        /// <summary>
        /// 跳转 ListView条数自动修改 成功则返回（true），失败则返回（false）
        /// </summary>
        /// <param name="ReturnList">施放消息Guid</param>
        public static bool Save_Bill_IsGotoRoutine(ref List<string> ReturnList,
            User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable,ref DataTable STable, string Bill_XMLID, string BillName, string Bill_TypeID,
            string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE,
            string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName,
            string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity,
            bool D_IsIdentity, bool IsMsg, string BillData_Column, bool IsAutoUpData, CompleteHandlers CompleteEvent, CompleteHandlers CancelEvent)
        {
            // The feature switch "按商品ID排序" (sort by item ID) defaults to false.
            // DefaultView.ToTable builds a new table, and because DTable is ref the caller's
            // variable now points to the sorted copy; the original table object is not reordered.
            // The method returns true whether or not it sorts.
            if (Global_Variables.FunctionSet.FunctionRoot("按商品ID排序", false) && DTable.Columns.Contains("item_no"))
            {
                 DTable.DefaultView.Sort = "item_no";
                 DTable = DTable.DefaultView.ToTable();
            }
            return true;
        }

        /// <summary>
        ///跳转 列表对应的值自动修改 成功则返回（true），失败则返回（false）
        /// </summary>
        public static bool Change_Bill_IsGotoRoutine(User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable,
            ref DataTable STable,string Bill_XMLID, string BillName,string Bill_TypeID, string Bill_Type_Type,
             string NumberName, string M_TableName, string D_TableName, string M_TableName_CE,
             string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName,
             string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity,
             bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {

            return true;
        }

        /// <summary>
        /// 手动更新后
        /// </summary>
        public static void ManualUpdateAfter(Context context, string BillName, string Bill_TypeID, string M_TableName, string D_TableName, string M_ID_ColumnName, string M_ID_ColumnType, string Main_ID, string BillCode, string D_ID_ColumnName, string D_GoodsID_ColumnName, string Xml_ID, ref string ErrorMessage, ManualUpdateType utype, bool IsAutoUpData = false)
        {
        }



        /// <summary>
        /// 保存底单方法 Sql_Server
        /// </summary>
        public static void Save_Sql_Server_Last(Context context, string BillName, string PDA_MID, string M_ID, string MID_ColumnName, string D_MID_ColumnName,
            string M_TableName, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, DateTime Bill_Date, bool IsAdd, string NewOrder)
        {

        }

        /// <summary>
        /// 审核单据函数
        /// </summary>
        /// <param name="BillName">单据名称（销售单，采购单。。。等等）</param>
        /// <param name="M_TableName">单据主表名称 ，例销售单：t_so_sale_master</param>
        /// <param name="Bill_Type">单据前缀（）例如：销售单是 SO</param>
        /// <param name="M_ID">单据编号</param>
        public static void Bill_Check(Context context, string BillName, string M_TableName, string D_TableName,
            string Bill_Type, string M_ID, bool IsSave, ref string New_ID, bool IsManual = false, string BillCode = "")
        {
            string SQL = "";
            string SQL_Batch_Num = "";
            // Sheet_Date starts as CommonVariable.Bill_StartDate and becomes yyMMdd text: the
            // four-digit year minus its first two digits, then month and day padded to two digits
            // (month 3 becomes "03"). This text is the sheet_date key of t_sys_module_flow.
            object Sheet_Date = CommonVariable.Bill_StartDate;
            Convert.ToDateTime(Sheet_Date);
            DateTime Date_Time = Convert.ToDateTime(Sheet_Date);
            Sheet_Date = Date_Time.Year.ToString().Substring(2) + Date_Time.Month.ToString().PadLeft(2, '0') + Date_Time.Day.ToString().PadLeft(2, '0');
            int where_id = 0;
            int m_value = 0;



            //审核时加锁判断
            DataTable INVENTORY_TABLE = Global_Variables.FunctionSet.ExecuteFill(context, "  select i.branch_no from t_check_init i left join t_branch_info b on b.branch_no = i.branch_no where i.check_status in ('0','1')");
            string stockname = "";
            // The bill's branch is looked up only for the two wholesale types; for a stock
            // correction bill stockname stays "". If the sheet does not exist, ExecuteScalar
            // returns null and calling ToString on it throws NullReferenceException.
            if (BillName == "批发销售单")
            {
                SQL_Batch_Num = "select branch_no from t_pf_out_master where sheet_no = @M_ID";
                using (SqlCommand BranchComm = new SqlCommand(SQL_Batch_Num, Global_Variables.DataBaseConnection.SqlConn))
                {
                    BranchComm.Parameters.AddWithValue("@M_ID", M_ID ?? "");
                    stockname = BranchComm.ExecuteScalar().ToString();
                }
            }
            if (BillName == "批发退货单")
            {
                SQL_Batch_Num = "select branch_no from t_pf_return_master where sheet_no = @M_ID";
                using (SqlCommand BranchComm = new SqlCommand(SQL_Batch_Num, Global_Variables.DataBaseConnection.SqlConn))
                {
                    BranchComm.Parameters.AddWithValue("@M_ID", M_ID ?? "");
                    stockname = BranchComm.ExecuteScalar().ToString();
                }
            }
            // A locked branch equal to stockname throws before anything is written. The exception
            // reaches the caller without a dialog because it is raised before the try block.
            foreach (DataRow ROW in INVENTORY_TABLE.Rows)
            {
                if (ROW["branch_no"].ToString() == stockname)
                {
                    throw(new Exception("正在盘点，不能审核！"));
                }
            }

             // where_id is the flow_num of module 'SO' and sets the width of the sequence suffix.
             // m_value is the CP counter for Sheet_Date, read before the batch below inserts or
             // increments it, so the new ID uses the value held before this approval.
             where_id = Convert.ToInt32(Global_Variables.FunctionSet.ExecuteScalar(context, "select flow_num from t_sys_module_no where module_code='SO'"));
             m_value = Convert.ToInt32(Global_Variables.FunctionSet.ExecuteScalar(context, "select sheet_value from t_sys_module_flow where sheet_date='" + Sheet_Date + "'  and module_code='cp'"));

            string New_ID_1 = "";

            // Keeps M_ID without its last where_id characters and appends m_value padded to
            // where_id digits. Example: M_ID "SO12340007", where_id 4 and m_value 12 give "SO1234"
            // + "0012" = "SO12340012". An M_ID shorter than where_id throws
            // ArgumentOutOfRangeException.
            New_ID_1 = M_ID.Substring(0, (M_ID.Length) - where_id) + m_value.ToString().PadLeft(where_id, '0');
            switch (BillName)
            {
                case "批发销售单":
                    string sql_out = "select stock_qty,item_name GoodsName,a.* from " + D_TableName + " a left join t_item_info b on a.item_no=b.item_no left join t_branch_stock c on a.item_no=c.item_no and c.branch_no=@branch_no where sheet_no=@M_ID";
                    DataTable out_DT = new DataTable();
                    using (SqlCommand OutComm = new SqlCommand(sql_out, Global_Variables.DataBaseConnection.SqlConn))
                    using (SqlDataAdapter OutAdapter = new SqlDataAdapter(OutComm))
                    {
                        OutComm.Parameters.AddWithValue("@M_ID", M_ID ?? "");
                        OutComm.Parameters.AddWithValue("@branch_no", stockname ?? "");
                        OutAdapter.Fill(out_DT);
                    }
                    string s = "";
                    //计算库存
                    for (int i = 0; i < out_DT.Rows.Count; i++)
                    {
                        // Example: give_qty 2 + sub_qty 10 = 12 > stock_qty 11 fails. The loop
                        // stops at the first short item, so the message names only that item.
                        if (Convert.ToDouble(out_DT.Rows[i]["give_qty"]) + Convert.ToDouble(out_DT.Rows[i]["sub_qty"]) > Convert.ToDouble(out_DT.Rows[i]["stock_qty"]))
                        {
                             s = "商品【" + out_DT.Rows[i]["GoodsName"].ToString() + "】库存不足,不允许出货" + System.Environment.NewLine;
                            break;
                        }
                    }
                    // When stock is short, an error is shown through MessgeError and the method
                    // returns with nothing written to the database.
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                         Global_Variables.FunctionSet.MessgeError(context,null, s, "注意",BillName,true);
                         return;

                    }
                    // Replace changes every "SO" in the string, not only the prefix; for example
                    // "SO12340012" becomes "CP12340012".
                    New_ID_1 = New_ID_1.Replace("SO", "CP");
                    // The header is updated only if it is not already approved, and the rest of the
                    // batch runs only then. The counter row is inserted for the first approval of
                    // the day, otherwise incremented.
                    SQL = " UPDATE t_pf_out_master SET app_sign = '1', app_user = @OpenID,oper_date = convert(varchar,oper_date,102) + ' ' + convert(varchar,getdate(),108) , app_date =getdate() , create_branch ='00'  WHERE Sheet_no = @M_ID AND isnull(app_sign,'') <> '1'"
                   + " if @@ROWCOUNT = 0 return" + System.Environment.NewLine
                   + " if (select count(*) from t_sys_module_flow where sheet_date=@Sheet_Date  and module_code='cp')=0" + System.Environment.NewLine +
     " Insert Into t_sys_module_flow (module_code,sheet_date,sheet_value) values('CP',@Sheet_Date,'1') " + System.Environment.NewLine + " else "
   + System.Environment.NewLine + " update t_sys_module_flow set sheet_value=sheet_value+1  where module_code='CP' and sheet_date=@Sheet_Date " +
   "insert into t_cust_accout_master (sheet_no,branch_no,cust_no,flag_post,sys_flag,visa_no,pay_way,coin_no,coin_rate,total_amt,free_amt,prepay_amt,deal_man,user_id,create_date," +
   "oper_date,app_sign,app_user,app_date,memo,bytxt1,bytxt2,bytxt3,bynum1,bynum2,bynum3,pay_amt,update_flow,update_time,update_branch,trans_upflag,create_branch)" +
   "select @New_ID sheet_no ,branch_no,cust_no,1 flag_post,0 sys_flag,'01' visa_no,'01' pay_way,'001' coin_no,1.0 coin_rate,total_amt,free_amt,0.0 prepay_amt,deal_man,user_id\t,create_date,oper_date,app_sign,app_user,app_date,memo," +
   "bytxt1,bytxt2,bytxt3,bynum1,bynum2,bynum3,total_amt pay_amt,update_flow,update_time,update_branch,trans_upflag,create_branch  from t_pf_out_master where sheet_no = @M_ID " +
   "insert into t_cust_accout_detail (sheet_no,sheet_sn,voucher_no,trans_no,pay_date,sheet_amt,paid_amt,paidfree_amt,pay_amt,payfree_amt,mx_memo,mx_bytxt1,\tmx_bytxt2,mx_bytxt3,mx_bynum1,mx_bynum2,mx_bynum3,prepay_amt)" +
   "select @New_ID sheet_no ,sheet_sn,voucher_no,'SO' trans_no,getdate() pay_date,real_price*now_qty sheet_amt ,0.0 paid_amt,0.0 paidfree_amt,real_price*now_qty pay_amt,0.0 payfree_amt,mx_memo,mx_bytxt1,mx_bytxt2,mx_bytxt3,mx_bynum1,mx_bynum2,mx_bynum3,0.0 prepay_amt  from t_pf_out_detail  where sheet_no = @M_ID " +
   "update t_cust_accout_master SET app_sign ='1' , app_date =GetDate ( ) , app_user ='1001' WHERE sheet_no =@M_ID " +
   "update t_pf_out_master set settle_flag ='2' WHERE sheet_no =@M_ID " +
   "INSERT INTO t_sys_log ( oper_date , user_id , computer_name , module_name , description , memo ) VALUES ( getdate ( ) , @OpenID , 'pda-host.example' , '批发销售单' , '审核单据[' + @M_ID + ']成功！' , '审核' )";
                    break;
                case "批发退货单":
                    // Return bills swap "RI" for "CP" and run the same counter and
                    // customer-account batch as sales, except that trans_no is 'RI', free_amt is
                    // written as 0.0, and the source rows come from the return master and return
                    // detail tables.
                    New_ID_1 = New_ID_1.Replace("RI", "CP");
                    SQL= " UPDATE t_pf_return_master SET app_sign = '1', app_user = @OpenID,oper_date = convert(varchar,oper_date,102) + ' ' + convert(varchar,getdate(),108) , app_date =getdate() , create_branch ='00'  WHERE Sheet_no = @M_ID AND isnull(app_sign,'') <> '1'"
                   + " if @@ROWCOUNT = 0 return" + System.Environment.NewLine
                   + " if (select count(*) from t_sys_module_flow where sheet_date=@Sheet_Date  and module_code='cp')=0" + System.Environment.NewLine +
     " Insert Into t_sys_module_flow (module_code,sheet_date,sheet_value) values('CP',@Sheet_Date,'1') " + System.Environment.NewLine + " else "
   + System.Environment.NewLine + " update t_sys_module_flow set sheet_value=sheet_value+1  where module_code='CP' and sheet_date=@Sheet_Date " +
   "insert into t_cust_accout_master (sheet_no,branch_no,cust_no,flag_post,sys_flag,visa_no,pay_way,coin_no,coin_rate,total_amt,free_amt,prepay_amt,deal_man,user_id,create_date," +
   "oper_date,app_sign,app_user,app_date,memo,bytxt1,bytxt2,bytxt3,bynum1,bynum2,bynum3,pay_amt,update_flow,update_time,update_branch,trans_upflag,create_branch)" +
   "select @New_ID sheet_no ,branch_no,cust_no,1 flag_post,0 sys_flag,'01' visa_no,'01' pay_way,'001' coin_no,1.0 coin_rate,total_amt,0.0 free_amt,0.0 prepay_amt,deal_man,user_id\t,create_date,oper_date,app_sign,app_user,app_date,memo," +
   "bytxt1,bytxt2,bytxt3,bynum1,bynum2,bynum3,total_amt pay_amt,update_flow,update_time,update_branch,trans_upflag,create_branch  from t_pf_return_master where sheet_no = @M_ID " +

   "insert into t_cust_accout_detail (sheet_no,sheet_sn,voucher_no,trans_no,pay_date,sheet_amt,paid_amt,paidfree_amt,pay_amt,payfree_amt,mx_memo,mx_bytxt1,\tmx_bytxt2,mx_bytxt3,mx_bynum1,mx_bynum2,mx_bynum3,prepay_amt)" +
   "select @New_ID sheet_no ,sheet_sn,voucher_no,'RI' trans_no,getdate() pay_date,real_price*now_qty sheet_amt ,0.0 paid_amt,0.0 paidfree_amt,real_price*now_qty pay_amt,0.0 payfree_amt,mx_memo,mx_bytxt1,mx_bytxt2,mx_bytxt3,mx_bynum1,mx_bynum2,mx_bynum3,0.0 prepay_amt  from t_pf_return_detail  where sheet_no = @M_ID " +
   "update t_cust_accout_master SET app_sign ='1' , app_date =GetDate ( ) , app_user ='1001' WHERE sheet_no =@M_ID " +
   "update t_pf_out_master set settle_flag ='2' WHERE sheet_no =@M_ID " +
   "INSERT INTO t_sys_log ( oper_date , user_id , computer_name , module_name , description , memo ) VALUES ( getdate ( ) , @OpenID , 'pda-host.example' , '批发退货单' , '审核单据[' + @M_ID + ']成功！' , '审核' )";
                    break;
                case "库存更正单":
                     // Stock correction approval only marks the header approved, writes the log
                     // row and stamps t_sys_module_log. It touches neither the CP counter nor
                     // customer account rows.
                     SQL = " UPDATE t_kc_qt_master SET app_sign = '1', app_user = @OpenID,oper_date = convert(varchar,oper_date,102) + ' ' + convert(varchar,getdate(),108) , app_date =getdate() , create_branch ='00'  WHERE Sheet_no = @M_ID AND isnull(app_sign,'') <> '1'" +
" if @@ROWCOUNT = 0 return" + System.Environment.NewLine +
"INSERT INTO t_sys_log ( oper_date , user_id , computer_name , module_name , description , memo ) VALUES ( getdate ( ) , @OpenID , 'pda-host.example' , '库存更正单' , '审核单据[' + @M_ID + ']成功！' , '审核' )" +
" update t_sys_module_log SET app_date =Getdate ( ) , app_man =@OpenID , last_date =Getdate ( ) , last_man =@OpenID WHERE sheet_no =@M_ID";
                    break;
            }
            // Any other BillName leaves SQL empty, so nothing is written and no dialog is shown.
            if (!string.IsNullOrWhiteSpace(SQL))
            {
                // The transaction is opened on the shared global connection, and the whole batch
                // runs as one command inside it, so the header, counter, account rows and log
                // commit together or not at all.
                SqlTransaction myTran = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction();
                try
                {
                    SqlCommand SqlComm = new SqlCommand(SQL, Global_Variables.DataBaseConnection.SqlConn);
                    SqlComm.Transaction = myTran;
                    SqlComm.Parameters.AddWithValue("@M_ID", M_ID ?? "");
                    SqlComm.Parameters.AddWithValue("@OpenID", "" + CommonVariable.OpenID);
                    SqlComm.Parameters.AddWithValue("@New_ID", New_ID_1 ?? "");
                    SqlComm.Parameters.AddWithValue("@Sheet_Date", "" + Sheet_Date);
                    // If the header was already approved, "if @@ROWCOUNT = 0 return" ends the
                    // batch without error, so the commit and the success dialog still follow while
                    // nothing is changed.
                    SqlComm.ExecuteNonQuery();
                    myTran.Commit();

	        
		            // Dialogs are posted with RunOnUiThread, which requires context to be an
		            // Activity; any other Context makes the cast throw InvalidCastException.
		            // IsManual only changes the text, adding the bill name to it.
		            if (!IsManual)
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            User_Dialog dialogs = new User_Dialog(context, Resource.Style.MyDialogStyle);
                            dialogs.SetMessage("审核成功");
                            dialogs.SetButton1("确定", (c, ev) => { });
                            dialogs.Show();
                        });
                    }
                    else
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            User_Dialog dialogs = new User_Dialog(context, Resource.Style.MyDialogStyle);
                            dialogs.SetMessage("【" + BillName + "】审核成功");
                            dialogs.SetButton1("确定", (c, ev) => { });
                            dialogs.Show();
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Rollback discards the whole batch. In automatic mode the dialog shows the
                    // exception message under a failure title; in manual mode it shows only the
                    // bill name and the failure. The exception is not rethrown, so the caller gets
                    // no failure signal from the return.
                    myTran.Rollback();
                    if (!IsManual)
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            User_Dialog dialogs = new User_Dialog(context, Resource.Style.MyDialogStyle);
                            dialogs.SetTitle("审核失败");
                            dialogs.SetMessage(ex.Message);
                            dialogs.SetButton1("确定", (c, ev) => { });
                            dialogs.Show();
                        });
                    }
                    else
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            User_Dialog dialogs = new User_Dialog(context, Resource.Style.MyDialogStyle);
                            dialogs.SetMessage("【" + BillName + "】审核失败");
                            dialogs.SetButton1("确定", (c, ev) => { });
                            dialogs.Show();
                        });
                    }
                }
            }
        }

        #endregion
    }
}
