/*
 * Holds login-time settings and version-dependent helpers: fixed strings, database-name and
 * account-set rules driven by the private Suffix field, and routines that fill shared static
 * state. Those routines read t_sys_param and related tables and write to CommonVariable,
 * Version_Diff_Class and FunUtils. Select_Editio, Find_Shop and Set_DefaultFrm_Message run queries
 * through FunctionSet and write their results to shared fields rather than returning them, while
 * Set_AccountMessage fills its ref parameters. Find_Shop also drops and rebuilds two barcode views
 * when the system is not a PDA. Routines that run queries catch every exception, so a failed query
 * leaves defaults or earlier values in place.
 */
using System;
using System.Data;
using static FentaRix.Global_Variables;
using System.Text.RegularExpressions;
using Android.Content;


namespace AndroidSystem.SoftCode
{
    class LoginUtils
    {
        /// <summary>
        /// 计算机名控制软件情况
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static SoftType SoftControl(Context context)
        {
            // Reports SoftType.None for any context; the context is not read.
            SoftType sType = SoftType.None;
            return sType;
        }
        /// <summary>
        /// 软件系列版本
        /// </summary>
        public static string Version_Series
        {
            get { return "CABD5E1A"; }
        }
        /// <summary>
        /// 软件类型（应用于部分软件应用不同服务器情况）
        /// </summary>
        public static string Version_Suffix
        {
            get { return "YT"; }
        }
        /// <summary>
        /// 特殊版本数据类型转换数据库查询方式，设置参数IsSelect
        /// </summary>
        /// <param name="isSelect"></param>
        public static void SetSqlDataBase_IsSelect(ref bool isSelect)
        {
        }
        /// <summary>
        /// 表单扩展字段
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string Other_BooksSqlStr(Context context)
        {
            return "";
        }
        /// <summary>
        /// 表单功能扩展  用户列表
        /// t_sys_user(系统用户) = t_emp_info（经手人）
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sql"></param>
        /// <param name="IsOnLine">是否联机，并附加数据库前缀</param>
        /// <returns></returns>
        public static string Other_UserSqlStr(Context context, string sql, bool IsOnLine)
        {
            return "";
        }
        /// <summary>
        /// 特殊情况帐套不包含前缀
        /// </summary>
        /// <param name="DBName">数据库名</param>
        /// <param name="IsBook">是否帐套数据库</param>
        /// <returns></returns>
        public static string SqlServer_DB_NameChange(string DBName, bool IsBook)
        {
            // With Suffix blank, every DBName comes back unchanged. Otherwise the master database
            // is never renamed, a book database may get "_" + Suffix appended, and a non-book name
            // may be joined to the stripped Sql_Prefix. DBName must be non-null once Suffix is
            // set.
            if (!string.IsNullOrWhiteSpace(Suffix))
            {

                // Compared case-insensitively, so "MASTER" is left alone too.
                if (DBName.ToLower() == "master".ToLower())
                {
                    return DBName;
                }
                //帐套库名后自动加后缀
                if (IsBook)
                {
                    // A name containing any underscore is returned unchanged. Example with Suffix
                    // "ab": "shop" gives "shop_ab", while "shop_ab" and "a_b" stay as they are.
                    if (!DBName.ToLower().Contains("_" + Suffix.ToLower()) && !DBName.Contains("_"))
                    {
                        return DBName + "_" + Suffix;
                    }
                }
                //正式库，去掉后缀
                else
                {
                    // Non-book case: remove every "_" + Suffix from Sql_Prefix, ignoring case,
                    // with Suffix inserted into the regex unescaped. Then join what is left to
                    // DBName. Example with Suffix "ab": prefix "main_AB" becomes "main", and
                    // DBName "sys" gives "main_sys". If an underscore remains in the prefix,
                    // DBName is returned as is.
                    string prefix = Struct_SqlMessage.Sql_Prefix;
                    if (Regex.Matches(prefix, "(_" + Suffix + ")", RegexOptions.IgnoreCase).Count > 0)
                    {
                        prefix = Convert.ToString(Regex.Replace(prefix, "(_" + Suffix + ")", "", RegexOptions.IgnoreCase));
                    }
                    if (!prefix.Contains("_"))
                    {
                        return prefix + "_" + DBName;
                    }
                }
            }
            return DBName;

        }

