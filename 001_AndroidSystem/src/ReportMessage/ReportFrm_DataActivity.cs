/*
 * Customises the report query screen through the IReport_Activity hooks that the XH_Message base
 * class calls. Set_Report_SelectSql merges the user's filter into the report SQL.
 * Set_Report_Control_DataRow describes the filter control for four known column types and returns
 * null for any other. Set_Report_Next_SelectSql builds the drill-down query from the row the user
 * picked, using the stored filters and the helpers Format_Number and Append_Condition, and
 * GoTo_NextActivity opens Report_Detail_Activity. The three remaining hooks are empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using Mono.Data.Sqlite;
using View=Android.Views.View;
using Point=Android.Graphics.Point;
using Android.Telephony;

using FentaRix;
using XH_Message;
using static FentaRix.Struct_Class;

namespace AndroidSystem.ReportMessage
{
    [Activity(Label ="报表查询")]
    public class ReportFrm_DataActivity : XH_Message.ReportFrm_DataActivity, XH_Message.IReport_Activity
    {
        /// <summary>
        /// Builds the report's SQL with the filter text: if the SQL carries the 【附加查询条件】 marker,
        /// the filter replaces it; otherwise the filter is appended to the end.
        /// </summary>
        public string Set_Report_SelectSql(string ReoprtName, string Old_Sqlstr, string Filter, List<CtrlMessage> CtrlList, ref Dictionary<string, string> Filters)
        { 
            // IndexOf is tested against -1, so a marker at any position, including position 0,
            // counts.
            if(Old_Sqlstr.IndexOf("【附加查询条件】")!=-1)
            { 
                if(!string.IsNullOrWhiteSpace(Filter))
                {
                    Old_Sqlstr = Old_Sqlstr.Replace("/*【附加查询条件】*/", "【附加查询条件】");
                    return Old_Sqlstr.Replace("【附加查询条件】", Filter.Replace(" where ", " and ")); 
                }
                else
                {
                    // With an empty or whitespace filter, the marker, commented or not, is simply
                    // removed.
                    Old_Sqlstr = Old_Sqlstr.Replace("/*【附加查询条件】*/", "【附加查询条件】");
                    return Old_Sqlstr.Replace("【附加查询条件】", "");
                }
            }
            else
            {
                // Without a marker the filter is concatenated as is, so it must carry its own
                // leading space and where keyword.
                return Old_Sqlstr + Filter ;
            }
        }

        /// <summary>
        /// Returns the row filled with the complete control definition for the column types 仓库,
        /// 业务员, 制单人 and 客户; each case writes every control column, so no value from an earlier use
        /// of the row is carried over.
        /// </summary>
        public System.Data.DataRow Set_Report_Control_DataRow(string ReoprtName, string LabName, string ColumnName, string ColumnType, string DataType, System.Data.DataRow CtrlDataRow)
        {
            switch (ColumnType)
            {
                // Drop-down (U_ComBox) listing branches from t_branch_info, excluding branch_no
                // '0' and filtering on store_type; branch_no and branch_name are the value
                // columns.
                case "仓库":
                    CtrlDataRow["ColumnName"] = ColumnName;
                    CtrlDataRow["LabName"] = LabName;
                    CtrlDataRow["BindColumn"] = ColumnName;
                    CtrlDataRow["ShowColumn"] = "";
                    CtrlDataRow["FullBindColumn"] = "";
                    CtrlDataRow["FullShowColumn"] = "";
                    CtrlDataRow["ControlType"] = "U_ComBox";
                    CtrlDataRow["ColumnType"] = ColumnType;
                    CtrlDataRow["DataType"] = DataType;
                    CtrlDataRow["SelectTableName"] = "t_branch_info";
                    CtrlDataRow["SelectSql"] = "select branch_no,branch_name from t_branch_info where branch_no<>'0' and store_type=8";
                    CtrlDataRow["DefaultValue"] = "";
                    CtrlDataRow["AutoInfo"] = "";
                    CtrlDataRow["SelectShow"] = "";
                    CtrlDataRow["Android_SelectShow"] = "";
                    CtrlDataRow["Android_SelectShow2"] = "";
                    CtrlDataRow["SelectFind"] = "";
                    CtrlDataRow["SelectValue"] = "branch_no,branch_name";
                    CtrlDataRow["IsNotNull"] = false;
                    CtrlDataRow["ClassSql"] = "";
                    CtrlDataRow["ClassColumn"] = "";
                    CtrlDataRow["RowNum"] = "0";
                    CtrlDataRow["ColumnNum"] = "0";
                    CtrlDataRow["RowNum2"] = "0";
                    CtrlDataRow["ColumnNum2"] = "0";
                    CtrlDataRow["ControlWidth"] = "200";
                    CtrlDataRow["Only"] = false;
                    CtrlDataRow["IsFind"] = false;
                    CtrlDataRow["FindStr"] = "";
                    CtrlDataRow["IsReadOnly"] = false;
                    CtrlDataRow["IsCheck"] = true;
                    CtrlDataRow["IsSum"] = false;
                    CtrlDataRow["SumColumn"] = "";
                    CtrlDataRow["IsEmpty"] = false;
                    CtrlDataRow["Master"] = "";
                    CtrlDataRow["Slave"] = "";
                    CtrlDataRow["MasterColumn"] = "";
                    CtrlDataRow["MasterSlaveRelateColumn"] = "";
                    CtrlDataRow["IsOrder"] = true;
                    CtrlDataRow["SelectGoodsColumn"] = "";
                    CtrlDataRow["IsHelpCode"] = false;
                    CtrlDataRow["HelpCodeColumn"] = "";
                    CtrlDataRow["IsDoubleSelect"] = false;
                    CtrlDataRow["NotValue"] = false;
                    CtrlDataRow["ColumnIsNotNull"] = false;
                    CtrlDataRow["SelectOrderColumn"] = "";
                    CtrlDataRow["IsReLoad"] = false;
                    CtrlDataRow["IsMoreSelected"] = false;
                    return CtrlDataRow;
                // Drop-down over t_emp_info; its query keeps emp_no '0' as well as employees whose
                // is_inner and is_deal flags are both 1.
                case "业务员":
                    CtrlDataRow["ColumnName"] = ColumnName;
                    CtrlDataRow["LabName"] = LabName;
                    CtrlDataRow["BindColumn"] = ColumnName;
                    CtrlDataRow["ShowColumn"] = "";
                    CtrlDataRow["FullBindColumn"] = "";
                    CtrlDataRow["FullShowColumn"] = "";
                    CtrlDataRow["ControlType"] = "U_ComBox";
                    CtrlDataRow["ColumnType"] = ColumnType;
                    CtrlDataRow["DataType"] = DataType;
                    CtrlDataRow["SelectTableName"] = "t_emp_info";
                    CtrlDataRow["SelectSql"] = "select emp_no,emp_name from t_emp_info where emp_no='0' or (is_inner=1 and is_deal=1)";
                    CtrlDataRow["DefaultValue"] = "";
                    CtrlDataRow["AutoInfo"] = "";
                    CtrlDataRow["SelectShow"] = "";
                    CtrlDataRow["Android_SelectShow"] = "";
                    CtrlDataRow["Android_SelectShow2"] = "";
                    CtrlDataRow["SelectFind"] = "";
                    CtrlDataRow["SelectValue"] = "emp_no,emp_name";
                    CtrlDataRow["IsNotNull"] = false;
                    CtrlDataRow["ClassSql"] = "";
                    CtrlDataRow["ClassColumn"] = "";
                    CtrlDataRow["RowNum"] = "0";
                    CtrlDataRow["ColumnNum"] = "0";
                    CtrlDataRow["RowNum2"] = "0";
                    CtrlDataRow["ColumnNum2"] = "0";
                    CtrlDataRow["ControlWidth"] = "200";
                    CtrlDataRow["Only"] = false;
                    CtrlDataRow["IsFind"] = false;
                    CtrlDataRow["FindStr"] = "";
                    CtrlDataRow["IsReadOnly"] = false;
                    CtrlDataRow["IsCheck"] = true;
                    CtrlDataRow["IsSum"] = false;
                    CtrlDataRow["SumColumn"] = "";
                    CtrlDataRow["IsEmpty"] = false;
                    CtrlDataRow["Master"] = "";
                    CtrlDataRow["Slave"] = "";
                    CtrlDataRow["MasterColumn"] = "";
                    CtrlDataRow["MasterSlaveRelateColumn"] = "";
                    CtrlDataRow["IsOrder"] = true;
                    CtrlDataRow["SelectGoodsColumn"] = "";
                    CtrlDataRow["IsHelpCode"] = false;
                    CtrlDataRow["HelpCodeColumn"] = "";
                    CtrlDataRow["IsDoubleSelect"] = false;
                    CtrlDataRow["NotValue"] = false;
                    CtrlDataRow["ColumnIsNotNull"] = false;
                    CtrlDataRow["SelectOrderColumn"] = "";
                    CtrlDataRow["IsReLoad"] = false;
                    CtrlDataRow["IsMoreSelected"] = false;
                    return CtrlDataRow;
                // Drop-down over t_sys_user; the query drops user_id '0', inactive users and the
                // listed oper_type values.
                case "制单人":
                    CtrlDataRow["ColumnName"] = ColumnName;
                    CtrlDataRow["LabName"] = LabName;
                    CtrlDataRow["BindColumn"] = ColumnName;
                    CtrlDataRow["ShowColumn"] = "";
                    CtrlDataRow["FullBindColumn"] = "";
                    CtrlDataRow["FullShowColumn"] = "";
                    CtrlDataRow["ControlType"] = "U_ComBox";
                    CtrlDataRow["ColumnType"] = ColumnType;
                    CtrlDataRow["DataType"] = DataType;
                    CtrlDataRow["SelectTableName"] = "t_sys_user";
                    CtrlDataRow["SelectSql"] = "select user_id,user_name From t_sys_user where user_id<>'0' and oper_type <> '0' and user_status ='1' and oper_type <> '3000'";
                    CtrlDataRow["DefaultValue"] = "";
                    CtrlDataRow["AutoInfo"] = "";
                    CtrlDataRow["SelectShow"] = "";
                    CtrlDataRow["Android_SelectShow"] = "";
                    CtrlDataRow["Android_SelectShow2"] = "";
                    CtrlDataRow["SelectFind"] = "";
                    CtrlDataRow["SelectValue"] = "user_id,user_name";
                    CtrlDataRow["IsNotNull"] = false;
                    CtrlDataRow["ClassSql"] = "";
                    CtrlDataRow["ClassColumn"] = "";
                    CtrlDataRow["RowNum"] = "0";
                    CtrlDataRow["ColumnNum"] = "0";
                    CtrlDataRow["RowNum2"] = "0";
                    CtrlDataRow["ColumnNum2"] = "0";
                    CtrlDataRow["ControlWidth"] = "200";
                    CtrlDataRow["Only"] = false;
                    CtrlDataRow["IsFind"] = false;
                    CtrlDataRow["FindStr"] = "";
                    CtrlDataRow["IsReadOnly"] = false;
                    CtrlDataRow["IsCheck"] = true;
                    CtrlDataRow["IsSum"] = false;
                    CtrlDataRow["SumColumn"] = "";
                    CtrlDataRow["IsEmpty"] = false;
                    CtrlDataRow["Master"] = "";
                    CtrlDataRow["Slave"] = "";
                    CtrlDataRow["MasterColumn"] = "";
                    CtrlDataRow["MasterSlaveRelateColumn"] = "";
                    CtrlDataRow["IsOrder"] = true;
                    CtrlDataRow["SelectGoodsColumn"] = "";
                    CtrlDataRow["IsHelpCode"] = false;
                    CtrlDataRow["HelpCodeColumn"] = "";
                    CtrlDataRow["IsDoubleSelect"] = false;
                    CtrlDataRow["NotValue"] = false;
                    CtrlDataRow["ColumnIsNotNull"] = false;
                    CtrlDataRow["SelectOrderColumn"] = "";
                    CtrlDataRow["IsReLoad"] = false;
                    CtrlDataRow["IsMoreSelected"] = false;
                    return CtrlDataRow;
                // Unlike the other three cases, customers use a U_SelectText control backed by a
                // wider query over t_cust_info.
                case "客户":
                    CtrlDataRow["ColumnName"] = ColumnName;
                    CtrlDataRow["LabName"] = LabName;
                    CtrlDataRow["BindColumn"] = ColumnName;
                    CtrlDataRow["ShowColumn"] = "";
                    CtrlDataRow["FullBindColumn"] = "";
                    CtrlDataRow["FullShowColumn"] = "";
                    CtrlDataRow["ControlType"] = "U_SelectText";
                    CtrlDataRow["ColumnType"] = ColumnType;
                    CtrlDataRow["DataType"] = DataType;
                    CtrlDataRow["SelectTableName"] = "t_cust_info";
                    // isnull(discount,1)*100 yields clientdiscount as a percentage: a discount of
                    // 0.95 becomes 95 and a null discount becomes 100.
                    CtrlDataRow["SelectSql"] = "select cust_no,cust_name,py_code,cust_man,cust_address,cust_zip,cust_email,cust_tel,cust_mobil,cust_fax,manage_type,is_discount,price_type,isnull(discount,1)*100 clientdiscount,freight_payer,deal_man,express_no from t_cust_info where cust_no<>'0' and display_flag <> '0'";
                    CtrlDataRow["DefaultValue"] = "";
                    CtrlDataRow["AutoInfo"] = "";
                    // The three SelectShow strings are identical: '&' separates entries, and each
                    // entry lists label, column, width and type, followed by two further values.
                    CtrlDataRow["SelectShow"] = "编号/cust_no/100/String/-1/1&名称/cust_name/120/String/-1/1&联系人/cust_man/80/String/-1/1&地址/cust_address/120/String/-1/1&电话/cust_tel/120/String/-1/1&手机/cust_mobil/120/String/-1/1&传真/cust_fax/120/String/-1/1&拼音码/py_code/100/String/1/1";
                    CtrlDataRow["Android_SelectShow"] = "编号/cust_no/100/String/-1/1&名称/cust_name/120/String/-1/1&联系人/cust_man/80/String/-1/1&地址/cust_address/120/String/-1/1&电话/cust_tel/120/String/-1/1&手机/cust_mobil/120/String/-1/1&传真/cust_fax/120/String/-1/1&拼音码/py_code/100/String/1/1";
                    CtrlDataRow["Android_SelectShow2"] = "编号/cust_no/100/String/-1/1&名称/cust_name/120/String/-1/1&联系人/cust_man/80/String/-1/1&地址/cust_address/120/String/-1/1&电话/cust_tel/120/String/-1/1&手机/cust_mobil/120/String/-1/1&传真/cust_fax/120/String/-1/1&拼音码/py_code/100/String/1/1";
                    CtrlDataRow["SelectFind"] = "编号/code/名称/fullname/,地址/addr,电话/tel";
                    CtrlDataRow["SelectValue"] = "编号/cust_no,名称/cust_name,助记码/py_code";
                    // Only this case turns on help-code lookup over cust_no and cust_name and sets
                    // IsDoubleSelect to true.
                    CtrlDataRow["IsHelpCode"] = true;
                    CtrlDataRow["HelpCodeColumn"] = "cust_no,cust_name";
                    CtrlDataRow["IsDoubleSelect"] = true;
                    CtrlDataRow["IsNotNull"] = false;
                    CtrlDataRow["ClassSql"] = "";
                    CtrlDataRow["ClassColumn"] = "";
                    CtrlDataRow["RowNum"] = "0";
                    CtrlDataRow["ColumnNum"] = "0";
                    CtrlDataRow["RowNum2"] = "0";
                    CtrlDataRow["ColumnNum2"] = "0";
                    CtrlDataRow["ControlWidth"] = "200";
                    CtrlDataRow["Only"] = false;
                    CtrlDataRow["IsFind"] = false;
                    CtrlDataRow["FindStr"] = "";
                    CtrlDataRow["IsReadOnly"] = false;
                    CtrlDataRow["IsCheck"] = true;
                    CtrlDataRow["IsSum"] = false;
                    CtrlDataRow["SumColumn"] = "";
                    CtrlDataRow["IsEmpty"] = false;
                    CtrlDataRow["Master"] = "";
                    CtrlDataRow["Slave"] = "";
                    CtrlDataRow["MasterColumn"] = "";
                    CtrlDataRow["MasterSlaveRelateColumn"] = "";
                    CtrlDataRow["IsOrder"] = true;
                    CtrlDataRow["SelectGoodsColumn"] = "";
                CtrlDataRow["NotValue"] = false;
                CtrlDataRow["ColumnIsNotNull"] = false;
                CtrlDataRow["SelectOrderColumn"] = "";
                CtrlDataRow["IsReLoad"] = false;
                CtrlDataRow["IsMoreSelected"] = false;
                    return CtrlDataRow;
                // Any other column type returns null and leaves CtrlDataRow untouched.
                default:
                    return null;
            }
        }
        

        /// <summary>
        /// Builds the drill-down SQL from NextFilterColumn, a comma list of entries of the form
        /// source/target/type with an optional fourth part. Each entry adds one condition, taken
        /// either from the stored Filters or from SelectRow. Every entry needs at least three '/'
        /// parts, otherwise the index lookup throws.
        /// </summary>
        public string Set_Report_Next_SelectSql(string ReportName, string Old_Sqlstr, List<CtrlMessage> CtrlList, Dictionary<string, string> Filters, string NextFilterColumn, System.Data.DataRow SelectRow)
        {
            string Result_Sql = "";
            // Starting with a single space keeps Where_Str whitespace-only, so the first
            // Append_Condition call adds " where " and later calls add " and ".
            string Where_Str = " ";
            foreach (string Column_Str in NextFilterColumn.Split(','))
            {
                string[] Column_Parts = Column_Str.Split('/');
                string Source_Column = Column_Parts[0];
                string Target_Column = Column_Parts[1];
                string Column_Type = Column_Parts[2];
                string Filter_Type = "";
                if (Column_Parts.Length > 3)
                { Filter_Type = Column_Parts[3]; }

                // Entries flagged 主 do not read the row; they reuse the filter already stored
                // under the source column, and are skipped if no such filter exists.
                if (Filter_Type == "主")
                {
                    if (Filters.ContainsKey(Source_Column))
                    {
                        // The stored text is reused with the column renamed; every occurrence is
                        // renamed. Example: Filters["branch_no"] = "branch_no='01'" with target
                        // d_branch_no becomes "d_branch_no='01'".
                        string Master_Condition = Filters[Source_Column].Replace(Source_Column, Target_Column);
                        Where_Str = Append_Condition(Where_Str, Master_Condition);
                    }
                }
                else if (SelectRow.Table.Columns.Contains(Source_Column))
                {
                    object Cell_Value = SelectRow[Source_Column];
                    // A null or DBNull cell adds no condition, so the drill-down is not narrowed
                    // on that column.
                    if (Cell_Value != null && Cell_Value != DBNull.Value)
                    {
                        string Condition = "";
                        switch (Column_Type.ToLower())
                        {
                            // Compares without quotes when the value parses as a number; otherwise
                            // Format_Number quotes it.
                            case "int":
                                Condition = Target_Column + "=" + Format_Number(Cell_Value) + " ";
                                break;
                            // Matches the whole calendar day of the value: the column must be on
                            // or after that day and before the next day, with both bounds written
                            // as yyyy-MM-dd and the column name in square brackets.
                            case "datatime":
                                DateTime Day_Value = Convert.ToDateTime(Cell_Value);
                                Condition = "[" + Target_Column + "]>='" + Day_Value.ToString("yyyy-MM-dd")
                                    + "' and [" + Target_Column + "]<'" + Day_Value.AddDays(1d).ToString("yyyy-MM-dd") + "' ";
                                break;
                            // Any other type is compared as text, with single quotes doubled; for
                            // example O'Neil becomes 'O''Neil'.
                            default:
                                Condition = Target_Column + "='" + Cell_Value.ToString().Replace("'", "''") + "' ";
                                break;
                        }
                        Where_Str = Append_Condition(Where_Str, Condition);
                    }
                }
            }

            // An empty or whitespace Old_Sqlstr leaves Result_Sql as "" regardless of the
            // conditions built.
            if (!string.IsNullOrWhiteSpace(Old_Sqlstr))
            {
                // Here the marker must sit past the first character (IndexOf > 0); a marker at
                // position 0 takes the wrapping branch instead.
                if (Old_Sqlstr.IndexOf("【附加查询条件】") > 0)
                {
                    Old_Sqlstr = Old_Sqlstr.Replace("/*【附加查询条件】*/", "【附加查询条件】");
                    // Example: one row condition gives Where_Str "  where a=1 ", which becomes "
                    // and a=1 " and is spliced into the marker, extending the existing WHERE.
                    Result_Sql = Old_Sqlstr.Replace("【附加查询条件】", Where_Str.Replace(" where ", " and "));
                }
                else
                {
                    // Without a marker, the original query is wrapped as a subquery with the alias
                    // AABBBCCC, so the conditions apply to its output columns; with no conditions,
                    // only the space is appended.
                    Result_Sql = "Select * from (" + Old_Sqlstr + ") AABBBCCC " + Where_Str;
                }
            }
            return Result_Sql;
        }

        /// <summary>
        /// Returns the value as an invariant-culture number when it parses with thousands
        /// separators and exponents allowed, so "1,250" becomes 1250; otherwise returns it as a
        /// quoted literal with doubled quotes.
        /// </summary>
        private static string Format_Number(object Cell_Value)
        {
            decimal Number;
            if (decimal.TryParse(Convert.ToString(Cell_Value, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Number))
            { return Number.ToString(CultureInfo.InvariantCulture); }
            return "'" + Cell_Value.ToString().Replace("'", "''") + "'";
        }

        /// <summary>
        /// Joins conditions: a whitespace-only Where_Str gets " where " before the condition, and
        /// any other gets " and ".
        /// </summary>
        private static string Append_Condition(string Where_Str, string Condition)
        {
            if (!string.IsNullOrWhiteSpace(Where_Str))
            { return Where_Str + " and " + Condition; }
            return Where_Str + " where " + Condition;
        }

        /// <summary>
        /// Opens Report_Detail_Activity with the bundle as extras and also as StartActivity's
        /// options argument, then returns false.
        /// </summary>
        public bool GoTo_NextActivity(Context context, ref Bundle bundle)
        {
            Intent intent = new Intent(this, typeof(Report_Detail_Activity));

            intent.PutExtras(bundle);
            StartActivity(intent, bundle);
            return false;
        }

        /// <summary>
        /// This hook and the two below are empty, so the selected data, filter text and control
        /// list pass through unchanged.
        /// </summary>
        public void Select_After(string ReportName, ref System.Data.DataTable Select_Data, ref string ShowCloumnStr, ref bool IsNewShow)
        {
        }

        public void Other_Select(Context context, string ReportName, string selectSql, ref System.Data.DataTable Select_Data, ref string FiterStr, List<CtrlMessage> MFilters_Ctrl)
        {
            
        }


        public void Selected_Combox_After(Context context, ref CtrlMessage CurrCtrl, ref List<CtrlMessage> CtrlList)
        {

        }
    }
}
