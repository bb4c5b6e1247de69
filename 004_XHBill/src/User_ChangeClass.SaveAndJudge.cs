using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Icu.Util;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Util;
using Mono.Data.Sqlite;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;
#if MISSING_CLASS // no file defines XH_Bill.Bill_Class or XH_Bill.Do_Function, and no member of this file needs them
using static XH_Bill.Bill_Class;
using static XH_Bill.Do_Function;
#endif

/// <summary>
/// 用户自定义
/// </summary>


namespace XH_Bill
{
    public partial class User_ChangeClass
    {
        /// <summary>
        ///  SaveBill_PDA 保存.Net SQL 数据行循环 执行SQLITE方法保存时
        /// </summary>
        public static void SavePDA_D_OnRow(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string D_TableName_CE, string Bill_TypeID, DataTable M_Table, DataTable D_Table, int D_Index)
        {
            // Each hook clears the shared command's parameters before the handler runs, so
            // parameters left by the previous statement never reach the handler's SQL.
            SqliteComm.Parameters.Clear();
            // With no handler set, the hook does nothing beyond clearing parameters.
            if (User_Change != null)
                User_Change.SavePDA_D_OnRow(context, BillName, ref SqliteComm, M_ID, MID_ColumnName, D_TableName_CE, Bill_TypeID, M_Table, D_Table, D_Index);
        }

        /// <summary>
        /// SaveBill_PDA 保存.Net SQL 数据行循环 执行SQLITE方法保存后
        /// </summary>
        public static void SavePDA_D_Last(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string M_TableName_CE, string D_TableName_CE, string Bill_TypeID, DataTable M_Table, DataTable D_Table)
        {
            SqliteComm.Parameters.Clear();
            if (User_Change != null)
                User_Change.SavePDA_D_Last(context, BillName, ref SqliteComm, M_ID, MID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, M_Table, D_Table);
        }



        /// <summary>
        /// 零库存检查
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">单据名称</param>
        /// <param name="SqlComm"></param>
        /// <param name="GoodsID">商品ID</param>
        /// <param name="StockID">仓位ID</param>
        /// <param name="GoodsName">商品名称</param>
        /// <param name="BatchNo">批次号</param>
        /// <param name="Qty">数量</param>
        /// <returns>false不继续检查，直接通过  true 继续检查</returns>
        public static bool ZeroOnhand_Check(Context context, string BillName, ref SqlCommand SqlComm, string GoodsID, string StockID, string GoodsName, string BatchNo, Double Qty)
        {
            SqlComm.Parameters.Clear();
            // The handler's result is ignored.
            if (User_Change != null)
            {
                User_Change.ZeroOnhand_Check(context, BillName, ref SqlComm, GoodsID, StockID, GoodsName, BatchNo, Qty);
            }
            // Always returns false, which by the contract above means the stock check passes
            // without further checking, whether or not a handler exists.
            return false;  //false不继续检查，直接通过  true 继续检查
        }

        /// <summary>
        ///  保存sqlserver单头数据前
        /// </summary>
        /// <param name="SqlComm"></param>
        public static void Change_MTable_Before(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, DataTable MTable, DataTable MTable_Old)
        {
            SqlComm.Parameters.Clear();
            if (User_Change != null)
            {
                User_Change.Change_MTable_Before(context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main_ID, MTable, MTable_Old);
            }
        }




        /// <summary>
        /// 删除表格中的商品行前
        /// </summary>
        public static void Delete_GoodsList_Before(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, string D_TableName, string D_MID_ColumnName, string DID_ColumnName, DataTable MTable, DataTable DTable, DataTable ODTable, string D_IndexColumn, ref bool isDel_Goods, DataTable Size_Table = null, SN_Class SN_Privilege = null, DataTable SN_Table = null)
        {
            SqlComm.Parameters.Clear();
            if (User_Change != null)
                User_Change.Delete_GoodsList_Before(context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main_ID, D_TableName, D_MID_ColumnName, DID_ColumnName, MTable, DTable, ODTable, D_IndexColumn, ref isDel_Goods, Size_Table, SN_Privilege, SN_Table);
        }