        /// <summary>
        /// 判断当前是否帐套数据库
        /// </summary>
        public static bool Books_IsAccountDB()
        {
            // Reads the first row of SysVersion in the cached XML data set. There is no catch, so
            // a missing table or a table with no rows throws to the caller.
            string accountDB = CommonVariable.DataSet_XML_Message.Tables["SysVersion"].Rows[0]["AccountDB"].ToString();
            string accountTable = CommonVariable.DataSet_XML_Message.Tables["SysVersion"].Rows[0]["AccountTable"].ToString();
            bool isAccountDB = false;
            // Both AccountDB and AccountTable set means true, unless Sql_Prefix differs from
            // Def_DB_Name. AccountDB blank with AccountTable set depends on Suffix and Sql_Prefix.
            // AccountTable blank always gives false.
            if (string.IsNullOrWhiteSpace(accountDB))
            {
                if (string.IsNullOrWhiteSpace(accountTable))
                {
                    isAccountDB = false;
                }
                else
                {
                    // With Suffix set, a prefix containing "_" + Suffix counts as an account
                    // database. Any other prefix with an underscore does not, and a prefix with no
                    // underscore does.
                    if (string.IsNullOrWhiteSpace(Suffix))
                    {
                        isAccountDB = false;
                    }
                    else
                    {
                        if (Struct_SqlMessage.Sql_Prefix.ToLower().Contains("_" + Suffix.ToLower()))
                        {
                            isAccountDB = true;
                        }
                        else
                        {
                            if (Struct_SqlMessage.Sql_Prefix.ToLower().Contains("_"))
                                isAccountDB = false;
                            else
                                isAccountDB = true;
                        }
                    }
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(accountTable))
                {

                    isAccountDB = false;
                }
                else
                {
                    isAccountDB = true;
                    // Def_DB_Name returns a fixed non-empty name, so this branch yields true only
                    // when Sql_Prefix equals that name ignoring case.
                    if (!string.IsNullOrWhiteSpace(Def_DB_Name()) && Struct_SqlMessage.Sql_Prefix.ToUpper() != Def_DB_Name().ToUpper())
                    {
                        isAccountDB = false;
                    }
                }
            }
            return isAccountDB;
        }
        /// <summary>
        /// 获取版别
        /// </summary>
        /// <param name="context"></param>
        public static void Select_Editio(Context context)
        {
            try
            {
                // If ExecuteScalar returns null, ToString throws and the catch skips the edition
                // lookup as well.
                Version_Diff_Class.gs_defa_branch = FunctionSet.ExecuteScalar(context, "select  param_data  from t_sys_param where param_id='gs_defa_branch'", null, true, false).ToString();
                // Version comes from the sysdbver parameter through a scalar subquery and
                // VersionNo from sys_inver. If no row comes back, both edition fields keep their
                // earlier values.
                string sql = "select (select param_data from t_sys_param where param_id='sysdbver') Version, + param_data VersionNo from t_sys_param where param_id='sys_inver'";
                DataTable dttmp = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, sql, null, true, false);
                if (dttmp != null && dttmp.Rows.Count > 0)
                {
                    // The full edition joins the two strings with no separator, e.g. Version "8"
                    // and VersionNo "1.2" give "81.2"; Curr_DB_Edition2 keeps Version alone.
                    CommonVariable.Curr_DB_Edition = dttmp.Rows[0]["Version"].ToString() + dttmp.Rows[0]["VersionNo"].ToString();
                    CommonVariable.Curr_DB_Edition2 = dttmp.Rows[0]["Version"].ToString();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 获取店铺名号  
        /// </summary>
        public static void Find_Shop(Context context, string UserID, object Obj)
        {
            // Defaults are set first, so any failed or empty lookup below leaves the headquarters
            // values: empty ID and code "00".
            CommonVariable.ShopID = "";
            CommonVariable.ShopCode = "00";
            CommonVariable.ShopName = "总部";
            try
            {
                #region 总店用户
                try
                {
                    // The union joins the branch whose db_guid matches the db_guid parameter with
                    // the branch named by g_branch_no. Union drops duplicate rows, and only the
                    // first row returned is used.
                    string sql = "select branch_no ShopID,branch_no ShopCode,branch_name ShopName from t_branch_info b left outer join t_sys_param s on b.db_guid=s.param_data where s.param_id='db_guid'";
                    sql += Environment.NewLine + "union";
                    sql += Environment.NewLine + "select branch_no ShopID,branch_no ShopCode,branch_name ShopName From t_branch_info where branch_no in (select param_data from t_sys_param where param_id='g_branch_no')";
                    if (!string.IsNullOrEmpty(sql))
                    {
                        DataTable dt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, sql, null, true, false);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            CommonVariable.ShopID = dt.Rows[0]["ShopID"].ToString();
                            CommonVariable.ShopCode = dt.Rows[0]["ShopCode"].ToString();
                            CommonVariable.ShopName = dt.Rows[0]["ShopName"].ToString();

                        }
                    }
                    else
                    {
                        CommonVariable.ShopID = "";
                        CommonVariable.ShopCode = "00";
                        CommonVariable.ShopName = "总部";
                    }




                    sql = "select jh from t_sys_workstation";
                    // If ExecuteScalar returns null, ToString throws and the catch skips the POS
                    // store lookup, while the shop values already set stay.
                    Version_Diff_Class.PosMachineID = FunctionSet.ExecuteScalar(context, sql, null, true, false).ToString();

                    sql = "select * From t_branch_info where branch_no in(select param_data FROM t_sys_param where param_id like 'defa_branch_pos')";
                    // PosStoreID first takes the scalar result of this select *. It is overwritten
                    // with branch_no below when the same query returns rows, and PosStoreName is
                    // set only in that case.
                    Version_Diff_Class.PosStoreID = FunctionSet.ExecuteScalar(context, sql, null, true, false).ToString();
                    if (!string.IsNullOrEmpty(sql))
                    {
                        DataTable dt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, sql, null, true, false);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            Version_Diff_Class.PosStoreID = dt.Rows[0]["branch_no"].ToString();
                            Version_Diff_Class.PosStoreName = dt.Rows[0]["branch_name"].ToString();
                        }
                    }

                }
                catch
                {

                }
                #endregion
            }
            catch
            {
                CommonVariable.ShopID = "";
                CommonVariable.ShopCode = "00";
                CommonVariable.ShopName = "总部";
            }

