/*
 * Loads one bill's configuration from the shared XML DataSet, keyed by the bill's display name,
 * and then builds its screen from it. The name is turned into a Bill_XMLID, which picks the master
 * and detail SQL rows and the control rows. From those rows the method sets the privilege flags,
 * column and table names, the non-editable column keys, the GUID columns and the serial-number
 * settings. It then calls Fill_Ctrl_M, Fill_Ctrl_D and Create_DataTable, which read the fields set
 * here, so it must run after BillName is set.
 */
using System;
using System.Data;
using FentaRix;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.App;
using Android.Graphics;
using TextView = Android.Widget.TextView;
using Console = System.Console;
using Android.Database.Sqlite;
using Android.Database;
using Mono.Data.Sqlite;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
	/// <summary>
	/// 这是验单引用序列号的窗口
	/// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Any exception not swallowed by an inner try ends the whole load at the outer catch.
        /// Fields set before the failure keep their new values, and the later ones keep their old
        /// ones.
        /// </summary>
        private void LoadBillData()
        {
            //根据名称获取唯一编号
            try
            {
                // Indexing [0] on an empty Select result throws, so a bill name with no matching
                // row in the BillMessage table stops the load and is reported by the outer catch.
                Bill_XMLID = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.BillMessage].Select("RealMessage='" + BillName + "'")[0]["Bill_XMLID"].ToString();
                //筛选辅助表的SQL
                M_SqlRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.SQL_SET_MasterDataRow()].Select("Bill_XMLID='" + Bill_XMLID + "'")[0];
                // The detail SQL row is read with the same column names as the master row, so the
                // same field name (M_Insert_ColumnList, M_TableName, SaveSql_M_ID) can mean the
                // detail value when read from D_SqlRow.
                D_SqlRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.SQL_SET_SonDataRow()].Select("Bill_XMLID='" + Bill_XMLID + "'")[0];
                //字符的控制
                System.Data.DataTable M_DataTable = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.Ctrl_MasterDataRow];//父表对应的数据信息
                System.Data.DataTable D_DataTable = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.Ctrl_SonDataRow];//子表对应的数据信息
                // Unlike the SQL rows, the control rows are not indexed, so a bill with no control
                // rows just gives empty arrays here and does not throw.
                M_CtrlRows = M_DataTable.Select("Bill_XMLID='" + Bill_XMLID + "'");//筛选出来的父表数据信息
                D_CtrlRows = D_DataTable.Select("Bill_XMLID='" + Bill_XMLID + "'");//筛选出来的字表数据信息
                #region 权限控制Bill_Privilege
                // Privileges are read from a separate table, BillMessage_Table, with the same
                // RealMessage filter.
                System.Data.DataRow[] tm = null;
                try
                {
                    // A failing Select here sets tm to null, so every privilege flag below is
                    // skipped and keeps its previous value instead of stopping the load.
                    tm = FentaRix.Global_Variables.CommonVariable.BillMessage_Table.Select("RealMessage='" + BillName + "'");
                }
                catch
                {
                    tm = null;
                }
                if (tm != null)
                {
                    if (tm.Length != 0)
                    {
                        // Any non-blank text turns a flag on. A stored "0" or "false" still counts
                        // as set, and only an empty or whitespace value turns it off.
                        if (tm[0]["IsBarCodeOnly"].ToString().Trim() != "")
                        {//是否条码唯一
                            Bill_SN_Check_Activity.User_Privilege.IsBarCodeOnly = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsBarCodeOnly = false;
                        if (tm[0]["IsBarCodes_Select"].ToString().Trim() != "")
                        {//是否为空时可以选择
                            Bill_SN_Check_Activity.User_Privilege.IsBarCodes_Select = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsBarCodes_Select = false;
                        if (tm[0]["IsBill_Change"].ToString().Trim() != "")
                        {//单据必须存在修改
                            Bill_SN_Check_Activity.User_Privilege.IsBill_Change = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsBill_Change = false;
                        if (tm[0]["IsBill_Check"].ToString().Trim() != "")
                        {//是否审核单据
                            Bill_SN_Check_Activity.User_Privilege.IsBill_Check = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsBill_Check = false;

                        if (tm[0]["IsNumberReadOnly"].ToString().Trim() != "")
                        {//是否对给定数量只读
                            Bill_SN_Check_Activity.User_Privilege.IsNumberReadOnly = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsNumberReadOnly = false;

                        if (tm[0]["IsPriceReadOnly"].ToString().Trim() != "")
                        {//是否对单价行只读
                            Bill_SN_Check_Activity.User_Privilege.IsPriceReadOnly = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsPriceReadOnly = false;
                        if (tm[0]["IsPriceSelect"].ToString().Trim() != "")
                        {//是否对价格进行选择
                            Bill_SN_Check_Activity.User_Privilege.IsPriceSelect = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsPriceSelect = false;
                        if (tm[0]["IsPrint"].ToString().Trim() != "")
                        {//是否打印
                            Bill_SN_Check_Activity.User_Privilege.IsPrint = true;
                        }
                        else
                            Bill_SN_Check_Activity.User_Privilege.IsPrint = false;
                        #region 2013-7-11新增的追加的功能权限，原始代码不兼容旧的权限，特此修改
                        // A missing IsBill_AddNew column makes the indexer throw, and the empty
                        // catch then leaves the flag at whatever value it had before.
                        try
                        {//是否允许新增单据
                            if (tm[0]["IsBill_AddNew"].ToString().Trim() != "")
                            {
                                Bill_SN_Check_Activity.User_Privilege.IsBill_AddNew = true;
                            }
                            else
                                Bill_SN_Check_Activity.User_Privilege.IsBill_AddNew = false;
                        }
                        catch
                        {
                        }
                        // IsNotShowPrice is read under the same rule, and its value is used again
                        // further down to hide price controls.
                        try
                        {//是否对价格不可查看
                            if (tm[0]["IsNotShowPrice"].ToString().Trim() != "")
                            {
                                Bill_SN_Check_Activity.User_Privilege.IsNotShowPrice = true;
                            }
                            else
                                Bill_SN_Check_Activity.User_Privilege.IsNotShowPrice = false;
                        }
                        catch
                        {
                        }
                        #endregion
                    }
                }
                #endregion
                #region 以下为父表中需要控制的参数信息
                try
                {//缺省保存的位置
                    // If BillSave_BillNo is absent, BillData_Column keeps its previous value.
                    BillData_Column = M_SqlRow["BillSave_BillNo"].ToString();
                }
                catch
                {
                }
                // This read and the ones after it have no local try, so a missing configuration
                // column stops the load at the outer catch.
                CheckerColumnName = M_SqlRow["Check_Column"].ToString();
                //新增列表的赋值
                M_Insert_ColumnList = M_SqlRow["M_Insert_ColumnList"].ToString();
                // The detail insert list comes from the M_Insert_ColumnList column of the detail
                // SQL row.
                D_Insert_ColumnList = D_SqlRow["M_Insert_ColumnList"].ToString();
                //修改列表的赋值
                M_Update_ColumnList = M_SqlRow["M_Update_ColumnList"].ToString();
                //表名信息
                M_TableName = M_SqlRow["M_TableName"].ToString();
                // D_TableName and Bill_TypeID are combined below when the detail table has no
                // display name.
                D_TableName = D_SqlRow["M_TableName"].ToString();
                //获取主表自增列
                M_ID_ColumnName = M_SqlRow["SaveSql_M_ID"].ToString();
                //获取体表自增列
                D_Index_ColumnName = D_SqlRow["Update_MakeSureColumn"].ToString();
                //减少流水账的单子列
                Bill_TypeColumnName = M_SqlRow["Bill_TypeID_Column"].ToString();
                //获得体表数量的列名称
                D_Qty_ColumnName = D_SqlRow["SaveSql_SumColumn"].ToString();
                //体部的单价列名称
                D_Price_ColumnName = D_SqlRow["Update_RowPrice"].ToString();
                //获取审批人的列名称
                M_Checker_ColumnName = M_SqlRow["Update_MakeSureColumn"].ToString();
                //获得单据的编号
                M_BillNo_ColumnName = M_SqlRow["BillNo_Column"].ToString();
                //获得体部的货号
                D_GoodsID_ColumnName = D_SqlRow["SaveSql_GoodsID"].ToString();
                // D_ID_ColumnName and D_M_ID_ColumnName come from the detail row's SaveSql_M_ID
                // and OldGoodsCodeColumn columns.
                D_ID_ColumnName = D_SqlRow["SaveSql_M_ID"].ToString();
                D_M_ID_ColumnName = D_SqlRow["OldGoodsCodeColumn"].ToString();
                //制单人列
                M_Creater_ColumnName = M_SqlRow["Update_MakeSureColumn"].ToString();
                //获得体部参照的单据类型名称
                Bill_TypeID = M_SqlRow["Bill_TypeID_ColumnName"].ToString();
                //前往自动填充数据的SQL
                ShowGoodsList = D_SqlRow["InitialGoods_ShowSql"].ToString().Replace(FunctionSet.Chr(10).ToString(), "");
                // Removing the LF and then the CR characters leaves the SQL on one line. Breaks
                // are deleted rather than replaced, so "a\r\nb" becomes "ab".
                ShowGoodsList = ShowGoodsList.Replace(FunctionSet.Chr(13).ToString(), "");
                try
                {
                    M_TableName_CE = M_SqlRow["M_TableName_CE"].ToString();
                }
                catch
                {
                }
                // When no display name is configured, one is built as table name, then the
                // splitter, then the bill type. For example, table T and type 5 give T, the
                // splitter and 5 joined in that order.
                if (M_TableName_CE == "")
                {//这是当前显示的名称
                    M_TableName_CE = M_TableName + Xh_Message_ClientSN__Into.SPLITER_DataTableName + Bill_TypeID;
                }
                #region 以下是父表的配置信息
                try
                {
                    // The filter takes the control row of this bill whose column, named by
                    // M_ID_ColumnName, holds 'myid'. If no row matches, hk[0] throws and
                    // M_ID_ColumnType keeps its previous value.
                    System.Data.DataRow[] hk = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.Ctrl_MasterDataRow].Select("Bill_XMLID='" + Bill_XMLID + "'" + " and " + M_ID_ColumnName + "='myid'");
                    
                    
                    M_ID_ColumnType = hk[0]["DataType_Column"].ToString();//获得类型
                    
                    
                }
                catch
                {
                }
                #region 2013-8-1追加的单据类型，这个是在控制参数中设置的
                // The bill type's data type is looked up only when a bill type column is
                // configured. It uses the same pattern, matching the value 'Bill_TypeName'.
                if (Bill_TypeColumnName != "")
                {
                    try
                    {
                        System.Data.DataRow[] th = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.Ctrl_MasterDataRow].Select("Bill_XMLID='" + Bill_XMLID + "'" + " and " + Bill_TypeColumnName + "='Bill_TypeName'");
                        Bill_TypeID_Type = th[0]["DataType_Column"].ToString();//获得类型
                    }
                    catch
                    {
                    }
                }
                #endregion
                // Convert.ToBoolean accepts a bool or the text "True"/"False". A DBNull or other
                // text throws and stops the load.
                M_Identity = System.Convert.ToBoolean(M_SqlRow["IsM_ID_Identity"]);
                D_Identity = System.Convert.ToBoolean(D_SqlRow["IsM_ID_Identity"]);
                #endregion
                #region 以下是子表的配置信息
                try
                {
                    D_TableName_CE = D_SqlRow["M_TableName_CE"].ToString();
                }
                catch
                {
                }
                // The same fallback as the master: the detail display name defaults to the detail
                // table name, the splitter and the bill type.
                if (D_TableName_CE == "")
                {//这是当前显示的名称，如果参照字段名称诸如BillType不允许包含逗号
                    D_TableName_CE = D_TableName + Xh_Message_ClientSN__Into.SPLITER_DataTableName + Bill_TypeID;
                }
                #endregion
                #endregion
                #region 不允许编辑的列
                try
                {
                    // Entries are split on commas and upper-cased, so "Qty,price" adds "QTY" and
                    // "PRICE". An empty entry, as in "a,,b", adds an empty key, and a null
                    // ColumnNamesCsv throws and is ignored.
                    string[] CC = ColumnNamesCsv.Split(new char[] { ',' });
                    for (int i = 0; i < CC.Length; i++)
                    {//将列先进行大写化，然后加入
                        PendingKeys.Add(CC[i].ToUpper());
                    }
                }
                catch
                {
                }
                #endregion
                #region 填充数据
                try
                {
                    // Both GUID column lists share one try, so if the master row lacks GuidColumns
                    // the detail list is not read either.
                    M_GuidColumns = M_SqlRow["GuidColumns"].ToString();
                    D_GuidColumns = D_SqlRow["GuidColumns"].ToString();
                }
                catch
                {

                }
                #endregion
                #region 确定SD卡序列号管理信息
                // This uses the same filter that already gave a row at the top, so in practice at
                // least one row is found here.
                System.Data.DataRow[] serR = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[Bill_SN_Check_Activity.BillMessage].Select("RealMessage='" + BillName + "'");
                if (serR.Length != 0)
                {
                    // Only a blank value or "0" leaves Is_Out at 0. Any other value sets it to 1.
                    if (serR[0]["Ser_Columns"].ToString().Trim() == "" || serR[0]["Ser_Columns"].ToString().Trim() == "0")
                    {
                        SN_Privilege.Is_Out = 0;
                    }
                    else
                    {
                        SN_Privilege.Is_Out = 1;
                    }
                    // Ser_User is stored counting from 1, so 1 gives type 0 and 3 gives type 2. A
                    // stored 0 gives -1, which is reset to 0, so 0 and 1 both mean type 0.
                    SN_Privilege.SN_Type = System.Convert.ToInt32(serR[0]["Ser_User"]) - 1;
                    if (SN_Privilege.SN_Type == -1)
                    {//放缺省值
                        SN_Privilege.SN_Type = 0;
                    }
                    // Serial-number settings are loaded only for a non-zero type. If this bill has
                    // no row in the serial table, HbRow[0] throws and stops the load.
                    if (SN_Privilege.SN_Type != 0)
                    {
                        System.Data.DataRow[] HbRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[BillData_SN_Ser].Select("Bill_XMLID='" + Bill_XMLID + "'");
                        //序列号管理
                        SN_Privilege.SN_DataRow = HbRow[0];
                        SN_Privilege.SN_TableName = SN_Privilege.SN_DataRow["M_TableName"].ToString();
                        SN_Privilege.SN_TableName_CE = SN_Privilege.SN_DataRow["M_TableName_CE"].ToString();
                        // Sn_SerialNumberColumn and SN_SNColumn are both taken from
                        // Sn_Number_Column.
                        SN_Privilege.Sn_SerialNumberColumn = SN_Privilege.SN_DataRow["Sn_Number_Column"].ToString();
                        SN_Privilege.SN_SelectSql = SN_Privilege.SN_DataRow["Sn_Show_Sql"].ToString();
                        //序列号管理数据
                        SN_Privilege.SN_SNColumn = SN_Privilege.SN_DataRow["Sn_Number_Column"].ToString();
                        //主单ID
                        SN_Privilege.MID_Column = SN_Privilege.SN_DataRow["MID_Column"].ToString();
                        //数量
                        SN_Privilege.QtyColumn = SN_Privilege.SN_DataRow["SaveSql_SumColumn"].ToString();
                        //货号
                        SN_Privilege.GoodIDColumn = SN_Privilege.SN_DataRow["SaveSql_GoodsID"].ToString();
                        //从表ID
                        SN_Privilege.KeyColumn = SN_Privilege.SN_DataRow["SaveSql_M_ID"].ToString();
                    }
                }
                #endregion
                try
                {
                    // When prices are hidden, every detail control row for the price label gets
                    // IsBill_AddNew set to false. These rows belong to the shared DataSet, so the
                    // change stays on them after this method returns.
                    for (int k = 0; k < D_CtrlRows.Length; k++)
                    {
                        // Both sides are upper-cased, so the match with Lable_Price ignores case.
                        if (D_CtrlRows[k]["Control_SetID"].ToString().Trim() != "" && D_CtrlRows[k]["Control_SetID"].ToString().ToUpper() == "Lable_Price".ToUpper())
                        {
                            try
                            {
                                if (Bill_SN_Check_Activity.User_Privilege.IsNotShowPrice)
                                {
                                    D_CtrlRows[k]["IsBill_AddNew"] = false;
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
                // The master controls are filled first, then the detail controls into
                // ControlLayout, and the data table is created last. Each step uses the column
                // names and flags set above.
                Fill_Ctrl_M();//填充上部数据
                Fill_Ctrl_D(ref ControlLayout, false);//以及填充底部数据
                Create_DataTable();
            }
            catch (Exception ex)
            {
                // The error is reported with the bill name so the failing configuration can be
                // identified. No partial state is rolled back.
                FunctionSet.MessgeError(this, ex, "", GetString(Resource.String.Splash_Message4), BillName + "[显示控制信息]时引发异常错误", true);
            }
        }
    }
}