        /// <summary>
        ///  保存删除行数据到 C# sql变量作用范围中
        /// </summary>
        public static void Delete_GoodsList_After(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, string D_TableName, string D_MID_ColumnName, string DID_ColumnName, DataTable MTable, DataTable DTable, DataTable ODTable, string D_IndexColumn, string M_TableNameCE, string D_TableNameCE, List<CtrlMessage> M_CtrlList)
        {
            SqlComm.Parameters.Clear();
            if (User_Change != null)
                User_Change.Delete_GoodsList_After(context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main_ID, D_TableName, D_MID_ColumnName, DID_ColumnName, MTable, DTable, ODTable, D_IndexColumn, M_TableNameCE, D_TableNameCE, M_CtrlList);
        }




        /// <summary>
        ///  SAVESQLSERVER方法保存表头数据（此方法必填，不然执行SAVESQLSERVER方法会报错）
        /// </summary>
        public static void SaveSqlServer_MTable_Last(Context context, string BillName, ref SqlCommand SqlComm, string MID, string MID_ColumnName, string M_TableName, string Bill_TypeID, DataTable MTable, DataTable DTable, string PDA_MID)
        {
            // The summary marks this hook as required for the SQL Server save path; clearing
            // parameters first gives the handler an empty parameter list.
            SqlComm.Parameters.Clear();
            if (User_Change != null)
                User_Change.SaveSqlServer_MTable_Last(context, BillName, ref SqlComm, MID, MID_ColumnName, M_TableName, Bill_TypeID, MTable, DTable, PDA_MID);
        }

        /// <summary>
        /// SAVESQLSERVER方法保存表身数据（此方法后修改表身表方法无效）
        /// </summary>
        public static void SaveSqlServer_D_OnRow(Context context, string BillName, ref SqlCommand SqlComm, string M_ID, string D_ID_Value, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, int D_Index)
        {
            SqlComm.Parameters.Clear();
            if (User_Change != null)
                User_Change.SaveSqlServer_D_OnRow(context, BillName, ref SqlComm, M_ID, D_ID_Value, D_TableName, Bill_TypeID, M_Table, D_Table, D_Index);
        }


        /// <summary>
        ///  SAVESQLSERVER方法表 保存.Net SQL 数据行循环 执行SQLITE方法保存后
        /// </summary>
        public static void SavePDA_D_Last(Context context, string BillName, ref SqlCommand SqlComm, ref string M_ID_Old, string M_ID, string MID_ColumnName, string D_MID_ColumnName, string M_TableName, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, DateTime Bill_Date, bool IsAdd, string NewOrder)
        {
            SqlComm.Parameters.Clear();
            #region  保存前删除明细表

            // Looks up the settings table name for this bill by its name. Select(...)[0] assumes
            // exactly one bill-list row matches; with no match the indexer throws before any
            // delete runs. The bill name is spliced into the filter inside single quotes, so a
            // name that itself holds a quote changes the filter expression.
            string CE_TableName = CommonVariable.DataSet_XML_Message.Tables[User_Bill_Message.S_Bill_List_DataTable].Select(User_Bill_Message.Bill_Name_ColumnName + "='" + BillName + "'")[0][User_Bill_Message.Setting_tableName_ColumnName].ToString();
            // Picks the configured detail-delete rules: rows coded 'SINGLE_63' whose choose column
            // equals the settings table name. The table name is compared as a quoted string
            // literal. An empty result means no rows are deleted before the save hook.
            DataRow[] Table_Rows = CommonVariable.DataSet_XML_Message.Tables[User_Bill_Message.Set_Single_DataTable].Select(User_Bill_Message.Bytes_Code_ColumnName + "='SINGLE_63' AND " + User_Bill_Message.Bytes_Choose_ColumnName + "='" + CE_TableName + "'");
            // One DELETE runs per configured rule, in the order Select returns them. Every rule
            // uses the same command object, so its text and parameters are replaced on each pass.
            for (int i = 0; i < Table_Rows.Length; i++)
            {
                // The rule's memo column holds the detail-table column to match against, and this
                // value goes straight into the SQL text.
                string Column_Name = Table_Rows[i][User_Bill_Message.Setting_ShowMemo_ColumnName].ToString();
                // The rule's own ID is the value compared with that column, and it is passed as
                // the @ID parameter rather than spliced into the SQL.
                string ID = Table_Rows[i][User_Bill_Message.Set_SingleID_ColumnName].ToString();
                // Deletes only detail rows that belong to this bill (detail foreign key = @M_ID)
                // and only when the header row for @M_ID exists. If the bill has no header row
                // yet, nothing is deleted. The table and column names are concatenated into the
                // statement, while only the values are bound as parameters.
                string String_Execut = "DELETE FROM " + D_TableName + " WHERE " + Column_Name + " = @ID AND EXISTS (SELECT 1 FROM " + M_TableName + " WHERE " + MID_ColumnName + " = @M_ID) AND " + D_MID_ColumnName + " = @M_ID";

                SqlComm.CommandText = String_Execut;
                // Parameters must be cleared on every pass: AddWithValue on a name that already
                // exists would add a second @ID or @M_ID and the command would fail.
                SqlComm.Parameters.Clear();
                SqlComm.Parameters.AddWithValue("@ID", ID);
                // A null M_ID is bound as an empty string so the parameter always has a value. An
                // empty ID then matches no header and no detail rows.
                SqlComm.Parameters.AddWithValue("@M_ID", M_ID ?? "");
                // Runs on whatever connection and transaction the caller attached to SqlComm. An
                // exception here propagates out and skips both the user hook and the order-number
                // step.
                SqlComm.ExecuteNonQuery();
            }
            // Leaves the command with no parameters before it is handed to the handler, so the
            // handler starts from a clean command and its text still holds the last DELETE.
            SqlComm.Parameters.Clear();
            #endregion
            #region 执行用户方法
            // The handler runs after the configured deletes, so it sees the detail table already
            // trimmed. It may rewrite M_ID_Old through ref, and that value is the one passed on
            // below.
            if (User_Change != null)
                User_Change.SaveSqlServer_D_Last(context, BillName, ref SqlComm, ref M_ID_Old, M_ID, MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, M_Table, D_Table, Bill_Date, IsAdd, NewOrder);

            #endregion

            // The order number is advanced only for new bills; saving an edit leaves it alone.
            if (IsAdd)
            {
                // Arguments are passed by position: Bill_TypeID goes into the Bill_TypeID slot and
                // M_ID_Old into the MainID slot of Save_ADD_OrderNumberMax. IsRepeat is false
                // and IsSave_after is true.
                Save_ADD_OrderNumberMax(context, ref SqlComm, BillName, Bill_TypeID, M_ID_Old, Bill_Date, NewOrder, false, true);
            }
        }


