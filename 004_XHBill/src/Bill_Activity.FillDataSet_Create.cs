/*
 * Loads the setup for the bill named by BillName from the shared configuration DataSet into this
 * activity's fields, and builds the screen from it. It resolves the bill's XML_ID, reads the
 * master and detail SQL rows and control rows, sets User_Privilege flags from BillMessage_Table,
 * and derives table and column names. Only then does it call Fill_Ctrl_M, Fill_Ctrl_D and
 * Create_DataTable, which depend on those fields. Any unhandled exception is reported through
 * MessgeError.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database.Sqlite;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android;
using Android.Locations;
using Mono.Data.Sqlite;

namespace XH_Bill
{
	public partial class Bill_Activity : Activity
	{
		/// <summary>
		/// Optional settings sit in their own empty try/catch so that a missing column leaves the
		/// field at its prior value. Required lookups throw to the outer catch and stop the setup.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillDataSet_Create()
        {
            try
            {
                // Indexing [0] throws when no row matches BillName. The outer catch then reports
                // it, and no controls are built.
                Bill_XMLID = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["单据_XML"].Select("单据名称='" + BillName + "'")[0]["XML_ID"].ToString();
                // XML_ID is not quoted in this filter, so it is compared as a bare value rather
                // than as a string literal.
                M_SqlRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["外壳与SQL_Update"].Select("XML_ID=" + Bill_XMLID)[0];
                D_SqlRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["外壳与SQL(从)_Update"].Select("XML_ID=" + Bill_XMLID)[0];
                DataTable dt1 = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["单据列(主)_Update"];
                DataTable dt2 = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["单据列(从)_Update"];
                M_CtrlRows = dt1.Select("XML_ID=" + Bill_XMLID);
                D_CtrlRows = dt2.Select("XML_ID=" + Bill_XMLID);

                DataRow[] Select_Rows = null;

                try
                {
                    // A failure here only sets Select_Rows to null, so the privilege flags below
                    // keep their current values instead of aborting the setup.
                    Select_Rows = FentaRix.Global_Variables.CommonVariable.BillMessage_Table.Select("单据名称='" + BillName + "'");
                }
                catch
                {
                    Select_Rows = null;
                }

                if (Select_Rows != null && Select_Rows.Length > 0)
                {
                    // Each flag is true when its column holds any non-blank text and false when
                    // the column is blank. Each flag is read from the column named on its own
                    // line.
                    User_Privilege.IsBarCodeOnly = Select_Rows[0]["条码以及商品查询"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBarCodes_Select = Select_Rows[0]["扩展条码"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBill_AddNew = Select_Rows[0]["新建单据"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBill_Change = Select_Rows[0]["修改单据"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBill_Check = Select_Rows[0]["审核单据"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsNumberReadOnly = Select_Rows[0]["单价数量不可修改"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPriceReadOnly = Select_Rows[0]["价格可选"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPriceSelect = Select_Rows[0]["价格可修改"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPrint = Select_Rows[0]["打印单据"].ToString().Trim() == "" ? false : true;

                    try
                    {
                        // This column is read in its own try, so if it is absent the flags already
                        // set above are kept.
                        User_Privilege.IsNotShowPrice = Select_Rows[0]["是否不显示价格"].ToString().Trim() == "" ? false : true;
                    }
                    catch
                    {
                    }
                }
                try
                {
                    BillData_Column = M_SqlRow["BillData_Column"].ToString();
                }
                catch
                {
                }
                // These lookups have no guard, so a missing column on either SQL row throws to the
                // outer catch.
                Update_NextLine = M_SqlRow["UpdateNextLine"].ToString();
                M_Insert_ColumnList = M_SqlRow["插入SQL方法列明"].ToString();
                D_Insert_ColumnList = D_SqlRow["插入SQL方法列明"].ToString();
                M_Update_ColumnList = M_SqlRow["M_转换SQL方法"].ToString();
                M_TableName = M_SqlRow["基本表"].ToString();
                D_TableName = D_SqlRow["基本表"].ToString();
                M_ID_ColumnName = M_SqlRow["单据标识"].ToString();
                D_Index_ColumnName = D_SqlRow["单据明细标识"].ToString();
                Bill_TypeColumnName = M_SqlRow["单据主体类别列"].ToString();
                D_Qty_ColumnName = D_SqlRow["数量列"].ToString();
                D_Price_ColumnName = D_SqlRow["价格列"].ToString();
                M_Checker_ColumnName = M_SqlRow["检验人"].ToString();
                M_BillNo_ColumnName = M_SqlRow["单据编号"].ToString();
                D_GoodsID_ColumnName = D_SqlRow["商品ID"].ToString();
                D_ID_ColumnName = D_SqlRow["单据标识"].ToString();
                D_M_ID_ColumnName = D_SqlRow["主列ID"].ToString();
                M_Creater_ColumnName = M_SqlRow["制单人"].ToString();
                Bill_TypeID = M_SqlRow["单据类别"].ToString();
                // The values Chr(10) and Chr(13) return are removed, leaving the query condition
                // on one line.
                ShowGoodsList = D_SqlRow["车牌组件自动查询条件"].ToString().Replace(FentaRix.Global_Variables.FunctionSet.Chr(10), "");
                ShowGoodsList = ShowGoodsList.Replace(FentaRix.Global_Variables.FunctionSet.Chr(13), "");
                try
                {
                    M_TableName_CE = M_SqlRow["扩展表"].ToString();
                }
                catch
                {

                }
                // An empty extension table name falls back to a derived one. For example,
                // M_TableName "Bill" with Bill_TypeID "3" gives "Bill_CE3".
                if (M_TableName_CE == "")
                {
                    M_TableName_CE = M_TableName + "_CE" + Bill_TypeID;
                }
                try
                {
                    // This finds the master column row whose 名称 equals the ID column and takes its
                    // Type. If none matches, M_ID_ColumnType is left unchanged.
                    DataRow Row_Temp = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["单据列(主)_Update"].Select("XML_ID=" + Bill_XMLID + " AND 名称='" + M_ID_ColumnName + "'")[0];
                    M_ID_ColumnType = Row_Temp["Type"].ToString();
                }
                catch
                {

                }
                // A blank type column name skips the lookup, leaving Bill_TypeID_Type unchanged.
                if (Bill_TypeColumnName != "")
                {
                    try
                    {
                        DataRow Row_Temp = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["单据列(主)_Update"].Select("XML_ID=" + Bill_XMLID + " AND 名称='" + Bill_TypeColumnName + "'")[0];
                        Bill_TypeID_Type = Row_Temp["Type"].ToString();
                    }
                    catch
                    {
                    }
                }
                // Convert.ToBoolean throws on text that is not a boolean, and on DBNull. Either
                // case ends the setup through the outer catch.
                M_IsIdentity = Convert.ToBoolean(M_SqlRow["记录列就是分隔呢"]);
                D_IsIdentity = Convert.ToBoolean(D_SqlRow["记录列就是分隔呢"]);
                try
                {
                    D_TableName_CE = D_SqlRow["扩展表"].ToString();
                }
                catch
                {

                }
                if (D_TableName_CE == "")
                {
                    D_TableName_CE = D_TableName + "_CE" + Bill_TypeID;
                }
                // Entries are appended to Relation_Column_Upper without clearing it first. An
                // empty Relation_Column_List adds one empty entry.
                string[] Array = Relation_Column_List.Split(',');
                for (int i = 0; i < Array.Length; i++)
                {
                    Relation_Column_Upper.Add(Array[i].ToUpper());
                }
                try
                {
                    // Both reads share one try, so if the master read throws, D_GuidColumns is not
                    // assigned.
                    M_GuidColumns = M_SqlRow["Guid列"].ToString();
                    D_GuidColumns = D_SqlRow["Guid列"].ToString();
                }
                catch
                {
                }
                //是否不需要显示价格
                try
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        // The rows came from the shared DataSet's Select, so setting 在视图中 to false
                        // changes that shared table. Later readers of it also see the price column
                        // hidden.
                        if (D_CtrlRows[i]["组件扩展合集"].ToString().Trim() != "" && D_CtrlRows[i]["组件扩展合集"].ToString().ToUpper() == "价格".ToUpper())
                        {
                            try
                            {
                                if (User_Privilege.IsNotShowPrice)
                                {
                                    D_CtrlRows[i]["在视图中"] = false;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
                // These calls run last because they read the fields filled above: first the master
                // controls, then the detail controls, then the data table.
                Fill_Ctrl_M();
                Fill_Ctrl_D(ref Main_Panel_D, false);
                Create_DataTable();
            }
            catch (Exception e)
            {
                // The final true argument is passed through to MessgeError with the bill's name in
                // the message.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, e, "", "", BillName + "单据初始化数据出错！", true);
            }
        }
    }
}
