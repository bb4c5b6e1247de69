/*
 * Implements I_User_Change as a stateless adapter. Most members pass their arguments straight on
 * to static helpers such as FTPUtils, LoginUtils, BillUtils, SelectUtils, UpdateUtils,
 * BarCodeUtils, MessageAddUtils, SalesRecordUtils, PrintUtils and EncryptUtils, and return
 * whatever those helpers give back. The class keeps no fields, so any shared state or required
 * call order lives in those helpers and in the callers, not here. Parameters declared ref are
 * usually handed on as ref, which lets the helper's assignments reach the caller. A few calls
 * forward fewer arguments than the method receives, or add fixed ones. The remaining members have
 * empty bodies or return fixed values, so their ref arguments keep the caller's values and their
 * results ignore the input.
 */
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidSystem.SoftCode;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace AndroidSystem.Type
{
    /// <summary>
    /// Declares no constructor and no fields, so every instance behaves the same and no call
    /// depends on an earlier call on the same object.
    /// </summary>
    class IUser_Change : I_User_Change
    {
        /// <summary>
        /// The body is empty, so IsDef ends as the caller set it before the call, and the caller's
        /// chosen default decides the outcome.
        /// </summary>
        public void Andriod_To_PC_Print_IsDef(Context context, string BillName, string M_ID_ColumnName, string M_ID_Value, string D_ID_ColumnName, string D_ID_Value, string Xml_ID, string Order_Number, ref bool IsDef)
        {

        }

        /// <summary>
        /// This overload also takes M_Table but reads nothing. M_SelectSql and D_SelectSql come
        /// back exactly as passed, so the caller's own select strings stay in force.
        /// </summary>
        public void Bluetooth_Bill_Print_SelectSqlStr(Context context, string BillName, DataTable M_Table, ref string M_SelectSql, ref string D_SelectSql, string M_ID)
        {

        }

        /// <summary>
        /// The body is empty; calling it changes nothing and returns straight away.
        /// </summary>
        public void Diff_Completed(Context context)
        {

        }

        /// <summary>
        /// SelectSql is left untouched, so the query the caller built for TableName is used as is.
        /// </summary>
        public void FTP_ReSet_MessageTable_SelectSql(string TableName, ref string SelectSql)
        {

        }

        /// <summary>
        /// Returns FTPUtils' string unchanged, so a null or empty result reaches the caller without
        /// any substitution here.
        /// </summary>
        public string FTP_Other()
        {
            return FTPUtils.FTP_Other();
        }

        /// <summary>
        /// Passes the helper's connection string straight through; this class neither validates nor
        /// caches it, so each call asks FTPUtils again.
        /// </summary>
        public string FTP_Other_ConnStr()
        {
            return FTPUtils.FTP_Other_ConnStr();
        }

        /// <summary>
        /// Like the other FTP_Other members, this adds no logic and simply relays the helper's
        /// select string.
        /// </summary>
        public string FTP_Other_SelectSql()
        {
            return FTPUtils.FTP_Other_SelectSql();
        }

        /// <summary>
        /// Only DownList is handed on. The helper therefore receives the same arguments whether
        /// _Type is "FTP" or anything else, and _Type never changes the resulting list.
        /// </summary>
        public void FTP_Other_DownList(ref List<string[]> DownList, string _Type = "FTP")
        {
            FTPUtils.FTP_Other_DownList(ref DownList);
        }

        /// <summary>
        /// IsDef is passed by ref, so whatever value FTPUtils assigns becomes the caller's value.
        /// If the helper assigns nothing, the caller's prior value stands.
        /// </summary>
        public void FTP_IsDef_AccountTable(ref bool IsDef)
        {
            FTPUtils.FTP_IsDef_AccountTable(ref IsDef);
        }

        /// <summary>
        /// Returns LoginUtils' result for the name and the IsBook flag. No null or empty check is
        /// made here, so such names reach the helper as given.
        /// </summary>
        public string SqlServer_DB_NameChange(string DBName, bool IsBook)
        {
            return LoginUtils.SqlServer_DB_NameChange(DBName, IsBook);
        }

        /// <summary>
        /// Relays LoginUtils' answer without caching, so each call consults the helper again.
        /// </summary>
        public bool Books_IsAccountDB()
        {
            return LoginUtils.Books_IsAccountDB();
        }

        /// <summary>
        /// Hands the context to LoginUtils; any UI or state change comes from that helper, not from
        /// this class.
        /// </summary>
        public void Select_Editio(Context context)
        {
            LoginUtils.Select_Editio(context);
        }

        /// <summary>
        /// UserID and Obj go through untouched, including null, so any handling of missing values
        /// is up to LoginUtils.
        /// </summary>
        public void Find_Shop(Context context, string UserID, object Obj)
        {
            LoginUtils.Find_Shop(context, UserID, Obj);
        }

        /// <summary>
        /// Returns BillUtils' decision for _Name under the IsCheck flag; this class adds no default
        /// of its own.
        /// </summary>
        public bool IsBill_Show(string _Name, bool IsCheck)
        {
            return BillUtils.IsBill_Show(_Name, IsCheck);
        }

        /// <summary>
        /// Only _Name and _Index are passed on; IsType is not forwarded, so its value, default 0 or
        /// otherwise, has no effect on the index the helper writes back.
        /// </summary>
        public void GetImageIndex(string _Name, ref int _Index, int IsType = 0)
        {
            FunUtils.GetImageIndex(_Name, ref _Index);
        }

        /// <summary>
        /// Returns the helper's image ID unchanged.
        /// </summary>
        public int VerionLogoImageID()
        {
            return FunUtils.VerionLogoImageID();
        }

        /// <summary>
        /// _Table is passed by ref, so if the helper assigns a new table, the caller's variable
        /// then refers to it.
        /// </summary>
        public void IniDicSoftType(ref DataTable _Table)
        {
            LoginUtils.IniDicSoftType(ref _Table);
        }

        /// <summary>
        /// All three strings are by ref in both directions, so the helper can set the account
        /// database name, table name and select statement in one call.
        /// </summary>
        public void Set_AccountMessage(ref string AccountDB_Name, ref string AccountDB_TableName, ref string AccountDB_SelectSql)
        {
            LoginUtils.Set_AccountMessage(ref AccountDB_Name, ref AccountDB_TableName, ref AccountDB_SelectSql);
        }

        /// <summary>
        /// The five SQL strings are passed by ref in the same order, and the caller reads back
        /// whatever LoginUtils leaves in each.
        /// </summary>
        public void Set_DefaultFrm_Message(ref string SupplierSql, ref string ClientSql, ref string SaleManSql, ref string StoreSql, ref string StoreNumSql)
        {
            LoginUtils.Set_DefaultFrm_Message(ref SupplierSql, ref ClientSql, ref SaleManSql, ref StoreSql, ref StoreNumSql);
        }

        /// <summary>
        /// Every argument is passed in declared order, including the five untyped objects.
        /// IsPDA_DefOrderNo is by ref, so the caller sees the flag as the helper leaves it
        /// alongside the returned number.
        /// </summary>
        public string NewOrderNo(Context context, ref bool IsPDA_DefOrderNo, List<string> OrderNo_Sub, string BillName, string BillTypeID, string Bill_NumberColumn, string _TableName, string _TableName_PDA, System.Data.SqlClient.SqlCommand SqlComm, object _IsPDA, object Bill_Date, bool IsAdd, object obj1, object obj2, object obj3, object obj4, object obj5)
        {
            return SelectUtils.NewOrderNo(context,ref IsPDA_DefOrderNo, OrderNo_Sub, BillName, BillTypeID, Bill_NumberColumn, _TableName, _TableName_PDA, SqlComm, _IsPDA, Bill_Date, IsAdd, obj1, obj2, obj3, obj4, obj5);
        }

        /// <summary>
        /// The defaults SqlComm = null and IsAdd = false reach the helper unchanged when the caller
        /// omits them. C# takes these defaults from the type the call is made through, so calls
        /// made through the interface use the interface's defaults.
        /// </summary>
        public List<string> SelectSub(Context context, string BillName, string BillTypeID, System.DateTime BillDate, System.Data.SqlClient.SqlCommand SqlComm = null, bool IsAdd = false)
        {
            return SelectUtils.SelectSub(context, BillName, BillTypeID, BillDate, SqlComm, IsAdd);
        }

        /// <summary>
        /// A fixed false is appended as the helper's final argument, so callers of this method
        /// cannot choose that option. CurrCtrl is by ref and reflects any change the helper makes.
        /// </summary>
        public bool IsBatchonType(Context context, string BIll_Name, DataRow _SelectRow, string GoodsID, ref CtrlMessage CurrCtrl)
        {
            return SelectUtils.IsBatchonType(context,BIll_Name, _SelectRow, GoodsID,ref CurrCtrl, false);
        }

        /// <summary>
        /// When the trailing arguments are omitted, URate is 1 and the size, colour, place and
        /// auxiliary-property IDs are empty strings. The helper gets exactly those values.
        /// </summary>
        public string SelectStockNum(Context context, string Bill_Name, DataRow _SelectRow, string GoodsID, string BatchNo, string StockID, string Stock_LocationID, double URate = 1, string SizeID = "", string ColorID = "", string PlaceID = "", string FAuxPropID = "")
        {
            return SelectUtils.SelectStockNum(context, Bill_Name, _SelectRow, GoodsID, BatchNo, StockID, Stock_LocationID, URate, SizeID, ColorID, PlaceID, FAuxPropID);
        }

        /// <summary>
        /// UnitTable is by ref, so the caller's variable ends up holding whatever table SelectUtils
        /// leaves in it.
        /// </summary>
        public void GoodsUnitList(Context context, ref DataTable UnitTable, string Bill_Name, DataRow SelectRow, string GoodsID)
        {
            SelectUtils.GoodsUnitList(context, ref UnitTable, Bill_Name, SelectRow, GoodsID);
        }

        /// <summary>
        /// Mirrors GoodsUnitList for the auxiliary list and passes the same kind of by-ref table.
        /// </summary>
        public void GoodssAuxiliaryList(Context context, ref DataTable UnitTable, string Bill_Name, DataRow SelectRow, string GoodsID)
        {
            SelectUtils.GoodssAuxiliaryList(context, ref UnitTable, Bill_Name, SelectRow, GoodsID);
        }

        /// <summary>
        /// Returns the helper's table; the SQL text goes through untouched.
        /// </summary>
        public DataTable GetStoreType(Context context, string SelectSql)
        {
            return SelectUtils.GetStoreType(context, SelectSql);
        }

        /// <summary>
        /// Returns the helper's list object directly, with no copy made here.
        /// </summary>
        public List<string> GetPriceType()
        {
            return SelectUtils.GetPriceType();
        }

        /// <summary>
        /// All twenty arguments are passed in order, including the optional batch number, card ID
        /// and control lists. PriceTable is by ref, so a replaced table reaches the caller.
        /// </summary>
        public void PriceFollow(Context context, ref DataTable PriceTable, string Bill_Name, string M_TableName, string M_TableName_CE, string D_TableName, string D_TableName_CE, string Bill_TypeID, CtrlMessage Client, DataRow SelectRow, string GoodsID, string UnitID, string UnitName, double URate, CtrlMessage Stock, bool IsBarCode, string BatchNo = "", string VipCardID = "", List<CtrlMessage> MCtrlList = null, List<CtrlMessage> DCtrlList = null)
        {
            SelectUtils.PriceFollow(context, ref PriceTable, Bill_Name, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Client, SelectRow, GoodsID, UnitID, UnitName, URate, Stock, IsBarCode, BatchNo, VipCardID, MCtrlList, DCtrlList);
        }

        /// <summary>
        /// Discount is by ref, so the helper can set it alongside the returned string. An omitted
        /// VipCardID arrives as an empty string.
        /// </summary>
        public string PricePlan(Context context, string BillName, CtrlMessage Client, CtrlMessage PriceName, ref double Discount, string VipCardID = "")
        {
            return SelectUtils.PricePlan(context, BillName, Client, PriceName, ref Discount, VipCardID);
        }

        /// <summary>
        /// Price, Stock and Ctrl_D_Discount are all by ref, so one call can update the three
        /// controls while returning the helper's success flag.
        /// </summary>
        public bool ReadPrice(Context context, string BillName, CtrlMessage Client, CtrlMessage PriceName, string VipCardID, ref CtrlMessage Price, ref CtrlMessage Stock, ref CtrlMessage Ctrl_D_Discount)

        {
            return SelectUtils.ReadPrice(context, BillName, Client, PriceName, VipCardID, ref Price, ref Stock, ref Ctrl_D_Discount);
        }

        /// <summary>
        /// Only the first seven arguments are forwarded. D_Table and Obj1 to Obj5 are accepted to
        /// match the interface but never reach the helper.
        /// </summary>
        public void BatchNoFollow(Context context, ref DataTable BatchNoTable, string Bill_Name, DataRow SelectRow, string GoodsID, string StockID, string Stock_LocationID, DataTable D_Table, string Obj1 = "", string Obj2 = "", string Obj3 = "", string Obj4 = "", string Obj5 = "")
        {
            SelectUtils.BatchNoFollow(context, ref BatchNoTable, Bill_Name, SelectRow, GoodsID, StockID, Stock_LocationID);
        }

        /// <summary>
        /// M_CtrlList, BarCodeRule and GoodsRow are not forwarded. BarCodeRule, though by ref,
        /// therefore keeps the caller's value, and only the remaining arguments shape the returned
        /// table.
        /// </summary>
        public DataTable Select_GoodsMessage(Context context, string BillName, List<CtrlMessage> M_CtrlList, bool IsPDA, bool IsBarCode, string SelectColumn, string DataType, string SelectValue, string Model, ref BarCodeMessage BarCodeRule, string RowFiler = "", DataRow GoodsRow = null)
        {
            return SelectUtils.Select_GoodsMessage(context, BillName, IsPDA, IsBarCode, SelectColumn, DataType, SelectValue, Model, RowFiler);
        }

        /// <summary>
        /// SelectRow is by ref, and both event handlers go to the helper, so any later completion
        /// or cancel callbacks come from SelectUtils.
        /// </summary>
        public bool SelectGoodsCheck(Context context, string BillName, string SourceBillName, bool IsBill, bool Is_FastBarcode, bool IsSelectBarCode, ref DataRow SelectRow, DataTable D_Table, DataTable Three_Table, CtrlMessage Client, CtrlMessage Stock, string Select_GoodsNumber, CompleteHandlers CompleteEvent, CancelHandlers CancelEvent)
        {
            return SelectUtils.SelectGoodsCheck(context, BillName, SourceBillName, IsBill, Is_FastBarcode, IsSelectBarCode, ref SelectRow, D_Table, Three_Table, Client, Stock, Select_GoodsNumber, CompleteEvent, CancelEvent);
        }

        /// <summary>
        /// Returns BillUtils' verdict on the row; CheckerColumn is passed as given, with no
        /// existence check here.
        /// </summary>
        public bool Check_Bill_State(Context context, DataRow Data_Row, string BillName, string CheckerColumn)
        {
            return BillUtils.Check_Bill_State(context, Data_Row, BillName, CheckerColumn);
        }

        /// <summary>
        /// All four collections are by ref, so the helper may replace any of the master or detail
        /// tables and control lists seen by the caller.
        /// </summary>
        public void Set_Select_M_Table(Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool IsCheck)
        {
            BillUtils.Set_Select_M_Table(context, IsPDA_Bill, BillName, ref MTable, ref DTable, ref M_CtrlList, ref D_CtrlList, IsCheck);
        }

        /// <summary>
        /// Same contract as Set_Select_M_Table, plus the master bill ID used to pick the detail
        /// rows.
        /// </summary>
        public void Set_Select_D_Table(Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool IsCheck, string M_BillID)
        {
            BillUtils.Set_Select_D_Table(context, IsPDA_Bill, BillName, ref MTable, ref DTable, ref M_CtrlList, ref D_CtrlList, IsCheck, M_BillID);
        }

        /// <summary>
        /// Adds a third by-ref table, DTable_Detail, to the set the helper can replace.
        /// </summary>
        public void Set_Select_D_Table_Detail(Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref DataTable DTable_Detail, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool IsCheck)
        {
            BillUtils.Set_Select_D_Table_Detail(context, IsPDA_Bill, BillName, ref MTable, ref DTable, ref DTable_Detail, ref M_CtrlList, ref D_CtrlList, IsCheck);
        }

        /// <summary>
        /// SqliteComm and D_Table are by ref, while M_Table and M_CtrlList are by value. The helper
        /// can therefore swap the command or the detail table but not the caller's master table
        /// variable.
        /// </summary>
        public void SavePDA_M_Last(Context context, string BillName, ref Mono.Data.Sqlite.SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string M_TableName_CE, string D_TableName_CE, string Bill_TypeID, DataTable M_Table, ref DataTable D_Table, List<CtrlMessage> M_CtrlList)
        {
            UpdateUtils.SavePDA_M_Last(context, BillName, ref SqliteComm, M_ID, MID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, M_Table, ref D_Table, M_CtrlList);
        }

        /// <summary>
        /// D_Index selects the detail row to save; range checking, if any, happens in UpdateUtils.
        /// </summary>
        public void SavePDA_D_OnRow(Context context, string BillName, ref Mono.Data.Sqlite.SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string D_TableName_CE, string Bill_TypeID, DataTable M_Table, DataTable D_Table, int D_Index)
        {
            UpdateUtils.SavePDA_D_OnRow(context, BillName, ref SqliteComm, M_ID, MID_ColumnName, D_TableName_CE, Bill_TypeID, M_Table, D_Table, D_Index);
        }

        /// <summary>
        /// Final step of the SQLite detail save. The argument set matches SavePDA_M_Last, minus
        /// M_CtrlList and with D_Table by value.
        /// </summary>
        public void SavePDA_D_Last(Context context, string BillName, ref Mono.Data.Sqlite.SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string M_TableName_CE, string D_TableName_CE, string Bill_TypeID, DataTable M_Table, DataTable D_Table)
        {
            UpdateUtils.SavePDA_D_Last(context, BillName, ref SqliteComm, M_ID, MID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, M_Table, D_Table);
        }

        /// <summary>
        /// Returns the helper's check result for the given goods, stock, batch and quantity.
        /// SqlComm is by ref, so a command the helper leaves behind replaces the caller's.
        /// </summary>
        public bool ZeroOnhand_Check(Context context, string BillName, ref System.Data.SqlClient.SqlCommand SqlComm, string GoodsID, string StockID, string GoodsName, string BatchNo, double Qty)
        {
            return UpdateUtils.ZeroOnhand_Check(context, BillName,ref SqlComm, GoodsID, StockID, GoodsName, BatchNo, Qty);
        }

        /// <summary>
        /// The optional Size_Table, SN_Privilege and SN_Table default to null and are passed
        /// through as null when omitted. isDel_Goods is by ref and tells the caller the helper's
        /// decision.
        /// </summary>
        public void Delete_GoodsList_Before(Context context, ref System.Data.SqlClient.SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, string D_TableName, string D_MID_ColumnName, string DID_ColumnName, DataTable MTable, DataTable DTable, DataTable ODTable, string D_IndexColumn, ref bool isDel_Goods, DataTable Size_Table = null, SN_Class SN_Privilege = null, DataTable SN_Table = null)
        {
            UpdateUtils.Delete_GoodsList_Before(context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main_ID, D_TableName, D_MID_ColumnName, DID_ColumnName, MTable, DTable, ODTable, D_IndexColumn, ref isDel_Goods, Size_Table, SN_Privilege, SN_Table);
        }

        /// <summary>
        /// PDA_MID travels with the server-side MID, so the helper has both the local and the
        /// server master key in one call.
        /// </summary>
        public void SaveSqlServer_MTable_Last(Context context, string BillName, ref System.Data.SqlClient.SqlCommand SqlComm, string MID, string MID_ColumnName, string M_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, string PDA_MID)
        {
            UpdateUtils.SaveSqlServer_MTable_Last(context, BillName, ref SqlComm, MID, MID_ColumnName, M_TableName, Bill_TypeID, M_Table, D_Table, PDA_MID);
        }

        /// <summary>
        /// D_ID_Value and D_Index identify the single detail row this call handles.
        /// </summary>
        public void SaveSqlServer_D_OnRow(Context context, string BillName, ref System.Data.SqlClient.SqlCommand SqlComm, string M_ID, string D_ID_Value, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, int D_Index)
        {
            UpdateUtils.SaveSqlServer_D_OnRow(context, BillName, ref SqlComm, M_ID, D_ID_Value, D_TableName, Bill_TypeID, M_Table, D_Table, D_Index);
        }

        /// <summary>
        /// M_ID_Old is by ref, so the helper can report a changed master ID back to the caller
        /// together with the command.
        /// </summary>
        public void SaveSqlServer_D_Last(Context context, string BillName, ref System.Data.SqlClient.SqlCommand SqlComm, ref string M_ID_Old, string M_ID, string MID_ColumnName, string D_MID_ColumnName, string M_TableName, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, System.DateTime Bill_Date, bool IsAdd, string NewOrder)
        {
            UpdateUtils.SaveSqlServer_D_Last(context, BillName, ref SqlComm, ref M_ID_Old,M_ID, MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, M_Table, D_Table, Bill_Date, IsAdd, NewOrder);
        }

        /// <summary>
        /// IsRepeat and IsSave_after are plain flags passed through; SqlComm is by ref as in the
        /// other save steps.
        /// </summary>
        public void Save_ADD_OrderNumberMax(Context context, ref System.Data.SqlClient.SqlCommand SqlComm, string BillName, string Bill_TypeID, string MainID, System.DateTime Bill_Date, string BillCode, bool IsRepeat, bool IsSave_after)
        {
            UpdateUtils.Save_ADD_OrderNumberMax(context, ref SqlComm, BillName, Bill_TypeID, MainID, Bill_Date, BillCode, IsRepeat, IsSave_after);
        }

        /// <summary>
        /// M_ID is accepted but not forwarded. The returned ID therefore depends only on the bill
        /// name, type, column, table and IsM flag.
        /// </summary>
        public string Return_Bill_MaxID(Context context, ref System.Data.SqlClient.SqlCommand SqlComm, string BillName, string Bill_TypeID, string MID_ColumnName, string M_ID, string TableName, bool IsM)
        {
            return UpdateUtils.Return_Bill_MaxID(context, ref SqlComm, BillName, Bill_TypeID, MID_ColumnName, TableName, IsM);
        }

        /// <summary>
        /// The optional table and column names default to empty strings, and those reach the helper
        /// when omitted.
        /// </summary>
        public bool Check_BarCode_Repeat(Context context, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "", string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "")
        {
            return BarCodeUtils.Check_BarCode_Repeat(context, GoodsID, UnitID, NewBarCode, OldBarCode, BarCodeTableName, GoodIDColumnName, BarCodeColumnName, UnitIDColumnName);
        }

        /// <summary>
        /// The Complete and Cancel handlers are handed on as given, so callbacks come from
        /// BarCodeUtils. The bool is the helper's immediate return.
        /// </summary>
        public bool Set_BarCode_Form(Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode, string BarCodeTableName, string GoodIDColumnName, string BarCodeColumnName, string UnitIDColumnName, string UnitName, int ChangeIndex, CompleteHandlers Complete, CancelHandler Cancel)
        {
            return BarCodeUtils.Set_BarCode_Form(context, SelectRow, GoodsID, UnitID, NewBarCode, OldBarCode, BarCodeTableName, GoodIDColumnName, BarCodeColumnName, UnitIDColumnName, UnitName, ChangeIndex, Complete, Cancel);
        }

        /// <summary>
        /// Same arguments as Check_BarCode_Repeat plus SelectRow and UnitName, each defaulting as
        /// shown and passed through unchanged.
        /// </summary>
        public bool Set_BarCode(Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "", string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "", string UnitName = "")
        {
            return BarCodeUtils.Set_BarCode(context, SelectRow, GoodsID, UnitID, NewBarCode, OldBarCode, BarCodeTableName, GoodIDColumnName, BarCodeColumnName, UnitIDColumnName, UnitName);
        }

        /// <summary>
        /// Error_String is by ref, so a refusal can carry the helper's message back along with the
        /// false result.
        /// </summary>
        public bool Add_Goods_Before_Judge(Context context, string BillName, string Bill_Type, DataTable D_Table, DataTable Three_Table, DataTable Add_Three_Table, DataRow SelectRow, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool isCheck, bool IsChange, ref string Error_String)
        {
            return BillUtils.Add_Goods_Before_Judge(context, BillName, Bill_Type, D_Table, Three_Table, Add_Three_Table, SelectRow, ref M_CtrlList, ref D_CtrlList, isCheck, IsChange, ref Error_String);
        }

        /// <summary>
        /// Three tables and IsClear are by ref. The two CompleteHandler arguments go to
        /// UpdateUtils, which decides whether and when to invoke them.
        /// </summary>
        public bool Save_Bill_Before_Judge(Context context, string BillName, string Bill_Type, ref DataTable M_Table, ref DataTable D_Table, ref DataTable S_DTable, DataTable Source_DTable, DataTable S_Source_DTable, bool IsChange, bool isCheck, CompleteHandler CompleteEvnt, CompleteHandler CompleteEvnt_Clear, ref bool IsClear)
        {
            return UpdateUtils.Save_Bill_Before_Judge(context, BillName, Bill_Type, ref M_Table, ref D_Table, ref S_DTable, Source_DTable, S_Source_DTable, IsChange, isCheck, CompleteEvnt, CompleteEvnt_Clear, ref IsClear);
        }

        /// <summary>
        /// Both control lists are by ref, so the helper's adjustments to a new bill's controls are
        /// visible to the caller.
        /// </summary>
        public void Bill_New_After_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool isCheck)
        {
            BillUtils.Bill_New_After_Judge(context, BillName, Bill_Type, ref M_CtrlList, ref D_CtrlList, isCheck);
        }

        /// <summary>
        /// CurrCtrl is by ref; the returned string is whatever SelectUtils builds from
        /// CurrSelectString and the row.
        /// </summary>
        public string Bill_Select_Before_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage CurrCtrl, string CurrSelectString, bool IsCheck, DataRow SelectRow)
        {
            return SelectUtils.Bill_Select_Before_Judge(context, BillName, Bill_Type, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, CurrSelectString, IsCheck, SelectRow);
        }

        /// <summary>
        /// Returns BillUtils' column list for the detail side unchanged.
        /// </summary>
        public string Check_Get_Relation_Column_List_D(string BillName)
        {
            return BillUtils.Check_Get_Relation_Column_List_D(BillName);
        }

        /// <summary>
        /// Counterpart of the detail version for the master side.
        /// </summary>
        public string Check_Get_Relation_Column_List_M(string BillName)
        {
            return BillUtils.Check_Get_Relation_Column_List_M(BillName);
        }

        /// <summary>
        /// Returns the helper's yes/no for the column and value pair, with no local handling of
        /// empty strings.
        /// </summary>
        public bool Check_Is_SourceGoods_Filer(Context context, string BillName, string SourceBillName, string ColumnName, string Value)
        {
            return BillUtils.Check_Is_SourceGoods_Filer(context, BillName, SourceBillName, ColumnName, Value);
        }

        /// <summary>
        /// UnitCtrl is by ref, and URate is the rate the helper works from before the unit change.
        /// </summary>
        public void Bill_UnitChange_Before_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage UnitCtrl, double URate)
        {
            BillUtils.Bill_UnitChange_Before_Judge(context, BillName, Bill_Type, ref M_CtrlList, ref D_CtrlList, ref UnitCtrl, URate);
        }

        /// <summary>
        /// Two fixed trailing arguments, false and an empty string, are appended. New_ID is by ref,
        /// so the caller receives any ID the helper assigns.
        /// </summary>
        public void Bill_Check(Context context, string BillName, string M_TableName, string D_TableName, string Bill_Type, string M_ID, bool IsSave, ref string New_ID)
        {
            UpdateUtils.Bill_Check(context, BillName, M_TableName, D_TableName, Bill_Type, M_ID,IsSave, ref New_ID, false, "");
        }

        /// <summary>
        /// SelectRow and IsNoStockShow are both by ref, so the helper can change the row and the
        /// no-stock flag along with its result.
        /// </summary>
        public bool Bill_Selected_AutoShowBatch(string BillName, bool IsCheck, ref DataRow SelectRow, ref bool IsNoStockShow)
        {
            return BillUtils.Bill_Selected_AutoShowBatch(BillName, IsCheck, ref SelectRow, ref IsNoStockShow);
        }

        /// <summary>
        /// Returns the helper's flag for the bill under IsCheck.
        /// </summary>
        public bool IsReadStockNum(string BillName, bool IsCheck)
        {
            return BillUtils.IsReadStockNum(BillName, IsCheck);
        }

        /// <summary>
        /// Returns the SQL as rewritten by DiffUtils; the inputs go through untouched.
        /// </summary>
        public string DiffSelectSQL(Context context, string BillName, string TableName, string SQLType, string SQL)
        {
            return DiffUtils.DiffSelectSQL(context, BillName, TableName, SQLType, SQL);
        }

        /// <summary>
        /// Passes only the device number; the helper's return is relayed.
        /// </summary>
        public bool OffLine_Inventory_TO_OnLine(string PDANO)
        {
            return BillUtils.OffLine_Inventory_TO_OnLine(PDANO);
        }

        /// <summary>
        /// Takes no arguments, so its result depends only on the helper's own state.
        /// </summary>
        public bool Repeat_Upload()
        {
            return BillUtils.Repeat_Upload();
        }

        /// <summary>
        /// Returns the barcode text the helper reads from the goods row.
        /// </summary>
        public string Get_PriceTag_BarCode(DataRow Goods_DataRow)
        {
            return PriceTagUtils.Get_PriceTag_BarCode(Goods_DataRow);
        }

        /// <summary>
        /// Like the barcode accessor, this returns the helper's goods code for the row.
        /// </summary>
        public string Get_PriceTag_GoodsCode(DataRow Goods_DataRow)
        {
            return PriceTagUtils.Get_PriceTag_GoodsCode(Goods_DataRow);
        }

        /// <summary>
        /// Only the first twelve arguments reach the helper. IsShowImage, ImageCtrl, _Bitmap,
        /// Bitmap_buffer and ImageFilePath are not forwarded, so ImageCtrl comes back as passed.
        /// </summary>
        public bool Add_NewMessage(Context context, string Add_Name, bool IsAdd, string Key_ID_Column, bool Key_ID_IsAuto, string Key_ID_Value, string Key_ID_Type, string TableName, string Add_MessageName, string Py_ColumnName, List<CtrlMessage> CtrlList, DataTable D_Table, bool IsShowImage, ref ImageView ImageCtrl, Bitmap _Bitmap, byte[] Bitmap_buffer,string ImageFilePath)
        {
            return MessageAddUtils.Add_NewMessage(context, Add_Name, IsAdd, Key_ID_Column, Key_ID_IsAuto, Key_ID_Value, Key_ID_Type, TableName, Add_MessageName, Py_ColumnName, CtrlList, D_Table);
        }

        /// <summary>
        /// Returns the helper's default format string without change.
        /// </summary>
        public string SalesRecord_Set_Def_Format()
        {
            return SalesRecordUtils.SalesRecord_Set_Def_Format();
        }

        /// <summary>
        /// Returns the current-format string from SalesRecordUtils.
        /// </summary>
        public string SalesRecord_Set_Now_Format()
        {
            return SalesRecordUtils.SalesRecord_Set_Now_Format();
        }

        /// <summary>
        /// Returns the helper's select string for sales records.
        /// </summary>
        public string SalesRecord_Set_SqlSelectString()
        {
            return SalesRecordUtils.SalesRecord_Set_SqlSelectString();
        }

        /// <summary>
        /// IsGoCtrl is by ref, and the helper's table is returned directly. All sixteen arguments
        /// keep their declared order.
        /// </summary>
        public DataTable CustomerSalesRecord_Handle(Context context, string BillName, string M_TableName, string D_TableName, string M_KeyColumn, string D_KeyColumn, string D_M_KeyColumn, string KeyColumn_DataType, string CustomerID, string CustomerColumn, string DateColumn, System.DateTime LastDate, string GoodsIDColumn, string Other_OnlyColumn, string Other_Condition, ref bool IsGoCtrl)
        {
            return SalesRecordUtils.CustomerSalesRecord_Handle(context, BillName, M_TableName, D_TableName, M_KeyColumn, D_KeyColumn, D_M_KeyColumn, KeyColumn_DataType, CustomerID, CustomerColumn, DateColumn, LastDate, GoodsIDColumn, Other_OnlyColumn, Other_Condition, ref IsGoCtrl);
        }

        /// <summary>
        /// Returns the helper's latest-record table for the customer.
        /// </summary>
        public DataTable CustomerSalesRecord_Last(Context context, string M_TableName, string M_KeyColumn, string D_M_KeyColumn, string CustomerID, string CustomerColumn, string DateColumn, string Other_Condition)
        {
            return SalesRecordUtils.CustomerSalesRecord_Last(context, M_TableName, M_KeyColumn, D_M_KeyColumn, CustomerID, CustomerColumn, DateColumn, Other_Condition);
        }

        /// <summary>
        /// Single-table form of the sales record query, with all eleven arguments forwarded.
        /// </summary>
        public DataTable CustomerSalesRecord(Context context, string TableName, string KeyColumn, string KeyColumn_DataType, string CustomerID, string CustomerColumn, string DateColumn, System.DateTime LastDate, string GoodsIDColumn, string Other_OnlyColumn, string Other_Condition)
        {
            return SalesRecordUtils.CustomerSalesRecord(context, TableName, KeyColumn, KeyColumn_DataType, CustomerID, CustomerColumn, DateColumn, LastDate, GoodsIDColumn, Other_OnlyColumn, Other_Condition);
        }

        /// <summary>
        /// Returns BillUtils' decision on adding a sum row to the grid.
        /// </summary>
        public bool Bill_DataGrid_IsSumRow(Context context, string BillName, bool IsCheck)
        {
            return BillUtils.Bill_DataGrid_IsSumRow(context, BillName, IsCheck);
        }

        /// <summary>
        /// Both control lists and both rows are by ref, so any of the four can be replaced by the
        /// helper.
        /// </summary>
        public void Check_All_CheckTable(Context context, string BillName, CtrlMessage Ctrl_Client, CtrlMessage Ctrl_Stock, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref DataRow SelectRow, ref DataRow Source_Row)
        {
            BillUtils.Check_All_CheckTable(context, BillName, Ctrl_Client, Ctrl_Stock, ref M_CtrlList, ref D_CtrlList, ref SelectRow, ref Source_Row);
        }

        /// <summary>
        /// The command, control list and master table are by ref, matching the other SQLite save
        /// steps.
        /// </summary>
        public void Save_PDA_MaterTable(Context context, ref Mono.Data.Sqlite.SqliteCommand _SqliteComm, string BillName, ref List<CtrlMessage> M_CtrlList, ref DataTable MTable, string M_TableName_CE, string D_TableName_CE)
        {
            UpdateUtils.Save_PDA_MaterTable(context, ref _SqliteComm, BillName, ref M_CtrlList, ref MTable, M_TableName_CE, D_TableName_CE);
        }

        /// <summary>
        /// Both tables and the command are by ref for this last detail-save step.
        /// </summary>
        public void Save_SqlServer_GOTO_Detail_Last(Context context, ref System.Data.SqlClient.SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable, string M_TableName, string D_TableName, string MID_ColumnName)
        {
            UpdateUtils.Save_SqlServer_GOTO_Detail_Last(context, ref _SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, MID_ColumnName);
        }

        /// <summary>
        /// Returns the helper's flag for the bill name alone.
        /// </summary>
        public bool Save_SqlServer_GOTO_Detail(Context context, string BillName)
        {
            return UpdateUtils.Save_SqlServer_GOTO_Detail(context, BillName);
        }

        /// <summary>
        /// Returns the helper's result; D_Index names the detail row involved.
        /// </summary>
        public bool Save_SqlServer_Not_Detail(Context context, ref System.Data.SqlClient.SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable,string M_TableName, string D_TableName, string D_MID_ColumnName, int D_Index, string MID, string Bill_TypeID)
        {
            return UpdateUtils.Save_SqlServer_Not_Detail(context, ref _SqlComm, BillName, ref MTable, ref DTable, M_TableName, D_TableName, D_MID_ColumnName, D_Index, MID, Bill_TypeID);
        }

        /// <summary>
        /// Every argument is passed in declared order, with ReturnList, the three tables, the
        /// dialog and both handlers among them. ReturnList and the tables are by ref.
        /// </summary>
        public bool Save_Bill_IsGotoRoutine(ref List<string> ReturnList, User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable, ref DataTable STable, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg, string BillData_Column, bool IsAutoUpData, CompleteHandlers CompleteEvent, CompleteHandlers CancelEvent)
        {
            return UpdateUtils.Save_Bill_IsGotoRoutine(ref ReturnList, UDialog, context, ref MTable,ref DTable,ref STable,Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData, CompleteEvent, CancelEvent);
        }

        /// <summary>
        /// When omitted, IsMsg is true, BillData_Column is null and IsAutoUpData is false, and
        /// these reach UpdateUtils exactly.
        /// </summary>
        public bool Change_Bill_IsGotoRoutine(User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable, ref DataTable STable, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            return UpdateUtils.Change_Bill_IsGotoRoutine(UDialog, context, ref MTable, ref DTable, ref STable, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData);
        } 

        /// <summary>
        /// Returns the helper's name for the goods form.
        /// </summary>
        public string Show_Goods_Frm_SelectName(Context context)
        {
            return MessageUtils.Show_Goods_Frm_SelectName(context);
        }

        /// <summary>
        /// The three strings are by ref, so SelectSql, the barcode column and the barcode text all
        /// come back as the helper sets them.
        /// </summary>
        public void Show_Goods_Frm_SelectSql(ref string SelectSql,ref string BarCodeColumn,ref string BarCode_String,bool IsSelectBarCode)
        {
            MessageUtils.Show_Goods_Frm_SelectSql(ref SelectSql, ref BarCodeColumn, ref BarCode_String,IsSelectBarCode);
        }

        /// <summary>
        /// Returns the helper's flag for the bill.
        /// </summary>
        public bool Bill_Number_IsZero(string BillName)
        {
            return BillUtils.Bill_Number_IsZero(BillName);
        }

        /// <summary>
        /// Returns the discount as a double computed by BillUtils; no default or rounding is
        /// applied here.
        /// </summary>
        public double DiscountFollow(Context context, string Bill_Name, string GoodsID, string ClientID, string UnitID)
        {
            return BillUtils.DiscountFollow(context, Bill_Name, GoodsID, ClientID, UnitID);
        }

        /// <summary>
        /// CtrlList and IsClear are by ref, so a cleared list and the flag both reach the caller.
        /// </summary>
        public void Message_ClearValue(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref bool IsClear)
        {
            MessageAddUtils.Message_ClearValue(context, Add_Name, ref CtrlList, ref IsClear);
        }

        /// <summary>
        /// The control list and both controls are by ref for the goods-class change.
        /// </summary>
        public void Message_Add_GoodsClass_Change(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code)
        {
            MessageAddUtils.Message_Add_GoodsClass_Change(context, Add_Name, ref CtrlList, ref Ctrl_D_GoodsClass, ref Ctrl_D_Code);
        }

        /// <summary>
        /// GoodsIamge_Ctrl is not forwarded, so the image control comes back exactly as passed.
        /// </summary>
        public void Message_Add_New(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code, ref ImageView GoodsIamge_Ctrl)
        {
            MessageAddUtils.Message_Add_New(context, Add_Name, ref CtrlList, ref Ctrl_D_GoodsClass, ref Ctrl_D_Code);
        }

        /// <summary>
        /// Curr_Ctrl is by ref alongside the list and the two controls.
        /// </summary>
        public void Message_Add_EditText_Enter_After(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code, ref CtrlMessage Curr_Ctrl)
        {
            MessageAddUtils.Message_Add_EditText_Enter_After(context, Add_Name, ref CtrlList, ref Ctrl_D_GoodsClass, ref Ctrl_D_Code, ref Curr_Ctrl);
        }

        /// <summary>
        /// Returns the helper's flag for the bill name.
        /// </summary>
        public bool Save_Is_Deatil(string BillName)
        {
           return UpdateUtils.Save_Is_Deatil(BillName);
        }

        /// <summary>
        /// SelectRow and UnitCtrl are by ref, and the returned string comes from BillUtils.
        /// </summary>
        public string PD_Unit_Number(Context context, string BillName, ref DataRow SelectRow, string GoodsID, ref CtrlMessage UnitCtrl)
        {
            return BillUtils.PD_Unit_Number(context, BillName, ref SelectRow, GoodsID, ref UnitCtrl);
        }

        /// <summary>
        /// Comm is passed to the helper without ref. The helper can still change the command
        /// object's contents, but cannot make the caller's variable refer to a different command.
        /// The two tables and both parameter lists are by ref.
        /// </summary>
        public void Set_SaveBill_Parameters_M(Context context, ref System.Data.SqlClient.SqlCommand Comm, string BillName, string M_TableName, string D_TableName, ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue)
        {
            UpdateUtils.Set_SaveBill_Parameters_M(context, Comm, BillName, M_TableName, D_TableName, ref MTable, ref DTable, ref ListParName, ref ParValue);
        }

        /// <summary>
        /// Unlike the master version, Comm goes on by ref. Index selects the detail row whose
        /// parameters are collected.
        /// </summary>
        public void Set_SaveBill_Parameters_D(Context context, ref System.Data.SqlClient.SqlCommand Comm, string BillName, string M_TableName, string D_TableName, ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue, int Index)
        {
            UpdateUtils.Set_SaveBill_Parameters_D(context, ref Comm, BillName, M_TableName, D_TableName, ref MTable, ref DTable, ref ListParName, ref ParValue,Index);
        }

        /// <summary>
        /// Passes the current and previous master tables, so the helper can compare them before the
        /// change.
        /// </summary>
        public void Change_MTable_Before(Context context, ref System.Data.SqlClient.SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, DataTable MTable, DataTable MTable_Old)
        {
             UpdateUtils.Change_MTable_Before(context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main_ID, MTable, MTable_Old);
        }

        /// <summary>
        /// Adds the local table names and the master control list to the arguments used by the
        /// pre-delete step.
        /// </summary>
        public void Delete_GoodsList_After(Context context, ref System.Data.SqlClient.SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, string D_TableName, string D_MID_ColumnName, string DID_ColumnName, DataTable MTable, DataTable DTable, DataTable ODTable, string D_IndexColumn, string M_TableNameCE, string D_TableNameCE, List<CtrlMessage> M_CtrlList)
        {
            UpdateUtils.Delete_GoodsList_After(context, ref SqlComm, BillName, M_TableName, Bill_TypeID, Main_ID, D_TableName, D_MID_ColumnName, DID_ColumnName, MTable, DTable, ODTable, D_IndexColumn, M_TableNameCE, D_TableNameCE, M_CtrlList);
        }

        /// <summary>
        /// Returns an empty string whatever the inputs. OrderStr stays as passed, and the Filters
        /// dictionary is not read.
        /// </summary>
        public string Bill_Select_SqlStr(Context context, bool IsCheck, string BillName, string SourceBill, string SelectSql, string FilerStr, bool IsOnLine, System.Collections.Generic.Dictionary<string, string> Filters, ref string OrderStr, bool isChange)
        {
            return "";
        }

        /// <summary>
        /// Returns an empty string for any input.
        /// </summary>
        public string Bill_Select_SqlStr_D(Context context, bool IsCheck, string BillName, string SourceBill, string SelectSql, string M_ID)
        {
            return "";
        }

        /// <summary>
        /// Returns an empty string for any input.
        /// </summary>
        public string Bill_Select_SqlStr_D_D(Context context, bool IsCheck, string BillName, string SourceBill, string SelectSql, string M_ID)
        {
            return "";
        }

        /// <summary>
        /// Returns SelectStr exactly as given and leaves TableName untouched. For example, an input
        /// "select * from t" comes back identical.
        /// </summary>
        public string DatatDown_SelectStr(Context context, ref string TableName, string SelectStr)
        {
            return SelectStr;
        }

        /// <summary>
        /// The body is empty, so _Filter keeps the caller's filter text.
        /// </summary>
        public void Bill_FindGoodsList_Filter(Context context, string BillName, ref string _Filter, bool IsCheck, string SourceBill, bool IsSource, bool IsContinuity, CtrlMessage Ctrl_GoodsNumber)
        {
            
        }

        /// <summary>
        /// Result is left as the caller set it.
        /// </summary>
        public void SQLExecForConnectionError(Context context, ref bool Result)
        {

        }

        /// <summary>
        /// ErrorMessage is by ref so the helper can report a failure text; utype and IsAutoUpData
        /// go through unchanged.
        /// </summary>
        public void ManualUpdateAfter(Context context, string BillName, string Bill_TypeID, string M_TableName, string D_TableName, string M_ID_ColumnName, string M_ID_ColumnType, string Main_ID, string BillCode, string D_ID_ColumnName, string D_GoodsID_ColumnName, string Xml_ID, ref string ErrorMessage, ManualUpdateType utype, bool IsAutoUpData = false)
        {
            UpdateUtils.ManualUpdateAfter(context, BillName, Bill_TypeID, M_TableName, D_TableName, M_ID_ColumnName, M_ID_ColumnType, Main_ID, BillCode, D_ID_ColumnName, D_GoodsID_ColumnName, Xml_ID,ref ErrorMessage, utype, IsAutoUpData);
        }

        /// <summary>
        /// Returns an empty string on every call.
        /// </summary>
        public string CustomCursor()
        {
            return "";
        }

        /// <summary>
        /// Returns a fixed comma-separated list of six Chinese labels; splitting it on ',' yields
        /// six entries.
        /// </summary>
        public string CustomRoot()
        {
            return "默认单位,库存方式,销售单扫码重复提示(中断),销售单扫码重复提示(仅提示),可扫称重码,按商品ID排序";
        }

        /// <summary>
        /// IsUpdate is by ref and ends as UpdateUtils leaves it.
        /// </summary>
        public void Save_Bill_Android_After_IsUpdate(Context context, string BillName, string Bill_XMLID, string M_Bill_ID, string D_GoodsID_ColumnName, DataTable M_Table, DataTable D_Table, bool IsCheck, ref bool IsUpdate, bool Is_BillSave)
        {
            UpdateUtils.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, M_Bill_ID, D_GoodsID_ColumnName, M_Table, D_Table, IsCheck, ref IsUpdate, Is_BillSave);
        }

        /// <summary>
        /// IsAdd is by ref, so the helper decides whether the caller adds the goods.
        /// </summary>
        public void CheckBill_GoodsNotSource_IsTrue(Context contxt,  string BillName,  string Source_BillName,   string GoodsID, System.Collections.Generic.List<CtrlMessage> D_CtrlList, DataTable _DTable, DataTable Source_DTable,
            DataTable _DTable_S, DataTable Source_DTable_S,  bool IsChange, ref bool IsAdd)
        {
            BillUtils.CheckBill_GoodsNotSource_IsTrue(contxt, BillName, Source_BillName, GoodsID, D_CtrlList, _DTable, Source_DTable,
                _DTable_S, Source_DTable_S, IsChange, ref IsAdd);
        }

        /// <summary>
        /// isClearCtrl is not forwarded, so it keeps the caller's value; only IsAdd can change.
        /// </summary>
        public void CheckBill_Goods_InSource_IsTrue(Context contxt,  string BillName,  string Source_BillName,   string GoodsID, System.Collections.Generic.List<CtrlMessage> D_CtrlList, DataTable _DTable, DataTable Source_DTable,
            DataTable _DTable_S, DataTable Source_DTable_S,  bool IsChange, ref bool IsAdd, ref bool isClearCtrl)
        {
            BillUtils.CheckBill_Goods_InSource_IsTrue(contxt, BillName, Source_BillName, GoodsID, D_CtrlList, _DTable, Source_DTable,
                 _DTable_S, Source_DTable_S, IsChange, ref IsAdd);
        }

        /// <summary>
        /// isSelect is by ref and ends as the helper sets it.
        /// </summary>
        public void SetSqlDataBase_IsSelect(ref bool isSelect)
        {
            LoginUtils.SetSqlDataBase_IsSelect(ref isSelect);
        }

        /// <summary>
        /// IsNavchar is by ref through to PresetUtils.
        /// </summary>
        public void Preset_GoodsID_IsNavchar(Context context, ref bool IsNavchar)
        {
            PresetUtils.Preset_GoodsID_IsNavchar(context, ref IsNavchar);
        }

        /// <summary>
        /// NewRow is by ref, so the helper can fill it from GoodsRow or replace it.
        /// </summary>
        public void Preset_Goods_SetRow(Context context, string BillName, ref DataRow NewRow, DataRow GoodsRow)
        {
            PresetUtils.Preset_Goods_SetRow(context, BillName, ref NewRow, GoodsRow);
        }
         
        /// <summary>
        /// IsShow ends as PresetUtils leaves it.
        /// </summary>
        public void Preset_IsShow(Context context, string BillName, ref bool IsShow)
        {
            PresetUtils.Preset_IsShow(context, BillName, ref IsShow);
        }

        /// <summary>
        /// Ten values are by ref, including returnValue and the print serial and database strings,
        /// so the helper can rewrite the whole print request.
        /// </summary>
        public void Andriod_To_PC_Print_Last(Context context, ref bool returnValue,ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName, ref string D_ID_Value, ref string Xml_ID, ref string Order_Number, ref string Print_SN, ref string Print_DB)
        {
            PrintUtils.Andriod_To_PC_Print_Last(context, ref returnValue, ref BillName, ref M_ID_ColumnName, ref M_ID_Value, ref D_ID_ColumnName, ref D_ID_Value, ref Xml_ID, ref Order_Number, ref Print_SN, ref Print_DB);
        }

        /// <summary>
        /// Every argument is passed in order; none is by ref, so the caller's variables are
        /// unchanged.
        /// </summary>
        public void Save_Sql_Server_Last(Context context, string BillName, string PDA_MID, string M_ID, string MID_ColumnName, string D_MID_ColumnName, string M_TableName, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, System.DateTime Bill_Date, bool IsAdd, string NewOrder)
        {
            UpdateUtils.Save_Sql_Server_Last(context, BillName, PDA_MID, M_ID, MID_ColumnName, D_MID_ColumnName, M_TableName, D_TableName, Bill_TypeID, M_Table, D_Table, Bill_Date, IsAdd, NewOrder);
        }

        /// <summary>
        /// OtherType is not forwarded, and M_Table and D_Table are passed without ref. The helper
        /// can alter the tables' contents, but not which tables the caller's variables hold.
        /// IsDef_Print stays by ref.
        /// </summary>
        public bool Bluetooth_Print_Other(Context context, ref bool IsDef_Print, string XML_BillID, ref DataTable M_Table, ref DataTable D_Table, string GoodsID_Column, string PrinterType, string Print_BillName, string OtherType = "")
        {
            return PrintUtils.Bluetooth_Print_Other(context, ref IsDef_Print, XML_BillID, M_Table, D_Table, GoodsID_Column, PrinterType, Print_BillName);
        }

        /// <summary>
        /// IsDef_Print is by ref, and the three tables and six column names go through as given.
        /// </summary>
        public bool Price_Tag_Print_Other(Context context, ref bool IsDef_Print, DataRow Goods_DataRow, string BarCode_Value, string GoodsCode_Value, DataTable GoodsMessageTable, DataTable PriceTable, DataTable StockTable, string Goods_LabColumn, string Goods_ValueColumn, string Price_LabColumn, string Price_ValueColumn, string Stock_LabColumn, string Stock_ValueColumn)
        {
            return PrintUtils.Price_Tag_Print_Other(context, ref IsDef_Print, Goods_DataRow, BarCode_Value, GoodsCode_Value, GoodsMessageTable, PriceTable, StockTable, Goods_LabColumn, Goods_ValueColumn, Price_LabColumn, Price_ValueColumn, Stock_LabColumn, Stock_ValueColumn);
        }

        /// <summary>
        /// Returns EncryptUtils' output unchanged; this class adds no encoding of its own.
        /// </summary>
        public string SqliteData_Encrypt(string StrValue)
        {
            return EncryptUtils.SqliteData_Encrypt(StrValue);
        }

        /// <summary>
        /// Counterpart of the encrypt call; any round-trip behaviour depends only on EncryptUtils.
        /// </summary>
        public string SqliteData_ReEncrypt(string StrValue)
        {
            return EncryptUtils.SqliteData_ReEncrypt(StrValue);
        }

        /// <summary>
        /// Returns the helper's decision on showing the bill on the main form.
        /// </summary>
        public bool MainFrm_IsShowBill(Context context, string BillName)
        {
            return BillUtils.MainFrm_IsShowBill(context, BillName);
        }

        /// <summary>
        /// Passes XMLID, the bill name and MID on; nothing is returned.
        /// </summary>
        public void Del_Sqlite_Bill_Last(Context context, string XMLID, string BillName,string MID)
        {
            UpdateUtils.Del_Sqlite_Bill_Last(context, XMLID, BillName, MID);
        }

        /// <summary>
        /// The body is empty, so IsRadio keeps its incoming value.
        /// </summary>
        public void CheckBill_IsRadio(Context context, string BillName, string SourceName, ref bool IsRadio)
        {
           
        }

        /// <summary>
        /// ReturnRow stays as passed, and SelectRows is not read.
        /// </summary>
        public void CheckBill_Multiselect_MasterRow(Context context, string BillName, string SourceName, bool IsRadio, List<DataRow> SelectRows, ref DataRow ReturnRow)
        {
            
        }

        /// <summary>
        /// ReturnValue is left unchanged, so the caller's default decides validity.
        /// </summary>
        public void CheckBill_Multiselect_Validity(Context context, string BillName, string SourceName, bool IsRadio, List<DataRow> SelectRows, ref bool ReturnValue)
        {
            
        }

        /// <summary>
        /// Add_List is not modified.
        /// </summary>
        public void DefaultFrm_Add_Value(Context context, ref List<string[]> Add_List)
        {
            
        }

        /// <summary>
        /// No arguments and an empty body; calling it has no effect.
        /// </summary>
        public void ReSetCtrl_Android_Coefficient()
        {
            
        }

        /// <summary>
        /// FindStr keeps the caller's text.
        /// </summary>
        public void Show_Goods_Frm_SelectSql_FindStr(bool IsSelectBarCode, ref string FindStr)
        {
            
        }

        /// <summary>
        /// All thirteen by-ref strings come back as passed, so the print selection stays as the
        /// caller built it.
        /// </summary>
        public void Andriod_To_PC_Print_ReSetSelect(Context context, ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName, ref string D_ID_Value, ref string Xml_ID, ref string Order_Number, ref string Print_SN, ref string Print_DB, ref string M_SelectStr, ref string D_SelectStr, ref string Print_Master,bool IsCheck)
        {
            
        }

        /// <summary>
        /// Sets the account database and table names to fixed values. IsDef and _Sql_DataBase are
        /// left untouched, so they keep the caller's values.
        /// </summary>
        public void FTP_Conn_DB_IsMaster(ref bool IsDef, ref string _Sql_DataBase, ref string _AccountDB_Name, ref string _AccountDB_TableName)
        {
            _AccountDB_Name = "YTMaster";
            _AccountDB_TableName = "t_database";
        }

        /// <summary>
        /// SelectTableName stays as passed.
        /// </summary>
        public void Add_NewMessage_SelectTableName(Context context, string Add_Name, string LabName, ref string SelectTableName)
        {
            
        }

        /// <summary>
        /// IsShowImage keeps its incoming value.
        /// </summary>
        public void MessageAdd_IsShowImage(Context context, string Add_Name, ref bool IsShowImage)
        {
            
        }

        /// <summary>
        /// Both column strings are left unchanged.
        /// </summary>
        public void Ctrl_D_Price_IsHide(Context context, ref string Android_DataGridColumn, ref string Android_DataGridColumn2)
        {
            
        }

        /// <summary>
        /// IsShow keeps the caller's value.
        /// </summary>
        public void IsShow_Pay(ref bool IsShow)
        {
            
        }

        /// <summary>
        /// Neither table is read or replaced.
        /// </summary>
        public void Bluetooth_Print_After(Context context, string XML_BillID, ref DataTable M_Table, ref DataTable D_Table, string GoodsID_Column, string PrinterType, string Print_BillName)
        {
           
        }

        /// <summary>
        /// IsSaveBill and MCtrlList come back as passed.
        /// </summary>
        public void IsSave_Bill_PayComplete(Context contxt, ref bool IsSaveBill, string  BillName, string Pay_Total, string Pay_result, ref List<CtrlMessage> MCtrlList, bool isCheck)
        {
            
        }

        /// <summary>
        /// The empty body leaves both control lists and UnitCtrl untouched, unlike the Before
        /// counterpart, which delegates to BillUtils.
        /// </summary>
        public void Bill_UnitChange_After_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage UnitCtrl, double Change_After_URate)
        {
            
        }

        /// <summary>
        /// Returns an empty string for any input.
        /// </summary>
        public string Set_ALL_Goods_SelectSql_Click(Context context, string BillName, string SelectStr, string M_ID)
        {
            return "";
        }

        /// <summary>
        /// List_Edit is not modified.
        /// </summary>
        public void Check_BillSelect_SelectBillType_After(Context context, string BillName, string Up_BillName, ref List<EditText> List_Edit)
        {
            
        }

        /// <summary>
        /// _Edit keeps the caller's reference.
        /// </summary>
        public void Select_Fill_Filter_Last(Context context, string BIllName, string BindColumn, string LabText, ref EditText _Edit)
        {
            
        }

        /// <summary>
        /// IsClear stays as passed.
        /// </summary>
        public void ChangeOnline_Last_IsClear(Context context, string BillName, ref bool IsClear)
        {

        }

        /// <summary>
        /// IsTrue keeps its incoming value.
        /// </summary>
        public void PDALogin_AndroidNumber_Binding(Context context, ref bool IsTrue)
        {
            
        }

        /// <summary>
        /// The three formatting integers are left as passed, so the caller's values are used.
        /// </summary>
        public void ZICOX_DrawCode1D_SetFormat(ref int codetype, ref int rotatewidth, ref int height)
        {
            
        }

        /// <summary>
        /// IsPrint keeps the caller's value.
        /// </summary>
        public void Bluetooth_IsPrint_Detailed_Title(string BillName, ref bool IsPrint)
        {
            
        }

        /// <summary>
        /// LineString is not changed.
        /// </summary>
        public void Bluetooth_Separation_Line(string PrintName, ref string LineString)
        {
            
        }

        /// <summary>
        /// IsDel stays as the caller set it.
        /// </summary>
        public void IsDeleteAndroidBill(Context context, string BillName, ref bool IsDel)
        {
            
        }

        /// <summary>
        /// IsTrue keeps its incoming value.
        /// </summary>
        public void Bill_StockData_IsSelect(Context context, string BillName, ref bool IsTrue)
        {
            
        }

        /// <summary>
        /// IsOnLine comes back unchanged.
        /// </summary>
        public void BillSelect_IsDefCheckBox(Context context, string BillName, ref bool IsOnLine)
        {
            
        }

        /// <summary>
        /// IsOneRow stays as passed.
        /// </summary>
        public void Bill_FindGoodsList_Source_IsOneRow(Context context, string BillName, string SourceBill, ref bool IsOneRow)
        {
            
        }

        /// <summary>
        /// AddList gets no entries from this hook.
        /// </summary>
        public void Bill_Select_MenuAdd(Context context, string BillName, ref List<string> AddList)
        {
            
        }

        /// <summary>
        /// The body is empty; neither the list view nor the grid is touched.
        /// </summary>
        public void Bill_Select_Menu_Click(Context context, string BillName, int Index, ListView ListView_Bill, DataGridView_MultiLine GridView1)
        {
            
        }

        /// <summary>
        /// Ratio keeps the caller's value.
        /// </summary>
        public void Message_ADD_Image_Compression_Ratio(Context context, string Add_Name, ref int Ratio)
        {
            
        }

        /// <summary>
        /// _Sql comes back unchanged.
        /// </summary>
        public void Module_SelectUserList_Sql(Context context, ref string _Sql)
        {
            
        }

        /// <summary>
        /// Both LineString and IsLine stay as passed.
        /// </summary>
        public void Bluetooth_DataRow_Line(string PrintName, ref string LineString, ref bool IsLine)
        {
            
        }

        /// <summary>
        /// The bundle is not read and no navigation happens.
        /// </summary>
        public void GoTo_AddMessage(Context context, Bundle Send_Bundle, string AddName)
        {
            
        }

        /// <summary>
        /// Like GoTo_AddMessage, this has an empty body and reads nothing.
        /// </summary>
        public void GoTo_Report_Data(Context context, Bundle Send_Bundle, string ReportName)
        {
            
        }

        /// <summary>
        /// Overload without M_Table; both select strings are left as passed.
        /// </summary>
        public void Bluetooth_Bill_Print_SelectSqlStr(Context context, string BillName, ref string M_SelectSql, ref string D_SelectSql, string M_ID)
        {
            
        }

        /// <summary>
        /// IsRun keeps its value, and none of the four edit controls is read.
        /// </summary>
        public void Save_SqlServerSet(Context context, ref bool IsRun, EditText EditIP, EditText EditPort, EditText _EditObj1, EditText _EditObj2)
        {
            
        }

        /// <summary>
        /// The body is empty.
        /// </summary>
        public void DownData_Success(Context context)
        {
            
        }

        /// <summary>
        /// FCtrlList is not modified.
        /// </summary>
        public void SelectBill_Open_Last(Context context, string BillName, ref List<CtrlMessage> FCtrlList)
        {
            
        }

        /// <summary>
        /// isDef, the column, table and filter strings and _Bitmap all keep the caller's values.
        /// </summary>
        public void SelectGoods_Image_Data(Context context, ref bool isDef, ref string Image_ColumnName, ref string Image_Goods_TableName, ref string Filter, string BillName, string GoodsID, ref Bitmap _Bitmap)
        {
            
        }

        /// <summary>
        /// The flag and all three strings come back unchanged.
        /// </summary>
        public void SelectGoods_Image_Format(Context context, string BillName, ref bool IsShowDataImage, ref string Image_GoodsPriceName, ref string Image_GoodsStoreName, ref string Image_Goods_Format, bool IsCheckBill)
        {
            
        }

        /// <summary>
        /// IsShow and RowHeight keep their incoming values.
        /// </summary>
        public void Bill_SetShowImageGoodsColumn(Context context, string BillName, ref bool IsShow, ref int RowHeight)
        {
            
        }

        /// <summary>
        /// IsTrue stays as passed.
        /// </summary>
        public void Diff_IsBill_GO(Context context, string BillName, ref bool IsTrue)
        {
            
        }

        /// <summary>
        /// _IsGoodsNumAdd keeps the caller's value.
        /// </summary>
        public void SN_CheckBill_GoodsToSourceNum_IsTrue(Context contxt, string BillName, string Source_BillName, ref bool _IsGoodsNumAdd)
        {
            
        }

        /// <summary>
        /// popupMenu, MenuIndex and MenuName are left as passed, so no menu item is added.
        /// </summary>
        public void SelectBill_Add_OptionsMenu(Context context, string BillName, ref PopupMenu popupMenu, ref int MenuIndex, ref string MenuName)
        {
            
        }

        /// <summary>
        /// The body is empty; the selected table and IDs are not read.
        /// </summary>
        public void SelectBill_Add_OptionsMenu_Click(Context context, string BillName, DataTable SelectTable, List<string> M_ID, int MenuIndex)
        {
            
        }

        /// <summary>
        /// FilerList is not changed.
        /// </summary>
        public void BillSelect_Def_CtrlValue(Context context, string BillName, ref List<CtrlMessage> FilerList)
        {
            
        }

        /// <summary>
        /// RemarkColumn keeps its incoming value.
        /// </summary>
        public void Update_SS_Remark_ALLBillName(string BillName, string TableName, ref string RemarkColumn)
        {
            
        }

        /// <summary>
        /// AddMessageName stays as passed.
        /// </summary>
        public void Select_IsShow_NewMessage(Context context, string SelectName, ref string AddMessageName)
        {
            
        }

        /// <summary>
        /// Both strings come back unchanged.
        /// </summary>
        public void Select_IsShow_SelectType(Context context, string SelectName, ref string Sql_Type, ref string Type_ColumnName)
        {
            
        }

        /// <summary>
        /// isDel keeps the caller's value.
        /// </summary>
        public void Bill_ListView_LongClick_IsDelete(Context context, string BillName, DataRow SelectRow, ref bool isDel)
        {
            
        }

        /// <summary>
        /// Returns false on every call, regardless of any state.
        /// </summary>
        public bool IsSISS_System()
        {
            return false;
        }

        /// <summary>
        /// IsTest keeps its incoming value.
        /// </summary>
        public void Login_SetSqlServer_IsTest(Context context, ref bool IsTest)
        {
            
        }
    }
}