        /// <summary>
        /// 保存完事件
        /// </summary>
        public static void SaveSqlServer_Last(Context context, string BillName, string PDA_MID, string M_ID, string MID_ColumnName, string D_MID_ColumnName, string M_TableName, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, DateTime Bill_Date, bool IsAdd, string NewOrder)
        {
            if (User_Change != null)
            {
                User_Change.Save_Sql_Server_Last(context, BillName, PDA_MID, M_ID, MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, M_Table, D_Table, Bill_Date, IsAdd, NewOrder);
            }
        }



        /// <summary>
        ///  保存后 执行的存储过程参数配置
        /// </summary>
        /// <param name="SqlComm"></param>
        /// <param name="BillName"></param>
        /// <param name="MainID"></param>
        /// <param name="Bill_Date"></param>
        public static void Save_ADD_OrderNumberMax(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string MainID, DateTime Bill_Date, string NewOrder, bool IsRepeat, bool IsSave_after)
        {
            SqlComm.Parameters.Clear();
            if (User_Change != null)
            {
                User_Change.Save_ADD_OrderNumberMax(context, ref SqlComm, BillName, Bill_TypeID, MainID, Bill_Date, NewOrder, IsRepeat, IsSave_after);
            }
        }



        /// <summary>
        /// 返回单据ID值
        /// </summary>
        /// <param name="SqlComm"></param>
        /// <param name="BillName">单据名称</param>
        /// <param name="Bill_TypeID">单据号值</param>
        /// <param name="MID_ColumnName">id列名</param>
        /// <returns></returns>
        public static string Return_Bill_MaxID(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string MID_ColumnName, string M_ID, string TableName, bool IsM)
        {
            // Starts empty, so with no handler the caller gets an empty ID string.
            string MID = "";
            try
            {
                if (User_Change != null)
                {
                    MID = User_Change.Return_Bill_MaxID(context, ref SqlComm, BillName, Bill_TypeID, MID_ColumnName, M_ID, TableName, IsM);
                }
                return MID;
            }
            catch (Exception ex)
            {
                // Wraps the handler's failure, keeping the original exception as InnerException
                // and its message after a line break.
                Exception newE = new Exception("Return_Bill_MaxID转换ID异常" + System.Environment.NewLine + ex.Message, ex);
                throw newE;
            }
        }




