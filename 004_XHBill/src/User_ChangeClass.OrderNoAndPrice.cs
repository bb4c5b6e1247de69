/*
 * Static entry points of User_ChangeClass that pass each call on to the User_Change object when it
 * is set, and otherwise return a fixed default: -1, "", false, true, 0, null, an empty list or an
 * empty DataTable with preset columns. Several methods first prepare shared fields in
 * FentaRix.Global_Variables.CommonVariable, such as the soft-type table, the account database name
 * and query, and the default form queries. They pass those fields by ref so the hook can overwrite
 * them in place. GetStoreType later reads DefaultFrm_storeSql, so Set_DefaultFrm_Message must run
 * before it. NewOrderNo has the most logic of its own: for PDA bills it builds the number from the
 * bill hour, the highest existing counter in the local table, the device number, the current time
 * and a random suffix. Some wrappers put the hook call in an empty catch and return their default
 * on failure; the rest, such as the FTP, price-plan and goods-check ones, let hook exceptions
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    //BS，CS，Android，PC 客户自定义类
    public partial class User_ChangeClass
    {
        /// <summary>
        /// Returns the image ID given by the hook. The NoInlining attribute on this and every other
        /// wrapper here stops the JIT from inlining it into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public int VerionLogoImageID()
        {
            if (User_Change != null)
            {
                return User_Change.VerionLogoImageID();
            }
            // -1 is the value returned when User_Change is null.
            return -1;
        }

        //类型设置
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void IniDicSoftType()
        {
            #region 类型设置
            // Builds CommonVariable.DtSoftType at most once. The table is created if it is
            // missing, and it gets its two string columns only when it has no columns. It goes to
            // the hook only while it has no rows, so repeated calls add no duplicate columns and
            // do not refill rows.
            try
            {
                //类型设置
                if (FentaRix.Global_Variables.CommonVariable.DtSoftType == null)
                {
                    FentaRix.Global_Variables.CommonVariable.DtSoftType = new DataTable();
                }
                if (FentaRix.Global_Variables.CommonVariable.DtSoftType.Columns.Count == 0)
                {
                    FentaRix.Global_Variables.CommonVariable.DtSoftType.Columns.Add("TypeStr", "".GetType());
                    FentaRix.Global_Variables.CommonVariable.DtSoftType.Columns.Add("TypeName", "".GetType());
                }
                if (FentaRix.Global_Variables.CommonVariable.DtSoftType.Rows.Count == 0)
                {
                    if (User_Change != null)
                    {
                        // Passed by ref, so the hook can fill the prepared table or replace it
                        // outright; an exception it throws is swallowed and the table keeps
                        // whatever state the hook left.
                        User_Change.IniDicSoftType(ref FentaRix.Global_Variables.CommonVariable.DtSoftType);
                    }
                }
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// Without a hook the answer is false for every BillName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public bool Bill_Number_IsZero(string BillName)
        {
            //生成作业单据单号前解析单号时是否将单号数字前面的0去掉
            if (User_Change != null)
            {
                return User_Change.Bill_Number_IsZero(BillName);
            }
            return false;
        }

        //设置单据帐套信息
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void Set_AccountMessage()
        {
            #region  设置单据帐套信息
            // Takes the account database name from the Account column of the first row of
            // App_AccountMessage in the downloaded XML data set, after trimming. If that value is
            // blank, it uses Struct_SqlMessage.Sql_DataBase instead. If the table or row is
            // missing, the lookup throws and the catch swallows it, and in that call the table
            // name and select statement below are not set.
            try
            {
                //下载到bill资料帐名
                if (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["App_AccountMessage"].Rows[0]["Account"].ToString().Trim() != "")
                {
                    FentaRix.Global_Variables.CommonVariable.AccountDB_Name = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["App_AccountMessage"].Rows[0]["Account"].ToString().Trim();
                }
                else
                {
                    FentaRix.Global_Variables.CommonVariable.AccountDB_Name = FentaRix.Global_Variables.Struct_SqlMessage.Sql_DataBase;
                }


                //账套基本信息表
                FentaRix.Global_Variables.CommonVariable.AccountDB_TableName = FentaRix.Global_Variables.CommonVariable.AccountTable;
                if (FentaRix.Global_Variables.CommonVariable.AccountTable != "")
                {
                    // Example: with AccountTable "Acc" the query becomes "Select * From Acc
                    // (nolock) Where ID=1 ". When AccountTable is "", AccountDB_SelectSql keeps
                    // the value it had before.
                    FentaRix.Global_Variables.CommonVariable.AccountDB_SelectSql = "Select * From " + FentaRix.Global_Variables.CommonVariable.AccountTable + " (nolock) Where ID=1 ";
                }
            }
            catch { }

            // This block has its own try, so the hook can still override all three values even
            // when the XML lookup above failed; the hook's writes go straight into CommonVariable
            // through the ref arguments.
            try
            {
                //用户自定义
                if (User_Change != null)
                {
                    User_Change.Set_AccountMessage(ref FentaRix.Global_Variables.CommonVariable.AccountDB_Name, ref FentaRix.Global_Variables.CommonVariable.AccountDB_TableName, ref FentaRix.Global_Variables.CommonVariable.AccountDB_SelectSql);
                }
            }
            catch { }
            #endregion
        }

        //设置默认窗体信息
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void Set_DefaultFrm_Message()
        {
            #region  设置默认窗体信息
            // All five form fields are cleared first, so values from an earlier call do not
            // survive when no hook is set or when the hook leaves a field alone.
            FentaRix.Global_Variables.CommonVariable.DefaultFrm_SupplierSql = "";
            FentaRix.Global_Variables.CommonVariable.DefaultFrm_ClientSql = "";
            FentaRix.Global_Variables.CommonVariable.DefaultFrm_sqlesmanSql = "";
            FentaRix.Global_Variables.CommonVariable.DefaultFrm_storeSql = "";
            FentaRix.Global_Variables.CommonVariable.DownFrm_StoreTableList = "";

            try
            {
                //用户自定义
                if (User_Change != null)
                {
                    // If the hook throws partway, the fields it already wrote keep their new
                    // values and the rest stay "".
                    User_Change.Set_DefaultFrm_Message(ref FentaRix.Global_Variables.CommonVariable.DefaultFrm_SupplierSql, ref FentaRix.Global_Variables.CommonVariable.DefaultFrm_ClientSql, ref FentaRix.Global_Variables.CommonVariable.DefaultFrm_sqlesmanSql, ref FentaRix.Global_Variables.CommonVariable.DefaultFrm_storeSql, ref FentaRix.Global_Variables.CommonVariable.DownFrm_StoreTableList);
                }
            }
            catch { }
            #endregion
        }


        /// <summary>
        /// No try here, so hook exceptions reach the caller; without a hook both column strings
        /// come back unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void Ctrl_D_Price_IsHide(Android.Content.Context context,ref string Android_DataGridColumn, ref string Android_DataGridColumn2)
        {
            #region  价格是否隐藏
            if (User_Change != null)
            {
                User_Change.Ctrl_D_Price_IsHide(context, ref Android_DataGridColumn, ref Android_DataGridColumn2);
            }
            #endregion
        }



        //修改FTP_Other支持其它数据库类型
        //FTP
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void FTP_Other_DownList(ref List<string[]> DownList, string _Type = "FTP")
        {
            #region FTP
            // The list is passed by ref, so the hook may add entries or swap in a new list; _Type
            // is "FTP" when the caller leaves it out.
            if (User_Change != null)
            {
                User_Change.FTP_Other_DownList(ref DownList, _Type);
            }
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void FTP_IsDef_AccountTable(ref bool IsDef)
        {
            #region FTP断网下载断网中 
            // Only the hook changes IsDef; without a hook the caller's value comes back as it was.
            if (User_Change != null)
            {
                User_Change.FTP_IsDef_AccountTable(ref IsDef);
            }
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public string FTP_Other()
        {
            #region FTP断网下载断网中 
            if (User_Change != null)
            {
                return User_Change.FTP_Other();
            }
            // "" is returned when User_Change is null. FTP_Other_ConnStr and FTP_Other_SelectSql
            // follow the same rule.
            return "";
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void FTP_ReSet_MessageTable_SelectSql(string TableName, ref string SelectSql)
        {
            #region FTP_ReSet_MessageTable_SelectSql
            if (User_Change != null)
            {
                // Only the hook rewrites SelectSql for the given table; otherwise the caller's
                // statement is used unchanged.
                User_Change.FTP_ReSet_MessageTable_SelectSql(TableName, ref SelectSql);
            }
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void FTP_Conn_DB_IsMaster(ref bool IsDef, ref string _Sql_DataBase, ref string _AccountDB_Name, ref string _AccountDB_TableName)
        {
            #region FTP_Conn_DB_IsMaster
            if (User_Change != null)
            {
                // All four ref values stay as the caller set them unless the hook changes them.
                User_Change.FTP_Conn_DB_IsMaster(ref IsDef, ref _Sql_DataBase, ref _AccountDB_Name, ref _AccountDB_TableName);
            }
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public string FTP_Other_ConnStr()
        {
            #region  //FTP_Other_ConnStr
            if (User_Change != null)
            {
                return User_Change.FTP_Other_ConnStr();
            }
            return "";
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public string FTP_Other_SelectSql()
        {
            #region FTP_Other_SelectSql
            if (User_Change != null)
            {
                return User_Change.FTP_Other_SelectSql();
            }
            return "";
            #endregion
        }

        //单据前后关联
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void Diff_IsBill_GO(Android.Content.Context context, string BillName, ref bool IsTrue)
        {
            #region 单据前后关联
            // Without a hook IsTrue stays as the caller set it, so the caller's starting value is
            // the default decision.
            if (User_Change != null)
            {
                User_Change.Diff_IsBill_GO(context,BillName, ref IsTrue);
            }
            #endregion
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void Diff_Completed(Android.Content.Context context)
        {
            #region 比较包更新完成
            // Reads the values under the keys "VersionID" and "Version" from
            // FentaRix/VersionID.txt under CE_FileAddress_Path. Any failure in this block is
            // swallowed, but the hook call below is outside the try, so its exceptions reach the
            // caller.
            try
            {
                #region 客户映射 
                string VersionID = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(context, "VersionID",FentaRix.Global_Variables.CommonVariable.CE_FileAddress_Path+ "/FentaRix/VersionID.txt", "");
                string Version = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(context, "Version", FentaRix.Global_Variables.CommonVariable.CE_FileAddress_Path + "/FentaRix/VersionID.txt", "");
                System.Threading.Tasks.Task.Factory.StartNew(() =>  // 执行客户端与服务器的对应客户编码
                {
                });
                #endregion
            }
            catch { }

            if (User_Change != null)
            {
                User_Change.Diff_Completed(context);
            }
            #endregion
        }

        //判断认是否是批次
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public bool IsBatchonType(Android.Content.Context context, string BIll_Name, DataRow _SelectRow, string GoodsID, ref CtrlMessage CurrCtrl)
        {
            #region 判断认是否是批次

            // Without a hook no goods counts as batch-managed; CurrCtrl is by ref, so the hook can
            // update the current control.
            if (User_Change != null)
            {
                return User_Change.IsBatchonType(context, BIll_Name, _SelectRow, GoodsID, ref CurrCtrl);
            }
            return false;

            #endregion
        }

        //返回单号
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public string NewOrderNo(Android.Content.Context context, string BillName, string BillTypeID, string Bill_NumberColumn, string _TableName, string _TableName_PDA, System.Data.SqlClient.SqlCommand SqlComm = null, object _IsPDA = null, object Bill_Date = null, bool IsAdd = false, object obj1 = null, object obj2 = null, object obj3 = null, object obj4 = null, object obj5 = null)
        {
            #region 单号生成
            // MaxNo stays "" unless the hook or the PDA branch sets it. The outer catch returns
            // whatever MaxNo held when an exception occurred, for example "" when Bill_Date cannot
            // be converted or _IsPDA is not a bool.
            string MaxNo = "";
            try
            {
                System.Collections.Generic.List<string> BillSameList = new System.Collections.Generic.List<string>();
                // A supplied Bill_Date is converted to DateTime; a missing one falls back to
                // CommonVariable.Bill_StartDate before any number is built.
                if (Bill_Date != null)
                {
                    Bill_Date = Convert.ToDateTime(Bill_Date);
                }
                else
                {
                    Bill_Date = FentaRix.Global_Variables.CommonVariable.Bill_StartDate;
                }

                // IsWork starts from the global System_IsPDA flag, and _IsPDA overrides it when
                // given. True selects the PDA numbering below; false first asks SelectSub for the
                // list of numbers for that bill date.
                bool IsWork = FentaRix.Global_Variables.CommonVariable.System_IsPDA;
                if (_IsPDA != null)
                {
                    IsWork = (bool)_IsPDA;
                }

                #region 同一天
                if (IsWork == false)
                {
                    BillSameList = SelectSub(context, BillName, BillTypeID, Convert.ToDateTime(Bill_Date), SqlComm, IsAdd);
                }
                // IsAutoDate goes to the hook by ref. If the hook sets it to false, the PDA branch
                // keeps the hook's MaxNo instead of overwriting it.
                bool IsAutoDate = true;
                #endregion

                #region 用户自定义
                if (User_Change != null)
                {
                    // The hook receives the same-day list, the resolved IsWork and the converted
                    // Bill_Date. For non-PDA bills its result is the final number.
                    MaxNo = User_Change.NewOrderNo(context, ref IsAutoDate, BillSameList, BillName, BillTypeID, Bill_NumberColumn, _TableName, _TableName_PDA, SqlComm, IsWork, Bill_Date, IsAdd, obj1, obj2, obj3, obj4, obj5);
                }
                #endregion

                if (IsWork == true)
                {
                    if (IsAutoDate == true)
                    {
                        // Random.Next excludes its upper bound, so RN is from 1 to 9998; it is
                        // padded to four digits, so 57 becomes "0057".
                        int RN = new Random().Next(1, 9999);//自动生成4位随机数
                        try
                        {
                            #region PDA单据就是生成日期后4位数
                            // Looks for the highest number in the same hour. The Like pattern is
                            // "SO", the bill date as yyyyMMddHH, exactly four more characters and
                            // a hyphen, so it matches only numbers written in the counter form
                            // built below.
                            string SelectSql = "Select Max( " + Bill_NumberColumn + " ) From " + _TableName_PDA + " Where " + Bill_NumberColumn + " Like 'SO" + Convert.ToDateTime(Bill_Date).ToString("yyyyMMddHH") + "____-%' And IsNull(" + Bill_NumberColumn + ",'')<>'' ";
                            System.Data.DataTable DtMax = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, FentaRix.Global_Variables.CommonVariable.System_ConnectionType, SelectSql, false, "", 60, false, true);
                            if (DtMax.Rows.Count > 0)
                            {
                                //可以从新组合,但不能把这个单据现有的前缀改变，否则找不到保存的地方了
                                string WorkNo = DtMax.Rows[0][0].ToString();
                                if (WorkNo.Contains("-"))
                                {
                                    WorkNo = WorkNo.Split('-')[0];
                                    WorkNo = WorkNo.Replace("SO" + Convert.ToDateTime(Bill_Date).ToString("yyyyMMddHH"), "");//替换掉SO200505170801
                                }
                                else
                                {
                                    WorkNo = WorkNo.Replace("SO" + Convert.ToDateTime(Bill_Date).ToString("yyyyMMddHH"), "");//替换掉SO200505170801
                                }
                                // The new number is the prefix, then the counter plus one padded
                                // to four digits, "-", Android_Number, the current time as
                                // MMddHHmmss and RN. So "0007" becomes "0008", and an empty max
                                // gives "0001". A counter that is not numeric makes
                                // Convert.ToInt32 throw, which goes to the catch below.
                                MaxNo = "SO" + Convert.ToDateTime(Bill_Date).ToString("yyyyMMddHH") + (Convert.ToInt32(WorkNo == "" ? "0" : WorkNo) + 1).ToString().PadLeft(4, '0') + "-" + FentaRix.Global_Variables.CommonVariable.Android_Number + DateTime.Now.ToString("MMddHHmmss") + RN.ToString().PadLeft(4, '0');
                            }
                            else
                            {
                                // With no rows, the number has no counter or hyphen: just the
                                // prefix, the device number, the time and the random digits.
                                MaxNo = "SO" + Convert.ToDateTime(Bill_Date).ToString("yyyyMMddHH") + FentaRix.Global_Variables.CommonVariable.Android_Number + DateTime.Now.ToString("MMddHHmmss") + RN.ToString().PadLeft(4, '0');
                            }
                            DtMax.Dispose();
                            #endregion
                        }
                        catch
                        {
                            // Any failure in the query or the parsing falls back to the same
                            // counter-less form.
                            MaxNo = "SO" + Convert.ToDateTime(Bill_Date).ToString("yyyyMMddHH") + FentaRix.Global_Variables.CommonVariable.Android_Number + DateTime.Now.ToString("MMddHHmmss") + RN.ToString().PadLeft(4, '0');
                        }
                    }
                }
            }
            catch { }
            return MaxNo;

            #endregion
        }

        //相同已存在的单号
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public System.Collections.Generic.List<string> SelectSub(Android.Content.Context context, string BillName, string BillTypeID, DateTime BillDate, System.Data.SqlClient.SqlCommand SqlComm = null, bool IsAdd = false)
        {
            #region 相同已存在的单号
            // Without a hook an empty list is returned, and NewOrderNo passes it on to its own
            // hook as the same-day list.
            System.Collections.Generic.List<string> IDList = new System.Collections.Generic.List<string>();
            if (User_Change != null)
            {
                IDList = User_Change.SelectSub(context, BillName, BillTypeID, BillDate, SqlComm, false);
            }
            return IDList;
            #endregion
        }

        #region 序列号
        //序列号
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public string SelectStockNum(Android.Content.Context context, string Bill_Name, DataRow _SelectRow, string GoodsID, string BatchNo, string StockID, string Stock_LocationID, double URate = 1, string SizeID = "", string ColorID = "", string PlaceID = "", string FAuxPropID = "")
        {
            #region 序列号
            string StockNumber = "";
            try
            {
                // Returns "" when there is no hook or the hook throws. URate is 1 when omitted,
                // and the size, color, place and aux-property IDs are "".
                if (User_Change != null)
                {
                    StockNumber = User_Change.SelectStockNum( context,  Bill_Name, _SelectRow,  GoodsID,  BatchNo,  StockID,  Stock_LocationID,  URate ,  SizeID, ColorID,  PlaceID, FAuxPropID);
                }
            }
            catch { } 
            return StockNumber;
            #endregion
        }
        #endregion

        #region 获取商品单位
        //获取商品单位清单
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public System.Data.DataTable GoodsUnitList(Android.Content.Context context, string Bill_Name, System.Data.DataRow SelectRow, string GoodsID)
        {
            #region 获取商品单位清单
            // The schema is fixed before the hook runs: unit code, unit name and a double URate
            // conversion rate. Without a hook the caller gets this empty three-column table; if
            // the hook throws, any rows it already added stay.
            DataTable dt = new DataTable();
            dt.Columns.Add("Denomiaor", typeof(string));//计量单位编码 
            dt.Columns.Add("DenomiaorName", typeof(string));//计量单位名称 
            dt.Columns.Add("URate", typeof(double));//转化率、换算率  

            try
            {
                if (User_Change != null)
                {
                    User_Change.GoodsUnitList(context, ref dt, Bill_Name, SelectRow, GoodsID);
                }
            }
            catch { }
            return dt;
            #endregion
        }

        //激活表清单
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public System.Data.DataTable GoodssAuxiliaryList(Android.Content.Context context, string Bill_Name, System.Data.DataRow SelectRow, string GoodsID)
        {
            #region 激活表清单
            // Unlike GoodsUnitList, this table starts with no columns, so its whole schema comes
            // from the hook.
            DataTable dt = new DataTable();
            try
            {
                if (User_Change != null)
                {
                    User_Change.GoodssAuxiliaryList(context,ref dt,Bill_Name, SelectRow,  GoodsID);
                }
            }
            catch { } 
            return dt;
            #endregion
        }

        //获取仓位类型
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Data.DataTable GetStoreType(Android.Content.Context context)
        {
            #region 获取仓位类型
            DataTable dtStoreType = new DataTable();
            try
            {
                if (User_Change != null)
                {
                    // Forwards DefaultFrm_storeSql as set by Set_DefaultFrm_Message. Without a
                    // hook or on failure, an empty table with no columns comes back.
                    dtStoreType = User_Change.GetStoreType(context,FentaRix.Global_Variables.CommonVariable.DefaultFrm_storeSql);
                }
            }
            catch { }

            return dtStoreType;
            #endregion
        }

        //获取商品价格
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Collections.Generic.List<string> GetPriceType()
        {
            #region 获取商品价格   
            // An empty list is the result when there is no hook or the hook throws.
            System.Collections.Generic.List<string> PriceList = new System.Collections.Generic.List<string>();
            try
            {
                if (User_Change != null)
                {
                    PriceList = User_Change.GetPriceType( );
                }
            }
            catch { }
            return PriceList;
            #endregion
        }

        //获取商品折扣
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double DiscountFollow(Android.Content.Context context, string Bill_Name, string GoodsID, string ClientID, string UnitID)
        {
            #region 获取商品折扣 
            try
            {
                // 0 is returned both without a hook and when the hook throws, so callers cannot
                // tell those cases apart from a real result of 0.
                if (User_Change != null)
                {
                    return User_Change.DiscountFollow(context, Bill_Name, GoodsID, ClientID, UnitID);
                }
            }
            catch { }
            return 0;
            #endregion
        }

        //商品价格后退算法
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Data.DataTable PriceFollow(Android.Content.Context context, string Bill_Name, string M_TableName, string M_TableName_CE, string D_TableName, string D_TableName_CE, string Bill_TypeID, CtrlMessage Client, DataRow SelectRow, string GoodsID, string UnitID, string UnitName, double URate, CtrlMessage Stock, bool IsBarCode, string BatchNo = "", string VipCardID = "", List<CtrlMessage> MCtrlList = null, List<CtrlMessage> DCtrlList = null)
        {
            #region 商品价格后退算法 
            // The columns are set before the hook runs: decimal Price, plus the strings PriceName
            // and Price_Type. The hook fills the table by ref; without a hook the caller gets the
            // empty table.
            DataTable dtPrice = new DataTable();
            dtPrice.Columns.Add("Price", typeof(decimal));//商品价格
            dtPrice.Columns.Add("PriceName", typeof(string));//价格名称
            dtPrice.Columns.Add("Price_Type", typeof(string));//价格类型
            try
            {
                if (User_Change != null)
                {
                    User_Change.PriceFollow(context, ref dtPrice, Bill_Name, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID,  Client,  SelectRow,  GoodsID,  UnitID,  UnitName,  URate,  Stock,  IsBarCode,  BatchNo,  VipCardID,  MCtrlList,  DCtrlList);
                }
            }
            catch { }

            return dtPrice;
            #endregion
        }

        //价格策略返回前算法
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string PricePlan(Android.Content.Context context, string BillName, FentaRix.Struct_Class.CtrlMessage Client, FentaRix.Struct_Class.CtrlMessage PriceName, ref double Discount, string VipCardID = "")
        {
            #region  价格策略返回前算法 
            // No try here, so hook exceptions propagate. Without a hook the result is "" and
            // Discount stays as the caller passed it.
            if (User_Change != null)
            {
                return  User_Change.PricePlan(context, BillName, Client,PriceName,ref Discount, VipCardID); 
            }
            return "";
            #endregion
        }
        //自定义价格
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ReadPrice(Android.Content.Context context, string BillName, FentaRix.Struct_Class.CtrlMessage Client, FentaRix.Struct_Class.CtrlMessage PriceName, string VipCardID,  ref FentaRix.Struct_Class.CtrlMessage Price, ref FentaRix.Struct_Class.CtrlMessage Stock, ref FentaRix.Struct_Class.CtrlMessage Ctrl_D_Discount)
        {
            #region  自定义价格
            // Defaults to true without a hook, unlike the false default of the other boolean
            // wrappers here; in that case the three ref controls stay unchanged.
            if (User_Change != null)
            {
                return User_Change.ReadPrice(context,BillName,Client, PriceName, VipCardID,  ref Price, ref Stock, ref Ctrl_D_Discount );
            }
            return true;
            #endregion
        }
        #endregion

        #region 查询可用量
        #region 批次号后退算法
        //批次号后退算法
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Data.DataTable BatchNoFollow(Android.Content.Context context, string Bill_Name, System.Data.DataRow SelectRow, string GoodsID, string StockID, string Stock_LocationID, System.Data.DataTable D_Table, string Obj1 = "", string Obj2 = "", string Obj3 = "", string Obj4 = "", string Obj5 = "")
        {
            #region 批次号后退算法 
            // Five columns are fixed before the hook runs: BatchNo, double YHQTY, ProduceDate and
            // EndDate as DateTime, and Source. Obj1 to Obj5 are passed through unchanged and are
            // "" when omitted.
            DataTable BatchNo = new DataTable();
            BatchNo.Columns.Add("BatchNo", typeof(string));//批次号 
            BatchNo.Columns.Add("YHQTY", typeof(double));//货位
            BatchNo.Columns.Add("ProduceDate", typeof(DateTime));//生产日期 
            BatchNo.Columns.Add("EndDate", typeof(DateTime));//保质有效期
            BatchNo.Columns.Add("Source", typeof(string));//订单类型，如果为订单则为出库可用量(默认), 入库就从入库单中取 

            try
            {
                if (User_Change != null)
                {
                    User_Change.BatchNoFollow(context,ref BatchNo, Bill_Name,SelectRow,GoodsID, StockID,Stock_LocationID,D_Table, Obj1, Obj2, Obj3, Obj4, Obj5);
                }
            }
            catch { }
            return BatchNo;
            #endregion
        }
        #endregion
        #endregion

        #region 是否删除Android单据
        //是否删除Android单据
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public void IsDeleteAndroidBill(Android.Content.Context context,string BillName, ref bool IsDel)
        {
            #region 是否删除
            // IsDel keeps the caller's value when there is no hook or the hook throws before
            // setting it.
            try
            {
                if (User_Change != null)
                {
                    User_Change.IsDeleteAndroidBill(context, BillName, ref IsDel);
                }
            }
            catch { }

            #endregion
        }
        #endregion

        #region 商品信息
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public System.Data.DataTable Select_GoodsMessage(Android.Content.Context context,string BillName, System.Collections.Generic.List<CtrlMessage> M_CtrlList, bool IsPDA, bool IsBarCode, string SelectColumn, string DataType, string SelectValue, string Model, ref BarCodeMessage BarCodeRule, string RowFiler = "", System.Data.DataRow GoodsRow = null)
        {
            #region 商品信息
            // Without a hook this returns null, not an empty table, so callers must check for null
            // before reading rows; only the hook updates BarCodeRule.
            System.Data.DataTable TempDataTable = null;
            if (User_Change != null)
            {
                TempDataTable = User_Change.Select_GoodsMessage(context, BillName, M_CtrlList, IsPDA, IsBarCode, SelectColumn,  DataType, SelectValue, Model, ref BarCodeRule, RowFiler, GoodsRow);
            }
            return TempDataTable;
            #endregion
        }
        #endregion

        #region 商品检查
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public bool SelectGoodsCheck(Android.Content.Context context, string BillName, string SourceBillName, bool IsBill, bool Is_FastBarcode, bool IsSelectBarCode, ref System.Data.DataRow SelectRow, System.Data.DataTable D_Table, System.Data.DataTable Three_Table, FentaRix.Struct_Class.CtrlMessage Client, FentaRix.Struct_Class.CtrlMessage Stock, string Select_GoodsNumber, FentaRix.CompleteHandlers CompleteEvent, FentaRix.CancelHandlers CancelEvent)
        {
            #region 条码信息
            // False without a hook. SelectRow is by ref, so the hook can replace the selected row;
            // the complete and cancel handlers are only passed along.
            bool IsTrue = false;
            if (User_Change != null)
            {
                IsTrue = User_Change.SelectGoodsCheck(context, BillName, SourceBillName, IsBill, Is_FastBarcode, IsSelectBarCode, ref SelectRow, D_Table, Three_Table, Client, Stock, Select_GoodsNumber, CompleteEvent, CancelEvent);
            }

            return IsTrue;
            #endregion
        }
        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static public bool Check_Bill_State(Android.Content.Context context, System.Data.DataRow Data_Row, string BillName, string CheckerColumn)
        {
            #region 删除前数据检查
            // CanMODIFY is false without a hook, so by default a bill counts as not modifiable;
            // hook exceptions are not caught.
            bool CanMODIFY = false;
            if (User_Change != null)
            {
                CanMODIFY = User_Change.Check_Bill_State(context,Data_Row, BillName, CheckerColumn);
            }

            return CanMODIFY;
            #endregion
        }

        #region 查询 主表 资料
        //查询 主表 资料
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Set_Select_M_Table(Android.Content.Context context, bool IsPDA_Bill, string BillName, ref System.Data.DataTable MTable,
            ref System.Data.DataTable DTable, ref System.Collections.Generic.List<CtrlMessage> M_CtrlList, ref System.Collections.Generic.List<CtrlMessage> D_CtrlList, bool IsCheck)
        {
            #region 查询 主表 资料
            // Both tables and both control lists are by ref, so the hook may replace them.
            // Exceptions are swallowed, and the caller keeps whatever state the hook had reached.
            try
            {
                if (User_Change != null)
                {
                    User_Change.Set_Select_M_Table(context, IsPDA_Bill, BillName, ref MTable, ref DTable, ref M_CtrlList, ref D_CtrlList, IsCheck);
                }
            }
            catch { }
            #endregion
        }
        #endregion

        #region 查询单身 资料
        //查询单身 资料
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Set_Select_D_Table(Android.Content.Context context, bool IsPDA_Bill, string BillName, ref System.Data.DataTable MTable,
            ref System.Data.DataTable DTable, ref System.Collections.Generic.List<CtrlMessage> M_CtrlList, ref System.Collections.Generic.List<CtrlMessage> D_CtrlList, bool IsCheck, string M_BillID)
        {
            #region 查询单身 资料
            // Same contract as Set_Select_M_Table, plus M_BillID, which is passed through
            // unchanged.
            try
            {
                if (User_Change != null)
                {
                    User_Change.Set_Select_D_Table(context, IsPDA_Bill, BillName, ref MTable, ref DTable, ref M_CtrlList, ref D_CtrlList, IsCheck, M_BillID);
                }
            }
            catch { }
            #endregion
        }
        #endregion

        #region 查询明细 资料
        //查询明细 资料
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Set_Select_D_Table_Detail(Android.Content.Context context, bool IsPDA_Bill, string BillName, ref System.Data.DataTable MTable,
            ref System.Data.DataTable DTable, ref System.Data.DataTable DTable_Detail, ref System.Collections.Generic.List<CtrlMessage> M_CtrlList, ref System.Collections.Generic.List<CtrlMessage> D_CtrlList, bool IsCheck)
        {
            #region 查询明细 资料
            // Same contract again, with DTable_Detail as a third by-ref table.
            try
            {
                if (User_Change != null)
                {
                    User_Change.Set_Select_D_Table_Detail(context, IsPDA_Bill, BillName, ref MTable, ref DTable, ref DTable_Detail, ref M_CtrlList, ref D_CtrlList, IsCheck);
                }
            }
            catch { }
            #endregion
        }
         #endregion

        #region 保存单据（最后阶段）
        //保存单据（最后阶段）
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SavePDA_M_Last(Android.Content.Context context, string BillName, ref Mono.Data.Sqlite.SqliteCommand SqliteComm, string M_ID, 
            string MID_ColumnName, string M_TableName_CE, string D_TableName_CE, string Bill_TypeID, System.Data.DataTable M_Table ,ref System.Data.DataTable D_Table, 
            System.Collections.Generic.List<CtrlMessage> M_CtrlList )
        {
            #region 保存单据（最后阶段）
            // Parameters are cleared even when no hook is set, so the hook starts from a command
            // with no leftover parameters. A null SqliteComm throws here, outside any try.
            SqliteComm.Parameters.Clear();
            if (User_Change != null)
            {
                // SqliteComm and D_Table are by ref, so the hook may replace the command or the
                // detail table; its exceptions reach the caller.
                User_Change.SavePDA_M_Last(context, BillName, ref SqliteComm, M_ID,   MID_ColumnName,  M_TableName_CE,  D_TableName_CE,  Bill_TypeID, M_Table, ref D_Table, M_CtrlList);

            }

            #endregion
        }
        #endregion
    }
}
