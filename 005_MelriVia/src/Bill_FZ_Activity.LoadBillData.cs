/*
 * Sets up the bill screen for the current BillName from the shared XML metadata dataset. It finds
 * the bill type ID, reads the master and detail SQL rows and their column rows, sets user
 * privilege flags, and copies table and column names into activity fields. It then reads the size
 * and colour settings and may hide amount columns. Only after that are the master and detail
 * controls and the data table built. The body sits in one outer try, so a missing required row or
 * column stops the load at that step and shows one error naming the bill.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Data;
using System.Linq;
using FentaRix;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        #region 获取XML基础参数
        private void LoadBillData()
        {
            try
            {
                #region 获取XML基础参数
                // BillName is placed inside quotes in the filter. The [0] throws if no Bill_Type
                // row matches, which jumps to the outer catch. The filters that follow compare
                // Bill_Type_ID to Bill_XMLID with no quotes.
                Bill_XMLID = CommonVariable.DataSet_XML_Message.Tables["Bill_Type"].Select("ParentRowName='" + BillName + "' ")[0]["ID"].ToString();
                M_SqlRow = CommonVariable.DataSet_XML_Message.Tables["Bill_M_Sql"].Select("Bill_Type_ID=" + Bill_XMLID)[0];
                D_SqlRow = CommonVariable.DataSet_XML_Message.Tables["Bill_D_Sql"].Select("Bill_Type_ID=" + Bill_XMLID)[0];
                DataTable M_DataBase_Table = CommonVariable.DataSet_XML_Message.Tables["Column_M_Table_Message"];
                DataTable D_DataBase_Table = CommonVariable.DataSet_XML_Message.Tables["Column_D_Table_Message"];
                M_CtrlRows = M_DataBase_Table.Select("Bill_Type_ID=" + Bill_XMLID);
                D_CtrlRows = D_DataBase_Table.Select("Bill_Type_ID=" + Bill_XMLID);
                DataRow[] PrivilegeRow = null;
                // The privilege lookup has its own try. If it fails, PrivilegeRow becomes null and
                // the User_Privilege flags are left unchanged instead of stopping the load.
                try
                {
                    PrivilegeRow = CommonVariable.BillMessage_Table.Select("BillName='" + BillName + "' ");
                }
                catch
                {
                    PrivilegeRow = null;
                }
                if (PrivilegeRow != null && PrivilegeRow.Length > 0)
                {
                    // Only the first matching row is used. A flag is true when the column's
                    // trimmed text is not blank, so "1" and "N" both give true, while an empty or
                    // all-space value gives false.
                    User_Privilege.IsBarCodeOnly = PrivilegeRow[0]["BarCodeOnly"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsBarCodes_Select = PrivilegeRow[0]["BarCodes_Select"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsBill_AddNew = PrivilegeRow[0]["Bill_AddNew"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsBill_Change = PrivilegeRow[0]["Bill_Change"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsBill_Check = PrivilegeRow[0]["Bill_Check"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsNumberReadOnly = PrivilegeRow[0]["IsNumberReadOnly"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsPriceReadOnly = PrivilegeRow[0]["IsPriceReadOnly"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsPriceSelect = PrivilegeRow[0]["IsPriceSelect"].ToString().Trim() != "" ? true : false;
                    User_Privilege.IsPrint = PrivilegeRow[0]["IsPrint"].ToString().Trim() != "" ? true : false;
                    // This column is read in its own try, so a table without IsNotShowPrice leaves
                    // that flag as it was.
                    try { User_Privilege.IsNotShowPrice = PrivilegeRow[0]["IsNotShowPrice"].ToString().Trim() != "" ? true : false; }
                    catch { }
                }
                // DateField is optional here. The fields read next are not guarded, so if any of
                // those columns is missing the outer catch ends the load.
                try { BillData_Column = M_SqlRow["DateField"].ToString(); }//单据时间列
                catch { }
                MasterExtraColumns = M_SqlRow["ExtraColumns"].ToString();
                M_Insert_ColumnList = M_SqlRow["Insert_ColumnList"].ToString();
                D_Insert_ColumnList = D_SqlRow["Insert_ColumnList"].ToString();
                M_Update_ColumnList = M_SqlRow["Update_ColumnList"].ToString();
                M_TableName = M_SqlRow["TableName"].ToString();
                D_TableName = D_SqlRow["TableName"].ToString();
                M_ID_ColumnName = M_SqlRow["ID_Column"].ToString();
                D_Index_ColumnName = D_SqlRow["Index_Column"].ToString();
                Bill_TypeColumnName = M_SqlRow["Bill_TypeColumnName"].ToString();
                D_Qty_ColumnName = D_SqlRow["Qty_Column"].ToString();
                D_Price_ColumnName = D_SqlRow["Price_Column"].ToString();
                M_Checker_ColumnName = M_SqlRow["Checker_Column"].ToString();
                M_BillNo_ColumnName = M_SqlRow["Number_Column"].ToString();
                D_GoodsID_ColumnName = D_SqlRow["Goods_Column"].ToString();
                D_ID_ColumnName = D_SqlRow["ID_Column"].ToString();
                D_M_ID_ColumnName = D_SqlRow["MID_Column"].ToString();//外键
                // This takes the same Checker_Column value as M_Checker_ColumnName.
                M_Creater_ColumnName = M_SqlRow["Checker_Column"].ToString();
                Bill_TypeID = M_SqlRow["Bill_Type_ID"].ToString();
                // The characters that FunctionSet.Chr returns for 10 and 13 are removed, leaving
                // ShowGoodsList as a single line.
                ShowGoodsList = D_SqlRow["ShowList"].ToString().Replace(FunctionSet.Chr(10), "");
                ShowGoodsList = ShowGoodsList.Replace(FunctionSet.Chr(13), "");
                try { M_TableName_CE = M_SqlRow["TableName_CE"].ToString(); }
                catch { }
                // When no name is configured, a default is built. For example, M_TableName "BillM"
                // with Bill_TypeID "7" gives "BillM_CE7".
                if (M_TableName_CE == "") { M_TableName_CE = M_TableName + "_CE" + Bill_TypeID; }
                //主栏ID类型
                try
                {
                    // The type of the master ID column comes from the column row whose
                    // C_Table_Name equals M_ID_ColumnName. If no such row exists, the catch leaves
                    // M_ID_ColumnType unchanged.
                    DataRow SqlRow = CommonVariable.DataSet_XML_Message.Tables["Column_M_Table_Message"].Select("Bill_Type_ID=" + Bill_XMLID + " and C_Table_Name='" + M_ID_ColumnName + "' ")[0];
                    M_ID_ColumnType = SqlRow["C_Type"].ToString();
                }
                catch { }
                // The bill type column is optional. When it is blank, the type lookup is skipped.
                if (Bill_TypeColumnName != "")
                {
                    try
                    {
                        DataRow SqlRow = CommonVariable.DataSet_XML_Message.Tables["Column_M_Table_Message"].Select("Bill_Type_ID=" + Bill_XMLID + " and C_Table_Name='" + Bill_TypeColumnName + "' ")[0];
                        Bill_TypeID_Type = SqlRow["C_Type"].ToString();
                    }
                    catch { }
                }
                // Convert.ToBoolean accepts "True" or "False" text. A null or other value in
                // StopRownoSum throws, and the outer catch ends the load.
                MasterEnabled = Convert.ToBoolean(M_SqlRow["StopRownoSum"]);
                DetailEnabled = Convert.ToBoolean(D_SqlRow["StopRownoSum"]);
                try { D_TableName_CE = D_SqlRow["TableName_CE"].ToString(); }
                catch { }
                if (D_TableName_CE == "") { D_TableName_CE = D_TableName + "_CE" + Bill_TypeID; }
                // Each comma-separated name is upper-cased and appended. For example, "id,qty"
                // adds "ID" and "QTY". An empty ColumnListText adds one empty entry, and nothing
                // is cleared first.
                string[] Columns = ColumnListText.Split(',');
                for (int i = 0; i < Columns.Length; i++)
                {
                    ColumnNameList.Add(Columns[i].ToUpper());
                }
                #endregion
                #region 获取款号的权限
                // The barcode query fields are reset to empty before the size settings are read.
                SizeColor_Privilege.BarCode_SelectSql = "";
                SizeColor_Privilege.BarCode_SelectSql_Column = "";
                // A SizeMessage row for this bill type is required. Without one, [0] throws and
                // the outer catch ends the load.
                SizeColor_Privilege.SizeRow = CommonVariable.DataSet_XML_Message.Tables["SizeMessage"].Select("Bill_Type_ID=" + Bill_XMLID)[0];
                SizeColor_Privilege.SizeInsertStr = SizeColor_Privilege.SizeRow["Insert_ColumnList"].ToString();
                SizeColor_Privilege.GoodsSize_SelectSql = SizeColor_Privilege.SizeRow["Select_Sql"].ToString();
                SizeColor_Privilege.SizeTableName = SizeColor_Privilege.SizeRow["TableName"].ToString();
                try { SizeColor_Privilege.SizeTableName_CE = SizeColor_Privilege.SizeRow["TableName_CE"].ToString(); }
                catch { }
                // This uses the same "_CE" plus Bill_TypeID default as the master and detail
                // tables.
                if (SizeColor_Privilege.SizeTableName_CE == "") { SizeColor_Privilege.SizeTableName_CE = SizeColor_Privilege.SizeTableName + "_CE" + Bill_TypeID; }
                SizeColor_Privilege.SizeColumn_ID = SizeColor_Privilege.SizeRow["SizeColumn_ID"].ToString();
                SizeColor_Privilege.ColorColumn_ID = SizeColor_Privilege.SizeRow["ColorColumn_ID"].ToString();
                SizeColor_Privilege.SizeGoodsColumn = SizeColor_Privilege.SizeRow["Goods_Column"].ToString();
                SizeColor_Privilege.SizeIDColumn = SizeColor_Privilege.SizeRow["ID_Column"].ToString();
                SizeColor_Privilege.SizeMIDColumn = SizeColor_Privilege.SizeRow["MID_Column"].ToString();
                SizeColor_Privilege.SizeQtyColumn = SizeColor_Privilege.SizeRow["Qty_Column"].ToString();
                #endregion
                #region 获取Guid权限
                // Both reads share one try. If the master row lacks GuidColumns, D_GuidColumns is
                // not read either.
                try { M_GuidColumns = M_SqlRow["GuidColumns"].ToString(); D_GuidColumns = D_SqlRow["GuidColumns"].ToString(); }
                catch { }
                #endregion
                #region 隐藏金额
                try
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        // The blank test trims the value, but the "AMOUNT" comparison uses the
                        // untrimmed upper-cased text. A value with surrounding spaces therefore
                        // does not match.
                        if (D_CtrlRows[i]["Calculate"].ToString().Trim() != "" && D_CtrlRows[i]["Calculate"].ToString().ToUpper() == "Amount".ToUpper())
                        {
                            try
                            {
                                if (User_Privilege.IsNotShowPrice)
                                {
                                    // This changes the shared metadata row itself, so the hidden
                                    // state stays in CommonVariable.DataSet_XML_Message. It is set
                                    // before the controls are built below.
                                    D_CtrlRows[i]["Visible"] = false;
                                }
                            }
                            catch { }
                        }
                    }
                }
                catch { }
                #endregion
                // These calls come last because they run after every name, flag and Visible change
                // above has been set.
                Fill_Ctrl_M();
                Fill_Ctrl_D(ref detailLayout, false);
                Create_DataTable();
            }
            catch (Exception error_message)
            {
                // The message is prefixed with BillName. Any setup after the failing step,
                // including building the controls, does not run.
                FunctionSet.MessgeError(this, error_message, "", "", BillName + "获取单据的基础参数错误！", true);
            }
        }
        #endregion
    }
}