        /// <summary>
        /// 验证条码重复返回
        /// </summary>
        /// <param name="context"></param>
        /// <param name="GoodsID"></param>
        /// <param name="UnitID"></param>
        /// <param name="NewBarCode"></param>
        /// <param name="OldBarCode"></param>
        /// <param name="BarCodeTableName"></param>
        /// <param name="GoodIDColumnName"></param>
        /// <param name="BarCodeColumnName"></param>
        /// <param name="UnitIDColumnName"></param>
        /// <returns></returns>
        public static bool Check_BarCode_Repeat(Context context, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "", string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "")
        {
            // With no handler a barcode is never reported as repeated.
            bool IsRepeat = false;
            if (User_Change != null)
            {
                IsRepeat = User_Change.Check_BarCode_Repeat(context, GoodsID, UnitID, NewBarCode, OldBarCode, BarCodeTableName, GoodIDColumnName, BarCodeColumnName, UnitIDColumnName);
            }
            return IsRepeat;
        }




        /// <summary>
        /// 条码变更 表单方式
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SelectRow"></param>
        /// <param name="GoodsID"></param>
        /// <param name="UnitID"></param>
        /// <param name="NewBarCode"></param>
        /// <param name="OldBarCode"></param>
        /// <param name="BarCodeTableName"></param>
        /// <param name="GoodIDColumnName"></param>
        /// <param name="BarCodeColumnName"></param>
        /// <param name="UnitIDColumnName"></param>
        /// <param name="UnitName"></param>
        /// <param name="ChangeIndex"></param>
        /// <param name="Complete"></param>
        /// <param name="Cancel"></param>
        /// <returns></returns>
        public static bool Set_BarCode_Form(Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "", string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "", string UnitName = "", int ChangeIndex = -1, CompleteHandlers Complete = null, CancelHandler Cancel = null)
        {

            // This form variant defaults to true when no handler exists, unlike Set_BarCode below,
            // which defaults to false.
            bool HaveBarCode = true;
            if (User_Change != null)
            {
                HaveBarCode = User_Change.Set_BarCode_Form(context, SelectRow, GoodsID, UnitID, NewBarCode, OldBarCode, BarCodeTableName, GoodIDColumnName, BarCodeColumnName, UnitIDColumnName, UnitName, ChangeIndex, Complete, Cancel);
            }
            return HaveBarCode;
        }


        /// <summary>
        ///  调整 直接改条码
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SelectRow"></param>
        /// <param name="GoodsID"></param>
        /// <param name="UnitID"></param>
        /// <param name="NewBarCode"></param>
        public static bool Set_BarCode(Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "", string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "", string UnitName = "")
        {
            // Defaults to false when there is no handler.
            bool HaveBarCode = false;
            if (User_Change != null)
            {
                HaveBarCode = User_Change.Set_BarCode(context, SelectRow, GoodsID, UnitID, NewBarCode, OldBarCode, BarCodeTableName, GoodIDColumnName, BarCodeColumnName, UnitIDColumnName, UnitName);
            }
            return HaveBarCode;
        }



        /// <summary>
        /// 新建商品前判断
        /// </summary>
        public static bool Add_Goods_Before_Judge(Context context, string BillName, string Bill_Type, DataTable D_Table, DataTable Three_Table, DataTable Add_Three_Table, DataRow SelectRow, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool isCheck, bool IsChange, ref string Error_String)
        {
            try
            {
                // Built-in limits are checked before the handler, so the handler never sees a
                // quantity or price above the global maximum.
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    // Only non-empty text controls are checked; empty ones are skipped rather than
                    // treated as zero.
                    if (D_CtrlList[i].ColumnType == CommonVariable.ControlSet_Text &&  D_CtrlList[i].ShowText != "")
                    {
                        if (Convert.ToDouble(D_CtrlList[i].ShowText) > CommonVariable.Goods_MaxNumber)
                        {
                            // Returns on the first control over its limit, so later controls are
                            // not checked.
                            Error_String = "超出数量最大值";
                            return false;
                        }
                    }


                    // The price limit is checked separately from the quantity limit: for example,
                    // with a maximum price of 100, an entry of 100.01 fails and 100 passes.
                    if (D_CtrlList[i].ColumnType == CommonVariable.ControlSet_Price && D_CtrlList[i].ShowText != "")
                    {

                        if (Convert.ToDouble(D_CtrlList[i].ShowText) > CommonVariable.Goods_MaxPrice)
                        {
                            Error_String = "超出单价最大值";
                            return false;
                        }
                    }

                }




                if (User_Change != null)
                {
                    return User_Change.Add_Goods_Before_Judge(context, BillName, Bill_Type, D_Table, Three_Table, Add_Three_Table, SelectRow, ref M_CtrlList, ref D_CtrlList, isCheck, IsChange, ref Error_String);
                }
            }
            catch (Exception ex)
            {
                Error_String = ex.Message;
                // The error is shown through FunctionSet and false is returned, so a failing check
                // blocks adding the goods instead of throwing.
                FunctionSet.MessgeError(context, ex, "", "", "Add_Goods_Before_Judge", true);

                return false;
            }

