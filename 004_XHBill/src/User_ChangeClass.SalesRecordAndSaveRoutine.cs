/*
 * Forwards each customer sales lookup, goods search, scan entry, bill save, upload and navigation
 * step to the User_Change object when it is set, so a custom implementation can take over that
 * step; when it is null every method falls back to a fixed neutral answer. Queries and SQL
 * builders fall back to an empty DataTable or an empty string, while the "should the routine go
 * on" checks fall back to true so the standard save path runs. Methods with ref parameters leave
 * those values exactly as the caller seeded them unless the hook writes to them, so callers must
 * put their own default in first. About half of the wrappers catch and discard any exception from
 * the hook, so for the caller a throwing hook looks like no hook, except for ref values it had
 * already changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Content.Res;
using Android.Widget;
using FentaRix;
#region add namespace

using System.Data.OleDb;
using Android.Graphics;
using static FentaRix.Struct_Class;
using Android.Net;
using Mono.Data.Sqlite;
using Java.Net;

#endregion


namespace XH_Bill
{
    public partial class User_ChangeClass
    {

        /// <summary>
        /// 客户销售记录(查询)
        /// </summary>
        public static DataTable CustomerSalesRecord_Handle(Context context, string BillName, string M_TableName, string D_TableName, string M_KeyColumn, string D_KeyColumn, string D_M_KeyColumn, string KeyColumn_DataType, string CustomerID, string CustomerColumn, string DateColumn, DateTime LastDate, string GoodsIDColumn, string Other_OnlyColumn, string Other_Condition, ref bool IsGoCtrl)
        {
            // With no hook the ref IsGoCtrl flag keeps the value the caller passed in. Otherwise
            // the hook gets every argument unchanged and may set the flag. There is no try block
            // here, so an exception from the hook reaches the caller.
            if (User_Change != null)
            {
                return User_Change.CustomerSalesRecord_Handle(context, BillName, M_TableName, D_TableName, M_KeyColumn, D_KeyColumn, D_M_KeyColumn, KeyColumn_DataType, CustomerID, CustomerColumn, DateColumn, LastDate, GoodsIDColumn, Other_OnlyColumn, Other_Condition, ref IsGoCtrl);
            }
            // A new DataTable with no columns and no rows, not null, so a caller can test
            // Rows.Count (0) without a null check.
            return new DataTable();
        }
        /// <summary>
        /// 客户最后一次销售信息(查询)
        /// </summary>
        public static DataTable CustomerSalesRecord_Last(Context context, string M_TableName, string M_KeyColumn, string D_M_KeyColumn, string CustomerID, string CustomerColumn, string DateColumn, string Other_Condition)
        {
            // Takes a narrower set of arguments than CustomerSalesRecord_Handle: there is no
            // detail table, date cutoff, goods column or ref flag, only the master table, its key
            // and the customer filter.
            if (User_Change != null)
            {
                return User_Change.CustomerSalesRecord_Last(context, M_TableName, M_KeyColumn, D_M_KeyColumn, CustomerID, CustomerColumn, DateColumn, Other_Condition);
            }
            // The same empty-table default as the other sales record lookups.
            return new DataTable();
        }

        /// <summary>
        /// 客户销售记录
        /// </summary>
        public static DataTable CustomerSalesRecord(Context context, string TableName, string KeyColumn, string KeyColumn_DataType, string CustomerID, string CustomerColumn, string DateColumn, DateTime LastDate, string GoodsIDColumn, string Other_OnlyColumn, string Other_Condition)
        {
            // Works on a single TableName with its KeyColumn and key data type, instead of the
            // master/detail pair that CustomerSalesRecord_Handle receives.
            if (User_Change != null)
            {
                return User_Change.CustomerSalesRecord(context, TableName, KeyColumn, KeyColumn_DataType,CustomerID, CustomerColumn, DateColumn, LastDate, GoodsIDColumn, Other_OnlyColumn, Other_Condition);
            }
            // A fresh empty DataTable is returned, so the result is never null even without a
            // hook.
            return new DataTable();
        }

        /// <summary>
        /// 用自定义单位
        /// </summary>
        /// <returns>empty 不用单位 string 显示单位 String[]:0-单位,1:联系的值</returns>
        public static string PD_Unit_Number(Context context, string BillName, ref DataRow SelectRow, string GoodsID, ref CtrlMessage UnitCtrl)
        {
            // SelectRow and UnitCtrl are both passed by ref, so the hook may replace the caller's
            // row or control object as well as change their contents.
            if (User_Change != null)
            {
                return User_Change.PD_Unit_Number(context, BillName, ref SelectRow, GoodsID, ref UnitCtrl);
            }
            // An empty string is the "no custom unit" answer named in the doc comment, so without
            // a hook the caller shows no custom unit.
            return "";
        }


        /// <summary>
        /// 画表格是否要把需要的合计行加上去
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsCheck"></param>
        /// <returns></returns>
        public static bool Bill_DataGrid_IsSumRow(Context context, string BillName, bool IsCheck)
        {
            if (User_Change != null)
            {
                // IsCheck is passed through unchanged, so the hook can answer differently for the
                // check variant of the same bill.
                return User_Change.Bill_DataGrid_IsSumRow(context, BillName, IsCheck);
            }
            // Without a hook the answer is false, and the grid gets no extra sum row.
            return false;
        }

        /// <param name="context"></param>
        /// <param name="BillName"></param>
        public static void Check_All_CheckTable(Context context, string BillName, CtrlMessage Ctrl_Client, CtrlMessage Ctrl_Stock, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref DataRow SelectRow, ref DataRow Source_Row)
        {
            // The try block covers the hook call, and the empty catch discards any exception.
            // Changes the hook made through the four ref arguments before it threw stay in the
            // caller's lists and rows.
            try
            {
                if (User_Change != null)
                {
                    // Ctrl_Client and Ctrl_Stock are passed by value, so the hook can change their
                    // contents but cannot replace the caller's references.
                    User_Change.Check_All_CheckTable(context, BillName, Ctrl_Client, Ctrl_Stock, ref M_CtrlList, ref D_CtrlList, ref SelectRow, ref Source_Row);
                }
            }
            catch
            { }
        }


        /// <summary>
        /// 保存只有主表（盘点）
        /// </summary>
        /// <param name="context"></param>
        public static void Save_PDA_MaterTable(Context context, ref SqliteCommand _SqliteComm, string BillName, ref List<CtrlMessage> M_CtrlList, ref DataTable MTable, string M_TableName_CE, string D_TableName_CE)
        {
            // The caller's SqliteCommand is passed by ref, so the hook runs against the caller's
            // command object and may swap it for another.
            if (User_Change != null)
            {
                // There is no try here, unlike many wrappers in this class. A failure inside the
                // hook propagates into the caller's save code.
                User_Change.Save_PDA_MaterTable(context, ref _SqliteComm, BillName, ref M_CtrlList, ref MTable, M_TableName_CE, D_TableName_CE);
            }
        }

        /// <summary>
        /// 自由式保存服务器（订货）
        /// </summary>
        /// <param name="context"></param>
        public static void Save_SqlServer_GOTO_Detail_Last(Context context, ref SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable, string M_TableName, string D_TableName, string MID_ColumnName)
        {
            // The SqlCommand and both tables are passed by ref. With no hook nothing runs, and the
            // caller's command and tables stay as they were.
            if (User_Change != null)
            {
                User_Change.Save_SqlServer_GOTO_Detail_Last(context, ref _SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, MID_ColumnName);
            }
        }


        /// <summary>
        /// 是否自由式保存到服务器（订货）
        /// </summary>
        /// <param name="context"></param>
        public static bool Save_SqlServer_GOTO_Detail(Context context, string BillName)
        {
            if (User_Change != null)
            {
                // This check is paired with Save_SqlServer_GOTO_Detail_Last: the caller asks this
                // first, and the second method does the hook's own save work.
                return User_Change.Save_SqlServer_GOTO_Detail(context, BillName);
            }
            // Without a hook the answer is false, so the free-form server save is not taken.
            return false;
        }

        /// <summary>
        /// 是否自由式保存到服务器（订货）
        /// </summary>
        /// <param name="context"></param>
        public static bool Save_SqlServer_Not_Detail(Context context, ref SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable, string M_TableName, string D_TableName, string D_MID_ColumnName, int D_Index, string MID, string Bill_TypeID)
        {
            if (User_Change != null)
            {
                // D_Index, MID and Bill_TypeID go to the hook by value; only the command and the
                // two tables can come back changed.
                return User_Change.Save_SqlServer_Not_Detail(context, ref _SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, D_MID_ColumnName, D_Index, MID, Bill_TypeID);
            }
            // The default is true, so without a hook this step counts as passed and the server
            // save goes on with its own detail handling. A false result only ever comes from
            // User_Change.
            return true;
        }


        /// <summary>
        ///  是否自由保存(保存单据)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="MTable">主表</param>
        /// <param name="DTable">明细表</param>
        /// <param name="BillName">单据名</param>
        /// <param name="Bill_TypeID">单据关联类型ID</param>
        /// <param name="Bill_Type_Type">单据关联类型</param>
        /// <param name="NumberName">单据单编号字段</param>
        /// <param name="M_TableName">主表表名</param>
        /// <param name="D_TableName">明细表表名</param>
        /// <param name="M_TableName_CE">主表表名离线</param>
        /// <param name="D_TableName_CE">明细表表名离线</param>
        /// <param name="MID">单据ID</param>
        /// <param name="MID_ColumnName">主表ID列列名</param>
        /// <param name="MID_Type">主表ID列列类型</param>
        /// <param name="D_MID_ColumnName">明细表ID列列名</param>
        /// <param name="DID_ColumnName">明细表ID列列名</param>
        /// <param name="D_Index_Column">明细表序号列列名</param>
        /// <param name="M_InsertStr">主表插入语句</param>
        /// <param name="D_InsertStr">明细表插入语句</param>
        /// <param name="M_IsIdentity">主表自动编号</param>
        /// <param name="D_IsIdentity">明细表自动编号</param>
        /// <param name="CompleteEvent"></param>
        /// <param name="CancelEvent"></param>
        /// <param name="IsMsg">是否消息</param>
        /// <param name="BillData_Column">采集PC导入的单据字段</param>
        /// <param name="IsAutoUpData">是否自动上传</param>
        /// <returns></returns>
        public static bool Save_Bill_IsGotoRoutine(ref List<string> ReturnList, User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable, ref DataTable STable, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false, CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null)
        {
            // CompleteEvent and CancelEvent are optional and stay null unless the caller supplies
            // them. They are handed to the hook as they are, and nothing in this wrapper invokes
            // them.
            if (User_Change != null)
            {
                return User_Change.Save_Bill_IsGotoRoutine(ref ReturnList, UDialog, context, ref MTable, ref DTable, ref STable, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName,
                                                              M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName,
                                                              DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData, CompleteEvent, CancelEvent);
            }
            // Returning true with ReturnList untouched tells the caller to continue with its
            // standard save routine.
            return true;
        }
        /// <summary>
        ///  是否自由保存(保存单据)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="MTable">主表</param>
        /// <param name="DTable">明细表</param>
        /// <param name="BillName">单据名</param>
        /// <param name="Bill_TypeID">单据关联类型ID</param>
        /// <param name="Bill_Type_Type">单据关联类型</param>
        /// <param name="NumberName">单据单编号字段</param>
        /// <param name="M_TableName">主表表名</param>
        /// <param name="D_TableName">明细表表名</param>
        /// <param name="M_TableName_CE">主表表名离线</param>
        /// <param name="D_TableName_CE">明细表表名离线</param>
        /// <param name="MID">单据ID</param>
        /// <param name="MID_ColumnName">主表ID列列名</param>
        /// <param name="MID_Type">主表ID列列类型</param>
        /// <param name="D_MID_ColumnName">明细表ID列列名</param>
        /// <param name="DID_ColumnName">明细表ID列列名</param>
        /// <param name="D_Index_Column">明细表序号列列名</param>
        /// <param name="M_InsertStr">主表插入语句</param>
        /// <param name="D_InsertStr">明细表插入语句</param>
        /// <param name="M_IsIdentity">主表自动编号</param>
        /// <param name="D_IsIdentity">明细表自动编号</param>
        /// <param name="IsMsg">是否消息</param>
        /// <param name="BillData_Column">采集PC导入的单据字段</param>
        /// <param name="IsAutoUpData">是否自动上传</param>
        /// <returns></returns>
        public static bool Change_Bill_IsGotoRoutine(User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable, ref DataTable STable, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            // Takes the same arguments as Save_Bill_IsGotoRoutine, apart from the ReturnList and
            // the two event handlers.
            if (User_Change != null)
            {
                return User_Change.Change_Bill_IsGotoRoutine(UDialog, context, ref MTable, ref DTable, ref STable, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName,
                                                              M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName,
                                                              DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData);
            }
            // The default is true, as in Save_Bill_IsGotoRoutine. The ref tables come back
            // unchanged when User_Change is null.
            return true;
        }
        
        /// <summary>
        /// 自由添加缺省单据头
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_List"></param>
        public static void DefaultFrm_Add_Value(Context context, ref List<string[]> Add_List)
        {
            if (User_Change != null)
            {
                // Add_List is passed by ref, so the hook can append string arrays to the caller's
                // list or replace the list. Without a hook the list is left as it came in.
                User_Change.DefaultFrm_Add_Value(context, ref Add_List);
            }
        }
        /// <summary>
        /// 获取当前使用货品查询的名称
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string Show_Goods_Frm_SelectName(Context context)
        {
            if (User_Change != null)
            {
                // No bill name is passed: the hook answers from the context alone.
                return User_Change.Show_Goods_Frm_SelectName(context);
            }
            // An empty string means no custom goods query name is supplied.
            return "";
        }
        /// <summary>
        /// 自由获取查询条件语句
        /// </summary>
        public static void Show_Goods_Frm_SelectSql(ref string SelectSql, ref string BarCodeColumn, ref string BarCode_String, bool IsSelectBarCode)
        {
            if (User_Change != null)
            {
                // All three strings are ref in/out values. Without a hook, SelectSql,
                // BarCodeColumn and BarCode_String keep what the caller built, so the caller's
                // defaults are the ones used.
                User_Change.Show_Goods_Frm_SelectSql(ref SelectSql, ref BarCodeColumn, ref BarCode_String, IsSelectBarCode);
            }
        }
        /// <summary> 
        /// 自由获取货品搜索字段
        /// </summary>
        public static void Show_Goods_Frm_SelectSql_FindStr(bool IsSelectBarCode, ref string FindStr)
        {
            if (User_Change != null)
            {
                // FindStr is updated in place; without a hook the caller's search field string is
                // used unchanged.
                User_Change.Show_Goods_Frm_SelectSql_FindStr(IsSelectBarCode, ref FindStr);
            }
        }

        /// <summary>
        /// 自由生成添加
        /// </summary>
        public static void Message_Add_New(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code, ref ImageView GoodsIamge_Ctrl)
        {
            if (User_Change != null)
            {
                // GoodsIamge_Ctrl and the two CtrlMessage arguments are ref, so the hook may
                // replace the caller's image view or control objects as well as fill them.
                User_Change.Message_Add_New(context, Add_Name, ref CtrlList, ref Ctrl_D_GoodsClass, ref Ctrl_D_Code, ref GoodsIamge_Ctrl);
            }
        }

        /// <summary>
        /// 清空扫描过的名称
        /// </summary>
        public static void Message_ClearValue(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref bool IsClear)
        {
            if (User_Change != null)
            {
                // IsClear is an in/out flag. Without a hook it keeps the caller's value, so the
                // caller decides on its own whether to clear.
                User_Change.Message_ClearValue(context, Add_Name, ref CtrlList, ref IsClear);
            }
        } 
        /// <summary>
        /// 检查垛号是否有数据
        /// </summary>
        /// <param name="CtrlList"></param>
        public static void Message_Add_GoodsClass_Change(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code)
        {
            if (User_Change != null)
            {
                // Receives the same control list and the goods class and code controls as
                // Message_Add_New, minus the image view.
                User_Change.Message_Add_GoodsClass_Change(context, Add_Name, ref CtrlList, ref Ctrl_D_GoodsClass, ref Ctrl_D_Code);
            }
        } 
        /// <summary>
        /// 扫描列表扫描条码后替值
        /// </summary>
        /// <param name="CtrlList"></param>
        public static void Message_Add_EditText_Enter_After(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code, ref CtrlMessage Curr_Ctrl)
        {
            if (User_Change != null)
            {
                // Curr_Ctrl is the extra ref argument here. The hook may change or replace the
                // control that received the scanned barcode.
                User_Change.Message_Add_EditText_Enter_After(context, Add_Name, ref CtrlList, ref Ctrl_D_GoodsClass, ref Ctrl_D_Code, ref Curr_Ctrl);
            }
        }

        /// <summary>
        /// 有没有明细
        /// </summary>
        public static bool Save_Is_Deatil(string BillName)
        {
            try
            {
                if (User_Change != null)
                {
                    // Only the bill name is given: no context and no tables, so the hook must
                    // decide from BillName alone.
                    return User_Change.Save_Is_Deatil(BillName);
                }
            }
            catch { }
            // The default is true, which tells the save code that the bill has detail rows. It is
            // returned both when User_Change is null and when the hook throws, because the empty
            // catch above falls through to this line. A bill that really has no detail rows is
            // only recognised when the hook answers false.
            return true;
        }
       
        /// <summary>
        /// 保存单据添加参数-主表
        /// </summary>
        public static void Set_SaveBill_Parameters_M(Context context, ref SqlCommand Comm, string BillName, string M_TableName, string D_TableName, ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue)
        {
            // The hook adds parameters through the two parallel lists, ListParName for names and
            // ParValue for values, which callers keep the same length. If it throws after
            // appending to one list but not the other, the empty catch leaves the lists uneven.
            try
            {
                if (User_Change != null)
                {
                    User_Change.Set_SaveBill_Parameters_M(context, ref Comm, BillName, M_TableName, D_TableName, ref MTable, ref DTable, ref ListParName, ref ParValue);
                }
            }
            catch { }
        }
        /// <summary>
        /// 保存单据添加参数-子表
        /// </summary>
        public static void Set_SaveBill_Parameters_D(Context context, ref SqlCommand Comm, string BillName, string M_TableName, string D_TableName, ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue, int Index)
        {
            // Receives the same arguments as Set_SaveBill_Parameters_M plus the int Index, which
            // is handed to the hook without being checked against DTable's row count.
            try
            {
                if (User_Change != null)
                {
                    User_Change.Set_SaveBill_Parameters_D(context, ref Comm, BillName, M_TableName, D_TableName, ref MTable, ref DTable, ref ListParName, ref ParValue, Index);
                }
            }
            catch { }
        }
        
        /// <summary>
        /// 单据查询
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceBill"></param>
        /// <param name="SelectSql"></param>
        /// <param name="FilerStr"></param>
        /// <param name="IsOnLine"></param>
        /// <returns></returns>
        public static string Bill_Select_SqlStr(Context context, bool IsCheck, string BillName, string SourceBill, string SelectSql, string FilerStr, bool IsOnLine, Dictionary<string, string> Filters, ref string OrderStr, bool isChange)
        {
            if (User_Change != null)
            {
                // OrderStr is a ref argument, so the hook can return an ORDER BY part next to the
                // SQL text it returns. Without a hook, OrderStr keeps the caller's value.
                return User_Change.Bill_Select_SqlStr(context, IsCheck, BillName, SourceBill, SelectSql, FilerStr, IsOnLine, Filters, ref OrderStr, isChange);
            }
            // With no hook there is no custom query text, and callers receive an empty string.
            return "";
        }
        /// <summary>
        /// 单据明细查询(非主从表)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceBill"></param>
        /// <param name="SelectSql"></param>
        /// <returns></returns>
        public static string Bill_Select_SqlStr_D(Context context, bool IsCheck, string BillName, string SourceBill, string SelectSql, string M_ID)
        {
            if (User_Change != null)
            {
                // M_ID is passed on as a raw string; this wrapper does no quoting or checking of
                // it.
                return User_Change.Bill_Select_SqlStr_D(context, IsCheck, BillName, SourceBill, SelectSql, M_ID);
            }
            // The same empty-string default as the master query.
            return "";
        }
        /// <summary>
        /// 单据明细查询(主从表)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceBill"></param>
        /// <param name="SelectSql"></param>
        /// <returns></returns>
        public static string Bill_Select_SqlStr_D_D(Context context, bool IsCheck, string BillName, string SourceBill, string SelectSql, string M_ID)
        {
            if (User_Change != null)
            {
                // Has the same signature as Bill_Select_SqlStr_D; the hook tells the two apart
                // only by which method is called.
                return User_Change.Bill_Select_SqlStr_D_D(context, IsCheck, BillName, SourceBill, SelectSql, M_ID);
            }
            // An empty string is returned when no hook is set.
            return "";
        }
        /// <summary>
        /// 下拉列表查询
        /// </summary>
        public static string DatatDown_SelectStr(Context context, ref string TableName, string SelectStr)
        {
            try
            {
                if (User_Change != null)
                {
                    // TableName is ref, so the hook can redirect which table the dropdown reads,
                    // together with returning the SQL.
                    return User_Change.DatatDown_SelectStr(context, ref TableName, SelectStr);
                }
            }
            catch { }
            // Reached both when no hook is set and when the hook throws. In the second case
            // TableName may already hold a value the hook wrote before it failed.
            return "";
        }
        /// <summary>
        /// 商品查询过滤
        /// </summary>
        /// <param name="_Filter"></param>
        public static void Bill_FindGoodsList_Filter(Context context, string BillName, ref string _Filter, bool IsCheck, string SourceBill, bool IsSource, bool IsContinuity, CtrlMessage Ctrl_GoodsNumber)
        {
            try
            {
                if (User_Change != null)
                {
                    // _Filter is updated in place. Ctrl_GoodsNumber is passed by value, so the
                    // hook can read or change that control but not replace the caller's reference.
                    User_Change.Bill_FindGoodsList_Filter(context, BillName, ref _Filter, IsCheck, SourceBill, IsSource, IsContinuity, Ctrl_GoodsNumber);
                }
            }
            catch { }
        }
        /// <summary>
        /// 手动上传后
        /// </summary>
        public static void ManualUpdateAfter(Context context, string BillName, string Bill_TypeID, string M_TableName, string D_TableName, string M_ID_ColumnName, string M_ID_ColumnType, string Main_ID, string BillCode, string D_ID_ColumnName, string D_GoodsID_ColumnName, string Xml_ID, ref string ErrorMessage, ManualUpdateType utype, bool IsAutoUpData = false)
        {
            if (User_Change != null)
            {
                // ErrorMessage is the only way back to the caller; there is no return value and no
                // try. A hook exception propagates, and with no hook ErrorMessage keeps its
                // incoming text.
                User_Change.ManualUpdateAfter(context, BillName, Bill_TypeID, M_TableName, D_TableName, M_ID_ColumnName, M_ID_ColumnType, Main_ID, BillCode, D_ID_ColumnName, D_GoodsID_ColumnName, Xml_ID, ref ErrorMessage, utype, IsAutoUpData);
            }
        }
        public static string CustomRoot()
        {
            // Returns the hook's custom root string, or an empty string when no hook is set.
            if(User_Change!=null)
            {
                return User_Change.CustomRoot();
            }
            return "";
        }
        /// <summary>
        /// 显示时间前的光标
        /// </summary>
        /// <returns></returns>
        public static string CustomCursor()
        {
            if (User_Change != null)
            {
                // An empty string when no hook is set, so no cursor text is added before the time.
                return User_Change.CustomCursor();
            }
            return "";
        }


        /// <summary>
        /// 保存成功，用于定制，是否要更新
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_XMLID"></param>
        /// <param name="M_Bill_ID"></param>
        /// <param name="D_GoodsID_ColumnName"></param>
        /// <param name="IsUpdate"></param>
        public static void Save_Bill_Android_After_IsUpdate(Context context, string BillName, string Bill_XMLID, string M_Bill_ID, string D_GoodsID_ColumnName, DataTable M_Table, DataTable D_Table, bool IsCheck, ref bool IsUpdate, bool Is_BillSave)
        {
            if(User_Change != null)
            {
                // M_Table and D_Table are passed by value. The hook can change rows of the same
                // DataTable objects but cannot replace the caller's tables; only IsUpdate comes
                // back by ref.
                User_Change.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, M_Bill_ID, D_GoodsID_ColumnName, M_Table, D_Table, IsCheck, ref IsUpdate, Is_BillSave);
            }
        }
      
        /// <summary>
        /// 发货录入，货品是否不在来源单
        /// </summary>
        /// <param name="contxt"></param>
        /// <param name="BillName"></param>
        /// <param name="Source_BillName"></param>
        /// <param name="GoodsID"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="_DTable"></param>
        /// <param name="Source_DTable"></param>
        public static void CheckBill_GoodsNotSource_IsTrue(Context contxt, string BillName, string Source_BillName, string GoodsID, List<CtrlMessage> D_CtrlList, DataTable _DTable, DataTable Source_DTable, DataTable _DTable_S, DataTable Source_DTable_S,  bool IsChange ,ref bool IsAdd)
        {
            if(User_Change != null)
            {
                // Only IsAdd is ref. The four tables and the control list are shared objects, so
                // changes the hook makes to their contents are still seen by the caller.
                User_Change.CheckBill_GoodsNotSource_IsTrue(contxt,  BillName,  Source_BillName,  GoodsID,  D_CtrlList,  _DTable,  Source_DTable,  _DTable_S,  Source_DTable_S, IsChange,ref IsAdd);
            }
        }


        /// <summary>
        /// 发货录入，货品不通过扫描条码新增
        /// </summary>
        /// <param name="contxt"></param>
        /// <param name="BillName"></param>
        /// <param name="Source_BillName"></param>
        public static void SN_CheckBill_GoodsToSourceNum_IsTrue(Context contxt, string BillName, string Source_BillName, ref bool _IsGoodsNumAdd)
        {
            if(User_Change != null)
            {
                // _IsGoodsNumAdd keeps the caller's value when no hook is set.
                User_Change.SN_CheckBill_GoodsToSourceNum_IsTrue(contxt, BillName, Source_BillName, ref _IsGoodsNumAdd);
            }
        }

        /// <summary>
        /// 发货录入，货品是否在来源单
        /// </summary>
        /// <param name="contxt"></param>
        /// <param name="BillName"></param>
        /// <param name="Source_BillName"></param>
        /// <param name="GoodsID"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="_DTable"></param>
        /// <param name="Source_DTable"></param>
        public static void CheckBill_Goods_InSource_IsTrue(Context contxt, string BillName, string Source_BillName, string GoodsID, List<CtrlMessage> D_CtrlList, DataTable _DTable, DataTable Source_DTable, DataTable _DTable_S, DataTable Source_DTable_S, bool IsChange, ref bool IsAdd, ref bool IsClearCtrl)
        {
            if (User_Change != null)
            {
                // Two flags come back: IsAdd and IsClearCtrl. Both keep the caller's values when
                // no hook is set, and there is no try, so a hook exception propagates.
                User_Change.CheckBill_Goods_InSource_IsTrue(contxt, BillName, Source_BillName, GoodsID, D_CtrlList, _DTable, Source_DTable, _DTable_S, Source_DTable_S, IsChange, ref  IsAdd, ref IsClearCtrl);
            }
        }

        /// <summary>
        /// 自由查询条件
        /// </summary>
        /// <param name="isSelect"></param>
        public static void SetSqlDataBase_IsSelect(ref bool isSelect)
        {
            try
            {
                if (User_Change != null)
                {
                    // Takes no context or bill name; the hook can only flip the one flag.
                    User_Change.SetSqlDataBase_IsSelect(ref isSelect);
                }
            }
            catch { }
        }

        /// <summary>
        /// 是否显示自由模块
        /// </summary>
        public static void Preset_IsShow(Context context, string BillName, ref bool IsShow)
        {
            try
            {
                if (User_Change != null)
                {
                    // IsShow keeps its incoming value on no hook or on a hook exception, so the
                    // caller's default wins in both cases.
                    User_Change.Preset_IsShow(context, BillName, ref IsShow);
                }
            }
            catch { }
        }
        /// <summary>
        /// 货品编码是否自动补位
        /// </summary>
        public static void Preset_GoodsID_IsNavchar(Context context, ref bool IsNavchar)
        {
            try
            {
                if (User_Change != null)
                {
                    // IsNavchar keeps the caller's default when no hook is set or when the hook
                    // throws.
                    User_Change.Preset_GoodsID_IsNavchar(context, ref IsNavchar);
                }
            }
            catch { }
        }
        /// <summary>
        /// 条码预设货品
        /// </summary>
        public static void Preset_Goods_SetRow(Context context, string BillName, ref DataRow NewRow, DataRow GoodsRow)
        {
            try
            {
                if (User_Change != null)
                {
                    // NewRow is ref and GoodsRow by value. The hook fills or replaces the new row
                    // from the goods row, and a thrown exception leaves whatever it had already
                    // written.
                    User_Change.Preset_Goods_SetRow(context, BillName, ref NewRow, GoodsRow);
                }
            }
            catch { }
        }

        /// <summary>
        /// 单据删除离线数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="XMLID"></param>
        /// <param name="BillName"></param>
        /// <param name="MID"></param>
        public static void Del_Sqlite_Bill_Last(Context context, string XMLID, string BillName, string MID)
        {
            try
            {
                if (User_Change != null)
                {
                    // Runs after the caller's own delete, judging by the _Last suffix; the hook
                    // receives the XML ID, bill name and master ID. A failure in the hook is
                    // discarded.
                    User_Change.Del_Sqlite_Bill_Last(context, XMLID, BillName, MID);
                }
            }
            catch { }
        }
        /// <summary>
        /// 设置控件android比例
        /// </summary>
        public static void ReSetCtrl_Android_Coefficient()
        {
            try
            {
                if (User_Change != null)
                {
                    // Takes no arguments at all; anything the hook changes is static or global
                    // state outside this class.
                    User_Change.ReSetCtrl_Android_Coefficient();
                }
            }
            catch { }
        }
        /// <summary>
        /// 跳转单据-跳任意单据,离线到添加界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Send_Bundle"></param>
        /// <param name="AddName"></param>
        public static void GoTo_AddMessage(Context context, Bundle Send_Bundle, string AddName)
        {
            try
            {
                if (User_Change != null)
                {
                    // Send_Bundle is passed as is, so the hook can read or add extras before any
                    // navigation it starts. An exception leaves the caller on the current screen
                    // with no error.
                    User_Change.GoTo_AddMessage(context, Send_Bundle, AddName);
                }
            }
            catch { }
        }
        /// <summary>
        /// 跳转单据-跳任意单据,离线到添加界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Send_Bundle"></param>
        public static void GoTo_Report_Data(Context context, Bundle Send_Bundle, string ReportName)
        {
            try
            {
                if (User_Change != null)
                {
                    // The same pattern as GoTo_AddMessage, but keyed by ReportName instead of
                    // AddName.
                    User_Change.GoTo_Report_Data(context, Send_Bundle, ReportName);
                }
            }
            catch { }
        }

        /// <summary>
        /// 发货录入，是否单选
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceName"></param>
        /// <param name="IsRadio"></param>
        public static void CheckBill_IsRadio(Context context, string BillName, string SourceName, ref bool IsRadio)
        {
            try
            {
                if (User_Change != null)
                {
                    // IsRadio is an in/out flag and keeps the caller's value on no hook or on a
                    // hook exception.
                    User_Change.CheckBill_IsRadio(context, BillName, SourceName,ref IsRadio);
                }
            }
            catch { }
        }
        /// <summary>
        /// 发货录入，多选是否通过
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceName"></param>
        /// <param name="IsRadio"></param>
        /// <param name="SelectRows"></param>
        /// <param name="ReturnValue"></param>
        public static void CheckBill_Multiselect_Validity(Context context, string BillName, string SourceName, bool IsRadio,List<DataRow> SelectRows, ref bool ReturnValue)
        {
            try
            {
                if (User_Change != null)
                {
                    // ReturnValue is written only by the hook. The caller's initial value is the
                    // answer when there is no hook, and also when the hook throws before setting
                    // it.
                    User_Change.CheckBill_Multiselect_Validity(context, BillName, SourceName, IsRadio, SelectRows, ref ReturnValue);
                }
            }
            catch { }
        }
        /// <summary>
        /// 发货录入，多选生成表头
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceName"></param>
        /// <param name="IsRadio"></param>
        /// <param name="SelectRows"></param>
        /// <param name="ReturnRow"></param>
        public static void CheckBill_Multiselect_MasterRow(Context context, string BillName, string SourceName, bool IsRadio, List<DataRow> SelectRows,ref DataRow ReturnRow)
        {
            try
            {
                if (User_Change != null)
                {
                    // ReturnRow comes back by ref. With no hook it stays as the caller passed it,
                    // which may be null.
                    User_Change.CheckBill_Multiselect_MasterRow(context, BillName, SourceName, IsRadio, SelectRows, ref ReturnRow);
                }
            }
            catch { }
        }

        /// <summary>
        /// 报单方式，是否显示
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name"></param>
        /// <param name="IsShowImage"></param>
        public static void MessageAdd_IsShowImage(Context context,string Add_Name,ref bool IsShowImage)
        {
            try
            {
                if (User_Change != null)
                {
                    // IsShowImage keeps its incoming value unless the hook sets it.
                    User_Change.MessageAdd_IsShowImage(context, Add_Name, ref IsShowImage);
                }
            }
            catch { }
        }

        /// <summary>
        /// 数据下载成功
        /// </summary>
        /// <param name="context"></param>
        public static void DownData_Success(Context context)
        {
            try
            {
                if (User_Change != null)
                {
                    // Called with only the context, as a notification; nothing is returned, and a
                    // hook failure is discarded.
                    User_Change.DownData_Success(context);
                }
            }
            catch { }
        }

        /// <summary>
        /// 自由设置安卓打印
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsDef"></param>
        public static void Andriod_To_PC_Print_IsDef(Context context, string BillName,string M_ID_ColumnName,string M_ID_Value, string D_ID_ColumnName, string D_ID_Value, string Xml_ID, string Order_Number, ref bool IsDef)
        {
            try
            {
                if (User_Change != null)
                {
                    // IsDef is the only output. The ID, XML and order values are passed by value
                    // for the hook to use.
                    User_Change.Andriod_To_PC_Print_IsDef(context, BillName, M_ID_ColumnName, M_ID_Value, D_ID_ColumnName, D_ID_Value, Xml_ID, Order_Number,ref IsDef);
                }
            }catch { }
        }
        /// <summary>
        /// 是否显示支付
        /// </summary>
        public static void IsShow_Pay(ref bool IsShow)
        {
            try
            {
                if (User_Change!=null)
                {
                    // IsShow keeps the caller's value when no hook is set or when the hook throws.
                    User_Change.IsShow_Pay(ref IsShow);
                }
            }
            catch { }
        }
        /// <summary>
        /// 支付完成保存单据
        /// </summary>
        public static void IsSave_Bill_PayComplete(Context contxt, ref bool IsSaveBill, string BillName, string Pay_Total, string Pay_result, ref List<CtrlMessage> MCtrlList, bool isCheck)
        {
            try
            {
                if (User_Change != null)
                {
                    // IsSaveBill and MCtrlList are ref. Pay_Total and Pay_result are passed as
                    // strings without any parsing here, and an exception from the hook leaves
                    // IsSaveBill as it was last set.
                    User_Change.IsSave_Bill_PayComplete(contxt, ref IsSaveBill, BillName, Pay_Total, Pay_result, ref MCtrlList, isCheck);
                }
            }
            catch { }
        }
    }
}
