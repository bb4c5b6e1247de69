/*
 * Static gateway between the app and an optional I_User_Change implementation, which is supplied
 * through Set_I_User_Change and kept in one private static field. Most methods pass their
 * arguments to that implementation when it is set. Otherwise they fall back to a fixed default,
 * leave ref parameters as the caller passed them, or only clear some shared Global_Variables
 * fields. ReloadDB does not use the hook: it rebuilds the global SQLite and SQL Server
 * connections, refills the shared DataSet_XML_Message from the XML database, passes tables through
 * FDataEncrypt.Decrypt, and then runs the version and login setup. When no hook is set,
 * Books_IsAccountDB reads the DB table that ReloadDB loads.
 */
using System;
using Android.Content;
using System.Data;
using System.Collections.Generic;
using FentaRix;
using Android.Widget;
using Mono.Data.Sqlite;
using System.Data.SqlClient;

namespace XH_Bill
{
    public partial class User_ChangeClass
    {
        /// <summary>
        /// Stays null until Set_I_User_Change succeeds. Every method below checks it before
        /// calling, so with no hook each one takes its own default path.
        /// </summary>
        private static I_User_Change i_User_Change = null;


        /// <summary>
        /// 是否使用了 陶瓷 系统
        /// </summary>
        /// <returns></returns>
        public static bool IsSISS_System()
        {
            // The default is false both when no hook is set and when the hook throws, so the
            // caller cannot tell those two cases apart.
            bool IsTrue = false;
            if (i_User_Change != null)
            {
                try
                {
                    IsTrue = i_User_Change.IsSISS_System();
                }
                catch
                {
                    IsTrue = false;
                }
            }
            return IsTrue;
        }


        /// <summary>
        /// 选择单据-单据菜单
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        public static void SelectBill_Add_OptionsMenu(Context context, string BillName, ref PopupMenu popupMenu, ref int MenuIndex, ref string MenuName)
        {
            // There is no try/catch here, so an exception from the hook reaches the caller. With
            // no hook, popupMenu, MenuIndex and MenuName come back exactly as passed in.
            if (i_User_Change != null)
            {
                i_User_Change.SelectBill_Add_OptionsMenu(context, BillName, ref popupMenu, ref MenuIndex, ref MenuName);
            }
        }

        /// <summary>
        /// 选择单据-单据菜单点击
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        public static void SelectBill_Add_OptionsMenu_Click(Context context, string BillName, DataTable SelectTable, List<string> M_ID, int MenuIndex)
        {
            // This is the click counterpart of SelectBill_Add_OptionsMenu. It is expected to
            // receive the MenuIndex that the add call produced, and hook exceptions propagate.
            if (i_User_Change != null)
            {
                i_User_Change.SelectBill_Add_OptionsMenu_Click(context, BillName, SelectTable, M_ID, MenuIndex);
            }
        }

        /// <summary>
        /// 在线单保存-图片单据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name"></param>
        /// <param name="Ratio">压缩比</param>
        /// <returns></returns>
        public static void Message_ADD_Image_Compression_Ratio(Context context, string Add_Name,ref int Ratio)
        {
            // Ratio is in/out: the caller's value is the default, and the hook may overwrite it.
            // With no hook the caller's ratio is kept unchanged.
            if (i_User_Change != null)
            {
                i_User_Change.Message_ADD_Image_Compression_Ratio(context, Add_Name, ref Ratio);
            }
        }

        /// <summary>
        /// 切换后的 单据 是否清空 上次单据的 信息和单据编号
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public static void ChangeOnline_Last_IsClear(Context context,string BillName, ref bool IsClear)
        {
            // IsClear is only changed by the hook. With no hook the caller's initial value decides
            // whether the previous bill information and number are cleared.
            if (i_User_Change != null)
            {
                i_User_Change.ChangeOnline_Last_IsClear(context, BillName, ref IsClear);
            }
        }


        /// <summary>
        /// PDA登录的-设备绑定
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsTrue"></param>
        public static void PDALogin_AndroidNumber_Binding(Context context, ref bool IsTrue)
        {
            // IsTrue keeps the caller's value unless the hook changes it, so with no hook the
            // binding check gives whatever the caller preset.
            if (i_User_Change != null)
            {
                i_User_Change.PDALogin_AndroidNumber_Binding(context, ref IsTrue);
            }
        }

        /// <summary>
        /// 主界面 是否显示 当前单据
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public static bool MainFrm_IsShowBill(Context context, string BillName)
        {
            // This defaults to showing the bill. When the hook is missing or throws, the empty
            // catch lets control reach the return of true.
            try
            {
                if (i_User_Change != null)
                {
                    return i_User_Change.MainFrm_IsShowBill(context, BillName);
                }
            }
            catch { }
            // Example: if the hook throws for some BillName, the exception is swallowed and the
            // bill is still shown.
            return true;
        }
        