            // With no handler, the goods pass as long as the built-in limits hold.
            return true;
        }









        /// <summary>
        /// 保存DataTable后事件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_Type"></param>
        /// <param name="M_Table"></param>
        /// <param name="D_Table"></param>
        /// <param name="S_Table"></param>
        /// <param name="Source_DTable"></param>
        /// <param name="S_Source_DTable"></param>
        /// <param name="IsChange"></param>
        /// <param name="isCheck"></param>
        /// <param name="CompleteEvnt"></param>
        /// <returns></returns>
        public static bool Save_Bill_Before_Judge(Context context, string BillName, string Bill_Type, ref DataTable M_Table, ref DataTable D_Table, ref DataTable S_Table, DataTable Source_DTable, DataTable S_Source_DTable, bool IsChange, bool isCheck, CompleteHandler CompleteEvnt, CompleteHandler CompleteEvnt_Clear, ref bool IsClear)
        {
            if (User_Change != null)
            {
                return User_Change.Save_Bill_Before_Judge(context, BillName, Bill_Type, ref M_Table, ref D_Table, ref S_Table, Source_DTable, S_Source_DTable, IsChange, isCheck, CompleteEvnt, CompleteEvnt_Clear, ref IsClear);
            }
            // With no handler, the save check always passes.
            return true;
        }



