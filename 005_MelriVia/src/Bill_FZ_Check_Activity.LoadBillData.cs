/*
 * Code for a bill-checking screen that loads the bill's configuration, switches the detail panel
 * between collapsed and expanded, and opens a screen to pick a source bill. LoadBillData finds the
 * bill's configuration ID from its name in the shared CommonVariable DataSet. It then copies table
 * names, column names, privilege flags and size/color settings into instance fields, and ends by
 * building the header controls, the detail controls and the data table. OnSourceBillClick packs
 * several of those fields into a Bundle, so it depends on LoadBillData having run first.
 * ToggleGroupLayout keeps its state in GroupState2 and flips it on each click.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Diagnostics;
using Activity = Android.App.Activity;
using CommonVariable = FentaRix.Global_Variables.CommonVariable;
using System.Data;
using FentaRix;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        //Just_Bill_FZ_Check  验单 代码   2018-09-01
        #region "界面"

        private void OnSourceBillClick(object e, EventArgs i)
        {
            // Any exception while building the intent or bundle is shown through MessgeError,
            // tagged with the bill name, and does not leave the click handler.
            try
            {
                // LoadBillData sets this flag from the Bill_New_Privilege column only when a
                // BillMessage_Table row matches the bill name; otherwise the flag keeps whatever
                // value it already had.
                if (User_Privilege.IsBill_AddNew == false)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "你无新增订单权限,不能引用单据！", "", "", true);
                    return;
                }

                // The selection screen gets its table and column names only from this bundle, so
                // the values are those LoadBillData stored; if it has not run, the fields still
                // hold their initial values.
                Intent intent = new Intent(this, typeof(FZ_Check_SelectFrm_Activity));
                Bundle bundle = new Bundle();
                bundle.PutString("BillName", this.BillName);
                bundle.PutString("Bill_XMLID", this.Bill_XMLID);
                bundle.PutString("Bill_TypeColumnName", this.Bill_TypeColumnName);
                bundle.PutString("M_TableName", this.M_TableName);
                bundle.PutString("D_TableName", this.D_TableName);
                bundle.PutString("D_M_ID_ColumnName", this.D_M_ID_ColumnName);
                bundle.PutString("M_ID_ColumnName", this.M_ID_ColumnName);
                bundle.PutString("M_ID_ColumnType", this.M_ID_ColumnType);
                bundle.PutString("M_BillNo_ColumnName", this.M_BillNo_ColumnName);
                bundle.PutString("D_ID_ColumnName", this.D_ID_ColumnName);


                //引用订单前的自定义事件。
                Boolean b = true;
                // The hook can edit or replace the bundle through the ref parameter, and its
                // return value decides whether the screen opens. If the hook throws, the exception
                // is swallowed and b stays true, so the screen opens with whatever bundle the
                // variable holds at that point.
                if (this.checkHandler != null)
                {
                    try
                    {
                        b = this.checkHandler.Goto_SourceBill(this, this.BillName, ref bundle);
                    }
                    catch
                    {
                    }
                }
                if (b == true)
                {
                    intent.PutExtras(bundle);
                    // Request code 2 comes back with the result, which lets the result handling
                    // tell this launch apart from other launches.
                    this.StartActivityForResult(intent, 2);
                }





            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "引用订单出现错误信息：", this.BillName + "", true);
            }
        }


        /// <summary>
        /// The current GroupState2 picks the branch. When it is true, the barcode box is checked,
        /// the detail container is hidden and the list is made taller (545); when it is false, the
        /// box is cleared, the details are shown and the list is made shorter (450). Example:
        /// starting from true, the panel collapses and the flag becomes false, so the next click
        /// expands it.
        /// </summary>
        private void ToggleGroupLayout(object e, EventArgs i)
        {
            try
            {
                if (this.GroupState2 == true)
                {
                    this.Check_Barcode.Checked = true;
                    this.groupToggleButton.SetImageResource(Resource.Drawable.Group1);
                    detailContainer.Visibility = ViewStates.Gone;
                    // The global Is_DataGridView chooses whether the grid or the list view is
                    // resized; the other view keeps its height.
                    if (FentaRix.Global_Variables.Is_DataGridView == true)
                    {
                        this.GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(545);
                    }
                    else
                    {
                        this.Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(545);
                    }
                }
                else
                {
                    this.Check_Barcode.Checked = false;
                    this.groupToggleButton.SetImageResource(Resource.Drawable.Group2);
                    detailContainer.Visibility = ViewStates.Visible;
                    if (FentaRix.Global_Variables.Is_DataGridView == true)
                    {
                        this.GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                    }
                    else
                    {
                        this.Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                    }
                }
                // The flag flips only after the layout work. If an earlier step throws, the empty
                // catch skips the flip, so the next click runs the same branch again.
                this.GroupState2 = !this.GroupState2;
            }
            catch
            {
            }
        }


        /// <summary>
        /// 界面初始化
        /// </summary>
        void LoadBillData()
        {
            try
            {

                #region "读取类别的XML配制"


                // Every later lookup filters on Bill_XMLID, so this lookup comes first. If no row
                // matches, [0] throws, the outer catch reports a configuration error, and nothing
                // below runs.
                this.Bill_XMLID = CommonVariable.DataSet_XML_Message.Tables[50].Select("BillName='" + this.BillName + "'")[0]["XML_ID"].ToString();

                // Bill_XMLID is placed into the filter without quotes, so the ID column is
                // compared as a number; a missing header or detail row throws into the outer
                // catch.
                this.M_SqlRow = CommonVariable.DataSet_XML_Message.Tables[1].Select("ID=" + this.Bill_XMLID)[0];
                this.D_SqlRow = CommonVariable.DataSet_XML_Message.Tables[15].Select("ID=" + this.Bill_XMLID)[0];

                DataTable dataTable1 = CommonVariable.DataSet_XML_Message.Tables[4];
                DataTable dataTable2 = CommonVariable.DataSet_XML_Message.Tables[18];
                // Select returns the tables' own DataRow objects, so the later edits to D_CtrlRows
                // change the shared DataSet itself.
                this.M_CtrlRows = dataTable1.Select("ID=" + this.Bill_XMLID);
                this.D_CtrlRows = dataTable2.Select("ID=" + this.Bill_XMLID);

                DataRow[] dataRowList;
                try
                {
                    // A failed lookup is treated as no match, which leaves every privilege flag
                    // below at its previous value.
                    dataRowList = CommonVariable.BillMessage_Table.Select("Bill_Name='" + this.BillName + "'");
                }
                catch
                {
                    dataRowList = null;
                }
                if (dataRowList != null && dataRowList.Length > 0)
                {
                    // Each flag is true when its column holds any non-blank text, whatever that
                    // text is. For example, "0" gives true, while "" or "   " gives false.
                    User_Privilege.IsBarCodeOnly = dataRowList[0]["Column_BarCode"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBarCodes_Select = dataRowList[0]["Column_BarCode_Select"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBill_Change = dataRowList[0]["Column_ChangeBill"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsBill_Check = dataRowList[0]["Column_CheckBill"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsNumberReadOnly = dataRowList[0]["Column_NumberReadOnly"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPriceReadOnly = dataRowList[0]["Column_PriceReadOnly"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPriceSelect = dataRowList[0]["Column_PriceSelect"].ToString().Trim() == "" ? false : true;
                    User_Privilege.IsPrint = dataRowList[0]["Column_Print"].ToString().Trim() == "" ? false : true;
                    // These two columns may be missing from the table. Reading a missing column
                    // throws, the empty catch swallows it, and the flag keeps its prior value.
                    try
                    {
                        User_Privilege.IsBill_AddNew = dataRowList[0]["Bill_New_Privilege"].ToString().Trim() == "" ? false : true;
                    }
                    catch { }
                    try
                    {
                        User_Privilege.IsNotShowPrice = dataRowList[0]["NotShow_Price_Privilege"].ToString().Trim() == "" ? false : true;
                    }
                    catch
                    {
                    }

                }

                //字段
                try
                {
                    // BillData_Column is optional. The columns read after it have no guard, so a
                    // missing one sends control to the outer catch.
                    this.BillData_Column = this.M_SqlRow["BillData_Column"].ToString();
                }
                catch { }
                this.CheckerColumnName = this.M_SqlRow["CheckerColumnName"].ToString();
                this.M_Insert_ColumnList = this.M_SqlRow["Insert_ColumnList"].ToString();
                this.D_Insert_ColumnList = this.D_SqlRow["Insert_ColumnList"].ToString();
                this.M_Update_ColumnList = this.M_SqlRow["Update_ColumnList"].ToString();
                this.M_TableName = this.M_SqlRow["TableName"].ToString();
                this.D_TableName = this.D_SqlRow["TableName"].ToString();
                this.M_ID_ColumnName = this.M_SqlRow["ID_ColumnName"].ToString();
                this.D_Index_ColumnName = this.D_SqlRow["Index_ColumnName"].ToString();
                this.Bill_TypeColumnName = this.M_SqlRow["Bill_TypeColumnName"].ToString();
                this.D_Qty_ColumnName = this.D_SqlRow["Qty_ColumnName"].ToString();
                this.D_Price_ColumnName = this.D_SqlRow["Price_ColumnName"].ToString();
                this.M_Checker_ColumnName = this.M_SqlRow["CheckerColumnName"].ToString();
                this.M_BillNo_ColumnName = this.M_SqlRow["BillNo_ColumnName"].ToString();
                this.D_GoodsID_ColumnName = this.D_SqlRow["GoodsID_ColumnName"].ToString();
                this.D_ID_ColumnName = this.D_SqlRow["ID_ColumnName"].ToString();
                this.D_M_ID_ColumnName = this.D_SqlRow["M_ID_ColumnName"].ToString();
                this.M_Creater_ColumnName = this.M_SqlRow["CheckerColumnName"].ToString();
                this.Bill_TypeID = this.M_SqlRow["Bill_TypeID"].ToString();
                // Line feeds and carriage returns are removed so the list of shown columns becomes
                // one line; for example, "A,\r\nB" becomes "A,B".
                this.ShowGoodsList = this.D_SqlRow["ShowColumnList"].ToString().Replace(FentaRix.Global_Variables.FunctionSet.Chr(10), "");
                ShowGoodsList = ShowGoodsList.Replace(FentaRix.Global_Variables.FunctionSet.Chr(13), "");

                try
                {
                    this.M_TableName_CE = this.M_SqlRow["TableName_CE"].ToString();
                }
                catch
                {

                }
                // Only an empty string triggers the fallback name, not null. For example,
                // TableName "Bill" with Bill_TypeID "3" gives "Bill_3".
                if (this.M_TableName_CE == "")
                {
                    this.M_TableName_CE = this.M_TableName + "_" + this.Bill_TypeID;
                }


                //主表ID类别
                try
                {
                    // M_ID_ColumnType is passed to the source-bill screen. When no matching column
                    // row exists, the field keeps its previous value.
                    DataRow m_ID_Row = CommonVariable.DataSet_XML_Message.Tables[17].Select("ID=" + this.Bill_XMLID + " AND ColumnName='" + this.M_ID_ColumnName + "'")[0];
                    this.M_ID_ColumnType = m_ID_Row["DataType"].ToString();
                }
                catch
                {
                }
                try
                {
                    // goodsIdValue comes from the same table that D_CtrlRows was taken from, using
                    // the row whose ColumnName is the goods-ID column.
                    DataRow D_GoodsID_Row = CommonVariable.DataSet_XML_Message.Tables[18].Select("ID=" + this.Bill_XMLID + " AND ColumnName='" + this.D_GoodsID_ColumnName + "'")[0];
                    this.goodsIdValue = D_GoodsID_Row["Value"].ToString();
                }
                catch
                {
                }

                //单据订单类别
                if (this.Bill_TypeColumnName != "")
                {
                    try
                    {
                        DataRow m_Type_Row = CommonVariable.DataSet_XML_Message.Tables[17].Select("ID=" + this.Bill_XMLID + " AND ColumnName='" + this.Bill_TypeColumnName + "'")[0];
                        this.Bill_TypeID_Type = m_Type_Row["DataType"].ToString();
                    }
                    catch
                    {
                    }

                }


                // Convert.ToBoolean throws on DBNull and on strings other than "True" or "False";
                // either error ends the whole load in the outer catch.
                this.M_Identity = Convert.ToBoolean(this.M_SqlRow["Identity"]);
                this.D_Identity = Convert.ToBoolean(this.D_SqlRow["Identity"]);






                try
                {
                    this.D_TableName_CE = this.D_SqlRow["TableName_CE"].ToString();
                }
                catch
                {
                }
                // The detail table follows the same fallback rule as the header table, with the
                // same "_" plus Bill_TypeID suffix.
                if (this.D_TableName_CE == "")
                {
                    this.D_TableName_CE = this.D_TableName + "_" + this.Bill_TypeID;
                }



                try
                {
                    // Entries are split on commas, upper-cased and appended. Duplicates and empty
                    // entries are kept, so "qty,,Price" adds "QTY", "" and "PRICE". A second call
                    // appends the entries again. Null text throws and is swallowed, which leaves
                    // the list unchanged.
                    foreach (string i_item in this.columnFilterText.Split(','))
                    {
                        this.columnFilterList.Add(i_item.ToUpper());
                    }
                }
                catch
                {

                }



                #endregion
                #region "尺码颜色　所保存的数据信息"
                // The barcode query strings are reset before the size/color settings are read.
                this.SizeColor_Privilege.BarCode_SelectSql = "";
                this.SizeColor_Privilege.BarCode_SelectSql_Column = "";


                // A size row is required. If none matches, [0] throws, the outer catch takes over,
                // and the control-building calls at the end are skipped.
                this.SizeColor_Privilege.SizeRow = CommonVariable.DataSet_XML_Message.Tables[14].Select("ID= " + this.Bill_XMLID)[0];
                this.SizeColor_Privilege.SizeInsertStr = this.SizeColor_Privilege.SizeRow["Insert_ColumnList"].ToString();
                this.SizeColor_Privilege.GoodsSize_SelectSql = this.SizeColor_Privilege.SizeRow["SelectSql"].ToString();//商品尺码对应

                this.SizeColor_Privilege.SizeTableName = this.SizeColor_Privilege.SizeRow["TableName"].ToString();//尺码表
                try
                {
                    this.SizeColor_Privilege.SizeTableName_CE = SizeColor_Privilege.SizeRow["TableName_CE"].ToString();
                }
                catch
                {

                }
                // The size table uses the same empty-only fallback naming as the header and detail
                // tables.
                if (this.SizeColor_Privilege.SizeTableName_CE == "")
                {
                    this.SizeColor_Privilege.SizeTableName_CE = this.SizeColor_Privilege.SizeTableName + "_" + this.Bill_TypeID;
                }

                this.SizeColor_Privilege.SizeColumn_ID = this.SizeColor_Privilege.SizeRow["SizeColumn_ID"].ToString();//尺码ID
                this.SizeColor_Privilege.ColorColumn_ID = this.SizeColor_Privilege.SizeRow["ColorColumn_ID"].ToString();//颜色ID
                this.SizeColor_Privilege.SizeGoodsColumn = this.SizeColor_Privilege.SizeRow["Goods_ColumnName"].ToString();
                this.SizeColor_Privilege.SizeIDColumn = this.SizeColor_Privilege.SizeRow["GoodsSizeID_ColumnName"].ToString();//商品尺码对对应于主键列();
                this.SizeColor_Privilege.SizeMIDColumn = this.SizeColor_Privilege.SizeRow["M_ID_ColumnName"].ToString();//商品尺码对应于订单中的列();
                this.SizeColor_Privilege.SizeQtyColumn = this.SizeColor_Privilege.SizeRow["Qty_ColumnName"].ToString();//商品尺码数量
                #endregion
                #region "人员/订单ID"
                try
                {
                    // Both reads share one guard. If only the detail column is missing,
                    // M_GuidColumns is set but D_GuidColumns keeps its old value.
                    this.M_GuidColumns = this.M_SqlRow["Guid_ColumnList"].ToString();
                    this.D_GuidColumns = this.D_SqlRow["Guid_ColumnList"].ToString();
                }
                catch
                {

                }
                #endregion




                #region "//ITEM 特别的控件 增加委托事件"
                try
                {
                    //权限值对订单 付值
                    for (int i = 0; i < this.D_CtrlRows.Length; i++)
                    {
                        // A row matches only when Tag1, ignoring case, equals the fixed tag text
                        // exactly. The equality test does not trim, so a Tag1 with extra spaces
                        // passes the first check but still fails to match.
                        if (this.D_CtrlRows[i]["Tag1"].ToString().Trim() != "")
                        {
                            if (this.D_CtrlRows[i]["Tag1"].ToString().ToUpper() == "无权查看进货价".ToUpper())
                            {
                                try
                                {
                                    if (User_Privilege.IsNotShowPrice == true)
                                    {
                                        // This writes into the shared control row, so the change
                                        // remains in CommonVariable.DataSet_XML_Message after this
                                        // screen is done.
                                        this.D_CtrlRows[i]["Auditing"] = false;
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


                // These calls run after the Auditing edits above, so anything they read from
                // D_CtrlRows already reflects the privilege change. Create_DataTable runs last,
                // after both control sets are built.
                this.Fill_Ctrl_M();
                this.Fill_Ctrl_D(ref this.detailContainer, false);
                this.Create_DataTable();



                #endregion


            }
            catch (Exception ex)
            {
                // The message names the bill and asks the user to contact an administrator about
                // its configuration. Any fields set before the failure stay set.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "初始化单据出现错误信息：", this.BillName + "相关配制,请联系相关管理员", true);
            }
        }

        #endregion
    }
}