        /// <summary>
        /// 单据蓝牙打印-查询语句
        /// </summary>
        /// <param name="context"></param>
        /// <param name="M_SelectSql"></param>
        /// <param name="D_SelectSql"></param>
        /// <param name="M_ID"></param>
        public static void Bluetooth_Bill_Print_SelectSqlStr(Context context, string BillName, ref string M_SelectSql, ref string D_SelectSql, string M_ID)
        {
            // Unlike most wrappers, this one does not hide hook failures. With no hook, both SQL
            // strings stay as the caller passed them.
            try
            {
                if (i_User_Change != null)
                {
                    i_User_Change.Bluetooth_Bill_Print_SelectSqlStr(context, BillName, ref M_SelectSql, ref D_SelectSql, M_ID);
                }
            }
            catch(Exception exp)
            {
                // Rethrows with a prefixed message and keeps the original as InnerException, so
                // the caller can still read the hook's own error.
                throw new Exception("蓝牙打印-查询" + System.Environment.NewLine + exp.Message,exp);
            }
        }
        /// <summary>
        /// 传入 由 config 类 实现的 自定义 功能
        /// </summary>
        public static void Set_I_User_Change(I_User_Change IChange)
        {
            try
            {
                // The wrapper is built before the field is assigned. If the XH_ISystemClass
                // constructor throws, neither i_User_Change nor Global_Variables.ISystemClass
                // changes, and the empty catch hides the failure.
                XH_ISystemClass tISystemClass = new XH_ISystemClass(IChange);
                // The field and the global ISystemClass are set together, one right after the
                // other, so the later wrappers and other code see the same hook.
                i_User_Change = IChange;
                Global_Variables.ISystemClass = tISystemClass;
            }
            catch
            {

            }
        }
        /// <summary>
        /// SQL SERVER 数据库名称 转换
        /// </summary>
        /// <param name="DBName"></param>
        /// <param name="IsBook"></param>
        /// <returns></returns>
        public static string SqlServer_DB_NameChange(string DBName, bool IsBook)
        {
            // Returns the hook's name when a hook is set. If the hook is missing or throws, the
            // incoming DBName comes back unchanged, whatever the IsBook value.
            try
            {
                if (i_User_Change != null)
                {
                    return i_User_Change.SqlServer_DB_NameChange(DBName, IsBook);
                }
            }
            catch { }
            // Example: with no hook, SqlServer_DB_NameChange("X", true) returns "X".
            return DBName;
        }
        /// <summary>
        /// 重载 数据库
        /// </summary>
        /// <param name="context"></param>
        public static void ReloadDB(Context context)
        {
            try
            {
                // This is the table name used both when loading the main configuration table and
                // when decrypting it further down, so both steps refer to the same table.
                string DB = "DB";
                #region  查询-查询条件
                // Clears the shared query state before the databases are rebuilt, so no earlier
                // filter or SQL text is carried into the reloaded session.
                Global_Variables.Struct_SelectData.FilerList = "";
                Global_Variables.Struct_SelectData.IsSqlStringWhere = false;
                Global_Variables.Struct_SelectData.ShowColumnList = null;
                Global_Variables.Struct_SelectData.SqlString = "";
                #endregion


                #region  SQLITE-数据库
                // Marks the session as PDA before the connections are built, so anything that
                // reads this flag during the reload already sees true.
                Global_Variables.CommonVariable.System_IsPDA = true;
                #region  SQLITE-XH_MESSAGE
                // Each global connection is replaced with a new object rather than reused.
                // ReadSqlMessage runs only after the XH_MESSAGE.db connection has been assigned.
                Global_Variables.DataBaseConnection.SqliteConnInfo = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("XH_MESSAGE.db", ""));               
                Global_Variables.FunctionSet.ReadSqlMessage(context);
                #endregion
                #region  SQLITE-XML
                Global_Variables.DataBaseConnection.SqliteConnXML = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("XML.db", ""));
                #endregion
                #region  SQLITE-DB-INFO
                Global_Variables.DataBaseConnection.SqliteConn = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("DB_INFO.db", ""));
                #endregion
                #region  SQLITE-PRINT
                Global_Variables.DataBaseConnection.SqliteConnPrint = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("PRINT.db", ""));
                #endregion


                #region  SQL SERVER
                // This is built after ReadSqlMessage, so it uses whatever
                // Struct_SqlMessage.Sql_DataBase holds at that moment.
                Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(
                    Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, Eversince.StringTableV_Start164, Eversince.StringTableV_Start164, Eversince.StringTableV_Start164, Eversince.StringTableV_Start164, false));
                #endregion

                #region  下载 基本数据
                // A fresh DataSet replaces the old one, so tables from an earlier reload are
                // dropped. This also matters because adding a second table with a name already in
                // the set would throw.
                Global_Variables.CommonVariable.DataSet_XML_Message = new DataSet();

                // The tables up to the accounting group are added without their own try. If any of
                // these fills or adds throws, the rest of ReloadDB is skipped and control goes to
                // the outer catch, which leaves the DataSet partly filled.
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start263, true, DB, 60, false, true)); ;
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start328, true, "DB_SQL_INFO", 60, false, true)); ;
                {
                    // The user table is loaded into a local so it can be sorted and filtered
                    // through its DefaultView before it goes into the DataSet.
                    DataTable tDT = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start576, true,
                    "DB_USER_INFO", 60, false, true);
                    try
                    {
                        // A failed sort is ignored here, so the row filter is still tried on the
                        // unsorted view.
                        try
                        {
                            tDT.DefaultView.Sort = Eversince.StringTableV_Start632;
                        }
                        catch
                        {

                        }
                        // ToTable copies only the rows the view shows, in view order, into a new
                        // table, and that new table replaces tDT.
                        tDT.DefaultView.RowFilter = (Eversince.StringTableV_Start684);
                        tDT = tDT.DefaultView.ToTable();
                    }
                    catch
                    {
                        // If the filter or the copy failed, this applies the sort alone and copies
                        // again. If that also fails, the table from the fill is kept as it is.
                        try
                        {
                            tDT.DefaultView.Sort = Eversince.StringTableV_Start632;
                            tDT = tDT.DefaultView.ToTable();
                        }
                        catch
                        {

                        }
                    }
                    // Whichever version of tDT survived the steps above is added, so the DataSet
                    // always gets a user table once this point is reached.
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(tDT); ; ;
                }
                // These tables load straight into the DataSet without post-processing. A table
                // loaded here is not passed to FDataEncrypt.Decrypt further down.
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start721, true, "DB_Role", 60, false, true)); ;
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start783, true, "DB_Type_Info", 60, false, true)); ;
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start895, true, "DB_Shop_Info", 60, false, true));//门店信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start903, true, "DB_Shop_Area", 60, false, true)); //大区
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1051, true, "DB_Shop_District", 60, false, true)); //地区信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1165, true, "DB_Shop_User", 60, false, true)); //门店 用户信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1217, true, "DB_Shop_Role", 60, false, true)); //门店 角色信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1267, true, "DB_Shop_Type_Info", 60, false, true)); //门店 类别信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1303, true, "DB_Shop_Class", 60, false, true));//门店 品牌信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1361, true, "DB_Shop_Vip_Type", 60, false, true)); ;//门店 会员类型信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1421, true, "DB_Shop_Vip_Info", 60, false, true));//门店 会员信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1469, true, "DB_Shop_Seller_Info", 60, false, true));//门店 营业员信息
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_1", true, "TABLE_PLACEHOLDER_1", 60, false, true));
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_2", true, "TABLE_PLACEHOLDER_2", 60, false, true));
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_3", true, "TABLE_PLACEHOLDER_3", 60, false, true));
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_4", true, "TABLE_PLACEHOLDER_4", 60, false, true));
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_5", true, "TABLE_PLACEHOLDER_5", 60, false, true));
                // From here on, the fourth argument of Sqlite_ExecuteFill is false instead of the
                // true used by every earlier call.
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_6", false, "TABLE_PLACEHOLDER_6", 60, false, true));
                Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_7", false, "TABLE_PLACEHOLDER_7", 60, false, true));

                // The five accounting loads and their decrypt calls share one try. If any load
                // throws, the later loads and all five decrypt calls are skipped, the tables
                // already added stay in the DataSet, and the reload goes on.
                try
                {
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1573, false, "B_Books_Account_Period", 60, false, true));; //账套 会计期间信息
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1631, false, "B_Books_Account_Infos", 60, false, true));; //账套 会计配置信息
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1661, false, "B_Accounting_Years", 60, false, true));; //账套 会计期间  年月
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1743, false, "B_Books_Account_Year_Month", 60, false, true));; //账套 会计期间 时间范围
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, "QUERY_PLACEHOLDER_8", false, "TABLE_PLACEHOLDER_8", 60, false, true));;
                    // Each decrypt call runs only if its table name is present, so decrypting
                    // never looks up a missing table by name.
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("B_Books_Account_Period"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["B_Books_Account_Period"], FDataEncrypt.IsNewSqlite_PWType);
                    }
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("B_Books_Account_Infos"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["B_Books_Account_Infos"], FDataEncrypt.IsNewSqlite_PWType);
                    }
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("B_Accounting_Years"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["B_Accounting_Years"], FDataEncrypt.IsNewSqlite_PWType);
                    }
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("B_Books_Account_Year_Month"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["B_Books_Account_Year_Month"], FDataEncrypt.IsNewSqlite_PWType);
                    }
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("TABLE_PLACEHOLDER_8"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["TABLE_PLACEHOLDER_8"], FDataEncrypt.IsNewSqlite_PWType);
                    }
                }
                catch
                {

                }
                // The version table has its own empty catch, so if it cannot be loaded the reload
                // still continues without it.
                try
                {
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1829, false, "SYS_VERSION", 60, false, true)); ;
                }
                catch
                {

                }
                // The update list is also loaded under its own guard, so losing it does not affect
                // the version table or the decrypt steps that follow.
                try
                {
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Sqlite_XML, Eversince.StringTableV_Start1887, false, "DB_Update_List", 60, false, true)); ;

                }
                catch
                {

                }

                // DB and DB_SQL_INFO were added above without a guard, so they are present
                // whenever this point is reached. SYS_VERSION and DB_Update_List may be absent,
                // which is why every decrypt call checks Contains first.
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains(DB))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables[DB], FDataEncrypt.IsNewSqlite_PWType);
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("DB_SQL_INFO"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["DB_SQL_INFO"], FDataEncrypt.IsNewSqlite_PWType);
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("SYS_VERSION"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SYS_VERSION"], FDataEncrypt.IsNewSqlite_PWType);
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("DB_Update_List"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["DB_Update_List"], FDataEncrypt.IsNewSqlite_PWType);
                }

                #endregion

                #region  登录检查
                // This runs after all tables have been decrypted, so the version and login setup
                // read the processed DataSet contents.
                Global_Variables.FunctionSet.ReadSysVersion(context);
                Global_Variables.FunctionSet.LoginSetValue(context);
                #endregion


                #endregion
            }
            catch (Exception ex)
            {
                // Any failure not caught by an inner guard ends up here, is reported through
                // MessgeError, and is not rethrown.
                Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "", true);
            }
        }

        /// <summary>
        /// true  :是账套的DB信息  ，false:非账套的DB信息 
        /// </summary>
        /// <returns></returns>
        public static bool Books_IsAccountDB()
        {
            // With a hook, its answer is used as is, and a hook exception falls through to the
            // return of true.
            try
            {
                if (i_User_Change != null)
                {
                    return i_User_Change.Books_IsAccountDB();
                }
                else
                {

                    // Without a hook, this reads Books_SelectSql from the first row of the DB
                    // table that ReloadDB loaded. Example: a value of "  " trims to "" and gives
                    // false, while any non-blank text gives true.
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["DB"].Rows[0]["Books_SelectSql"].ToString().Trim() != "")
                        return true;
                    else
                        return false;
                }
            }
            catch { }
            // This default of true is also reached when the fallback read fails, for example when
            // ReloadDB has not loaded a DB table with a row and that column.
            return true;
        }


        /// <summary>
        /// 查询版本
        /// </summary>
        /// <param name="context"></param>
        public static void Select_Editio(Context context)
        {
            try
            {
                // The three edition fields are cleared before the hook is called, so with no hook,
                // or a hook that throws, they stay empty strings.
                Global_Variables.CommonVariable.Curr_DB_Edition = "";
                Global_Variables.CommonVariable.Curr_DB_Edition2 = "";
                Global_Variables.CommonVariable.Curr_DB_Edition3 = "";
                if (i_User_Change != null)
                {
                    i_User_Change.Select_Editio(context);
                }
            }
            catch (Exception )
            {
            }
        }
        /// <summary>
        /// 查找收银门店
        /// </summary>
        /// <param name="context"></param>
        /// <param name="UserID"></param>
        /// <param name="Obj"></param>
        public static void Find_Shop(Context context,string UserID,object Obj)
        {
            try
            {
                #region 初始化当前收银门店基本信息

                // The current shop fields are reset before the hook lookup. If the hook is missing
                // or fails, the shop ID, code and name stay empty rather than keeping the previous
                // shop.
                Global_Variables.CommonVariable.ShopID = "";
                Global_Variables.CommonVariable.ShopCode = "";
                Global_Variables.CommonVariable.ShopName = "";
                #endregion

                if (i_User_Change != null)
                {
                    i_User_Change.Find_Shop(context, UserID, Obj);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 指定 单据 是否显示
        /// </summary>
        public static bool IsBill_Show(string _Name, bool IsCheck )
        {
            // The default is to show the bill. A hook exception is not caught here, so it reaches
            // the caller.
            bool tB = true;
            if (i_User_Change != null)
            {
                tB = i_User_Change.IsBill_Show(_Name, IsCheck);
            }
            return tB;
        }
    }
}
