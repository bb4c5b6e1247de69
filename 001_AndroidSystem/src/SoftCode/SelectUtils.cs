using System;
using System.Data;
using System.Globalization;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Net.Sockets;
using System.Collections.Generic;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using System.Data.SqlClient;
using Mono.Data.Sqlite;
using Android.Provider;
using Android.Content.PM;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 查询工具类
    /// </summary>
    class SelectUtils
    {        
        /// <summary>
        /// 获得单据编号
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="BillTypeID"></param>
        /// <param name="IsAdd">是否写入数据库</param>
        /// <returns></returns>
        public static string NewOrderNo(Context context, ref bool IsPDA_DefOrderNo, List<string> OrderNo_Sub, string BillName, string BillTypeID, string Bill_NumberColumn, string _TableName, string _TableName_PDA, SqlCommand SqlComm = null, Object _IsPDA = null, Object Bill_Date = null, bool IsAdd = false, Object obj1 = null, Object obj2 = null, Object obj3 = null, Object obj4 = null, Object obj5 = null)
        {
            // Everything runs inside this try. Any exception, such as a missing numbering rule
            // from SelectSub or a failed conversion, is reported through MessgeError with the bill
            // name, and the method then returns an empty string, so callers must treat "" as "no
            // number issued".
            try
            {
                // BillType is the category key that BillNameValue derives from the screen's bill
                // name. Only the value "POS" changes the path below; every other category uses the
                // configured numbering rule.
                string BillType = FunctionSet.BillNameValue(BillName);

                // Despite its name, IsPDA ends up true when the caller's flag, or the global
                // setting, says the device is not in PDA mode. True selects the server-side
                // numbering below and false selects the local PDA numbering.
                bool IsPDA = true;
                if (_IsPDA != null)
                {
                    // A flag supplied by the caller wins over the global setting.
                    // Convert.ToBoolean throws on a string other than "True" or "False" (in any
                    // case), and that exception lands in the outer catch.
                    IsPDA = !Convert.ToBoolean(_IsPDA);
                }
                else
                {
                    // Without a caller flag, the global System_IsPDA decides, inverted in the same
                    // way.
                    IsPDA = !CommonVariable.System_IsPDA;
                }

                // Bill_Date stays typed as object. A supplied value is turned into a boxed
                // DateTime here, and a value that cannot convert throws into the outer catch; with
                // no value, the global bill start date is used.
                if (Bill_Date != null)
                {
                    Bill_Date = Convert.ToDateTime(Bill_Date);
                }
                else
                {
                    Bill_Date = CommonVariable.Bill_StartDate;
                }

                // BillString is the value returned. The PDA branch also uses it for a moment to
                // hold its query text.
                string BillString = "";
                // Select_POSBillNo holds the text of every server query built below, not only the
                // POS ones.
                string Select_POSBillNo = "";

                // Server-side numbering: every query in this branch runs through SqlComm2 against
                // SQL Server.
                if (IsPDA)
                {
                    //pos机pos单编号
                    SqlCommand SqlComm2;
                    // Reusing the caller's command keeps these lookups on the caller's connection,
                    // and on its transaction if it has one. Without a command, a fresh one is made
                    // on the shared connection.
                    if (SqlComm != null)
                    {
                        SqlComm2 = SqlComm;
                    }
                    else
                    {
                        // SqlCommand.ExecuteScalar needs an open connection, so the shared SqlConn
                        // must already be open. A closed one throws, and the method then returns
                        // an empty number.
                        SqlComm2 = new SqlCommand("", DataBaseConnection.SqlConn);
                    }

                    // _Bill_Date is a typed copy of the bill date, used for formatting the date
                    // segment.
                    DateTime _Bill_Date = Convert.ToDateTime(Bill_Date);

                    // The number is built as SheetType (prefix) + SheetType_Sub (shop part) +
                    // SheetDate (date segment) + a zero-padded serial. SheetMode holds the date
                    // format and SheetSepa the separator, both read from the rule.
                    string SheetType = "";
                    string SheetType_Sub = "";
                    string SheetDate = "";
                    string SheetMode = "";
                    string SheetSepa = "";
                    string SheetFlowNum = "";
                    // SheetCode means two different things: on the rule path it is the serial
                    // width, and on the POS path it is the serial value itself.
                    int SheetCode = 0;

                    if (BillType == "POS")
                    {
                        //单据类型+末两包日期+门店+流水号
                        //yyMMdd-门店-_____
                        SheetDate = _Bill_Date.ToString("yyMMdd");
                        // SheetMode becomes a LIKE pattern in which each of the five underscores
                        // matches exactly one character. Only numbers with a five-character serial
                        // after the store segment are therefore considered; for a store S01 the
                        // pattern reads <yyMMdd>-S01-_____.
                        SheetMode = SheetDate + "-" + Version_Diff_Class.PosStoreID + "-_____";
                        // MAX over no matching rows yields NULL, and isnull turns that into an
                        // empty string. An empty result therefore means this date and store have
                        // no sale yet in t_pos_sale_master.
                        Select_POSBillNo = "  select isnull(Max(sheet_no),'')" +
                                         " From t_pos_sale_master " +
                                         " Where sheet_no like '" + SheetMode + "'";
                        SqlComm2.CommandText = Select_POSBillNo;
                        object objHo = SqlComm2.ExecuteScalar();
                        // When the main sale table has nothing, t_pos_sale_master_fore is searched
                        // with the same pattern, so a serial already used there is continued
                        // instead of restarting.
                        if (objHo == null || string.IsNullOrWhiteSpace(objHo.ToString()))
                        {
                            Select_POSBillNo = " select isnull(Max(sheet_no),'')" +
                                         " From t_pos_sale_master_fore " +
                                         " Where sheet_no like '" + SheetMode + "'";
                            SqlComm2.CommandText = Select_POSBillNo;
                            objHo = SqlComm2.ExecuteScalar();
                        }
                        
                        // If both tables are still empty, the day starts at serial 00001.
                        if (string.IsNullOrWhiteSpace(objHo.ToString()))
                        {
                            objHo = SheetMode.Replace("_____", "00001");
                        }
                        else
                        {
                            // Removing the pattern, with its underscores stripped, leaves only the
                            // serial. For example, a max of <yyMMdd>-S01-00042 leaves 00042, then
                            // 42 + 1 = 43.
                            SheetCode = Convert.ToInt32(objHo.ToString().Replace(SheetMode.Replace("_____", ""), "")) + 1;
                            // The serial is padded back to five digits, giving <yyMMdd>-S01-00043.
                            // PadLeft never truncates, so a serial above 99999 would come out six
                            // digits long.
                            objHo = SheetMode.Replace("_____", SheetCode.ToString().PadLeft(5, '0'));
                        }
                        BillString = objHo.ToString();
                    }
                    else
                    {
                        // For all other bills, SelectSub reads the numbering rule for this bill
                        // name from t_sys_module_no into the ref variables. It throws when no rule
                        // row exists.
                        SelectSub(context, BillName, _TableName, ref SheetType, ref SheetFlowNum, ref SheetMode, ref SheetSepa, ref SheetType_Sub, SqlComm2);
                        // A branch flag of "有" in the rule puts the current ShopID after the
                        // prefix. Any other value, including an empty one, is kept exactly as read
                        // and goes into the number as it stands.
                        if (SheetType_Sub.Trim() == "有")
                        {
                            SheetType_Sub = CommonVariable.ShopID;
                        }
                            
                        // The date segment is chosen by the rule's date_format,
                        // case-insensitively. An unknown or empty format leaves the segment empty,
                        // so the serial is then not tied to any period.
                        SheetDate = "";
                        string SheetMode2 = SheetMode.ToUpper();
                        // SheetSepa comes from SelectSub, whose query always returns an empty sepa
                        // column, so with the shown query the segments carry no separators. For
                        // example, YYMMDD gives a six-digit yyMMdd segment and YYYYMM gives
                        // yyyyMM.
                        switch (SheetMode2)
                        {
                            case "YYYY":
                                SheetDate = _Bill_Date.ToString("yyyy") + SheetSepa; break;
                            case "YYYYMM":
                                SheetDate = _Bill_Date.ToString("yyyy" + SheetSepa + "MM") + SheetSepa; break;
                            case "YYMM":
                                SheetDate = _Bill_Date.ToString("yy" + SheetSepa + "MM") + SheetSepa; break;
                            case "YYMMDD":
                                SheetDate = _Bill_Date.ToString("yy" + SheetSepa + "MM" + SheetSepa + "dd") + SheetSepa; break;
                        }

                        // The counter query returns the stored sheet_value plus one for this
                        // prefix and date segment. When no counter row exists it returns 1,
                        // because isnull turns the NULL max into 0.
                        Select_POSBillNo = "select isnull(max(sheet_value),0) + 1 sheet_value from t_sys_module_flow where module_code='" + SheetType + "' and sheet_date='" + SheetDate + "'";

                        // flow_num from the rule is the serial width. A non-numeric or empty value
                        // throws here, and the method returns an empty number.
                        SheetCode = Convert.ToInt32(SheetFlowNum);
                        SqlComm2.CommandText = Select_POSBillNo;
                        int MaxCode = 1;
                        MaxCode = Convert.ToInt32(SqlComm2.ExecuteScalar());

                        // The final query takes the larger of two candidates: the highest number
                        // already in the bill table plus one, and the counter candidate. Example
                        // with prefix CG, no shop part, a date segment written here as D, and
                        // width 4: an existing max of CGD0007 strips to 0007, the cast gives 7 + 1
                        // = 8, the counter gives 3, so 8 wins.
                        Select_POSBillNo = "select max(sheet_value) sheet_value from (";
                        // PadLeft on an empty string yields SheetCode underscores, so the LIKE
                        // only matches numbers whose serial has exactly that width. When nothing
                        // matches, the cast gives NULL, MAX ignores it and the counter candidate
                        // wins. The bracketed column and table names are taken from the caller's
                        // arguments.
                        Select_POSBillNo = Select_POSBillNo + System.Environment.NewLine + " select cast(Replace(max([" + Bill_NumberColumn + "]),'" + SheetType + SheetType_Sub + SheetDate + "','') as int)+1 sheet_value from [" + _TableName + "] where [" + Bill_NumberColumn + "] like '" + SheetType + SheetType_Sub + SheetDate + "".PadLeft(SheetCode, '_') + "'";
                        Select_POSBillNo = Select_POSBillNo + System.Environment.NewLine + " union";
                        Select_POSBillNo = Select_POSBillNo + System.Environment.NewLine + " select " + MaxCode + " sheet_value";

                        // SBJB is only the alias that the derived table needs.
                        Select_POSBillNo = Select_POSBillNo + System.Environment.NewLine + ")SBJB";
                        SqlComm2.CommandText = Select_POSBillNo;
                        MaxCode = Convert.ToInt32(SqlComm2.ExecuteScalar());

                        // The serial is zero-padded to the configured width; for example, 8 with
                        // width 4 becomes 0008, so the result is CGD0008 in the example above.
                        BillString = SheetType + SheetType_Sub + SheetDate + "" + MaxCode.ToString().PadLeft(SheetCode, '0');

                        // With IsAdd set, a counter row holding 0 is inserted for this prefix and
                        // date segment when none exists yet.
                        if (IsAdd)
                        {
                            Select_POSBillNo = " if (select count(*) from t_sys_module_flow where module_code='" + SheetType + "' and sheet_date='" + SheetDate + "')=0 ";
                            Select_POSBillNo += System.Environment.NewLine + " Insert Into t_sys_module_flow (module_code,sheet_date,sheet_value) values('" + SheetType + "','" + SheetDate + "',0) ";
                            Select_POSBillNo += System.Environment.NewLine + " else ";
                            Select_POSBillNo += System.Environment.NewLine + " update t_sys_module_flow set sheet_value=sheet_value where module_code='" + SheetType + "' and sheet_date='" + SheetDate + "' ";
                            SqlComm2.CommandText = Select_POSBillNo;
                            SqlComm2.ExecuteNonQuery();
                        }
                    }                       
                }
                else
                {
                    //PDA机生成的单据
                    try
                    {
                        // PDA numbering reads the local table named by _TableName_PDA. The pattern
                        // 'PDA_______' has seven underscores, so it only matches PDA followed by
                        // exactly seven characters; the SQL strips PDA and casts the rest to an
                        // integer.
                        BillString = "Select cast(Replace(max([" + Bill_NumberColumn + "]),'PDA','') as int) MaxID from " + _TableName_PDA + " where [" + Bill_NumberColumn + "] like 'PDA_______' Order by [" + Bill_NumberColumn + "] Desc";
                        DataTable NewMaxOrderNo = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, BillString, false, "", 60, false, true);
                        // An aggregate query returns one row. For a max of PDA0000041 the value is
                        // 41, then 41 + 1 = 42, and the new number is PDA0000042, padded back to
                        // seven digits.
                        if (NewMaxOrderNo.Rows.Count > 0)
                        {
                            string MaxOrderNo = NewMaxOrderNo.Rows[0][0].ToString();
                            MaxOrderNo = MaxOrderNo.Replace("PDA", "");
                            BillString = "PDA" + ((Convert.ToInt32(MaxOrderNo) + 1).ToString().PadLeft(7, '0'));
                        }
                        else
                        {
                            BillString = "PDA0000001";
                        }
                        NewMaxOrderNo.Dispose();
                    }
                    catch
                    {
                        // When the table has no PDA rows yet, MAX returns NULL, the cell reads as
                        // an empty string and Convert.ToInt32 throws. This catch is therefore what
                        // issues PDA0000001 for a fresh table, and any other failure here gives
                        // the same number.
                        BillString = "PDA0000001";
                    }
                }

                return BillString;
            }
            catch (Exception ex)
            {
                // The user sees the error with the bill name; the empty return value is the only
                // failure signal the caller gets.
                FunctionSet.MessgeError(context, ex, "", "获取单号错误", BillName);
                return "";
            }
        }

        /// <summary>
        /// 单据单号读取
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillTName"></param>
        /// <param name="TableName"></param>
        /// <param name="Surcode"></param>
        /// <param name="Code"></param>
        /// <param name="Mode"></param>
        /// <param name="Sepa"></param>
        /// <param name="Shop"></param>
        /// <param name="SqlComm"></param>
        private static void SelectSub(Context context, string BillTName, string TableName, ref string Surcode, ref string Code, ref string Mode, ref string Sepa, ref string Shop, SqlCommand SqlComm)
        {
            // Reads the numbering rule for one bill name: the prefix (module_code, '' when NULL),
            // the serial width (flow_num), the date format, the branch flag, and a sepa column
            // that the query always returns as an empty string. SqlText doubles quotes, so a bill
            // name containing ' stays inside the literal.
            string Sql = "select isnull(module_code,'') surcode,flow_num code,date_format mode,'' sepa,branch_no shop from t_sys_module_no where sheet_name='" + SqlText(BillTName) + "'";
            SqlCommand SqlComm1;
            // The caller's command is used when given, so this read shares its connection and
            // transaction.
            if (SqlComm != null)
            {
                SqlComm1 = SqlComm;
            }
            else
            {
                SqlComm1 = new SqlCommand("", DataBaseConnection.SqlConn);
            }
            // The DataTable and the adapter are both disposed once the rule values have been
            // copied out as strings.
            using (DataTable Dtable = new DataTable())
            {
                SqlComm1.CommandText = Sql;
                using (var Ada = new SqlDataAdapter(SqlComm1))
                {
                    // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                    // afterwards; an already open connection is left open.
                    Ada.Fill(Dtable);
                }
                if (Dtable == null)
                {
                    throw new Exception("获取单据编号格式失败！");
                }
                else if (Dtable.Rows.Count > 0)
                {
                    // Only the first row is used if several rules share the same sheet_name.
                    // ToString on DBNull gives an empty string, so a NULL column arrives as ""; an
                    // empty flow_num then fails later, in NewOrderNo's Convert.ToInt32.
                    Surcode = Dtable.Rows[0]["surcode"].ToString();
                    Code = Dtable.Rows[0]["code"].ToString();
                    Mode = Dtable.Rows[0]["mode"].ToString();
                    Sepa = Dtable.Rows[0]["sepa"].ToString();
                    Shop = Dtable.Rows[0]["shop"].ToString();
                }
                else
                {
                    // With no rule row, this exception goes back to NewOrderNo, which reports it
                    // and returns an empty number.
                    throw new Exception("获取单据编号格式失败！");
                }
            }
        }

        /// <summary>
        /// 检索编码规则
        /// </summary>
        /// <returns></returns>
        public static List<string> SelectSub(Context context, string BillName, string BillTypeID, DateTime BillDate, SqlCommand SqlComm = null, bool IsAdd = false)
        {
            return new List<string>();
        }

        /// <summary>
        /// 检查单据审核前数据判断
        /// </summary>
        /// <param name="context"></param>
        public static string Bill_Select_Before_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage CurrCtrl, string CurrSelectString, bool IsCheck, DataRow SelectRow)
        {
            // Works on a copy of the lookup SQL and returns it, possibly with the 【当前机构ID】
            // placeholder replaced by the current shop ID. Nothing else is modified.
            string SelectString = CurrSelectString;
            // For the goods warehouse lookup, the placeholder is replaced only when ShopID is not
            // "00". With "00" the placeholder text stays in the SQL as it is.
            if (BillName == "商品查询仓库")
            {
                if (!CommonVariable.ShopID.Equals("00"))
                {
                    SelectString = SelectString.Replace("【当前机构ID】", CommonVariable.ShopID);
                }
            }
            else if (CurrCtrl != null)
            {
                // For other bills, the current control's column type decides. Only the warehouse
                // and transfer-warehouse types, in the header or the detail, get the placeholder
                // replaced; supplier, customer, salesman, query and unknown types return the SQL
                // unchanged.
                switch (CurrCtrl.ColumnType)
                {
                    case "供应商":
                        break;
                    case "客户":
                        break;
                    case "业务员":
                        break;
                    case "查询":
                        break;
                    case "仓库":
                    case "从表仓库":
                        SelectString = SelectString.Replace("【当前机构ID】", CommonVariable.ShopID);
                        break;
                    case "调拨仓库":
                    case "从表调拨仓库":
                        SelectString = SelectString.Replace("【当前机构ID】", CommonVariable.ShopID);
                        break;
                    default:
                        break;
                }
            }
            // If CurrCtrl is null and the bill is not the warehouse lookup, the input is also
            // returned unchanged.
            return SelectString;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example,
        /// a'b becomes a''b. Null is returned as null, which string concatenation renders as
        /// nothing.
        /// </summary>
        private static string SqlText(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// True only for text that parses as a finite double under the invariant culture. "12",
        /// "-3.5" and "1e3" pass; "1,5", "" and the words NaN or Infinity, which TryParse itself
        /// accepts, are rejected.
        /// </summary>
        private static bool IsSqlNumber(string Value)
        {
            double Number;
            return Value != null
                && double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out Number)
                && !double.IsNaN(Number) && !double.IsInfinity(Number);
        }

        /// <summary>
        /// Leaves a finite number bare and quotes anything else as an escaped string literal. For
        /// example, "12" stays 12 and "A1" becomes 'A1'.
        /// </summary>
        private static string SqlNumber(string Value)
        {
            return IsSqlNumber(Value) ? Value : "'" + SqlText(Value) + "'";
        }

        /// <summary>
        /// 根据商品ID查询详细信息
        /// </summary>
        /// <param name="Context"></param>
        /// <param name="GoodsID"></param>
        /// <returns></returns>
        public static DataTable Select_GoodsMessage(Context context, string BillName, bool IsPDA, bool IsBarCode, string SelectColumn, string DataType, string SelectValue, string Model, string RowFiler = "")
        {
            // m_TableName_Where collects the WHERE clause. It is still empty when the scale-code
            // catch below uses it as the error detail.
            string m_TableName_Where = "";

            //查询 是否有成称的
            try
            {
                // Scale barcodes are only decoded when the "可扫称重码" bill option exists and is
                // ticked with √.
                DataRow _RowSet = FunctionSet.Open_Bill("可扫称重码");
                if (_RowSet != null)
                {
                    if (_RowSet["IsBill"].ToString() == "√")
                    {
                        // A value that already matches an item number, sub-number or barcode in
                        // t_item_info is searched as it is. Only a value with no such match is
                        // treated as a scale barcode.
                        string strSQL = "select item_SaleMode from t_item_info where item_no='" + SqlText(SelectValue) + "' or \titem_subno='" + SqlText(SelectValue) + "' or\titem_barcode='" + SqlText(SelectValue) + "'";
                        if (FunctionSet.ExecuteScalar(context, strSQL) == null)
                        {
                            string BarCodeString = "";
                            // The decoded parts are published through shared Version_Diff_Class
                            // fields, so they are cleared first. Otherwise a quantity or raw code
                            // from an earlier scan could carry over into this one.
                            Version_Diff_Class.Jfsp_Num = "";
                            Version_Diff_Class.pos_fresh_Barocde = "";
                            // The fresh prefix and the quantity prefix come from system
                            // parameters, with defaults of 1 and 25.
                            Version_Diff_Class.pos_fresh_prefix = FunUtils.ParameterInt(Version_Diff_Class.SystemParameter.pos_fresh_prefix, 1).ToString();
                            Version_Diff_Class.pos_num_frefix = FunUtils.ParameterInt(Version_Diff_Class.SystemParameter.pos_num_frefix, 25).ToString();
                            FunUtils.ParameterInt(Version_Diff_Class.SystemParameter.pos_num_frefix, 1);
                            // Decoding needs more than two characters. Shorter values skip it and
                            // are searched exactly as entered.
                            if (!string.IsNullOrWhiteSpace(SelectValue) && SelectValue.Length > 2)
                            {
                                // The first two characters are the prefix. A prefix equal to
                                // pos_num_frefix marks a code that also carries a quantity.
                                string BarcodePrefix = SelectValue.Substring(0, 2).Trim();
                                Version_Diff_Class.pos_fresh_Barocde = SelectValue;

                                if (BarcodePrefix == Version_Diff_Class.pos_num_frefix)
                                {
                                    // Layout: a two-character prefix, a five-character item code
                                    // at index 2, and a five-character quantity at index 7. For
                                    // 2512345000035 with prefix 25, the item code is 12345 and
                                    // Jfsp_Num is 00003. A quantity code shorter than 12
                                    // characters throws here before SelectValue changes, so the
                                    // catch reports it and the search goes on with the raw value.
                                    Version_Diff_Class.Jfsp_Num = SelectValue.Substring(7, 5).Trim();//数量
                                }
                                // A value of seven or more characters is cut down to its item
                                // code. A value of three to six characters throws here, into the
                                // same catch, and is then searched unchanged.
                                SelectValue = SelectValue.Substring(2, 5).Trim();//商品码

                                // The item code is mapped to a goodid through T_BarCode_CE,
                                // matching on barcode, sub-number or code; the same query runs a
                                // second time to read the value. When no row is found, SelectValue
                                // stays the five-character code.
                                BarCodeString = " select top 1 goodid from T_BarCode_CE where barcode='" + SqlText(SelectValue) + "' or item_subno='" + SqlText(SelectValue) + "' or goodcode='" + SqlText(SelectValue) + "'";
                                if (FunctionSet.ExecuteScalar(context, BarCodeString) != null)
                                {
                                    SelectValue = FunctionSet.ExecuteScalar(context, BarCodeString).ToString().Trim();//商品码
                                }

                                // From here on the search is a goods lookup on goodid, not a
                                // barcode lookup, overriding the caller's IsBarCode and
                                // SelectColumn.
                                IsBarCode = false;
                                SelectColumn = "goodid";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Decode errors are only reported. The search below still runs with whatever
                // SelectValue holds at that point.
                FunctionSet.MessgeError(context, ex, "", "扫称重码错误", m_TableName_Where);
            }


            // For purchase bills, rows flagged is_cg sort first; for wholesale bills, rows flagged
            // is_pf sort first. This replaces any RowFiler the caller passed, while other bills
            // keep the caller's value.
            switch (BillName)
            {
                case "采购订货单":
                case "入库验收单":
                case "采购退货单":
                    RowFiler = "order by is_cg desc";
                    break;
                case "批发订货单":
                case "批发销售单":
                case "批发退货单":
                    RowFiler = "order by is_pf desc";
                    break;
                default:
                    break;
            }

            switch (Model)//多个字段用，表示','
            {
                // The bills pass their own search mode here, not an operator ("1"/"2"/"4" the code kind in
                // Bill_Activity, " And"/"OR" in the assembly bill): those look the value up exactly.
                case "=":
                default:
                    {
                        // Exact match: String and DateTime columns are compared with a quoted
                        // literal, and any other type goes through SqlNumber, so "12" becomes =12
                        // while a non-numeric value is still quoted. The value is trimmed here, so
                        // a null SelectValue throws outside any try and reaches the caller.
                        if (DataType == "String" || DataType == "DateTime")
                        {
                            m_TableName_Where = " where [" + SelectColumn + "]='" + SqlText(SelectValue.Trim()) + "'";
                        }
                        else
                        {
                            m_TableName_Where = " where [" + SelectColumn + "]=" + SqlNumber(SelectValue.Trim());
                        }
                        break;
                    }
                case "like":
                    {
                        // like matches the value anywhere in the column; for example, 123 matches
                        // A1234. Unlike the exact match, the like forms do not trim the value.
                        m_TableName_Where = " where [" + SelectColumn + "] like '%" + SqlText(SelectValue) + "%'";
                        break;
                    }
                case "in":
                    {
                        // in wraps the whole value as one quoted item, so the clause only matches
                        // a column equal to the entire string.
                        m_TableName_Where = " where [" + SelectColumn + "] in ('" + SqlText(SelectValue) + "')";
                        break;
                    }
                case "like%":
                    {
                        // like% requires the column to start with the value.
                        m_TableName_Where = " where [" + SelectColumn + "] like '" + SqlText(SelectValue) + "%'";
                        break;
                    }
                case "%like":
                    {
                        // %like requires the column to end with the value.
                        m_TableName_Where = " where [" + SelectColumn + "] like '%" + SqlText(SelectValue) + "'";
                        break;
                    }
            }

            string m_GoodsTableSql = "";
            bool GoodsTableSql = false;
            // In PDA mode, the string returned by CheckSqliteTable is run as a query, and a result
            // above zero is taken to mean that the cached barcode or goods table exists locally.
            if (IsPDA)
            {
                if (IsBarCode)
                {
                    m_GoodsTableSql = FunUtils.CheckSqliteTable(CommonVariable.Select_BarCodeStr_CE);
                }
                else
                {
                    m_GoodsTableSql = FunUtils.CheckSqliteTable(CommonVariable.Select_GoodsStr_CE);
                }
                if (Convert.ToDouble(FunctionSet.ExecuteScalar(context, m_GoodsTableSql, true, false, false)) > 0)
                {
                    GoodsTableSql = true;
                }
            }
            // GoodsTableSql can only be true in PDA mode, so this branch always queries the local
            // cached table by name, with the WHERE clause and the ordering appended.
            if (GoodsTableSql)
            {
                if (IsPDA)
                {
                    if (IsBarCode)
                    {
                        m_GoodsTableSql = "Select * from " + CommonVariable.Select_BarCodeStr_CE + m_TableName_Where + " " + RowFiler;
                    }
                    else
                    {
                        m_GoodsTableSql = "Select * from " + CommonVariable.Select_GoodsStr_CE + m_TableName_Where + " " + RowFiler;
                    }
                }
            }
            else
            {
                // Otherwise the configured base query is wrapped as the derived table PPPPP, so
                // the WHERE clause applies to that query's output columns.
                if (IsBarCode)
                {
                    m_GoodsTableSql = "Select * from  (" + CommonVariable.Select_BarCodeStr + ") PPPPP " + m_TableName_Where + " " + RowFiler;
                }
                else
                {
                    m_GoodsTableSql = "Select * from (" + CommonVariable.Select_GoodsStr + ") PPPPP " + m_TableName_Where + " " + RowFiler;
                }
            }
            try
            {
                // On success the filled table is returned. On any error, the error is reported
                // with the SQL text and null is returned, so callers must check for null.
                DataTable GoodsDataTable = new DataTable();
                GoodsDataTable = FunctionSet.ExecuteFill(context, m_GoodsTableSql, IsPDA, true);
                return GoodsDataTable;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "查询商品信息错误", m_GoodsTableSql);
                return null;
            }
        }

        /// <summary>
        /// 选取商品条件检查
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SourceBillName"></param>
        /// <param name="IsBill">单据窗口</param>
        /// <param name="M_CtrlList"></param>
        /// <param name="Client"></param>
        /// <param name="Stock"></param>
        /// <returns></returns>
        public static bool SelectGoodsCheck(Context context, string BillName, string SourceBillName, bool IsBill, bool Is_FastBarcode, bool IsSelectBarCode, ref DataRow SelectRow, DataTable D_Table, DataTable Three_Table, CtrlMessage Client, CtrlMessage Stock, string Select_GoodsNumber, CompleteHandlers CompleteEvent, CancelHandlers CancelEvent)
        {
            // Records in a shared flag whether the goods came from a barcode, by fast scan or by
            // barcode selection. The single | evaluates both operands and gives the same result as
            // ||.
            if (Is_FastBarcode | IsSelectBarCode)
            {
                Version_Diff_Class.sbra = true;
            }
            else
            {
                Version_Diff_Class.sbra = false;
            }

            //判断商品列字段是否存在
            string BIll_Name = FunctionSet.BillNameValue(BillName);
            string strSQL = "";
            // CurrRow copies the ref parameter because C# lambdas cannot capture ref parameters,
            // and the dialog callbacks below need the row.
            DataRow CurrRow = SelectRow;
            // Goods rows without these columns count as enabled and stock-managed, so the related
            // checks only fire when the source query supplies the column.
            string display_flag = "1";//启用
            if (SelectRow.Table.Columns.Contains("display_flag"))
            {
                display_flag = SelectRow["display_flag"].ToString();//可销售
            }

            string have_stock = "1";
            if (SelectRow.Table.Columns.Contains("have_stock"))
            {
                have_stock = SelectRow["have_stock"].ToString();//可订货
            }

            string isNo = "0";
            // display_flag "0" rejects the goods for every bill. Rejection always takes the form
            // of an Exception whose message is meant for the user, and the row must have a
            // goodname column for that message.
            if (display_flag == isNo)
            {
                throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】已停用！");
            }
            string is_stop = "0";
            if (SelectRow.Table.Columns.Contains("is_stop"))
            {
                is_stop = SelectRow["is_stop"].ToString();
            }
            // is_stop "1" marks the selected unit as stopped.
            isNo = "1";
            if (is_stop == isNo)
            {
                throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】当前单位已停用！");
            }

            // Each case adds bill-specific checks. A throw rejects the goods; returning true means
            // a confirmation dialog is now open and the caller must wait for CompleteEvent or
            // CancelEvent; returning false means the goods may be added at once.
            switch (BIll_Name)
            {
                case "采购订单":
                case "采购入库":

                    // A supplier must be chosen first. The message names the field by its label,
                    // with asterisks and both half-width and full-width spaces removed.
                    if (string.IsNullOrWhiteSpace(Client.ShowText))
                    {
                        throw new Exception("请先选择<" + Client.Ctrl_DataRow["LabName"].ToString().Replace("*", "").Replace(" ", "").Replace("　", "").Replace("\u3000", "").Replace("   ", "") + ">");
                    }
                    // Strict mode (gb_pi_not_item_def_sup = 1): goods that have a default
                    // supplier, meaning one that is neither blank nor "0", may only be bought from
                    // that supplier.
                    if (FunUtils.ParameterInt("gb_pi_not_item_def_sup", 0) == 1)
                    {
                        //得到选择商品的源数据
                        if (!string.IsNullOrWhiteSpace(SelectRow["item_sup_no"].ToString()) && SelectRow["item_sup_no"].ToString().Trim() != "0" && Client.ReturnID != SelectRow["item_sup_no"].ToString())
                        {
                            throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】的默认供应商不是【" + Client.ShowText + "】不能进行采购！");
                        }
                    }
                    else
                    {
                        // Otherwise, and only on non-PDA devices, not_sup_item_in relaxes the rule
                        // using purchase history in view_cg_total. Mode 1 rejects the goods when
                        // the supplier has no history for them and is not their default, mode 2
                        // asks the user instead, and any other value allows the goods.
                        if (!CommonVariable.System_IsPDA)
                        {
                            switch (FunUtils.ParameterInt("not_sup_item_in", 0))
                            {
                                case 1:
                                    // Comparisons with the default supplier are plain string
                                    // equality: ReturnID must equal item_sup_no exactly, and only
                                    // the "0" test trims the value.
                                    if (!string.IsNullOrWhiteSpace(SelectRow["item_sup_no"].ToString()) && SelectRow["item_sup_no"].ToString().Trim() != "0")
                                    {
                                        // In mode 1 the history count runs whenever the goods have
                                        // a default supplier, even when it is the chosen one; the
                                        // default-supplier comparison then lets the goods pass.
                                        strSQL = "select count (*) from view_cg_total where rtrim(sup_no) ='" + SqlText(Client.ReturnID) + "' and rtrim(item_no) ='" + SqlText(SelectRow["goodid"].ToString().Trim()) + "'";
                                        if (FunctionSet.ExecuteScalar(context, strSQL).ToString() == "0" && Client.ReturnID != SelectRow["item_sup_no"].ToString())
                                        {
                                            throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】的默认供应商不是【" + Client.ShowText + "】不能进行采购！");
                                        }
                                    }
                                    break;
                                case 2:
                                    // Mode 2 queries history only when the chosen supplier differs
                                    // from the default.
                                    if (!string.IsNullOrWhiteSpace(SelectRow["item_sup_no"].ToString()) && SelectRow["item_sup_no"].ToString().Trim() != "0" && Client.ReturnID != SelectRow["item_sup_no"].ToString())
                                    {
                                        strSQL = "select count (*) from view_cg_total where rtrim(sup_no) ='" + SqlText(Client.ReturnID) + "' and rtrim(item_no) ='" + SqlText(SelectRow["goodid"].ToString().Trim()) + "'";
                                        // The dialog is built on the UI thread through
                                        // RunOnUiThread. Its buttons pass the barcode flag and the
                                        // goods number to CompleteEvent or CancelEvent.
                                        if (FunctionSet.ExecuteScalar(context, strSQL).ToString() == "0")
                                        {
                                            ((Activity)context).RunOnUiThread(new Action(() =>
                                            {
                                                User_Dialog _dialog = new User_Dialog(context);
                                                _dialog.SetMessage("商品【" + CurrRow["goodname"].ToString() + "】的默认供应商不是【" + Client.ShowText + "】，是否采购？");
                                                _dialog.SetButton1("确定", (s, ex) =>
                                                {
                                                    CompleteEvent?.Invoke(IsSelectBarCode, Select_GoodsNumber);
                                                });
                                                _dialog.SetButton2("取消", (s, ex) =>
                                                {
                                                    CancelEvent?.Invoke(IsSelectBarCode, Select_GoodsNumber);
                                                });
                                                _dialog.Show();
                                            }));
                                            // This returns before the user answers, so the stock
                                            // and sale-only checks below are skipped for goods
                                            // accepted through the dialog.
                                            return true;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Unless gb_pi_notstock_item allows it with a non-zero value, goods that do
                    // not manage stock (have_stock "0") cannot be purchased.
                    if (FunUtils.ParameterInt("gb_pi_notstock_item", 0) == 0 && have_stock == "0")
                    {
                        throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】不管理库存不能采购！");
                    }
                    // display_flag "3" marks goods that may be sold but not bought.
                    if (display_flag == "3")
                    {
                        throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】只能进行销售不能采购！");
                    }

                    break;
                // Purchase returns also need a supplier. Their default-supplier rule comes from
                // sheet_ro_not_sup and looks at no purchase history: mode 1 rejects goods of
                // another default supplier and mode 2 asks for confirmation.
                case "采购退货":
                    if (string.IsNullOrWhiteSpace(Client.ShowText))
                    {
                        throw new Exception("请先选择<" + Client.Ctrl_DataRow["LabName"].ToString().Replace("*", "").Replace(" ", "").Replace("　", "").Replace("\u3000", "").Replace("   ", "") + ">");
                    }
                    if (FunUtils.ParameterInt("gb_pi_notstock_item", 0) == 0 && have_stock == "0")
                    {
                        throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】不管理库存不能退货！");
                    }
                    switch (FunUtils.ParameterInt("sheet_ro_not_sup", 0))//sheet_ro_not_sup 库存出库 买什么卖什么参数参数@
                    {
                        case 1:
                            // Mode 1 throws only when the goods have a default supplier different
                            // from the chosen one; goods without a default supplier always pass.
                            if (!string.IsNullOrWhiteSpace(SelectRow["item_sup_no"].ToString()) && SelectRow["item_sup_no"].ToString().Trim() != "0"
                                    && Client.ReturnID != SelectRow["item_sup_no"].ToString())
                            {
                                throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】的默认供应商不是【" + Client.ShowText + "】不能进行退货！");
                            }
                            break;
                        case 2:
                            if (!string.IsNullOrWhiteSpace(SelectRow["item_sup_no"].ToString()) && SelectRow["item_sup_no"].ToString().Trim() != "0"
                                && Client.ReturnID != SelectRow["item_sup_no"].ToString())
                            {
                                ((Activity)context).RunOnUiThread(new Action(() =>
                                {
                                    User_Dialog _dialog = new User_Dialog(context);
                                    _dialog.SetMessage("商品【" + CurrRow["goodname"].ToString() + "】的默认供应商不是【" + Client.ShowText + "】，是否退货？");
                                    _dialog.SetButton1("确定", (s, ex) =>
                                    {
                                        CompleteEvent?.Invoke(IsSelectBarCode, Select_GoodsNumber);
                                    });
                                    _dialog.SetButton2("取消", (s, ex) =>
                                    {
                                        CancelEvent?.Invoke(IsSelectBarCode, Select_GoodsNumber);
                                    });
                                    _dialog.Show();
                                }));
                                // As for purchases, the user's answer arrives later through the
                                // callbacks.
                                return true;
                            }
                            break;
                        default:
                            break;
                    }

                    break;
                // Sales need a customer, and display_flag "4" marks goods that are stopped for
                // sale.
                case "销售订单":
                case "销售出库":
                    if (string.IsNullOrWhiteSpace(Client.ShowText))
                    {
                        throw new Exception("请先选择<" + Client.Ctrl_DataRow["LabName"].ToString().Replace("*", "").Replace(" ", "").Replace("　", "").Replace("\u3000", "").Replace("   ", "") + ">");
                    }
                    if (display_flag == "4")
                    {
                        throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】已停止销售！");
                    }

                    // Duplicate-scan checks only apply to the wholesale sales screen when the
                    // goods were added by fast barcode. Each detail row of D_Table is compared by
                    // barcode with the selected row, which must therefore have a barcode column.
                    if (BillName == "批发销售单" && Is_FastBarcode)
                    {
                        // The interrupting option throws on the first duplicate, so the
                        // prompt-only option below is not reached in that case.
                        DataRow _RowSet = FunctionSet.Open_Bill("销售单扫码重复提示(中断)");
                        if (_RowSet != null && _RowSet["IsBill"].ToString() == "√")
                        {
                            if (D_Table.Columns.Contains("barcode") & D_Table.Columns.Contains("barcode"))
                            {
                                for (int II = 0; II < D_Table.Rows.Count; II++)
                                {
                                    if (D_Table.Rows[II]["barcode"].ToString() == SelectRow["barcode"].ToString()) { throw new Exception("商品已存在"); }
                                }
                            }
                        }
                        // The prompt-only option shows one message for each matching row and then
                        // lets the goods through.
                        _RowSet = FunctionSet.Open_Bill("销售单扫码重复提示(仅提示)");
                        if (_RowSet != null && _RowSet["IsBill"].ToString() == "√")
                        {
                            if (D_Table.Columns.Contains("barcode") & D_Table.Columns.Contains("barcode"))
                            {
                                for (int II = 0; II < D_Table.Rows.Count; II++)
                                {
                                    if (D_Table.Rows[II]["barcode"].ToString() == SelectRow["barcode"].ToString()) { FunctionSet.MessgeError(context, null, "商品已存在", "提示"); }
                                }
                            }
                        }
                    }
                    break;
                // Sales returns: on non-PDA devices with sheet_pf_nosale_return = 1, the customer
                // must have bought the item before, judged by a row count in view_pf_total.
                case "销售退货":
                    if (string.IsNullOrWhiteSpace(Client.ShowText))
                    {
                        throw new Exception("请先选择<" + Client.Ctrl_DataRow["LabName"].ToString().Replace("*", "").Replace(" ", "").Replace("　", "").Replace("\u3000", "").Replace("   ", "") + ">");
                    }
                    if (!CommonVariable.System_IsPDA)
                    {
                        if (FunUtils.ParameterInt("sheet_pf_nosale_return", 0) == 1)//销售不能退未购买的商品
                        {
                            strSQL = "select count (*) from view_pf_total where cust_no ='" + SqlText(Client.ReturnID) + "' and item_no ='" + SqlText(SelectRow["goodid"].ToString()) + "'";
                            if (FunctionSet.ExecuteScalar(context, strSQL).ToString() == "0")
                            {
                                throw new Exception("客户【" + Client.ShowText + "】未购买过" + System.Environment.NewLine + "商品【" + SelectRow["goodname"].ToString() + "】" + System.Environment.NewLine + "不能进行退货！");
                            }
                        }
                    }
                    break;
                // Stocktakes need the stock control filled, and its displayed text is used as the
                // check number.
                case "盘点单":
                    if (string.IsNullOrWhiteSpace(Stock.ShowText))
                    {
                        // Same label clean-up as above, using the stock control's label.
                        throw new Exception("请先选择<" + Stock.Ctrl_DataRow["LabName"].ToString().Replace("*", "").Replace(" ", "").Replace("　", "").Replace("\u3000", "").Replace("   ", "") + ">");
                    }

                    if (FunUtils.ParameterInt("gb_pi_notstock_item", 0) == 0 && have_stock == "0")
                    {
                        throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】不管理库存不能盘点！");
                    }

                    // The goods must be listed in t_check_bak for that check number; a count of 0
                    // rejects them.
                    strSQL = "select count(*) from t_check_bak where check_no='" + SqlText(Stock.ShowText.Trim()) + "'  and item_no='" + SqlText(SelectRow["item_no"].ToString()) + "'";
                    if (FunctionSet.ExecuteScalar(context, strSQL).ToString() == "0")
                    {
                        throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】不在盘点范围！");
                    }
                    break;
                case "POS":

                    if (SelectRow.Table.Columns.Contains("sale_price"))
                    {
                        if (string.IsNullOrWhiteSpace(SelectRow["sale_price"].ToString()))
                        {
                            throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】未设置零售价不能销售！！");
                        }
                        if (Convert.ToDouble(SelectRow["sale_price"].ToString()) == 0)
                        {
                            throw new Exception("商品【" + SelectRow["goodname"].ToString() + "】未设置零售价不能销售！！");
                        }
                    }
                    break;
                default:
                    break;
            }
            // All checks passed and no dialog is open, so the caller can add the goods directly.
            return false;
        }

        /// <summary>
        /// 选取商品单位
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        /// <param name="SelectRow"></param>
        /// <param name="GoodsID"></param>
        /// <returns></returns>
        public static void GoodsUnitList(Context context, ref DataTable UnitTable, string Bill_Name, DataRow SelectRow, string GoodsID)
        {
            try
            {
                string strSQL = "";

                // Lists the goods' units that are not stopped: UnitID from unit_type, UnitName
                // from item_unit_no (or "未定义" when blank), and URate from item_pack.
                strSQL = "select rtrim(unit_type) UnitID,case when isnull(rtrim(item_unit_no),'')='' then '未定义' else rtrim(item_unit_no) end UnitName,rtrim(item_pack) URate from t_item_unit where item_no='" + SqlText(GoodsID) + "' and is_stop=0";

                // The empty table is assigned first, so if the query throws, the caller still gets
                // an empty table instead of its previous one.
                UnitTable = new DataTable();
                UnitTable = FunctionSet.ExecuteFill(context, strSQL);
            }
            catch (Exception ex)
            {
                // Errors are reported to the user with the bill name, not thrown.
                FunctionSet.MessgeError(context, ex, "", "查询商品的多单位表错误", Bill_Name);
            }
        }


        public static void GoodssAuxiliaryList(Context context, ref DataTable UnitTable, string Bill_Name, DataRow SelectRow, string GoodsID)
        {
        }

        #region 单价跟踪 
        /// <summary>
        /// Returns the price-type names offered for price tracking: nine fixed names, followed
        /// either by the configured customer price levels or by the three 客户批发价 names.
        /// </summary>
        public static List<string> GetPriceType()
        {
            List<string> strings = new List<string>();
            try
            {
                string PriceList = "成本价,配送价,批发价,零售价,会员价,进价,约定价,最后价,最低价";
                // With IsUseUserPrice on, a price_level of N adds GetPriceName("Z1") through
                // GetPriceName("ZN"); with N = 2 the list holds 11 names. Levels from Z4 upward
                // reach GetPriceName's default branch, which also reads the user-price dictionary.
                if (FunUtils.ParameterBoolean("IsUseUserPrice", false))
                {
                    int price_level = FunUtils.ParameterInt("price_level", 0);
                    if(price_level> 0)
                    {
                        for(int iP=1; iP <= price_level; iP++)
                        {
                            PriceList = PriceList + "," + GetPriceName("Z" + iP.ToString());
                        }
                    }
                }
                else
                {
                    // Without user prices, the three customer wholesale names are added, for 12
                    // names in all.
                    PriceList = PriceList + ",客户批发价1,客户批发价2,客户批发价3";
                }

                // Splitting with StringSplitOptions.None keeps empty entries, which only arise if
                // a level name is empty.
                string[] sArray = PriceList.Split(new string[] { "," }, StringSplitOptions.None);
                foreach (string i in sArray)
                {
                    strings.Add(i);
                }
            }
            catch
            {
            }
            // Names are added only after the whole string is built, so any failure while building
            // it, for example inside GetPriceName, returns an empty list.
            return strings;
        }

        /// <summary>
        /// Fills PriceTable with one row per available price of the goods unit, using the columns
        /// Price, PriceType (a price name) and ShowValue (the name, a colon and the price cast to
        /// decimal(18,3)). One SELECT per price type is joined with UNION ALL, following the bill's
        /// category. A price type is skipped when a permission list exists and does not name it,
        /// and errors are reported through MessgeError rather than thrown.
        /// </summary>
        public static void PriceFollow(Context context, ref DataTable PriceTable, string Bill_Name, string M_TableName, string M_TableName_CE, string D_TableName, string D_TableName_CE, string Bill_TypeID, CtrlMessage Client, DataRow SelectRow, string GoodsID, string UnitID, string UnitName, double URate, CtrlMessage Stock, bool IsBarCode, string BatchNo = "", string VipCardID = "", List<CtrlMessage> MCtrlList = null, List<CtrlMessage> DCtrlList = null)
        {
            try
            {
                string strSQL = "";
                // GoodsID is escaped once here and then placed as it is into every SELECT below.
                GoodsID = SqlText(GoodsID);
                DataRow _RowSet = null;
                // With the "默认单位" option ticked and an is_cg value on the selected row, purchase
                // bills switch UnitID to the unit flagged is_cg and wholesale bills to the unit
                // flagged is_pf. Any failure in this step is swallowed, and UnitID keeps the
                // caller's value.
                _RowSet = FunctionSet.Open_Bill("默认单位");
                if (_RowSet != null)
                {
                    if (_RowSet["IsBill"].ToString() == "√")
                    {
                        try
                        {
                            if (SelectRow["is_cg"] != System.DBNull.Value)
                            {
                                if (Bill_Name == "采购订货单" || Bill_Name == "入库验收单" || Bill_Name == "采购退货单")
                                {
                                    strSQL = "select unit_type from t_item_unit where item_no='" + GoodsID + "' and is_cg='1'";
                                    UnitID = FunctionSet.ExecuteScalar(context, strSQL).ToString();
                                }
                                else if (Bill_Name == "批发订货单" || Bill_Name == "批发销售单" || Bill_Name == "批发退货单")
                                {
                                    strSQL = "select unit_type from t_item_unit where item_no='" + GoodsID + "' and is_pf='1'";
                                    UnitID = FunctionSet.ExecuteScalar(context, strSQL).ToString();
                                }
                            }
                        }
                        catch { }
                    }
                }

                // supper_id is the escaped ID of the header partner control. It is matched against
                // sup_no in the supplier price table and cust_no in the customer price table, and
                // it stays empty without a Client.
                string supper_id = "";
                if (Client != null)
                {
                    supper_id = SqlText(Client.ReturnID);
                }

                // Cost prices are read for branch_no. When the stock control holds a check number,
                // the current StoreID is used instead.
                string branch_no = "";
                if (Stock != null)
                {
                    branch_no = SqlText(Stock.ReturnID);
                    if (Stock.ColumnType == "盘点单号")//盘点调成本价
                    {
                        branch_no = SqlText(Version_Diff_Class.StoreID);
                    }
                }

                // From here on PriceTable is a fresh empty table. That empty table is what the
                // caller receives when no SELECT is built or when a later step fails.
                PriceTable = new DataTable();
                // UnitID is placed unquoted into "isnull(unit_type,'')=" + UnitID, so a
                // non-numeric value is rejected with a FormatException, which the catch below
                // reports. An empty UnitID is allowed and simply drops the unit filter.
                if (!string.IsNullOrWhiteSpace(UnitID) && !IsSqlNumber(UnitID))
                {
                    throw new FormatException(UnitID);
                }
                string Unit = "";
                //价格权限
                List<string> PriceList = CommonVariable.Price_Jurisdiction;
                bool IsPriceList = false;
                if (PriceList.Count > 0)
                {
                    IsPriceList = true;
                }

                // jh is the string concatenation operator used to build ShowValue: + for SQL
                // Server, and || for the local SQLite store on PDA devices.
                string jh = "+";
                if (CommonVariable.System_IsPDA)
                {
                    jh = "||";
                }
                // isMoreUnit is true when t_item_price holds a row for the current OpenID branch,
                // this goods item and this unit; the price blocks then combine that branch price
                // with the t_item_unit price. Unlike the other filters, this lookup quotes UnitID.
                bool isMoreUnit = false;//机构价
                //有机构零售价才可以对机构零售价赋值
                try
                {
                    strSQL = "select count(*) leg From t_item_price where branch_no='" + CommonVariable.OpenID + "' and item_no='" + GoodsID + "' and unit_type='" + UnitID + "'";
                    if (Convert.ToDouble(FunctionSet.ExecuteScalar(context, strSQL)) > 0)
                    {
                        isMoreUnit = true;
                    }
                }
                catch
                {
                    // Any failure of the lookup counts as no branch price row.
                    isMoreUnit = false;
                }
                // Is_Price_Type is reset to true before each block and cleared when the permission
                // list excludes that price name.
                bool Is_Price_Type = true;//是否使用当前级别
                // The category decides which price types are offered and which table each one is
                // read from.
                switch (FunctionSet.BillNameValue(Bill_Name))
                {
                    case "采购订单":
                    case "采购入库":
                    case "采购退货":
                        // Purchase categories offer the cost price, the purchase price and the
                        // supplier prices from t_sup_price.
                        strSQL = "";

                        //成本价
                        Is_Price_Type = true;
                        // Each block follows the same steps: reset the flag, drop the block if the
                        // permission list lacks its name, add a UNION ALL separator only after an
                        // earlier block, then append the SELECT.
                        if (IsPriceList && !PriceList.Contains("成本价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            // Every SELECT returns the same three columns in the same order, which
                            // UNION ALL requires.
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // Cost comes from t_branch_stock and is multiplied by URate to turn
                            // the stock-unit cost into the cost of the chosen unit: 2.5 × 12 = 30,
                            // shown as 成本价:30.000. Without a branch, one row per branch holding
                            // the item is returned.
                            strSQL += " select isnull(cost_price*" + URate + ",0.000000) [Price],'成本价' [PriceType],'成本价:' " + jh + " cast(cast(isnull(cost_price*" + URate + ",0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_branch_stock where item_no='" + GoodsID + "'";
                            // branch_no was already escaped when it was read above.
                            if (!string.IsNullOrWhiteSpace(branch_no))
                            {
                                strSQL += " and branch_no='" + branch_no + "'";
                            }
                        }

                        //进价
                        Is_Price_Type = true;
                        // Unit names the column that the unit filter applies to, and it is set
                        // again before every block that appends the filter.
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("进价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                // With a branch price row, the first SELECT gives the branch's
                                // nonzero item_in_price, and the second gives the t_item_unit
                                // value only while no branch row for this item holds a zero
                                // item_in_price. UNION, unlike UNION ALL, merges identical rows,
                                // so a branch price and a unit price that are both 10 give a
                                // single row.
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                // Without a branch price row, the purchase price is read from
                                // t_item_unit alone.
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }

                            // The unit filter is appended to the end of the text, so in the
                            // two-SELECT form it only narrows the last SELECT, the one on
                            // t_item_unit.
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //约定价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("约定价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // Supplier agreed price for the chosen supplier from t_sup_price. With
                            // no supplier, supper_id is empty and matches only rows whose sup_no
                            // is ''.
                            strSQL += "select isnull(sup_price,0.000000) [Price],'约定价' [PriceType],'约定价:' " + jh + " cast(cast(isnull(sup_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_sup_price where item_no='" + GoodsID + "' and sup_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //最后价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最后价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // 最后价, 最高价 and 最低价 read last_price, upper_price and lower_price from
                            // the same supplier row, each narrowed by unit when one is given.
                            strSQL += "select isnull(last_price,0.000000) [Price],'最后价' [PriceType],'最后价:' " + jh + " cast(cast(isnull(last_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_sup_price where item_no='" + GoodsID + "' and sup_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //最高价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最高价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += "select isnull(upper_price,0.000000) [Price],'最高价' [PriceType],'最高价:' " + jh + " cast(cast(isnull(upper_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_sup_price where item_no='" + GoodsID + "' and sup_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //最低价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最低价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += "select isnull(lower_price,0.000000) [Price],'最低价' [PriceType],'最低价:' " + jh + " cast(cast(isnull(lower_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_sup_price where item_no='" + GoodsID + "' and sup_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }
                        // The query runs only when at least one price type passed the permission
                        // filter; otherwise PriceTable stays empty.
                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                    case "销售订单":
                    case "销售出库":
                    case "销售退货":
                        // Sales categories offer the branch-aware wholesale, retail and member
                        // prices, then the customer prices from t_cust_price, then the customer
                        // price levels.
                        strSQL = "";

                        //批发价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("批发价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                // Same two-SELECT form as the purchase price: the branch
                                // item_pf_price when nonzero, plus the t_item_unit value while no
                                // branch row holds a zero there.
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }

                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }

                        }

                        //零售价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("零售价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }

                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //会员价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("会员价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }

                        }

                        //客户约定价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("约定价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // The customer agreed price from t_cust_price uses the same 约定价 label
                            // as the supplier price, so a plan entry 约定价 finds it on sales bills.
                            strSQL += "select isnull(cust_price,0.000000) [Price],'约定价' [PriceType],'约定价:' " + jh + " cast(cast(isnull(cust_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_cust_price where item_no='" + GoodsID + "' and cust_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //最后价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最后价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += "select isnull(last_price,0.000000) [Price],'最后价' [PriceType],'最后价:' " + jh + " cast(cast(isnull(last_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_cust_price where item_no='" + GoodsID + "' and cust_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //最高价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最高价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += "select isnull(upper_price,0.000000) [Price],'最高价' [PriceType],'最高价:' " + jh + " cast(cast(isnull(upper_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_cust_price where item_no='" + GoodsID + "' and cust_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //最低价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最低价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += "select isnull(lower_price,0.000000) [Price],'最低价' [PriceType],'最低价:' " + jh + " cast(cast(isnull(lower_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_cust_price where item_no='" + GoodsID + "' and cust_no='" + supper_id + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //当客户价格设置成启用时候
                        if (FunUtils.ParameterBoolean("IsUseUserPrice", false))
                        {
                            // With customer price levels on, level N reads the column
                            // item_zN_price and is labelled GetPriceName("ZN"); for example, level
                            // 2 reads item_z2_price. The permission list is checked against that
                            // label.
                            int price_level = FunUtils.ParameterInt("price_level", 0);
                            if (price_level > 0)
                            {
                                for (int iP = 1; iP <= price_level; iP++)
                                {
                                    string zPRice = GetPriceName("Z" + iP.ToString());
                                    Is_Price_Type = true;
                                    Unit = "unit_type";
                                    if (IsPriceList && !PriceList.Contains(zPRice)) { Is_Price_Type = false; }
                                    if (Is_Price_Type)
                                    {
                                        if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                        if (isMoreUnit)
                                        {
                                            strSQL += " select isnull(item_z" + iP + "_price,0.000000) [Price],'" + zPRice + "' [PriceType],'" + zPRice +
                                                      ":' " + jh + " cast(cast(isnull(item_z" + iP + @"_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                      " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z" + iP + "_price,0.000000)<>0";
                                            strSQL += " union ";
                                            strSQL += " select isnull(item_z" + iP + "_price,0.000000) [Price],'" + zPRice + "' [PriceType],'" + zPRice + ":' " + jh + " cast(cast(isnull(item_z" + iP + @"_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                      " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z" + iP + "_price,0.000000)=0),0)=0";
                                        }
                                        else
                                        {
                                            strSQL += " select isnull(item_z" + iP + "_price,0.000000) [Price],'" + zPRice + "' [PriceType],'" + zPRice +
                                                      ":' " + jh + " cast(cast(isnull(item_z" + iP + @"_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                      " from t_item_unit where item_no='" + GoodsID + "'";
                                        }

                                        if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                        {
                                            strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //客户批发价
                            Is_Price_Type = true;
                            Unit = "unit_type";
                            // Without price levels, the first three level columns are offered
                            // under the fixed names 客户批发价1 to 客户批发价3.
                            if (IsPriceList && !PriceList.Contains("客户批发价1")) { Is_Price_Type = false; }
                            if (Is_Price_Type)
                            {
                                if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                // With a branch row, 客户批发价1 takes the branch's nonzero
                                // item_z1_price, plus the t_item_unit value while no branch row
                                // holds zero in that column.
                                if (isMoreUnit)
                                {
                                    strSQL += " select isnull(item_z1_price,0.000000) [Price],'客户批发价1' [PriceType],'客户批发价1:' " + jh + " cast(cast(isnull(item_z1_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z1_price,0.000000)<>0";
                                    strSQL += " union ";
                                    strSQL += " select isnull(item_z1_price,0.000000) [Price],'客户批发价1' [PriceType],'客户批发价1:' " + jh + " cast(cast(isnull(item_z1_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z1_price,0.000000)=0),0)=0";
                                }
                                else
                                {
                                    strSQL += " select isnull(item_z1_price,0.000000) [Price],'客户批发价1' [PriceType],'客户批发价1:' " + jh + " cast(cast(isnull(item_z1_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                  " from t_item_unit where item_no='" + GoodsID + "'";
                                }
                                if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                {
                                    strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                }
                            }

                            Is_Price_Type = true;
                            Unit = "unit_type";
                            if (IsPriceList && !PriceList.Contains("客户批发价2")) { Is_Price_Type = false; }
                            if (Is_Price_Type)
                            {
                                if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                if (isMoreUnit)
                                {
                                    strSQL += " select isnull(item_z2_price,0.000000) [Price],'客户批发价2' [PriceType],'客户批发价2:' " + jh + " cast(cast(isnull(item_z2_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z2_price,0.000000)<>0";
                                    strSQL += " union ";
                                    strSQL += " select isnull(item_z2_price,0.000000) [Price],'客户批发价2' [PriceType],'客户批发价2:' " + jh + " cast(cast(isnull(item_z2_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z2_price,0.000000)=0),0)=0";
                                }
                                else
                                {
                                    strSQL += " select isnull(item_z2_price,0.000000) [Price],'客户批发价2' [PriceType],'客户批发价2:' " + jh + " cast(cast(isnull(item_z2_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                  " from t_item_unit where item_no='" + GoodsID + "'";
                                }
                                if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                {
                                    strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                }
                            }

                            Is_Price_Type = true;
                            Unit = "unit_type";
                            if (IsPriceList && !PriceList.Contains("客户批发价3")) { Is_Price_Type = false; }
                            if (Is_Price_Type)
                            {
                                if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                if (isMoreUnit)
                                {
                                    strSQL += " select isnull(item_z3_price,0.000000) [Price],'客户批发价3' [PriceType],'客户批发价3:' " + jh + " cast(cast(isnull(item_z3_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z2_price,0.000000)<>0";
                                    strSQL += " union ";
                                    strSQL += " select isnull(item_z3_price,0.000000) [Price],'客户批发价3' [PriceType],'客户批发价3:' " + jh + " cast(cast(isnull(item_z3_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z3_price,0.000000)=0),0)=0";
                                }
                                else
                                {
                                    strSQL += " select isnull(item_z3_price,0.000000) [Price],'客户批发价3' [PriceType],'客户批发价3:' " + jh + " cast(cast(isnull(item_z3_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                  " from t_item_unit where item_no='" + GoodsID + "'";
                                }
                                if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                {
                                    strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                }
                            }
                        }

                        // Runs the combined sales query when any block was added.
                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                       
                        break;
                    case "要货申请":
                    case "机构配出":
                    case "机构直配":
                        // Requisition and distribution categories offer cost, distribution,
                        // wholesale, retail and purchase prices.
                        strSQL = "";

                        //成本价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("成本价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // Same URate-scaled cost as in the purchase categories.
                            strSQL += " select isnull(cost_price*" + URate + ",0.000000) [Price],'成本价' [PriceType],'成本价:' " + jh + " cast(cast(isnull(cost_price*" + URate + ",0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_branch_stock where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(branch_no))
                            {
                                strSQL += " and branch_no='" + branch_no + "'";
                            }
                        }

                        //配送价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("配送价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            bool IsBranchPrice = false;
                            // The distribution price prefers t_ls_branch_price for the branch
                            // given by the first two characters of OutInStoreID, when a row exists
                            // for this goods item (and unit, when one is given). A one-character
                            // OutInStoreID throws here, and the whole lookup is reported as
                            // failed.
                            if (!string.IsNullOrWhiteSpace(Version_Diff_Class.OutInStoreID))
                            {
                                if (Convert.ToDouble(FunctionSet.ExecuteScalar(context, "select count(*) leg from t_ls_branch_price where branch_no='" + SqlText(Version_Diff_Class.OutInStoreID.Substring(0, 2)) + "' and item_no='" + GoodsID + "'" + (string.IsNullOrWhiteSpace(UnitID) ? "" : " and unit_type=" + UnitID))) > 0)
                                {
                                    if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                    // The branch price then gets the unit filter, and
                                    // IsBranchPrice stops the plain distribution price from being
                                    // added as a second row.
                                    strSQL += " select isnull(branch_price,0.000000) [Price],'配送价' [PriceType],'配送价:' " + jh + " cast(cast(isnull(branch_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                  " from t_ls_branch_price where branch_no='" + SqlText(Version_Diff_Class.OutInStoreID.Substring(0, 2)) + "' and item_no='" + GoodsID + "'";
                                    if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                    {
                                        strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                    }
                                    IsBranchPrice = true;
                                }
                            }
                            // Without a branch price row, or without an OutInStoreID, the
                            // item_dist_price from t_item_unit is used.
                            if (!IsBranchPrice)
                            {
                                if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                strSQL += " select isnull(item_dist_price,0.000000) [Price],'配送价' [PriceType],'配送价:' " + jh + " cast(cast(isnull(item_dist_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                                if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                {
                                    strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                }
                            }
                        }

                        //批发价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("批发价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //零售价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("零售价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }

                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //进价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("进价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                    case "仓库调拨":
                    case "库存更正":
                    case "盘点预录":
                        // Transfers, stock corrections and stocktake pre-entries offer cost, the
                        // plain distribution price, wholesale, retail, member and purchase prices.
                        strSQL = "";

                        //成本价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("成本价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += " select isnull(cost_price*" + URate + ",0.000000) [Price],'成本价' [PriceType],'成本价:' " + jh + " cast(cast(isnull(cost_price*" + URate + ",0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_branch_stock where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(branch_no))
                            {
                                strSQL += " and branch_no='" + branch_no + "'";
                            }
                        }

                        //配送价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("配送价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // Here the distribution price always comes from t_item_unit; the
                            // branch price table is not consulted.
                            strSQL += " select isnull(item_dist_price,0.000000) [Price],'配送价' [PriceType],'配送价:' " + jh + " cast(cast(isnull(item_dist_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("批发价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //零售价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("零售价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }

                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //会员价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("会员价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //进价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("进价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                    case "其它出入库":
                        // Other stock movements offer only the URate-scaled cost.
                        strSQL = "";

                        //成本价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("成本价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += " select isnull(cost_price*" + URate + ",0.000000) [Price],'成本价' [PriceType],'成本价:' " + jh + " cast(cast(isnull(cost_price*" + URate + ",0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_branch_stock where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(branch_no))
                            {
                                strSQL += " and branch_no='" + branch_no + "'";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                    case "盘点单":
                        // Stocktake bills take cost from the backup table t_check_bak, narrowed to
                        // the shared check number PD_BillCode when one is set.
                        strSQL = "";

                        //成本价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("成本价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // No URate factor here: the backup cost is used as stored.
                            strSQL += " select isnull(cost_price,0.000000) [Price],'成本价' [PriceType],'成本价:' " + jh + " cast(cast(isnull(cost_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_check_bak where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(Version_Diff_Class.PD_BillCode))
                            {
                                strSQL += " and check_no='" + SqlText(Version_Diff_Class.PD_BillCode) + "'";
                            }
                        }

                        //配送价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("配送价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += " select isnull(item_dist_price,0.000000) [Price],'配送价' [PriceType],'配送价:' " + jh + " cast(cast(isnull(item_dist_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //批发价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("批发价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //零售价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("零售价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }

                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //会员价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("会员价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //进价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("进价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                    case "特殊":
                        // This category ignores the price permission list, so every block below is
                        // always added.
                        strSQL = "";

                        //成本价
                        bool IsJcK = false;
                        // Cost comes from the stocktake backup when the stock control holds a
                        // check number, and from t_branch_stock otherwise. In both forms it is not
                        // multiplied by URate.
                        if (Stock != null)
                        {
                            if (Stock.ColumnType == "盘点单号")//盘点调成本价
                            {
                                IsJcK = true;
                            }
                        }

                        if (IsJcK)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += " select isnull(cost_price,0.000000) [Price],'成本价' [PriceType],'成本价:' " + jh + " cast(cast(isnull(cost_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                      " from t_check_bak where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(Version_Diff_Class.PD_BillCode))
                            {
                                strSQL += " and check_no='" + SqlText(Version_Diff_Class.PD_BillCode) + "'";
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += " select isnull(cost_price,0.000000) [Price],'成本价' [PriceType],'成本价:' " + jh + " cast(cast(isnull(cost_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                        " from t_branch_stock where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(branch_no))
                            {
                                strSQL += " and branch_no='" + branch_no + "'";
                            }
                        }

                        //配送价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                        // The cost block always produced text, so every later block in this
                        // category starts with a UNION ALL separator.
                        strSQL += " select isnull(item_dist_price,0.000000) [Price],'配送价' [PriceType],'配送价:' " + jh + " cast(cast(isnull(item_dist_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                      " from t_item_unit where item_no='" + GoodsID + "'";
                        if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                        {
                            strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                        }

                        //批发价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                        if (isMoreUnit)
                        {
                            strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)<>0";
                            strSQL += " union ";
                            strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                      " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)=0),0)=0";
                        }
                        else
                        {
                            strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "'";
                        }
                        if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                        {
                            strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                        }

                        //零售价
                        Unit = "unit_type";
                        if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                        if (isMoreUnit)
                        {
                            strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)<>0";
                            strSQL += " union ";
                            strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                      " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)=0),0)=0";
                        }
                        else
                        {
                            strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "'";
                        }
                        if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                        {
                            strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                        }

                        //会员价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                        if (isMoreUnit)
                        {
                            strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)<>0";
                            strSQL += " union ";
                            strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                      " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)=0),0)=0";
                        }
                        else
                        {
                            strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "'";
                        }

                        if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                        {
                            strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                        }

                        //进价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                        if (isMoreUnit)
                        {
                            strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)<>0";
                            strSQL += " union ";
                            strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)=0),0)=0";
                        }
                        else
                        {
                            strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "'";
                        }

                        if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                        {
                            strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                        }

                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                    case "POS":
                        // POS offers only the retail and member prices.
                        strSQL = "";

                        //零售价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("零售价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }

                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //会员价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("会员价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                    default:
                        // Any other category offers distribution, wholesale, retail, member and
                        // purchase prices, the POS lowest sale price, the supplier agreed price,
                        // the customer last price and the customer price levels.
                        strSQL = "";

                        //配送价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("配送价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += " select isnull(item_dist_price,0.000000) [Price],'配送价' [PriceType],'配送价:' " + jh + " cast(cast(isnull(item_dist_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "'";
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //批发价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("批发价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_pf_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_pf_price,0.000000) [Price],'批发价' [PriceType],'批发价:' " + jh + " cast(cast(isnull(item_pf_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //零售价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("零售价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_sale_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_sale_price,0.000000) [Price],'零售价' [PriceType],'零售价:' " + jh + " cast(cast(isnull(item_sale_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //会员价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("会员价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_vip_price,0.000000)=0),0)=0";

                            }
                            else
                            {
                                strSQL += " select isnull(item_vip_price,0.000000) [Price],'会员价' [PriceType],'会员价:' " + jh + " cast(cast(isnull(item_vip_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //进价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("进价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            if (isMoreUnit)
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)<>0";
                                strSQL += " union ";
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_in_price,0.000000)=0),0)=0";
                            }
                            else
                            {
                                strSQL += " select isnull(item_in_price,0.000000) [Price],'进价' [PriceType],'进价:' " + jh + " cast(cast(isnull(item_in_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "'";
                            }
                            if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                            {
                                strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                            }
                        }

                        //最低售价
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最低售价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // The lowest sale price is stored per base unit in t_item_info and
                            // multiplied by URate, for example 1.2 × 6 = 7.2. It gets no unit
                            // filter.
                            strSQL += " select isnull(pos_lower_price,0.000000)*" + URate + " [Price],'最低售价' [PriceType],'最低售价:' " + jh + " cast(cast(isnull(pos_lower_price,0.000000)*" + URate + " as decimal(18,3)) as nvarchar) [ShowValue]" +
                                          " from t_item_info where item_no='" + GoodsID + "'";
                        }

                        //约定价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("约定价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            // The agreed price here is read from the supplier table t_sup_price,
                            // while 最后价 just below reads t_cust_price; neither gets the unit
                            // filter in this category.
                            strSQL += "select isnull(sup_price,0.000000) [Price],'约定价' [PriceType],'约定价:' " + jh + " cast(cast(isnull(sup_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_sup_price where item_no='" + GoodsID + "' and sup_no='" + supper_id + "'";
                        }

                        //最后价格
                        Is_Price_Type = true;
                        Unit = "unit_type";
                        if (IsPriceList && !PriceList.Contains("最后价")) { Is_Price_Type = false; }
                        if (Is_Price_Type)
                        {
                            if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                            strSQL += "select isnull(last_price,0.000000) [Price],'最后价' [PriceType],'最后价:' " + jh + " cast(cast(isnull(last_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue] from t_cust_price where item_no='" + GoodsID + "' and cust_no='" + supper_id + "'";
                        }

                        // The same customer price levels as on sales bills, appended after the
                        // agreed and last prices.
                        if (FunUtils.ParameterBoolean("IsUseUserPrice", false))
                        {
                            int price_level = FunUtils.ParameterInt("price_level", 0);
                            if (price_level > 0)
                            {
                                for (int iP = 1; iP <= price_level; iP++)
                                {
                                    string zPRice = GetPriceName("Z" + iP.ToString());
                                    Is_Price_Type = true;
                                    Unit = "unit_type";
                                    if (IsPriceList && !PriceList.Contains(zPRice)) { Is_Price_Type = false; }
                                    if (Is_Price_Type)
                                    {
                                        if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                        if (isMoreUnit)
                                        {
                                            strSQL += " select isnull(item_z" + iP + "_price,0.000000) [Price],'" + zPRice + "' [PriceType],'" + zPRice +
                                                      ":' " + jh + " cast(cast(isnull(item_z" + iP + @"_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                      " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z" + iP + "_price,0.000000)<>0";
                                            strSQL += " union ";
                                            strSQL += " select isnull(item_z" + iP + "_price,0.000000) [Price],'" + zPRice + "' [PriceType],'" + zPRice + ":' " + jh + " cast(cast(isnull(item_z" + iP + @"_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                      " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z" + iP + "_price,0.000000)=0),0)=0";
                                        }
                                        else
                                        {
                                            strSQL += " select isnull(item_z" + iP + "_price,0.000000) [Price],'" + zPRice + "' [PriceType],'" + zPRice +
                                                      ":' " + jh + " cast(cast(isnull(item_z" + iP + @"_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                      " from t_item_unit where item_no='" + GoodsID + "'";
                                        }

                                        if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                        {
                                            strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //客户批发价
                            Is_Price_Type = true;
                            // Without price levels, the three fixed customer wholesale prices
                            // follow instead.
                            Unit = "unit_type";
                            if (IsPriceList && !PriceList.Contains("客户批发价1")) { Is_Price_Type = false; }
                            if (Is_Price_Type)
                            {
                                if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                if (isMoreUnit)
                                {
                                    strSQL += " select isnull(item_z1_price,0.000000) [Price],'客户批发价1' [PriceType],'客户批发价1:' " + jh + " cast(cast(isnull(item_z1_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z1_price,0.000000)<>0";
                                    strSQL += " union ";
                                    strSQL += " select isnull(item_z1_price,0.000000) [Price],'客户批发价1' [PriceType],'客户批发价1:' " + jh + " cast(cast(isnull(item_z1_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z1_price,0.000000)=0),0)=0";
                                }
                                else
                                {
                                    strSQL += " select isnull(item_z1_price,0.000000) [Price],'客户批发价1' [PriceType],'客户批发价1:' " + jh + " cast(cast(isnull(item_z1_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                  " from t_item_unit where item_no='" + GoodsID + "'";
                                }
                                if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                {
                                    strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                }
                            }

                            Is_Price_Type = true;
                            Unit = "unit_type";
                            if (IsPriceList && !PriceList.Contains("客户批发价2")) { Is_Price_Type = false; }
                            if (Is_Price_Type)
                            {
                                if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                if (isMoreUnit)
                                {
                                    strSQL += " select isnull(item_z2_price,0.000000) [Price],'客户批发价2' [PriceType],'客户批发价2:' " + jh + " cast(cast(isnull(item_z2_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z2_price,0.000000)<>0";
                                    strSQL += " union ";
                                    strSQL += " select isnull(item_z2_price,0.000000) [Price],'客户批发价2' [PriceType],'客户批发价2:' " + jh + " cast(cast(isnull(item_z2_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z2_price,0.000000)=0),0)=0";
                                }
                                else
                                {
                                    strSQL += " select isnull(item_z2_price,0.000000) [Price],'客户批发价2' [PriceType],'客户批发价2:' " + jh + " cast(cast(isnull(item_z2_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                  " from t_item_unit where item_no='" + GoodsID + "'";
                                }
                                if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                {
                                    strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                }
                            }

                            Is_Price_Type = true;
                            Unit = "unit_type";
                            if (IsPriceList && !PriceList.Contains("客户批发价3")) { Is_Price_Type = false; }
                            if (Is_Price_Type)
                            {
                                if (!string.IsNullOrWhiteSpace(strSQL)) { strSQL += " \n union all \n "; }
                                if (isMoreUnit)
                                {
                                    strSQL += " select isnull(item_z3_price,0.000000) [Price],'客户批发价3' [PriceType],'客户批发价3:' " + jh + " cast(cast(isnull(item_z3_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z2_price,0.000000)<>0";
                                    strSQL += " union ";
                                    strSQL += " select isnull(item_z3_price,0.000000) [Price],'客户批发价3' [PriceType],'客户批发价3:' " + jh + " cast(cast(isnull(item_z3_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                              " from t_item_unit where item_no='" + GoodsID + "' and isnull((select count(*) leg from t_item_price where branch_no='" + CommonVariable.OpenID + "' and  item_no='" + GoodsID + "' and isnull(item_z3_price,0.000000)=0),0)=0";
                                }
                                else
                                {
                                    strSQL += " select isnull(item_z3_price,0.000000) [Price],'客户批发价3' [PriceType],'客户批发价3:' " + jh + " cast(cast(isnull(item_z3_price,0.000000) as decimal(18,3)) as nvarchar) [ShowValue]" +
                                                  " from t_item_unit where item_no='" + GoodsID + "'";
                                }
                                if (!string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(UnitID))
                                {
                                    strSQL += " and isnull(" + Unit + ",'')=" + UnitID;
                                }
                            }
                        }

                        // Runs the combined query for the remaining categories when any block was
                        // added.
                        if (!string.IsNullOrWhiteSpace(strSQL))
                        {
                            PriceTable = FunctionSet.ExecuteFill(context, strSQL);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the FormatException for a non-numeric UnitID, is reported
                // with the bill name. PriceTable keeps whatever was assigned before the failure.
                FunctionSet.MessgeError(context, ex, "", "查询单价跟踪错误", Bill_Name);
            }
        }

        #region 价格方案
        /// <summary>
        /// 表体给默认的价
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="client"></param>
        /// <param name="PriceName"></param>
        /// <returns></returns>
        public static string PricePlan(Context context, string BillName, CtrlMessage Client, CtrlMessage PriceName,  ref double Discount, string VipCardID = "")
        {
            // Returns the bill's default-price priority as comma-separated price names, highest
            // priority first. ReadPrice takes the first name whose row in the price table has a
            // positive price, and any failure here returns an empty string, which ReadPrice treats
            // as having no plan.
            string _Price_Type = "";
            try
            {
                // user_id is the escaped partner ID, used for the customer lookup on sales bills.
                string user_id = "";
                if (Client != null)
                {
                    user_id = SqlText(Client.ReturnID);
                }

                string _Price_Plan = "";
                string _Price_Plan_Mode = "0";
                if (string.IsNullOrWhiteSpace(_Price_Plan_Mode))
                {
                    _Price_Plan_Mode = "0";
                }
                switch (FunctionSet.BillNameValue(BillName))
                {
                    case "采购订单":
                    case "采购入库":
                    case "采购退货":
                        // Purchase categories read the plan mode from the system parameter
                        // sup_pricetype; an empty value counts as mode 0, and a failed read
                        // returns an empty plan.
                        _Price_Plan = "select param_data From t_sys_param where param_id='sup_pricetype'";
                        // ''最后价,约定价,进价

                        _Price_Plan_Mode = FunctionSet.ExecuteScalar(context, _Price_Plan, null, false).ToString().Trim();
                        if (string.IsNullOrWhiteSpace(_Price_Plan_Mode))
                        {
                            _Price_Plan_Mode = "0";
                        }
                        // Mode 0 gives 最后价,约定价,进价; mode 1 drops the last price; mode 2 puts 最低进价
                        // first; mode 3 uses the purchase price alone; anything else yields 参考购物价.
                        // ReadPrice simply passes over any name that has no row with that
                        // PriceType.
                        switch (_Price_Plan_Mode)
                        {
                            case "0":
                                _Price_Type = "最后价";
                                _Price_Type += ",约定价";
                                _Price_Type += ",进价";
                                break;
                            case "1":
                                _Price_Type = "约定价";
                                _Price_Type += ",进价";
                                break;
                            case "2":
                                _Price_Type = "最低进价";
                                _Price_Type += ",约定价";
                                _Price_Type += ",进价";
                                break;
                            case "3":
                                _Price_Type = "进价";
                                break;
                            default:
                                _Price_Type = "参考购物价";
                                break;
                        }
                        break;
                    case "销售订单":
                    case "销售出库":
                    case "销售退货":
                        // Sales categories read the customer's is_discount as the mode and
                        // price_type as a one-letter price code.
                        string _Pricetype = "P";
                        _Price_Plan_Mode = "0";
                        _Price_Plan = "select is_discount,price_type from t_cust_info where cust_no='" + user_id + "'";
                        using (DataTable Data_Table2 = FunctionSet.ExecuteFill(context, _Price_Plan))
                        {
                            // Without a customer row, the defaults P and 0 remain.
                            if (Data_Table2 != null && Data_Table2.Rows.Count > 0)
                            {
                                _Pricetype = Data_Table2.Rows[0]["price_type"].ToString();
                                _Price_Plan_Mode = Data_Table2.Rows[0]["is_discount"].ToString();
                            }
                        }
                        // Mode 1 puts the agreed price first, mode 2 the last and agreed prices,
                        // and mode 3 the lowest and agreed prices, all ending with the customer's
                        // own price type; mode 4 yields no plan. For example, mode 2 with price
                        // type S gives 最后价,约定价,零售价.
                        switch (_Price_Plan_Mode)
                        {
                            case "1":
                                _Price_Type += "约定价," + GetPriceName(_Pricetype);
                                break;
                            case "2":
                                _Price_Type += "最后价,约定价," + GetPriceName(_Pricetype);
                                break;
                            case "3":
                                _Price_Type += "最低价,约定价," + GetPriceName(_Pricetype);
                                break;
                            case "4":
                                _Price_Type = "";//游标
                                break;
                            default:
                                // Mode 0 and any unknown mode use only the customer's price type;
                                // for example, P gives just 批发价.
                                _Price_Type = GetPriceName(_Pricetype);
                                break;
                        }
                        break;
                    case "要货申请":
                    case "机构配出":
                    case "机构直配":
                        // Requisition and distribution categories read price_type and price_mode
                        // of the branch named by the first two characters of OutInStoreID. A
                        // shorter or missing ID throws, and the method returns an empty plan.
                        string _branch = "C";
                        _Price_Plan_Mode = "0";
                        _Price_Plan = "select price_type,price_mode from t_branch_info where branch_no='" + SqlText(Version_Diff_Class.OutInStoreID.Substring(0, 2)) + "'";
                        using (DataTable Data_Table2 = FunctionSet.ExecuteFill(context, _Price_Plan))
                        {
                            // Without a branch row, the defaults C and 0 remain.
                            if (Data_Table2 != null && Data_Table2.Rows.Count > 0)
                            {
                                _branch = Data_Table2.Rows[0]["price_type"].ToString();
                                _Price_Plan_Mode = Data_Table2.Rows[0]["price_mode"].ToString();
                            }
                        }
                        switch (_Price_Plan_Mode)
                        {
                            case "1":
                                _Price_Type += "约定价," + GetPriceName(_branch);
                                break;
                            case "2":
                                _Price_Type += "最后价,约定价," + GetPriceName(_branch);
                                break;
                            case "3":
                                _Price_Type += "最低价,约定价," + GetPriceName(_branch);
                                break;
                            case "4":
                                _Price_Type = "";//游标
                                break;
                            default:
                                // The default mode lists the branch's price type followed by 最后价
                                // and 配送价; with no branch row this gives 成本价,最后价,配送价.
                                _Price_Type = GetPriceName(_branch);
                                _Price_Type += ",最后价,配送价";
                                break;
                        }
                        break;
                    case "仓库调拨":
                        string _branch2 = "C";
                        _Price_Plan_Mode = "0";
                        // Transfers read db_price_type and db_price_mode of the branch given by
                        // characters 1 and 2 of StoreID, so A01 gives 01. Every mode's plan ends
                        // with 进价.
                        _Price_Plan = "select db_price_type,db_price_mode from t_branch_info where branch_no='" + SqlText(Version_Diff_Class.StoreID.Substring(1, 2)) + "'";
                        using (DataTable Data_Table2 = FunctionSet.ExecuteFill(context, _Price_Plan))
                        {
                            if (Data_Table2 != null && Data_Table2.Rows.Count > 0)
                            {
                                _branch2 = Data_Table2.Rows[0]["db_price_type"].ToString();
                                _Price_Plan_Mode = Data_Table2.Rows[0]["db_price_mode"].ToString();
                            }
                        }
                        switch (_Price_Plan_Mode)
                        {
                            case "1":
                                _Price_Type += "约定价," + GetPriceName(_branch2) + ",进价";
                                break;
                            case "2":
                                _Price_Type += "最后价,约定价," + GetPriceName(_branch2) + ",进价";
                                break;
                            case "3":
                                _Price_Type += "最低价,约定价," + GetPriceName(_branch2) + ",进价";
                                break;
                            case "4":
                                _Price_Type = "进价";//游标
                                break;
                            default:
                                _Price_Type = GetPriceName(_branch2);
                                _Price_Type += ",进价";
                                break;
                        }
                        break;
                    case "库存更正":
                    case "盘点预录":
                    case "盘点单":
                    case "其它出入库":
                        // Stock corrections, stocktakes and other movements default to the cost
                        // price, POS defaults to the retail price, and any other bill to the
                        // wholesale price.
                        _Price_Type = GetPriceName("C");
                        break;
                    case "POS":
                        _Price_Type = GetPriceName("S");
                        break;
                    default:
                        _Price_Type = GetPriceName("P");
                        break;
                }
            }
            catch
            {
                // A failed lookup leaves no plan at all rather than a partial one.
                _Price_Type = "";
            }
            return _Price_Type;
        }

        /// <summary>
        /// Sets the price control from the first plan entry that has a positive price in
        /// Price.ComBoxDataTable. It writes to an EditText, so it must run on the UI thread. It
        /// returns false once a plan was applied, even when no entry matched, and true when there
        /// was no plan or when anything threw, leaving the control as it was at that point.
        /// </summary>
        public static bool ReadPrice(Context context, string BillName, CtrlMessage Client, CtrlMessage PriceName, string VipCardID, ref CtrlMessage Price, ref CtrlMessage Stock, ref CtrlMessage Ctrl_D_Discount)
        {
            try
            {
                // Discount stays 100, so the price is used as it is: price × 100 / 100. PricePlan
                // receives it by ref but does not change it.
                double Discount = 100;

                if (Discount <= 0)
                {
                    Discount = 100;
                }
                //只有当全部成功了，才会填充价格
                string _PricePlan = PricePlan(context, BillName, Client, PriceName, ref Discount, VipCardID);
                if (!string.IsNullOrWhiteSpace(_PricePlan))
                {
                    // With an empty price table no entry can match, so only the zero fallback
                    // below can apply.
                    if (Price.ComBoxDataTable.Rows.Count > 0)
                    {
                        string[] sArray = _PricePlan.Split(new string[] { "," }, StringSplitOptions.None);
                        foreach (string i in sArray)
                        {
                            // Rows are matched by their exact PriceType name, and only the first
                            // match for each name is examined.
                            DataRow[] data_row = Price.ComBoxDataTable.Select("PriceType='" + i + "'");
                            if (data_row.Length > 0)
                            {
                                // Entries with a zero or negative price are skipped and the next
                                // name is tried. For a plan of 最后价,约定价,进价 with prices 0, 8.5 and
                                // 7, the agreed price 8.5 is chosen.
                                if (Convert.ToDouble(data_row[0]["Price"]) > 0)
                                {
                                    // ReturnID is cleared, and the formatted price, the matched
                                    // row and its index in the table are stored on the control.
                                    Price.ReturnID = "";
                                    Price.ShowText = FunctionSet.DecmailToString((Convert.ToDouble(data_row[0]["Price"]) * Discount / 100).ToString());
                                    if (BillName == "其它出入库")
                                    {
                                        // Other stock movements round the shown price to two
                                        // decimals; for example, 3.14159 becomes 3.14.
                                        Price.ShowText = Math.Round(Convert.ToDouble(Price.ShowText), 2).ToString();
                                    }
                                    Price.Ctrl_SelectDataRow = data_row[0];
                                    Price.ComBoxItem_Index = Price.ComBoxDataTable.Rows.IndexOf(data_row[0]);

                                    // Android's setText notifies text watchers even when the text
                                    // is identical, so the field is written only when the value
                                    // differs.
                                    if (((EditText)(Price.CtrlName)).Text != Price.ShowText)
                                    {
                                        ((EditText)(Price.CtrlName)).Text = Price.ShowText;
                                    }
                                    // The first positive entry wins, and later names are not
                                    // examined.
                                    break;
                                }
                            }
                        }
                    }

                    // When nothing matched and the control holds no earlier text, the price is set
                    // to 0 so the field is never left blank. A price already present before this
                    // call is kept.
                    if (string.IsNullOrWhiteSpace(Price.ShowText))
                    {
                        Price.ReturnID = "";
                        Price.ShowText = "0";
                        if (((EditText)(Price.CtrlName)).Text != Price.ShowText)
                        {
                            ((EditText)(Price.CtrlName)).Text = Price.ShowText;
                        }
                    }
                    // False tells the caller that a plan was processed.
                    return false;
                }
            }
            catch
            {
            }
            return true;
        }

        private static string GetPriceName(string type)
        {
            bool IsUseUserPrice = FunUtils.ParameterBoolean("IsUseUserPrice", false);
            switch (type.ToUpper())
            {
                case "C":
                    return "成本价";
                case "D":
                    return "配送价";
                case "I":
                    return "进价";
                case "P":
                    return "批发价";
                case "S":
                    return "零售价";
                case "V":
                    return "会员价";
                case "Z1":
                    if (IsUseUserPrice)
                    {
                        return Version_Diff_Class.UserPriceDic[type.ToLower()];
                    }
                    else
                    {
                        return "客户批发价1";
                    }
                case "Z2":
                    if (IsUseUserPrice)
                    {
                        return Version_Diff_Class.UserPriceDic[type.ToLower()];
                    }
                    else
                    {
                        return "客户批发价2";
                    }
                case "Z3":
                    if (IsUseUserPrice)
                    {
                        return Version_Diff_Class.UserPriceDic[type.ToLower()];
                    }
                    else
                    {
                        return "客户批发价3";
                    }
                default:
                    // Any other code, including the level codes from Z4 upward, reads the
                    // dictionary when user prices are on and otherwise falls back to 零售价.
                    if (IsUseUserPrice)
                    {
                        return Version_Diff_Class.UserPriceDic[type.ToLower()];
                    }
                    else
                    {
                        return "零售价";
                    }
            }
        }
        #endregion
        #endregion

        #region 批号跟踪
        /// <summary>
        /// 判断批号类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BIll_Name"></param>
        /// <param name="_SelectRow"></param>
        /// <param name="GoodsID"></param>
        /// <param name="CurrCtrl"></param>
        /// <param name="IsAddCheck"></param>
        /// <returns></returns>
        public static bool IsBatchonType(Context context, string BIll_Name, DataRow _SelectRow, string GoodsID, ref CtrlMessage CurrCtrl, bool IsAddCheck = false)
        {
            // For batch number, production date and expiry date fields, returns whether the
            // selected goods are batch-managed, and false when no goods row is given. Any other
            // control, or no control, needs no batch decision and gets true.
            bool isTrue = false;
            try
            {
                string _colType;
                if (CurrCtrl != null)
                {
                    _colType = CurrCtrl.ColumnType;
                    switch (_colType)
                    {
                        case "批号":
                        case "生产日期":
                        case "保质日期":
                            break;
                        default:
                            // Other column types return true right away and leave the control
                            // untouched.
                            return true;
                    }
                }
                else
                {
                    // With no control there is nothing to adjust, so the result is also true.
                    return true;
                }

                // Without a goods row, isTrue stays false and the control is left as it is.
                if (_SelectRow != null)
                {
                    string _isBatch = "";
                    // The batch flag may arrive as IsBatchNo or as isBatch, depending on the
                    // source query. Without either column the flag is empty and the goods count as
                    // not batch-managed.
                    if (_SelectRow.Table.Columns.Contains("IsBatchNo"))
                    {
                        _isBatch = _SelectRow["IsBatchNo"].ToString();
                    }
                    else if (_SelectRow.Table.Columns.Contains("isBatch"))
                    {
                        _isBatch = _SelectRow["isBatch"].ToString();
                    }
                    // Lowercasing lets t/true/1 and f/false/0 match in any case; any other value
                    // leaves isTrue false.
                    _isBatch = _isBatch.ToLower();
                    switch (_isBatch)
                    {
                        case "t":
                        case "true":
                        case "1":
                            isTrue = true;
                            break;
                        case "f":
                        case "false":
                        case "0":
                            isTrue = false;
                            break;
                    }
                    // With IsAddCheck, the method only answers the question and leaves the control
                    // untouched.
                    if (!IsAddCheck)
                    {
                        // The select button is first switched off, then switched back on below
                        // only for batch-managed goods.
                        CurrCtrl.IsButtonSelete = false;
                        CurrCtrl.IsButtonSelete = false;
                        // Without a goods ID, only the button reset above takes effect.
                        if (!string.IsNullOrWhiteSpace(GoodsID))
                        {
                            _colType = CurrCtrl.ColumnType;
                            switch (_colType)
                            {
                                case "批号":
                                    if (isTrue)
                                    {
                                        CurrCtrl.IsButtonSelete = true;
                                        // The read-only state is restored from the control's
                                        // configured IsReadOnly value.
                                        CurrCtrl.IsReadOnly = Convert.ToBoolean(CurrCtrl.Ctrl_DataRow["IsReadOnly"]);
                                    }
                                    break;
                                case "生产日期":
                                    if (isTrue)
                                    {
                                        CurrCtrl.IsButtonSelete = true;
                                        CurrCtrl.IsReadOnly = Convert.ToBoolean(CurrCtrl.Ctrl_DataRow["IsReadOnly"]);
                                    }
                                    break;
                                case "保质日期":
                                    if (isTrue)
                                    {
                                        CurrCtrl.IsButtonSelete = true;
                                        CurrCtrl.IsReadOnly = Convert.ToBoolean(CurrCtrl.Ctrl_DataRow["IsReadOnly"]);
                                    }
                                    break;
                                default:
                                    break;
                            }

                            if (isTrue)
                            {
                                // UI changes must run on the main thread. Off that thread they are
                                // posted with RunOnUiThread and applied after this method returns.
                                // Ctrl copies CurrCtrl because a lambda cannot capture a ref
                                // parameter.
                                if (Looper.MyLooper() != Looper.MainLooper)
                                {
                                    CtrlMessage Ctrl = CurrCtrl;
                                    ((Activity)context).RunOnUiThread(new Action(() =>
                                    {
                                        // Batch-managed goods make the field editable and visible.
                                        FunUtils.SetControlReadOnly(ref Ctrl, false);
                                        FunUtils.SetControlVisible(ref Ctrl, false, true);
                                    }));
                                }
                                else
                                {
                                    FunUtils.SetControlReadOnly(ref CurrCtrl, false);
                                    FunUtils.SetControlVisible(ref CurrCtrl, false, true);
                                }
                            }
                            else
                            {
                                if (Looper.MyLooper() != Looper.MainLooper)
                                {
                                    CtrlMessage Ctrl = CurrCtrl;
                                    ((Activity)context).RunOnUiThread(new Action(() =>
                                    {
                                        // Other goods make the field read-only and hidden.
                                        FunUtils.SetControlReadOnly(ref Ctrl, true);
                                        FunUtils.SetControlVisible(ref Ctrl, false, false);
                                    }));
                                }
                                else
                                {
                                    FunUtils.SetControlReadOnly(ref CurrCtrl, true);
                                    FunUtils.SetControlVisible(ref CurrCtrl, false, false);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Any exception is swallowed, and the value decided so far is returned.
            return isTrue;
        }
        public static void BatchNoFollow(Context context, ref DataTable BatchNoTable, string Bill_Name, DataRow SelectRow, string GoodsID, string StockID, string Stock_LocationID)
        {
            try
            {
                // Only creates the empty batch table with its five columns when the caller passes
                // null. An existing table, and any rows in it, is left as it is, and no rows are
                // added.
                if (BatchNoTable == null)
                {
                    BatchNoTable = new DataTable();
                    BatchNoTable.Columns.Add("FBatchNo", typeof(System.String));
                    BatchNoTable.Columns.Add("FQty", typeof(System.Double));
                    BatchNoTable.Columns.Add("FDate", typeof(System.DateTime));//生产日
                    BatchNoTable.Columns.Add("FValidDate", typeof(System.DateTime));
                    BatchNoTable.Columns.Add("ShowValue", typeof(System.String));
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "查询批号跟踪错误", Bill_Name);
            }
        }

        /// <summary>
        /// 查看库存数值
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string SelectStockNum(Context context, string Bill_Name, DataRow _SelectRow, string GoodsID, string BatchNo, string StockID, string Stock_LocationID, double URate = 1, string SizeID = "", string ColorID = "", string PlaceID = "", string FAuxPropID = "")
        {
            try
            {
                // StockID is normalised so that null and the text "null" in any case both mean no
                // stock filter.
                if (StockID == null)
                {
                    StockID = "";
                }
                if (StockID.ToLower() == "null")
                {
                    StockID = "";
                }
                if (StockID == null)
                {
                    StockID = "";
                }

                // Itemstr holds the optional extra condition. It starts as a single space so the
                // SQL stays valid when no filter applies.
                string Itemstr = " ";
                string TableName = "t_branch_stock";
                string ItemStr2 = "item_no";
                string ItemStr3 = "stock_qty";
                //盘点单取备份表数据
                if (Bill_Name == "盘点录入单")
                {
                    // For the stocktake entry screen, the quantity comes from t_check_bak,
                    // narrowed to PD_BillCode when it is set; StockID is ignored there.
                    TableName = "t_check_bak";
                    ItemStr3 = "stock_qty";
                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.PD_BillCode))
                    {
                        Itemstr = " and [check_no]='" + SqlText(Version_Diff_Class.PD_BillCode) + "'";
                    }
                }
                else if (!string.IsNullOrWhiteSpace(StockID))
                {
                    // Otherwise the chosen stock branch is summed when one is given, and all
                    // branches are summed when none is.
                    Itemstr = " and [branch_no]='" + SqlText(StockID) + "'";
                    TableName = "t_branch_stock";
                }

                // The summed base-unit quantity is divided by URate to express it in the chosen
                // unit; for example, 24 pieces with a URate of 12 give 2.
                string BillSql = "select cast(isnull(sum([" + ItemStr3 + "]),0.0)/" + URate + " as float) Qty from [" + TableName + "] where " + ItemStr2 + "='" + SqlText(GoodsID) + "' " + Itemstr;

                double Qty = 0.0;
                DataTable IsMore = FunctionSet.ExecuteFill(context, BillSql, null, true);
                // Sums every returned row, although the aggregate query yields a single one.
                for (int i = 0; i < IsMore.Rows.Count; i++)
                {
                    Qty += Convert.ToDouble(IsMore.Rows[i]["Qty"]);
                }
                // The result is rounded to two decimals and returned as text.
                return FunctionSet.Double_Round(Qty.ToString(), 2).ToString();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "查询库存数量错误", Bill_Name);
                // On any failure the error is reported with the bill name and "0" is returned.
                return "0";
            }
        }
        #endregion

        #region POS机配置

        /// <summary>
        /// 检索POS控件票据种类
        /// </summary>
        public static DataTable GetStoreType(Context context, string SelectSql)
        {
            // Runs the caller's SQL and returns the filled table. On failure the error is
            // swallowed and the empty table created here is returned, so callers cannot tell an
            // error apart from an empty result.
            DataTable dt = new DataTable();

            try
            {
                dt = FunctionSet.ExecuteFill(context, SelectSql);

            }
            catch
            {

            }
            return dt;

        }

        #endregion

        /// <summary>
        /// Always names t_item_info as the goods lookup source, whatever context is passed.
        /// </summary>
        public static string Show_Goods_Frm_SelectName(Context context)
        {
            string _SelectName = "t_item_info";
            return _SelectName;
        }

        public static void Show_Goods_Frm_SelectSql(ref string SelectSql, bool IsSelectBarCode)
        {
        }
    }
}
