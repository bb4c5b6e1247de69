/*
 * Loads the configuration for the bill named by BillName from the XML dataset and builds its entry
 * screen from it. The bill's XML_ID is looked up in the ToolBar table, and that ID selects the
 * master (SqlSet0) and detail (SqlSet1) SQL rows and the control rows. The user's privilege flags
 * are then set from BillMessage_Table, and the table and column names are copied into fields. A
 * no-price privilege hides the price control. Fill_Ctrl_M, Fill_Ctrl_D and Create_DataTable run
 * only after all these fields are set; any uncaught failure before them skips them and is reported
 * through FunctionSet.MessgeError.
 */
using System;
using System.Data;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        private void Get_Colums()
        {
            try
            {
                // Indexing [0] throws when no ToolBar row matches BillName, which jumps to the
                // outer catch, so nothing after this line runs.
                Bill_XMLID = CommonVariable.DataSet_XML_Message.Tables["ToolBar"].Select("BillType='" + BillName + "'")[0]["XML_ID"].ToString();
                // XMLID is compared without quotes, so Bill_XMLID is used as a numeric literal in
                // the filter expression.
                M_SqlRow = CommonVariable.DataSet_XML_Message.Tables["SqlSet0"].Select("XMLID=" + Bill_XMLID)[0];
                D_SqlRow = CommonVariable.DataSet_XML_Message.Tables["SqlSet1"].Select("XMLID=" + Bill_XMLID)[0];
                DataTable m_tD_CtrlMessage = CommonVariable.DataSet_XML_Message.Tables["Ctrl_Message"];
                DataTable m_tD_Attributes = CommonVariable.DataSet_XML_Message.Tables["Ctrl_Attributes"];
                M_CtrlRows = m_tD_CtrlMessage.Select("XMLID=" + Bill_XMLID);
                // Detail control rows come from Ctrl_Attributes, while master control rows come
                // from Ctrl_Message.
                D_CtrlRows = m_tD_Attributes.Select("XMLID=" + Bill_XMLID);

                //设置权限
                DataRow[] dr = null;
                try
                {
                    // A missing column or a bad filter throws here; dr then stays null, and every
                    // privilege flag keeps its previous value.
                    dr = CommonVariable.BillMessage_Table.Select("菜单名称='" + BillName + "'");
                }
                catch
                {
                    dr = null;
                }
                if (dr != null && dr.Length > 0)
                {
                    // Any non-blank cell text makes a flag true, even "0"; a DBNull cell gives ""
                    // and so false.
                    User_Privilege.IsBarCodeOnly = (dr[0]["扫条码单条录入"].ToString().Trim() != "" ? true : false);
                    User_Privilege.IsBarCodes_Select = (dr[0]["扫条码多条录入"].ToString().Trim() != "" ? true : false);
                    User_Privilege.IsBill_AddNew = (dr[0]["新单"].ToString().Trim() != "" ? true : false);
                    User_Privilege.IsBill_Change = (dr[0]["修改单据"].ToString().Trim() != "" ? true : false);
                    User_Privilege.IsBill_Check = (dr[0]["审核单据"].ToString().Trim() != "" ? true : false);

                    User_Privilege.IsNumberReadOnly = (dr[0]["数量只读"].ToString().Trim() != "" ? true : false);
                    User_Privilege.IsPriceReadOnly = (dr[0]["单价只读"].ToString().Trim() != "" ? true : false);
                    User_Privilege.IsPriceSelect = (dr[0]["单价可选"].ToString().Trim() != "" ? true : false);
                    User_Privilege.IsPrint = (dr[0]["小票打印"].ToString().Trim() != "" ? true : false);
                    try
                    {
                        // This has its own try so that a table without this column still keeps the
                        // flags set above; the flag keeps its earlier value.
                        User_Privilege.IsNotShowPrice = (dr[0]["不查看单价"].ToString().Trim() != "" ? true : false);
                    }
                    catch
                    {

                    }
                }
                //基本界面参数
                try
                {
                    // When the column is absent, BillData_Column keeps whatever value it had.
                    BillData_Column = M_SqlRow["BillData_Column"].ToString();
                }
                catch
                {

                }

                #region xml数据库语句集
                //XML数据库语句集 M_SqlRow  D_SqlRow

                Bill_State_Column = M_SqlRow["UId_Columns"].ToString();

                //M表
                M_Insert_ColumnList = M_SqlRow["M_Insert_ColumnList"].ToString();
                // The detail SQL row stores its own insert list and table name under the same M_
                // column names as the master row.
                D_Insert_ColumnList = D_SqlRow["M_Insert_ColumnList"].ToString();
                M_Update_ColumnList = M_SqlRow["M_Update_ColumnList"].ToString();
                M_TableName = M_SqlRow["M_TableName"].ToString();
                D_TableName = D_SqlRow["M_TableName"].ToString();


                M_ID_ColumnName = M_SqlRow["M_ID_ColumnName"].ToString();
                D_Index_ColumnName = D_SqlRow["D_Index_ColumnName"].ToString();
                Bill_TypeColumnName = M_SqlRow["Bill_TypeColumnName"].ToString();
                D_Qty_ColumnName = D_SqlRow["D_Qty_ColumnName"].ToString();
                D_Price_ColumnName = D_SqlRow["D_Price_ColumnName"].ToString();
                M_Checker_ColumnName = M_SqlRow["M_Checker_ColumnName"].ToString();
                M_BillNo_ColumnName = M_SqlRow["M_BillNo_ColumnName"].ToString();
                D_GoodsID_ColumnName = D_SqlRow["D_GoodsID_ColumnName"].ToString();
                D_ID_ColumnName = D_SqlRow["M_ID_ColumnName"].ToString();
                D_M_ID_ColumnName = D_SqlRow["D_M_ID_ColumnName"].ToString();
                M_Creater_ColumnName = M_SqlRow["M_Checker_ColumnName"].ToString();
                Bill_TypeID = M_SqlRow["Bill_TypeID"].ToString();
                // Removes the characters returned by FunctionSet.Chr(10) and Chr(13), so
                // ShowGoodsList is kept on one line.
                ShowGoodsList = D_SqlRow["ShowGoodsList"].ToString().Replace(FunctionSet.Chr(10), "").Replace(FunctionSet.Chr(13), "");

                try
                {
                    M_TableName_CE = M_SqlRow["M_TableName_CE"].ToString();
                }
                catch
                {

                }
                
                // This falls back when the column is missing or empty; for example, M_TableName
                // "BillM" with Bill_TypeID "5" gives "BillM_CE_5".
                if (M_TableName_CE == "")
                {
                    M_TableName_CE = M_TableName + "_CE_" + Bill_TypeID;
                }


                try
                {
                    // The filter matches both the bill ID and the master ID column; with no match,
                    // M_ID_ColumnType is left unchanged.
                    DataRow m_Row_Ctrl_Message = CommonVariable.DataSet_XML_Message.Tables["Ctrl_Message"].Select("XMLID=" + Bill_XMLID + " and Ctrl_ColumnName='" + M_ID_ColumnName + "'")[0];
                    M_ID_ColumnType = m_Row_Ctrl_Message["Ctrl_DBType"].ToString();
                }
                catch
                {

                }

                // The type is only looked up when a bill-type column is configured.
                if (Bill_TypeColumnName != "")
                {
                    try
                    {
                        DataRow m_Row_Ctrl_Message = CommonVariable.DataSet_XML_Message.Tables["Ctrl_Message"].Select("XMLID=" + Bill_XMLID + " and Ctrl_ColumnName='" + Bill_TypeColumnName + "'")[0];
                        Bill_TypeID_Type = m_Row_Ctrl_Message["Ctrl_DBType"].ToString();
                    }
                    catch
                    {

                    }
                }

                // Convert.ToBoolean throws on a DBNull cell, which sends control to the outer
                // catch and skips building the screen.
                M_IsIdentity = Convert.ToBoolean(M_SqlRow["IgInsertOnly"]);
                D_IsIdentity = Convert.ToBoolean(D_SqlRow["IgInsertOnly"]);


                try
                {
                    D_TableName_CE = D_SqlRow["M_TableName_CE"].ToString();
                }
                catch
                {

                }
                // This uses the same fallback rule as the master table, built from D_TableName.
                if (D_TableName_CE == "")
                {
                    D_TableName_CE = D_TableName + "_CE_" + Bill_TypeID;
                }
                #endregion


                // Entries are appended without clearing the list first, so calling this method
                // again adds duplicate uppercase names.
                String[] arrColumns = Relation_Column_List.Split(',');
                for (int i = 0; i < arrColumns.Length; i++)
                {
                    Relation_Column_Upper.Add(arrColumns[i].ToUpper());
                }

                // Both reads share one try; if only the detail column is missing, M_GuidColumns is
                // still set.
                try
                {
                    M_GuidColumns = M_SqlRow["Guid_Columns"].ToString();
                    D_GuidColumns = D_SqlRow["Guid_Columns"].ToString();
                }
                catch
                {
                }


                try
                {
                    // The name is compared case-insensitively with "Goods_Price". These rows
                    // belong to the Ctrl_Attributes table, so setting IsNeedCreate to false
                    // changes the shared dataset itself.
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        if (D_CtrlRows[i]["Ctrl_Name"].ToString().Trim() != "")
                        {
                            if (D_CtrlRows[i]["Ctrl_Name"].ToString().ToUpper() == "Goods_Price".ToUpper())
                            {
                                try
                                {
                                    if (User_Privilege.IsNotShowPrice)
                                    {
                                        D_CtrlRows[i]["IsNeedCreate"] = false;
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                catch
                {

                }


                #region  生成扫描界面
                // The controls are filled using the names and flags set above, including the
                // IsNeedCreate change.
                Fill_Ctrl_M();
                Fill_Ctrl_D(ref Main_Panel_D, false);
                #endregion

                // Create the DataTable.
                Create_DataTable();

            }
            catch (Exception ex)
            {
                // The message context is BillName plus "-Get_Colums". Any step not yet reached,
                // such as building the controls or the DataTable, is skipped.
                FunctionSet.MessgeError(this, ex, "", "", BillName + "-Get_Colums", true);
            }
        }
    }
}
