/*
 * Handles colour-and-size detail data for one database layout. It reads colour, size, barcode and
 * stock data from the database and keeps an in-memory ColorSizeTable with one row per goods,
 * colour and size. It also writes those rows to, and deletes them from, the stored bill. Rows are
 * created or added to by GoodsSiseTable_AddRow and read back through the filter methods.
 * SaveColorSize_Add inserts them one by one through a SqlCommand the caller supplies, and
 * Change_Bill_Del_Size removes a voucher's stored size rows through the same kind of command. The
 * bill name picks the columns filled and written, the edition "GJPFZS32" gets narrower inserts,
 * and the static SizeColor_Class.FZ_Type decides whether lookups also filter by colour. Most read
 * methods report errors through MessgeError and return an empty table, null or "", while the save
 * and delete methods let database errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using MelriVia;
using FentaRix;
using Android.Content;
using System.Data.SqlClient;
using static FentaRix.Struct_Class;

namespace AndroidSystem.Type_FZ
{
    class IUser_SizeColor : I_SizeColor_Change
    {
        /// <summary>
        /// Hands 005 the column names of this class's colour, size and size-row tables (the lists'
        /// "ColorID, Name ColorName" / "SizeID, Name SizeName", the rows' Qty); FZ_Type keeps its value.
        /// </summary>
        public void Set_FZ_ColumnName(ref string ColorID, ref string ColorName, ref string SizeID, ref string SizeName, ref string Qty, ref int FZ_Type)
        {
            ColorID = "ColorID";
            ColorName = "ColorName";
            SizeID = "SizeID";
            SizeName = "SizeName";
            Qty = "Qty";
        }
        #region 获取颜色明细 
        
        /// <summary>
        /// 获取颜色明细 
        /// </summary>
        public DataTable Get_GoodsColorList(Context context, DataRow SelectRow, string GoodsID)
        {
            DataTable RetrunTable = new DataTable();
            try
            {
                // ColorIDList is placed unquoted inside IN (...), so it must hold a
                // comma-separated list of numeric IDs such as "3,7,12". If the query fails, the
                // error is reported and the empty table created above is returned.
                RetrunTable = Global_Variables.FunctionSet.ExecuteFill(context, "select ColorID,Name ColorName from [Color] where ColorID in (" + SelectRow["ColorIDList"].ToString() + ")", null, true);
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "获取商品颜色:");
            }

            return RetrunTable;
        }
        #endregion

        #region 获取尺码明细
        /// <summary>
        ///   获取尺码明细
        /// </summary>
        public DataTable Get_GoodsSizeList(Context context, DataRow SelectRow, string GoodsID)
        {
            DataTable RetrunTable = new DataTable();
            try
            {
                // SizeIDList is inserted the same way and must be a comma-separated list of
                // numeric size IDs; a failed query also yields the empty table.
                RetrunTable = Global_Variables.FunctionSet.ExecuteFill(context, "select SizeID,Name SizeName from [Size] where SizeID in (" + SelectRow["SizeIDList"].ToString() + ")", null, true);
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "获取商品尺码:");
            }

            return RetrunTable;
        }
        #endregion

        #region 根据颜色条码 转颜色ID
        /// <summary>
        /// Finds the colour whose BarCode equals ColorCode. A null code is searched as an empty
        /// string, and single quotes are doubled so they stay inside the literal. Any exception
        /// from the lookup or from converting its result is reported and gives "", so callers
        /// should treat "" as no colour found.
        /// </summary>
        public string Get_ColorID(Context context, string ColorCode, string GoodsID)
        {
            try
            {
               return Global_Variables.FunctionSet.ExecuteScalar(context, "select ColorID from [Color] where BarCode='" + (ColorCode ?? "").Replace("'", "''") + "'", null, true).ToString();
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "转颜色ID:");

                return "";
            }
        }
        #endregion

        #region 转ID
        /// <summary>
        /// Same barcode lookup against [Size]; a null code is searched as an empty string, and any
        /// failure is reported and gives "".
        /// </summary>
        public string Get_SizeID(Context context, string SizeCode, string GoodsID)
        {
            try
            {
                return Global_Variables.FunctionSet.ExecuteScalar(context, "select SizeID from [Size] where BarCode='" + (SizeCode ?? "").Replace("'", "''") + "'", null, true).ToString();
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "转尺码ID:");
                return "";
            }
        }
        #endregion

        #region 获取明细颜色尺码表  无尺码
        /// <summary>
        /// 获取明细颜色尺码表  无尺码
        /// </summary>
        public DataTable Get_GoodsSizeTable_Type1(Android.Content.Context context, string BillName, System.Collections.Generic.List<CtrlMessage> D_CtrlList, ref DataRow[] ReturnRow, ref DataTable ColorSizeTable, string GoodsID, string ColorID, string BatchNumber, bool IsGift=false, DataRow GoodsRow=null)
        {
            DataTable RetrunTable = new DataTable();
            try
            {
                // GoodsID is quoted as text but ColorID is appended bare, so it must be numeric:
                // GoodsID "00012" with ColorID "5" gives ptypeid='00012' and ColorID=5.
                string FiterStr = "ptypeid='" + GoodsID + "' and ColorID=" + ColorID;
                // The filter stays on the table's shared DefaultView only long enough to copy the
                // matching rows into a new table. It is then cleared so other users of that view
                // see every row again.
                ColorSizeTable.DefaultView.RowFilter = FiterStr;
                RetrunTable = ColorSizeTable.DefaultView.ToTable();
                ColorSizeTable.DefaultView.RowFilter = "";

                // 为一行是获取查找行
                ReturnRow = ColorSizeTable.Select(FiterStr);
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "获取明细颜色尺码:");
            }

            return RetrunTable;
        }
        #endregion

        #region 获取明细颜色尺码表  有尺码
        /// <summary>
        /// 获取明细颜色尺码表  有尺码
        /// </summary>
        public DataTable Get_GoodsSizeTable_Type2(Android.Content.Context context, string BillName, System.Collections.Generic.List<CtrlMessage> D_CtrlList, ref DataRow[] ReturnRow, ref DataTable ColorSizeTable, string GoodsID, string BatchNumber, bool IsGift = false, DataRow GoodsRow = null)
        {
            DataTable RetrunTable = new DataTable();
            try
            {
                // Filters by goods only, so every colour and size row of that goods is copied and
                // returned through ReturnRow.
                string FiterStr = "ptypeid='" + GoodsID + "'";
                ColorSizeTable.DefaultView.RowFilter = FiterStr;
                RetrunTable = ColorSizeTable.DefaultView.ToTable();
                ColorSizeTable.DefaultView.RowFilter = "";

                // 为一行是获取查找行
                ReturnRow = ColorSizeTable.Select(FiterStr);
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "获取明细颜色尺码:");
            }

            return RetrunTable;
        }
        #endregion

        #region 获取明细颜色尺码 查找行

        /// <summary>
        /// Returns live rows of ColorSizeTable for one goods. It uses Type1's goods-and-colour
        /// filter when the static SizeColor_Class.FZ_Type is 1 and Type2's goods-only filter
        /// otherwise. No match gives an empty array, while an error is reported and gives null.
        /// </summary>
        public DataRow[] Get_GoodsSizeDataRow(Context context, ref DataTable ColorSizeTable, string GoodsID, string ColorID)
        {
            try
            {
                string FiterStr = "";
                if (SizeColor_Class.FZ_Type == 1)
                {
                    FiterStr = "ptypeid='" + GoodsID + "' and ColorID=" + ColorID;
                }
                else
                {
                    FiterStr = "ptypeid='" + GoodsID + "'";
                }

                return ColorSizeTable.Select(FiterStr);
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "获取明细颜色尺码:");
                return null;
            }
        }
        #endregion

        #region 获取颜色尺码明细 行
        public DataRow Get_GoodsColorSizeRow(Context context, DataTable ColorSizeTable, string GoodsID, string ColorID, string SizeID, string BatchNumber, bool IsGift = false, double Price = 0)
        {
            DataRow ReturnRow = null;
            try
            {
                // Both ColorID and SizeID are appended unquoted, so both must be numeric text.
                DataRow[] SelectTable = ColorSizeTable.Select("ptypeid='" + GoodsID + "' and ColorID=" + ColorID + " and SizeID=" + SizeID);
                // Exactly one row must match. Zero or several matches are reported as a detail
                // error and give null, as does an exception from the filter.
                if (SelectTable.Length == 1)
                {
                    ReturnRow = SelectTable[0];
                }
                else
                {
                    Global_Variables.FunctionSet.MessgeError(context, null, "尺码明细异常:", "");
                }
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "获取明细颜色尺码:");
            }

            return ReturnRow;
        }
        #endregion

        #region 获取商品或颜色的明细库存
        /// <summary>
        /// 获取商品或颜色的明细库存
        /// </summary>
        public DataTable Get_GoodsColor_StockNum(Context context, string BillName, string StockID, string GoodsID, string ColorID = "", string SizeID = "")
        {
            DataTable ReturnTable = new DataTable();

            try
            {
                // "0" is the fallback so the later IN (...) list is never empty. With no stock row
                // found, goodsstockdetail is queried for OrderID 0.
                string OrderID = "0";
                // isnull turns a null OrderID into 0, so Convert.ToInt64 below always gets a
                // value.
                string SelectSql = "Select isnull(OrderID,0) OrderID from GoodsStocks where PtypeID='" + (GoodsID ?? "").Replace("'", "''") + "'";
                // A StockID of "" or "NULL" keeps only the goods filter; any other value adds a
                // KtypeID condition. A null StockID passes this test and is searched as
                // KtypeID=''.
                if (StockID != "" && StockID != "NULL")
                {
                    SelectSql = "Select isnull(OrderID,0) OrderID from GoodsStocks where PtypeID='" + (GoodsID ?? "").Replace("'", "''") + "' and KtypeID='" + (StockID ?? "").Replace("'", "''") + "'";
                }

                //OrderID 
                DataTable OrderTable = Global_Variables.FunctionSet.ExecuteFill(context, SelectSql, null, true);
                string temp = "";
                try
                {
                    // Joins the OrderIDs into a comma list, so rows 12 and 15 give "12,15". If a
                    // conversion throws, the empty catch ends the loop and the IDs joined so far
                    // are kept.
                    for (int i = 0; i < OrderTable.Rows.Count; i++)
                    {
                        if (temp == "")
                        {
                            temp += Convert.ToInt64(OrderTable.Rows[i][0]).ToString();
                        }
                        else
                        {
                            temp = temp + "," + Convert.ToInt64(OrderTable.Rows[i][0]).ToString();
                        }
                    }
                }
                catch
                {
                }

                if (temp != "")
                {
                    OrderID = temp;
                }

                // An empty ColorID returns detail rows of every colour. Otherwise ColorID is
                // parsed as Int32, so a non-numeric value throws and the outer catch returns an
                // empty table.
                if (ColorID == "")
                {
                    SelectSql = "select * from goodsstockdetail where OrderID in (" + OrderID + ")";
                }
                else
                {
                    SelectSql = "select * from goodsstockdetail where OrderID in (" + OrderID + ") and ColorID=" + Convert.ToInt32(ColorID).ToString();
                }

                // SizeID is parsed the same way and narrows the query whether or not a colour was
                // given.
                if (SizeID != "")
                {
                    SelectSql += " and SizeID=" + Convert.ToInt32(SizeID).ToString();
                }

                // The table carries every goodsstockdetail column. GoodsSiseTable_AddRow sums its
                // Qty column to get the stock of one size.
                ReturnTable = Global_Variables.FunctionSet.ExecuteFill(context, SelectSql, null, true);
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "商品或颜色的明细库存:");
            }

            return ReturnTable;
        }
        #endregion

        #region 加行
        /// <summary>
        /// 用于返回一行 明细行
        /// </summary>
        public DataRow GoodsSiseTable_AddRow(Context context, string BillName, DataRow D_DataRow, int D_PDANumber, ref DataTable ColorSizeTable, string StockID, string GoodsID, string ColorID, string SizeID, string ColorName, string SizeName, double Number, double Price, double StockNumber,string BatchNumber, bool IsGift = false, SizeColor_Class SizeColor_Privilege=null)
        {
            try
            {
                // Looks for a row with the same goods, size and colour, so repeated additions
                // accumulate in one row instead of making duplicates.
                DataRow[] SelectDataRow = ColorSizeTable.Select("PtypeID='" + GoodsID + "' and SizeID='" + SizeID + "' and ColorID='" + ColorID + "'");

                if (SelectDataRow.Length > 0)
                {
                    SelectDataRow[0].BeginEdit();
                    // For 盘点单 the amount goes into CheckedNumber, and for every other bill into
                    // Qty. For example, an existing Qty of 2 plus a Number of 3 gives 5. The
                    // existing row is returned and no new row is created.
                    if (BillName == "盘点单")
                    {
                        SelectDataRow[0]["CheckedNumber"] = Convert.ToDouble(SelectDataRow[0]["CheckedNumber"]) + Number;
                    }
                    else
                    {
                        SelectDataRow[0]["Qty"] = Convert.ToDouble(SelectDataRow[0]["Qty"]) + Number;
                    }

                    SelectDataRow[0].EndEdit();

                    return SelectDataRow[0];
                }

                // The new row is only built here and is not yet part of the table.
                DataRow NewDataRow = ColorSizeTable.NewRow();

                NewDataRow["SizeName"] = SizeName;
                NewDataRow["ColorName"] = ColorName;

                NewDataRow["PtypeID"] = GoodsID;
                NewDataRow["VchCode"] = -2;
                // SizeID and ColorID are parsed as Int32, so non-numeric IDs throw. The outer
                // catch then reports the error and returns null before anything is added.
                NewDataRow["SizeID"] = Convert.ToInt32(SizeID);
                NewDataRow["ColorID"] = Convert.ToInt32(ColorID);

                switch (BillName)
                {
                    // Order bills get a zero ToQty next to Qty. Check_Select_SizeColor_Str later
                    // reads Qty-ToQty as the quantity still open.
                    case "进货订单":
                    case "销售订单":

                        NewDataRow["DlyOrder"] = -1;
                        NewDataRow["Qty"] = Number;
                        NewDataRow["ToQty"] = 0;

                        // Each optional total has its own try, so a column missing from this
                        // table's schema is skipped without stopping the assignments after it.
                        try
                        {
                            NewDataRow["CostTotal"] = 0;
                        }
                        catch
                        {
                        }

                        try
                        {
                            NewDataRow["DiscountTotal"] = 0;
                        }
                        catch
                        {
                        }

                        try
                        {
                            NewDataRow["Convert"] = 0;
                        }
                        catch
                        {
                        }

                        try
                        {
                            NewDataRow["BargainTotal"] = 0;
                        }
                        catch
                        {
                        }

                        try
                        {
                            NewDataRow["Tax_Total"] = 0;
                        }
                        catch
                        {
                        }

                        try
                        {
                            NewDataRow["TaxTotal"] = 0;
                        }
                        catch
                        {
                        }

                        try
                        {
                            NewDataRow["Total"] = 0;
                        }
                        catch
                        {
                        }

                        break;

                    case "盘点单":
                        // For this bill the StockNumber argument is replaced by the sum of Qty
                        // over the matching goodsstockdetail rows. Rows of 4 and 6 give a StockQty
                        // of 10. An empty or failed lookup leaves 0 or the partial sum.
                        StockNumber = 0;
                        try
                        {
                            DataTable DT = Get_GoodsColor_StockNum(context, BillName, StockID, GoodsID, ColorID, SizeID);
                            if (DT != null)
                            {
                                for (int i = 0; i < DT.Rows.Count; i++)
                                {
                                    StockNumber += Convert.ToDouble(DT.Rows[i]["Qty"]);
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Fixed starting values for the stock-check columns. SaveColorSize_Add
                        // later sends them to the database as they stand.
                        NewDataRow["ID"] = -1;
                        NewDataRow["KtypeID"] = StockID;
                        NewDataRow["CostMode"] = 0;
                        NewDataRow["CheckedNumber"] = Number;
                        NewDataRow["Tag"] = 0;

                        NewDataRow["StockQty"] = StockNumber;

                        // Today's date is stored as yyyy-MM-dd text, the same form
                        // SaveColorSize_Add sends for the 盘点单 insert.
                        NewDataRow["Date"] = System.DateTime.Today.ToString("yyyy-MM-dd");
                        NewDataRow["RetailPrice"] = 0;
                        NewDataRow["Total"] = 0;
                        NewDataRow["RelationPrice"] = 0;
                        NewDataRow["CostPrice"] = 0;
                        NewDataRow["GoodsNo"] = 0;
                        NewDataRow["OrderID"] = 0;

                        // One try covers all six custom columns, so the first one missing from the
                        // schema skips the rest.
                        try
                        {
                            NewDataRow["CustValue1"] = "";
                            NewDataRow["CustValue2"] = "";
                            NewDataRow["CustValue3"] = "";
                            NewDataRow["CustValue4"] = "";
                            NewDataRow["CustValue5"] = "";
                            NewDataRow["CustValue6"] = "";
                        }
                        catch
                        {
                        }

                        break;

                    default:
                        NewDataRow["Qty"] = Number;

                        // One try covers all these defaults, so the first column missing from the
                        // schema leaves every later one unset, unlike the separate tries in the
                        // order branch.
                        try
                        {
                            NewDataRow["DlyOrder"] = -1;
                            NewDataRow["CostTotal"] = 0;
                            NewDataRow["Total"] = 0;
                            NewDataRow["TaxTotal"] = 0;

                            NewDataRow["Tax_Total"] = 0;
                            NewDataRow["BargainTotal"] = 0;
                            NewDataRow["Convert"] = 0;
                            NewDataRow["DiscountTotal"] = 0;

                            NewDataRow["SaleMoney"] = 0;

                            NewDataRow["JoinCostTotal"] = 0;
                            NewDataRow["Usedtype"] = 1;
                            NewDataRow["PHRows"] = 1;
                        }
                        catch
                        {
                        }

                        break;
                }

                // The row joins the table only after all its values are set, so an exception above
                // leaves ColorSizeTable unchanged.
                ColorSizeTable.Rows.Add(NewDataRow);

                return NewDataRow;
            }
            catch (Exception ep)
            {
                Global_Variables.FunctionSet.MessgeError(context, ep, "", "增加尺码明细行:");
                return null;
            }
        }
        #endregion

        #region 保存颜色尺码明细
        /// <summary>
        /// 保存颜色尺码明细
        /// </summary>
        public void SaveColorSize_Add(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, ref DataRow D_Row, string GoodsID_ColumnName, string MID_ColumnName, string M_TableName, string D_TableName, string M_ID, string D_ID, ref DataTable ColorSizeTable, ref SizeColor_Class ColorSize_Privilege,int D_Index)
        {
            // The caller owns the command and whatever connection it uses. This method only sets
            // text and parameters and catches nothing, so a failed insert reaches the caller.
            SqlComm.Parameters.Clear();

            // A detail row with a blank goods ID has no size rows and is skipped.
            if (D_Row[GoodsID_ColumnName].ToString().Trim() != "")
            {
                string SelectStr = "";
                if (SizeColor_Class.FZ_Type == 1)
                {
                    // The detail row's goods column name is also used as the column name in
                    // ColorSizeTable, so both tables must have it. With FZ_Type 1 only the detail
                    // row's colour is saved; otherwise every colour of the goods is saved.
                    SelectStr = GoodsID_ColumnName + "='" + D_Row[GoodsID_ColumnName].ToString() + "' and ColorID=" + D_Row["ColorID"].ToString();
                }
                else
                {
                    SelectStr = GoodsID_ColumnName + "='" + D_Row[GoodsID_ColumnName].ToString() + "'";
                }

                DataRow[] Add_Row = ColorSizeTable.Select(SelectStr);
                for (int i = 0; i < Add_Row.Length; i++)
                {

                    // Cleared again for each row because the same command is reused, and
                    // parameters from the previous insert would otherwise still be attached.
                    SqlComm.Parameters.Clear();

                    switch (BillName)
                    {
                        case "采购订单":
                        case "进货订单":
                        case "销售订单":
                            // Edition "GJPFZS32" writes only the quantity columns; other editions
                            // also write the totals.
                            if (Global_Variables.CommonVariable.Curr_DB_Edition.ToUpper() == "GJPFZS32")
                            {
                                SqlComm.CommandText = "Insert into  " + ColorSize_Privilege.SizeTableName + "(dlyorder,SIzeID,ColorID,Qty,ToQty) Values (@dlyorder,@SIzeID,@ColorID,@Qty,@ToQty)";
                                SqlComm.Parameters.Add("@dlyorder", System.Data.SqlDbType.Int).Value = D_ID;
                                SqlComm.Parameters.Add("@SIzeID", System.Data.SqlDbType.Int).Value = Add_Row[i]["SizeID"];
                                SqlComm.Parameters.Add("@ColorID", System.Data.SqlDbType.Int).Value = Add_Row[i]["ColorID"];
                                SqlComm.Parameters.Add("@Qty", System.Data.SqlDbType.Float).Value = Add_Row[i]["Qty"];
                                SqlComm.Parameters.Add("@ToQty", System.Data.SqlDbType.Float).Value = Add_Row[i]["ToQty"];
                            }
                            else
                            {
                                // DlyOrder ties each size row to the detail row D_ID, which must
                                // hold integer text because it is sent as an Int parameter.
                                SqlComm.CommandText = "Insert into  " + ColorSize_Privilege.SizeTableName + "(DlyOrder,SizeID,ColorID,Qty,ToQty,CostTotal,DiscountTotal,[Convert],BargainTotal,Tax_Total,TaxTotal,Total) Values (@DlyOrder,@SizeID,@ColorID,@Qty,@ToQty,@CostTotal,@DiscountTotal,@Convert,@BargainTotal,@Tax_Total,@TaxTotal,@Total)";
                                SqlComm.Parameters.Add("@DlyOrder", System.Data.SqlDbType.Int).Value = D_ID;
                                SqlComm.Parameters.Add("@SizeID", System.Data.SqlDbType.Int).Value = Add_Row[i]["SizeID"];
                                SqlComm.Parameters.Add("@ColorID", System.Data.SqlDbType.Int).Value = Add_Row[i]["ColorID"];
                                SqlComm.Parameters.Add("@Qty", System.Data.SqlDbType.Float).Value = Add_Row[i]["Qty"];
                                SqlComm.Parameters.Add("@ToQty", System.Data.SqlDbType.Float).Value = Add_Row[i]["ToQty"];
                                SqlComm.Parameters.Add("@CostTotal", System.Data.SqlDbType.Float).Value = Add_Row[i]["CostTotal"];
                                // DiscountTotal is sent as 0 for order bills, whereas the default
                                // branch derives it from DiscountPrice.
                                SqlComm.Parameters.Add("@DiscountTotal", System.Data.SqlDbType.Float).Value = 0;

                                SqlComm.Parameters.Add("@Convert", System.Data.SqlDbType.Float).Value = Add_Row[i]["Convert"];
                                // Totals come from the detail row's prices times this size's Qty.
                                // Qty 3 with DiscountPrice 20 and tax 0.13 gives BargainTotal 60
                                // and TaxTotal 7.8.
                                SqlComm.Parameters.Add("@BargainTotal", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["DiscountPrice"]);
                                SqlComm.Parameters.Add("@Tax_Total", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["TaxPrice"]);
                                SqlComm.Parameters.Add("@TaxTotal", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["DiscountPrice"]) * Convert.ToDouble(D_Row["tax"]);
                                SqlComm.Parameters.Add("@Total", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["Price"]);
                            }
                            break;

                        case "盘点单":

                            if (Global_Variables.CommonVariable.Curr_DB_Edition.ToUpper() == "GJPFZS32")
                            {
                                SqlComm.CommandText = "Insert  into " + ColorSize_Privilege.SizeTableName + "(VchCode,KtypeID,PtypeID,CostMode,CheckedNumber,Tag,ColorID,SizeID,StockQty,[Date],RetailPrice,Total,RelationPrice,CostPrice,GoodsNo,OrderID) Values (@VchCode,@KtypeID,@PtypeID,@CostMode,@CheckedNumber,@Tag,@ColorID,@SizeID,@StockQty,@Date,@RetailPrice,@Total,@RelationPrice,@CostPrice,@GoodsNo,@OrderID)";
                                // OrderID is fixed at 1 for this edition. Other editions take it
                                // from the row, where GoodsSiseTable_AddRow put 0.
                                SqlComm.Parameters.Add("@OrderID", System.Data.SqlDbType.Int).Value = 1;
                            }
                            else
                            {
                                // The six custom columns are written as literal empty strings, not
                                // taken from the row.
                                SqlComm.CommandText = "Insert  into " + ColorSize_Privilege.SizeTableName + "(VchCode,KtypeID,PtypeID,CostMode,CheckedNumber,Tag,ColorID,SizeID,StockQty,[Date],RetailPrice,Total,RelationPrice,CostPrice,GoodsNo,OrderID,CustValue1,CustValue2,CustValue3,CustValue4,CustValue5,CustValue6) Values (@VchCode,@KtypeID,@PtypeID,@CostMode,@CheckedNumber,@Tag,@ColorID,@SizeID,@StockQty,@Date,@RetailPrice,@Total,@RelationPrice,@CostPrice,@GoodsNo,@OrderID,'','','','','','')";
                                SqlComm.Parameters.Add("@OrderID", System.Data.SqlDbType.Int).Value = Add_Row[i]["OrderID"];
                            }

                            // Stock-check rows are tied to the master voucher M_ID through
                            // VchCode, not to a detail row through D_ID.
                            SqlComm.Parameters.Add("@VchCode", System.Data.SqlDbType.Int).Value = M_ID;
                            SqlComm.Parameters.Add("@KtypeID", System.Data.SqlDbType.NVarChar).Value = Add_Row[i]["KtypeID"].ToString();
                            SqlComm.Parameters.Add("@PtypeID", System.Data.SqlDbType.NVarChar).Value = Add_Row[i]["PtypeID"].ToString();
                            SqlComm.Parameters.Add("@CostMode", System.Data.SqlDbType.Int).Value = Add_Row[i]["CostMode"];
                            SqlComm.Parameters.Add("@CheckedNumber", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["CheckedNumber"]);
                            SqlComm.Parameters.Add("@Tag", System.Data.SqlDbType.Int).Value = Add_Row[i]["Tag"];

                            SqlComm.Parameters.Add("@ColorID", System.Data.SqlDbType.Int).Value = Convert.ToInt32(Add_Row[i]["ColorID"]);
                            SqlComm.Parameters.Add("@SizeID", System.Data.SqlDbType.Int).Value = Convert.ToInt32(Add_Row[i]["SizeID"]);

                            SqlComm.Parameters.Add("@StockQty", System.Data.SqlDbType.Float).Value = Add_Row[i]["StockQty"];
                            SqlComm.Parameters.Add("@Date", System.Data.SqlDbType.NVarChar).Value = System.DateTime.Today.ToString("yyyy-MM-dd");
                            SqlComm.Parameters.Add("@RetailPrice", System.Data.SqlDbType.Float).Value = Add_Row[i]["RetailPrice"];
                            SqlComm.Parameters.Add("@Total", System.Data.SqlDbType.Float).Value = Add_Row[i]["Total"];
                            SqlComm.Parameters.Add("@RelationPrice", System.Data.SqlDbType.Float).Value = Add_Row[i]["RelationPrice"];
                            SqlComm.Parameters.Add("@CostPrice", System.Data.SqlDbType.Float).Value = Add_Row[i]["CostPrice"];
                            SqlComm.Parameters.Add("@GoodsNo", System.Data.SqlDbType.Int).Value = Add_Row[i]["GoodsNo"];
                            break;

                        default:

                            // For other bills, edition "GJPFZS32" writes only quantities, while
                            // other editions also write totals and the voucher code.
                            if (Global_Variables.CommonVariable.Curr_DB_Edition.ToUpper() == "GJPFZS32")
                            {
                                SqlComm.CommandText = "Insert  into " + ColorSize_Privilege.SizeTableName + "(DlyOrder,SizeID,ColorID,Qty) Values (@DlyOrder,@SizeID,@ColorID,@Qty)";
                                SqlComm.Parameters.Add("@DlyOrder", System.Data.SqlDbType.Int).Value = D_ID;
                                SqlComm.Parameters.Add("@SizeID", System.Data.SqlDbType.Int).Value = Add_Row[i]["SizeID"];
                                SqlComm.Parameters.Add("@ColorID", System.Data.SqlDbType.Int).Value = Add_Row[i]["ColorID"];
                                SqlComm.Parameters.Add("@Qty", System.Data.SqlDbType.Float).Value = Add_Row[i]["Qty"];

                            }
                            else
                            {
                                SqlComm.CommandText = "Insert  into " + ColorSize_Privilege.SizeTableName + "(DlyOrder,SizeID,ColorID,Qty,CostTotal,Total,TaxTotal,Tax_Total,BargainTotal,[Convert],DiscountTotal,SaleMoney,JoinCostTotal,Usedtype,PHRows,Vchcode) Values (@DlyOrder,@SizeID,@ColorID,@Qty,@CostTotal,@Total,@TaxTotal,@Tax_Total,@BargainTotal,@Convert,@DiscountTotal,@SaleMoney,@JoinCostTotal,@Usedtype,@PHRows,@Vchcode)";
                                SqlComm.Parameters.Add("@DlyOrder", System.Data.SqlDbType.Int).Value = D_ID;
                                SqlComm.Parameters.Add("@SizeID", System.Data.SqlDbType.Int).Value = Add_Row[i]["SizeID"];
                                SqlComm.Parameters.Add("@ColorID", System.Data.SqlDbType.Int).Value = Add_Row[i]["ColorID"];
                                SqlComm.Parameters.Add("@Qty", System.Data.SqlDbType.Float).Value = Add_Row[i]["Qty"];
                                // Cost is split by each size's share of the line quantity: 3 of 10
                                // units with a CostTotal of 200 gives 60. A line Qty of 0 gives a
                                // cost of 0.
                                SqlComm.Parameters.Add("@CostTotal", System.Data.SqlDbType.Float).Value = Convert.ToDouble(D_Row["Qty"]) == 0 ? 0 : Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["CostTotal"]) / Convert.ToDouble(D_Row["Qty"]);
                                SqlComm.Parameters.Add("@Total", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["Price"]);
                                SqlComm.Parameters.Add("@TaxTotal", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["DiscountPrice"]) * Convert.ToDouble(D_Row["tax"]);
                                SqlComm.Parameters.Add("@BargainTotal", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["DiscountPrice"]);
                                SqlComm.Parameters.Add("@Convert", System.Data.SqlDbType.Float).Value = Add_Row[i]["Convert"];
                                SqlComm.Parameters.Add("@DiscountTotal", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["DiscountPrice"]);
                                SqlComm.Parameters.Add("@Tax_Total", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["TaxPrice"]);

                                // 自营配货单 bills value SaleMoney at Price; every other bill values it
                                // at TaxPrice.
                                if (BillName == "自营配货单")
                                {
                                    SqlComm.Parameters.Add("@SaleMoney", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["Price"]);
                                }
                                else
                                {
                                    SqlComm.Parameters.Add("@SaleMoney", System.Data.SqlDbType.Float).Value = Convert.ToDouble(Add_Row[i]["Qty"]) * Convert.ToDouble(D_Row["TaxPrice"]);
                                }

                                SqlComm.Parameters.Add("@JoinCostTotal", System.Data.SqlDbType.Float).Value = Add_Row[i]["JoinCostTotal"];
                                SqlComm.Parameters.Add("@Usedtype", System.Data.SqlDbType.Float).Value = Add_Row[i]["Usedtype"];
                                // PHRows comes from the detail row, not from the size row, where
                                // GoodsSiseTable_AddRow set it to 1.
                                SqlComm.Parameters.Add("@PHRows", System.Data.SqlDbType.Float).Value = D_Row["PHRows"];
                                SqlComm.Parameters.Add("@Vchcode", System.Data.SqlDbType.Int).Value = M_ID;
                            }
                            break;
                    }

                    // One insert runs for each matching size row; with no match nothing is
                    // written.
                    SqlComm.ExecuteNonQuery();

                }

            }

        }
        #endregion

        #region 删除颜色明细表
        /// <summary>
        /// 删除颜色明细表
        /// </summary>
        public void Change_Bill_Del_Size(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string M_ID, string D_TableName, string Size_TableName)
        {
            // The voucher id is bound once for every branch. The deletes find size rows through
            // detail rows of D_TableName with that Vchcode, so they must run before those detail
            // rows are deleted or the subquery matches nothing.
            SqlComm.Parameters.Clear();
            SqlComm.Parameters.Add("@Vchcode", System.Data.SqlDbType.Int).Value = M_ID;
            switch (BillName)
            {
                case "采购订单":
                case "销售订单":
                case "进货订单":
                    // Order size rows are deleted from OrderDetaiL for edition "GJPFZS32" and from
                    // bakdlyorderdetail for other editions.
                    if (Global_Variables.CommonVariable.Curr_DB_Edition.ToUpper() == "GJPFZS32")
                    {
                        SqlComm.CommandText = "Delete from  OrderDetaiL where DlyOrder in (Select B.DlyOrder from " + D_TableName + " B where B.Vchcode=@Vchcode)";
                    }
                    else
                    {
                        SqlComm.CommandText = "Delete from  bakdlyorderdetail where DlyOrder in (Select B.DlyOrder from " + D_TableName + " B where B.Vchcode=@Vchcode)";
                    }
                    SqlComm.ExecuteNonQuery();
                    
                    break;

                case "盘点单":
                    // Nothing is deleted here for 盘点单.
                    break;

                default:
                    // Every other bill deletes its size rows from BakDlyDetaiL.
                    SqlComm.CommandText = "Delete from  BakDlyDetaiL where DlyOrder in (Select B.DlyOrder from " + D_TableName + " B where B.Vchcode=@Vchcode)";
                    SqlComm.ExecuteNonQuery();

                    break;
            }
        }
        #endregion

        #region 判断单据类型是否需要按库存量
        /// <summary>
        /// 单据是否要查询库存。
        /// </summary>
        public bool IsBIll_SelectStockNumber(string BillName)
        {
            // Only 盘点单 needs stock, which matches GoodsSiseTable_AddRow loading StockQty only for
            // that bill.
            if (BillName == "盘点单")
            {
                return true;
            }

            return false;
        }
        #endregion

        public void Select_GoodsBar_ColorSize(string BillName, ref string SelectSql_String, string BarCodeValue, ref string SizeIDName, ref string ColorIDName)
        {
            try
            {
                // Only builds the query for the caller to run. A null barcode is searched as ''
                // and quotes are doubled, while SizeIDName and ColorIDName are left as passed.
                SelectSql_String = "select ColorID,SizeID,PtypeID from PtypeBar where FullBarCode ='" + (BarCodeValue ?? "").Replace("'", "''") + "'";
            }
            catch
            {
            }
        }

        public void StockNumColorSize_To_2D(Android.Content.Context context, ref string SizeIDName, ref string SizeColumnName, ref string ColorIDName, ref string ColorColumnName, ref string StroeNumberColumnName, ref string GoodsID_ColumnName, ref string Data_Type)
        {
            // Hands the caller the column names used in this class's rows: Qty for quantity, the
            // SizeName and ColorName aliases of the list queries, and the SizeID and ColorID keys.
            // Data_Type is always set to "String".
            StroeNumberColumnName = "Qty";
            SizeColumnName = "SizeName";
            ColorColumnName = "ColorName";
            SizeIDName = "SizeID";
            ColorIDName = "ColorID";
            GoodsID_ColumnName = "GoodsID";
            Data_Type = "String";
        }

        public void Check_Bill_Call_SizeColor(Context context,string Source_BillName,string BillName, ref DataTable CallTable, ref DataTable DTable)
        {

        }

        public string Check_Select_SizeColor_Str(Context context, string BillName,string SourceBillName,string MID)
        {
            try
            {
                // Lists each size row of order voucher MID that still has quantity left, with Qty
                // reported as the remainder. For example, Qty 10 with ToQty 4 gives 6, and rows
                // where Qty is not above ToQty are left out. MID is parsed as Int32, so a
                // non-numeric MID falls to the catch and gives "".
                return "Select DD.DlyOrder,DD.SizeID,DD.ColorID,(DD.Qty-DD.ToQty) Qty,S.Name SizeName,C.Name ColorName,D.PtypeID,D.Vchcode  from bakdlyorderdetail DD left join [Size] S on S.SizeID=DD.SizeID left join [Color] C on C.ColorID=DD.ColorID left join bakdlyorder  D on D.DlyOrder=DD.DlyOrder where DD.Qty>DD.ToQty and D.Vchcode=" + Convert.ToInt32(MID).ToString();
            }
            catch
            {

            }
            return "";
        }

        public string SetSelectSql_Master(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, Dictionary<string, string> Filters)
        {
            
            return "" ;
        }

        public string SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID)
        {
     
                return "";
         
        }

        public void Select_Bill_FZ_SizeFiter(Context context, ref string FiterStr, string BillName, DataRow GoodsRow)
        {

        }
    }
}