            try
            {
                // Views are rebuilt only when the system is not a PDA. The view is dropped and
                // then created again only if the catalog check finds it gone. If the drop call
                // throws, the catch skips the rebuild.
                if (!CommonVariable.System_IsPDA)
                {

                    string sqlCE;
                    #region 刷新零级条码视图 select * from T_BarCode_CE
                    sqlCE = "drop view T_BarCode_CE";
                    FunctionSet.ExecuteNonQuery(null, sqlCE, null, true, false);
                    // Counts entries with this name in the SQL Server catalog view sysobjects; 0
                    // lets the create run.
                    object lig = FunctionSet.ExecuteScalar(null, "select count(*) leg from sysobjects so where so.name='T_BarCode_CE'", null, true, false);
                    if (lig != null && Convert.ToInt32(lig) == 0)
                    {
                        sqlCE = @"";
                        sqlCE += Environment.NewLine + "Create View T_BarCode_CE";
                        sqlCE += Environment.NewLine + "As";
                        // One row per t_item_barcode entry. Each price uses the unit's own price
                        // when it is non-zero, else the item price times item_pack: unit sale
                        // price 0, item sale price 2.5 and item_pack 6 give sale_price 15. For
                        // unit type 0 whose barcode equals the item's own, the locator columns
                        // point to t_item_info.item_barcode with an empty unit column. Otherwise
                        // they point to t_item_barcode.barcode with unit_type.
                        sqlCE += Environment.NewLine + "select is_cg,is_pf,b.item_no goodid,b.barcode,g.item_subno,g.item_subno goodcode,g.item_name,g.item_name goodname,u.unit_type,0 BaseUnitID,g.item_unit_no,g.item_unit_no BaseUnitName,b.unit_type UnitID,u.item_unit_no UnitName,g.cost_type,isnull(u.item_size,g.item_size) item_size,g.display_flag,u.is_stop,g.py_code,g.in_tax_rate,g.out_tax_rate,item_pack URate,g.item_no,1 IsBatchNo,case when isnull(u.item_in_price,0)=0 then isnull(g.item_in_price,0)*item_pack else isnull(u.item_in_price,0) end in_price,case when isnull(u.item_sale_price,0)=0 then isnull(g.item_sale_price,0)*item_pack else isnull(u.item_sale_price,0) end sale_price,case when isnull(u.item_pf_price,0)=0 then isnull(g.item_pf_price,0)*item_pack else isnull(u.item_pf_price,0) end pf_price,case when isnull(u.item_vip_price,0)=0 then isnull(g.item_vip_price,0)*item_pack else isnull(u.item_vip_price,0) end vip_price,case when isnull(u.item_dist_price,0)=0 then isnull(g.item_dist_price,0)*item_pack else isnull(u.item_dist_price,0) end dist_price,g.item_sup_no,s.sup_name,g.item_class,g.item_property,g.item_brand,g.item_valid_day,g.item_date_unit,g.item_flag,u.item_barcode,g.have_stock,case g.display_flag when 1 then case u.is_stop when 0 then '正常' else '停用' end  else '停用' end displayname, case when b.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then 't_item_info' else 't_item_barcode' end ) else 't_item_barcode' end BarCodeTableName,'item_no' GoodIDColumn,case when b.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then 'item_barcode' else 'barcode' end ) else 'barcode' end BarCodeColumn,case when b.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then cast('' as nvarchar) else 'unit_type' end ) else 'unit_type' end UnitIDColumn";
                        sqlCE += Environment.NewLine + "from t_item_barcode b";
                        sqlCE += Environment.NewLine + "left outer join t_item_unit u on u.item_no=b.item_no and b.unit_type=u.unit_type";
                        sqlCE += Environment.NewLine + "left outer join t_item_info g on b.item_no =g.item_no";
                        sqlCE += Environment.NewLine + "left outer join t_sup_info s on g.item_sup_no=s.sup_no";
                        sqlCE += Environment.NewLine + " where g.display_flag=1";
                        sqlCE += Environment.NewLine + "union";
                        // One row per t_item_unit entry with the same columns. For unit type 0 the
                        // barcode falls back to the item's barcode when the unit has none. The
                        // source is t_item_unit.item_barcode unless it is the item's own barcode.
                        // Rows identical to the first half are removed by the union, and both
                        // halves keep only display_flag 1.
                        sqlCE += Environment.NewLine + "select is_cg,is_pf,u.item_no goodid,case when u.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then g.item_barcode else u.item_barcode end ) else u.item_barcode end  barcode,g.item_subno,g.item_subno goodcode,g.item_name,g.item_name goodname,u.unit_type,0 BaseUnitID,g.item_unit_no,g.item_unit_no BaseUnitName,unit_type UnitID,u.item_unit_no UnitName,g.cost_type,isnull(u.item_size,g.item_size) item_size,g.display_flag,u.is_stop,g.py_code,g.in_tax_rate,g.out_tax_rate,item_pack URate,g.item_no,1 IsBatchNo,case when isnull(u.item_in_price,0)=0 then isnull(g.item_in_price,0)*item_pack else isnull(u.item_in_price,0) end in_price,case when isnull(u.item_sale_price,0)=0 then isnull(g.item_sale_price,0)*item_pack else isnull(u.item_sale_price,0) end sale_price,case when isnull(u.item_pf_price,0)=0 then isnull(g.item_pf_price,0)*item_pack else isnull(u.item_pf_price,0) end pf_price,case when isnull(u.item_vip_price,0)=0 then isnull(g.item_vip_price,0)*item_pack else isnull(u.item_vip_price,0) end vip_price,case when isnull(u.item_dist_price,0)=0 then isnull(g.item_dist_price,0)*item_pack else isnull(u.item_dist_price,0) end dist_price,g.item_sup_no,s.sup_name,g.item_class,g.item_property,g.item_brand,g.item_valid_day,g.item_date_unit,g.item_flag,u.item_barcode,g.have_stock,case g.display_flag when 1 then case u.is_stop when 0 then '正常' else '停用' end  else '停用' end displayname,case when u.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then 't_item_info' else 't_item_unit' end ) else 't_item_unit' end BarCodeTableName,'item_no' GoodIDColumn,'item_barcode' BarCodeColumn,case when u.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then cast('' as nvarchar) else 'unit_type' end ) else 'unit_type' end UnitIDColumn";
                        sqlCE += Environment.NewLine + "from t_item_unit u";
                        sqlCE += Environment.NewLine + "left outer join t_item_info g on u.item_no=g.item_no";
                        sqlCE += Environment.NewLine + "left outer join t_sup_info s on g.item_sup_no=s.sup_no";
                        sqlCE += Environment.NewLine + " where g.display_flag=1";
                        FunctionSet.ExecuteNonQuery(null, sqlCE, null, true, false);
                    }
                    #endregion
                }
            }
            catch
            {

            }
            try
            {
                #region 安卓刷新零级条码视图
                // Same drop, check and create sequence for the PDA goods view, again skipped on
                // PDA systems.
                if (!CommonVariable.System_IsPDA)
                {
                    string sqlCE;
                    #region 刷新零级条码视图 select * from T_Good_CE_Of_PDA
                    sqlCE = "drop view T_Good_CE_Of_PDA";
                    FunctionSet.ExecuteNonQuery(null, sqlCE, null, true, false);
                    object lig = FunctionSet.ExecuteScalar(null, "select count(*) leg from sysobjects so where so.name='T_Good_CE_Of_PDA'", null, true, false);
                    if (lig != null && Convert.ToInt32(lig) == 0)
                    {
                        sqlCE = @"";
                        sqlCE += Environment.NewLine + "Create View T_Good_CE_Of_PDA";
                        sqlCE += Environment.NewLine + "As";
                        // Holds only the t_item_unit half of T_BarCode_CE, with no t_item_barcode
                        // rows.
                        sqlCE += Environment.NewLine + "select is_cg,is_pf,u.item_no goodid,case when u.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then g.item_barcode else u.item_barcode end ) else u.item_barcode end  barcode,g.item_subno,g.item_subno goodcode,g.item_name,g.item_name goodname,u.unit_type,0 BaseUnitID,g.item_unit_no,g.item_unit_no BaseUnitName,unit_type UnitID,u.item_unit_no UnitName,g.cost_type,isnull(u.item_size,g.item_size) item_size,g.display_flag,u.is_stop,g.py_code,g.in_tax_rate,g.out_tax_rate,item_pack URate,g.item_no,1 IsBatchNo,case when isnull(u.item_in_price,0)=0 then isnull(g.item_in_price,0)*item_pack else isnull(u.item_in_price,0) end in_price,case when isnull(u.item_sale_price,0)=0 then isnull(g.item_sale_price,0)*item_pack else isnull(u.item_sale_price,0) end sale_price,case when isnull(u.item_pf_price,0)=0 then isnull(g.item_pf_price,0)*item_pack else isnull(u.item_pf_price,0) end pf_price,case when isnull(u.item_vip_price,0)=0 then isnull(g.item_vip_price,0)*item_pack else isnull(u.item_vip_price,0) end vip_price,case when isnull(u.item_dist_price,0)=0 then isnull(g.item_dist_price,0)*item_pack else isnull(u.item_dist_price,0) end dist_price,g.item_sup_no,s.sup_name,g.item_class,g.item_property,g.item_brand,g.item_valid_day,g.item_date_unit,g.item_flag,u.item_barcode,g.have_stock,case g.display_flag when 1 then case u.is_stop when 0 then '正常' else '停用' end  else '停用' end displayname,case when u.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then 't_item_info' else 't_item_unit' end ) else 't_item_unit' end BarCodeTableName,'item_no' GoodIDColumn,'item_barcode' BarCodeColumn,case when u.unit_type=0 then (case isnull(u.item_barcode,g.item_barcode) when g.item_barcode then cast('' as nvarchar) else 'unit_type' end ) else 'unit_type' end UnitIDColumn";
                        sqlCE += Environment.NewLine + "from t_item_unit u";
                        sqlCE += Environment.NewLine + "left outer join t_item_info g on u.item_no = g.item_no";
                        sqlCE += Environment.NewLine + "left outer join t_sup_info s on g.item_sup_no = s.sup_no";
                        sqlCE += Environment.NewLine + "where g.display_flag = 1";
                        FunctionSet.ExecuteNonQuery(null, sqlCE, null, true, false);
                    }
                    #endregion
                }
                #endregion
            }
            catch
            {

            }
        }

        /// <summary>
        /// 软件名称变换
        /// </summary>
        /// <returns></returns>
        public static string CurrSoftName
        {
            get
            {
                // Five package codes have their own display name. Any other value, null included,
                // falls to the generic name.
                switch (CommonVariable.CE_CurrentPackage)
                {
                    case "A5PRO":
                        return "赢通A5商业专业版";
                    case "A5PF":
                        return "赢通A5商业批发版";
                    case "A5STD":
                        return "赢通A5商业标准版";
                    case "A5MYPRO":
                        return "赢通A5母婴专业版";
                    case "A5TOUR":
                        return "赢通A5旅游超市版";
                    default:
                        return "赢通A5";
                }
            }
        }
        /// <summary>
        /// logo图标变换
        /// </summary>
        /// <returns></returns>
        public static int VerionLogoImageID()
        {
            // Four codes have their own case, and two of them share icon_std. The fifth code named
            // in CurrSoftName, like any unknown value, gets the default logo.
            switch (CommonVariable.CE_CurrentPackage)
            {
                case "A5PRO":
                    return Resource.Drawable.icon_pro;
                case "A5PF":
                    return Resource.Drawable.icon_pf;
                case "A5STD":
                    return Resource.Drawable.icon_std;
                case "A5MYPRO":
                    return Resource.Drawable.icon_std;
                default:
                    return Resource.Drawable.xhlogo_zero;
            }
        }
        /// <summary>
        /// 识别版本，配置文件ini
        /// </summary>
        /// <param name="DtSoftType"></param>
        public static void IniDicSoftType(ref DataTable DtSoftType)
        {
            try
            {
                // Appends five En/Cn rows naming the codes CurrSoftName knows. The table must
                // already have En and Cn columns; if a row fails, the catch keeps the rows already
                // added. Each call appends again, so calling twice duplicates the rows.
                DataRow dr = DtSoftType.NewRow();
                dr["En"] = "A5PRO";
                dr["Cn"] = "商业专业版";
                DtSoftType.Rows.Add(dr);

                dr = DtSoftType.NewRow();
                dr["En"] = "A5PF";
                dr["Cn"] = "商业批发版";
                DtSoftType.Rows.Add(dr);

                dr = DtSoftType.NewRow();
                dr["En"] = "A5STD";
                dr["Cn"] = "商业标准版";
                DtSoftType.Rows.Add(dr);

                dr = DtSoftType.NewRow();
                dr["En"] = "A5MYPRO";
                dr["Cn"] = "母婴专业版";
                DtSoftType.Rows.Add(dr);

                dr = DtSoftType.NewRow();
                dr["En"] = "A5TOUR";
                dr["Cn"] = "旅游超市版";
                DtSoftType.Rows.Add(dr);
            }
            catch
            {

            }

        }
        /// <summary>
        /// 设置默认选择窗体查询语句及系统参数
        /// </summary>
        public static void Set_DefaultFrm_Message(ref string SupplierSql, ref string ClientSql, ref string SaleManSql, ref string StoreSql, ref string StoreNumSql)
        {
            try
            {
                //供应商，客户，业务员，门店通用查询语句
                CommonVariable.DefaultFrm_SupplierSql = "select sup_no FID,sup_name FName from t_sup_info where sup_no<>'0' ";
                CommonVariable.DefaultFrm_ClientSql = "select cust_no FID,cust_name FName from t_cust_info where cust_no<>'0'";
                CommonVariable.DefaultFrm_sqlesmanSql = "select emp_no FID,emp_name FName from t_emp_info where emp_no='0' or (is_inner=1 and is_deal=1) ";
                CommonVariable.DefaultFrm_storeSql = "select branch_no FID,branch_name FName from t_branch_info where branch_no<>'0' and store_type=8";
                CommonVariable.DownFrm_StoreTableList = "t_branch_stock";
                //个性化参数
                try
                {
                    // Loads the listed parameters into FunUtils.ParameterDic, keyed by lower-cased
                    // param_id. If Add rejects a key already present, for example when this runs
                    // twice, the catch ends the block, and later entries, isuseuserprice included,
                    // are not added.
                    string sql = @"select param_id,param_data From t_sys_param where param_id in ('price_level','sheet_pf_nosale_return','gb_no_order_in','gb_no_pi_return','gb_pi_notstock_item','not_sup_item_in','gb_pi_not_item_def_sup','sheet_ro_not_sup','stock_check','lower_price_sale','sheet_pf_lower_price','gs_defa_branch')";
                    DataTable dt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(null, sql, null, true, false);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            FunUtils.ParameterDic.Add(row["param_id"].ToString().ToLower(), row["param_data"].ToString());

                        }

                    }


                    // In LIKE each '_' matches any one character, so this finds ids such as
                    // "price_z1_name". The two Replace calls turn that id into the UserPriceDic
                    // key "z1".
                    sql = @"select param_id,param_data From t_sys_param where param_id like 'price_z__name'";
                    bool ExistsUserPrice = false;
                    dt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(null, sql, null, true, false);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            Version_Diff_Class.UserPriceDic.Add(row["param_id"].ToString().Replace("price_", "").Replace("_name", "").ToLower(), row["param_data"].ToString());

                        }
                        ExistsUserPrice = true;
                    }
                    // Stores "1" when at least one user price name was found, else "0".
                    FunUtils.ParameterDic.Add("IsUseUserPrice".ToLower(), Convert.ToInt32(ExistsUserPrice).ToString());
                }
                catch
                {

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 设置帐套数据库名、表名及查询语句
        /// </summary>
        public static void Set_AccountMessage(ref string AccountDB_Name, ref string AccountDB_TableName, ref string AccountDB_SelectSql)
        {
            try
            {
                // Gives Sql_DataBase alone when Suffix is blank, else Sql_DataBase + "_" + Suffix.
                AccountDB_Name = Struct_SqlMessage.Sql_DataBase + (string.IsNullOrWhiteSpace(Suffix) ? "" : "_" + Suffix);
                AccountDB_TableName = CommonVariable.AccountTable;
                // With an empty AccountTable the select string stays as the caller passed it.
                // Otherwise the table name is wrapped in square brackets, SQL Server identifier
                // quoting.
                if (CommonVariable.AccountTable != "")
                {
                    AccountDB_SelectSql = @"Select * from [" + CommonVariable.AccountTable + "]";
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 差异个性化--特殊情况用户帐套表登陆方式
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="UserPw"></param>
        /// <param name="PW"></param>
        public static void LoginPassWord(Context context, string UserID, ref string UserPw, ref string PW)
        {
        }
        /// <summary>
        /// This class keeps it empty. SqlServer_DB_NameChange, Books_IsAccountDB and
        /// Set_AccountMessage apply suffix rules only when it is non-blank.
        /// </summary>
        private static string Suffix = "";

        /// <summary>
        /// 默认数据库库名
        /// </summary>
        /// <returns></returns>
        public static string Def_DB_Name()
        {
            // Fixed default database name; Books_IsAccountDB compares Sql_Prefix with it, ignoring
            // case.
            return "YTMaster";
        
        }


        /// <summary>
        /// 软件种类
        /// </summary>
        internal enum SoftType { None, Serial, Clothing };

    }
}