        /// <summary>
        /// 单据新建后事件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_Type"></param>
        /// <param name="M_CtrlList"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="isCheck"></param>
        public static void Bill_New_After_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool isCheck)
        {
            if (User_Change != null)
                User_Change.Bill_New_After_Judge(context, BillName, Bill_Type, ref M_CtrlList, ref D_CtrlList, isCheck);
        }


        /// <summary>
        /// 配置SQLSERVER方法
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsRun"></param>
        /// <param name="EditIP"></param>
        /// <param name="EditPort"></param>
        /// <param name="_EditObj1"></param>
        /// <param name="_EditObj2"></param>
        public static void Save_SqlServerSet(Context context, ref bool IsRun, EditText EditIP, EditText EditPort, EditText _EditObj1, EditText _EditObj2)
        {
            if (User_Change != null)
                User_Change.Save_SqlServerSet(context, ref IsRun, EditIP, EditPort, _EditObj1, _EditObj2);
        }



        /// <summary>
        /// 选择过单据事件后回调
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_Type"></param>
        /// <param name="M_CtrlList"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="CurrCtrl"></param>
        /// <param name="CurrSelectString"></param>
        /// <param name="IsCheck"></param>
        /// <param name="SelectRow"></param>
        /// <returns></returns>
        public static string Bill_Select_Before_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage CurrCtrl, string CurrSelectString, bool IsCheck, DataRow SelectRow = null)
        {
            try
            {
                #region 用户回调
                // Defaults to the caller's selection string, so without a handler the selection
                // passes through unchanged.
                string _ReturnValue = CurrSelectString;
                if (User_Change != null)
                {
                    _ReturnValue = User_Change.Bill_Select_Before_Judge(context, BillName, Bill_Type, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, CurrSelectString, IsCheck, SelectRow);
                }
                return _ReturnValue;
                #endregion

            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "querenxuandanxinxihuidiao", BillName, true);
                // On a handler failure the original selection string is returned after the error
                // is shown.
                return CurrSelectString;
            }
        }


        /// <summary>
        /// 返回商品关联查询条件
        /// </summary>
        /// <returns></returns>
        public static string Check_Get_Relation_Column_List_D(string BillName)
        {
            if (User_Change != null)
            {
                return User_Change.Check_Get_Relation_Column_List_D(BillName);
            }
            // An empty string means no extra relation clause is added.
            return "";
        }

        /// <summary>
        /// 返回表头单位左关联
        /// </summary>
        /// <returns></returns>
        public static string Check_Get_Relation_Column_List_M(string BillName)
        {
            if (User_Change != null)
            {
                return User_Change.Check_Get_Relation_Column_List_M(BillName);
            }
            return "";
        }


        /// <summary>
        ///  判断怎么是 否 可查询 false 不可查询 是不需要的
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="ColumnName"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool Check_Is_SourceGoods_Filer(Context context, string BillName, string SourceBillName, string ColumnName, string Value)
        {
            try
            {
                if (User_Change != null)
                {
                    return User_Change.Check_Is_SourceGoods_Filer(context, BillName, SourceBillName, ColumnName, Value);
                }
                // With no handler, and also when the handler throws, the value is treated as
                // searchable (true).
                return true;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "", "Check_Is_SourceGoods_Filer", true);
                return true;
            }
        }



        /// <summary>
        ///  单位更改时触发
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_Type"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="UnitCtrl"></param>
        public static void Bill_UnitChange_Before_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage UnitCtrl, Double Change_before_URate)
        {
            if (User_Change != null)
            {
                User_Change.Bill_UnitChange_Before_Judge(context, BillName, Bill_Type, ref M_CtrlList, ref D_CtrlList, ref UnitCtrl, Change_before_URate);
            }
        }

        /// <summary>
        ///  单位更改后触发
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_Type"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="UnitCtrl"></param>
        public static void Bill_UnitChange_After_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage UnitCtrl, Double Change_before_URate)
        {
            if (User_Change != null)
            {
                User_Change.Bill_UnitChange_After_Judge(context, BillName, Bill_Type, ref M_CtrlList, ref D_CtrlList, ref UnitCtrl, Change_before_URate);
            }
        }




        /// <summary>
        /// 单据保存检查
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="M_TableName"></param>
        /// <param name="D_TableName"></param>
        /// <param name="Bill_Type"></param>
        /// <param name="M_ID"></param>
        /// <param name="IsSave"></param>
        /// <param name="New_ID"></param>
        public static void Bill_Check(Context context, string BillName, string M_TableName, string D_TableName, string Bill_Type, string M_ID, bool IsSave, ref string New_ID)
        {
            if (User_Change != null)
                User_Change.Bill_Check(context, BillName, M_TableName, D_TableName, Bill_Type, M_ID, IsSave, ref New_ID);
        }

        /// <summary>
        /// 自动选择商品调出批次界面
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="IsCheck"></param>
        /// <param name="SelectRow"></param>
        public static bool Bill_Selected_AutoShowBatch(string BillName, bool IsCheck, ref DataRow SelectRow, ref bool IsNoStockShow)
        {

            try
            {
                // A null row never opens the batch screen, and the handler is not called.
                if (SelectRow == null)
                {
                    return false;
                }
                if (User_Change != null)
                {
                    return User_Change.Bill_Selected_AutoShowBatch(BillName, IsCheck, ref SelectRow, ref IsNoStockShow);
                }
            }
            catch { }
            // Reached when there is no handler or when the handler throws; its exceptions are
            // swallowed without a message.
            return false;
        }







        /// <summary>
        /// 读取库存数量
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="IsCheck"></param>
        /// <returns></returns>
        public static bool IsReadStockNum(string BillName, bool IsCheck)
        {
            #region  用户自定义读取库存
            if (User_Change != null)
            {
                return User_Change.IsReadStockNum(BillName, IsCheck);
            }
            // Stock quantities are not read unless a handler says to.
            return false;
            #endregion

        }



        /// <summary>
        /// sql代码修改，可以自定义 ,SQL语句类型 SelectPage 分页查询   Select 查询  Insert 插入  Update修改  Delete 删除
        /// </summary>
        public static string DiffSelectSQL(Context context, string BillName, string TableName, string SQLType, string SQL)
        {

            #region
            if (User_Change != null)
                return User_Change.DiffSelectSQL(context, BillName, TableName, SQLType, SQL);
            // Without a handler the SQL is returned unchanged.
            return SQL;
            #endregion

        }




        /// <summary>
        /// 输出盘点数据到ONLINE 单据中，如果方法执行成功可返回TRUE,执行默认方法 或执行失败返回false 执行默认方法
        /// </summary>
        public static bool OffLine_Inventory_TO_OnLine(string PDANO)
        {
            if (User_Change != null)
            {
                return User_Change.OffLine_Inventory_TO_OnLine(PDANO);
            }
            // Returns true with no handler; per the summary, true and false both lead to the
            // default method.
            return true;
        }


        /// <summary>
        /// 重复上传
        /// </summary>
        public static bool Repeat_Upload()
        {


            try
            {
                if (User_Change != null)
                {
                    return User_Change.Repeat_Upload();
                }
            }
            catch
            {

            }
            // Handler exceptions are swallowed, and any failure reads as false.
            return false;
        }







        /// <summary>
        /// 条码打印标签2.0条码打印方法
        /// </summary>
        /// <param name="Goods_DataRow"></param>
        /// <returns></returns>
        public static string Get_PriceTag_BarCode(DataRow Goods_DataRow)
        {

            try
            {
                if (User_Change != null)
                {
                    return User_Change.Get_PriceTag_BarCode(Goods_DataRow);
                }
            }
            catch
            {
            }
            // An empty string is returned when there is no handler or it throws.
            return "";

        }



        /// <summary>
        ///  条码打印标签2.0商品编码打印方法
        /// </summary>
        /// <param name="Goods_DataRow"></param>
        /// <returns></returns>
        public static string Get_PriceTag_GoodsCode(DataRow Goods_DataRow)
        {

            try
            {
                if (User_Change != null)
                {
                    return User_Change.Get_PriceTag_GoodsCode(Goods_DataRow);
                }
            }
            catch
            {

            }
            return "";

        }


        /// <summary>
        /// 新增信息方法
        /// </summary>
        public static bool Add_NewMessage(Context context, string Add_Name, bool IsAdd, string Key_ID_Column, bool Key_ID_IsAuto, string Key_ID_Value, string Key_ID_Type, string TableName, string Add_MessageName, string Py_ColumnName, List<CtrlMessage> CtrlList, DataTable D_Table, bool IsShowImage, ref ImageView ImageCtrl, Bitmap _Bitmap, byte[] Bitmap_buffer, string ImageFilePath)
        {

            if (User_Change != null)
            {
                return User_Change.Add_NewMessage(context, Add_Name, IsAdd, Key_ID_Column, Key_ID_IsAuto, Key_ID_Value, Key_ID_Type, TableName, Add_MessageName, Py_ColumnName, CtrlList, D_Table, IsShowImage, ref ImageCtrl, _Bitmap, Bitmap_buffer, ImageFilePath);
            }
            // Without a handler nothing is added and false is returned.
            return false;

        }


        /// <summary>
        /// 新增信息方法
        /// </summary>
        public static void Add_NewMessage_SelectTableName(Context context, string Add_Name, string LabName, ref string SelectTableName)
        {

            if (User_Change != null)
            {
                User_Change.Add_NewMessage_SelectTableName(context, Add_Name, LabName, ref SelectTableName);

            }

        }


        /// <summary>
        /// 销售记录格式自定义-默认格式
        /// </summary>
        public static void SalesRecord_Set_Def_Format()
        {
            // The format is reset to an empty string first, so a missing handler never leaves an
            // earlier value in place. The two methods below follow the same pattern.
            CommonVariable.SalesRecord_Def_Format = "";
            if (User_Change != null)
                CommonVariable.SalesRecord_Def_Format = User_Change.SalesRecord_Set_Def_Format();
        }

        /// <summary>
        /// 销售记录格式自定义-日期格式
        /// </summary>
        public static void SalesRecord_Set_Now_Format()
        {
            CommonVariable.SalesRecord_Now_Format = "";
            if (User_Change != null)
                CommonVariable.SalesRecord_Now_Format = User_Change.SalesRecord_Set_Now_Format();
        }


        /// <summary>
        /// 销售记录格式自定义-查询语句
        /// </summary>
        public static void SalesRecord_Set_SqlSelectString()
        {
            CommonVariable.SalesRecord_SqlSelectString = "";
            if (User_Change != null)
                CommonVariable.SalesRecord_SqlSelectString = User_Change.SalesRecord_Set_SqlSelectString();
        }
    }
}
