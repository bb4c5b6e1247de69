/*
 * Routes every colour and size operation of the bills through one implementation registered with
 * SizeColor_ChangeClass.Set_ISizeColor, and supplies a per-bill holder for colour and size
 * settings. SizeColor_Class carries per-bill state, plus static column names and a mode flag
 * shared by the whole app; Set_FZ_ColumnName lets the implementation overwrite these through ref
 * before they are used. Each forwarding method falls back to an empty table, an empty string, null
 * or false when no implementation is registered, so Set_ISizeColor must run first. Most methods
 * catch exceptions, report them through FunctionSet.MessgeError and return the fallback; the save,
 * delete and bill-call methods let exceptions reach the caller. StockNumColorSize_To_2D combines
 * the colour list, the size list and a quantity table into a colour-by-size grid.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using System;
using System.Collections.Generic;
using static FentaRix.Global_Variables;
using Android.Views;
using Android.Content;
using Android.Runtime;
using static FentaRix.Struct_Class;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Android;
using Color = Android.Graphics.Color;

namespace MelriVia
{
    public partial class SizeColor_Class
    {
        public Spinner Color_Ctrl;             //控件 颜色控件
        public Spinner Size_Ctrl;                //控件 尺码控件
        /// <summary>
        /// An instance is handed around as SizeColor_Privilege; Select_GoodsBar_ColorSize writes
        /// the scanned size and colour IDs into GoodsSizeID and GoodsColorID below.
        /// </summary>
        public DataTable GoodsSize_Table;  //颜色尺码表单
        public string SizeTableName = "";      //尺码表单名
        public string SizeTableName_CE = "";//尺码数据表名
        public string SizeInsertStr = "";  //尺码插入语句
        public string GoodsSizeID = "";  //尺码ID
        public string GoodsColorID = "";  //颜色ID
        public string BarCode_SelectSql = ""; //条码查询sql
        public string BarCode_SelectSql_Column = ""; //条码查询Column
        public string GoodsSize_SelectSql = "";  //颜色尺码表单查询语句
        public DataRow SizeRow;
       

        /// <summary>
        /// 颜色尺码控件资料列
        /// </summary>
        public string SizeQtyColumn = "";  //尺码字段(数量字段)
        public string SizeGoodsColumn = "";  //商品字段
        public string SizeIDColumn = "";  //尺码ID字段
        public string SizeMIDColumn = "";  //尺码称谓列
        public string SizeColumn_ID = "";  //尺码ID字段
        public string ColorColumn_ID = "";  //颜色ID字段
        /// <summary>
        /// These static defaults are shared by every instance and every bill; Set_FZ_ColumnName can
        /// replace them app-wide through ref parameters.
        /// </summary>
        public static string FZ_ColorIDName = "颜色ID";
        public static string FZ_ColorName = "颜色";
        public static string FZ_SizeIDName = "尺码ID";
        public static string FZ_SizeName = "尺码";
        public static string FZ_NumberName = "数量";
        /// <summary>
        /// Get_GoodsSizeTable and Get_GoodsSizeDataRow take the Type1 path, which passes ColorID,
        /// only when this is exactly 1; any other value takes the Type2 path, where ColorID is not
        /// passed.
        /// </summary>
        public static int FZ_Type = 1; //1:没有关联 2：关联
        
       
    }
    public class SizeColor_ChangeClass
    {
        /// <summary>
        /// Holds a single implementation for the whole process; it stays null until Set_ISizeColor
        /// runs, and a later call replaces it for every caller.
        /// </summary>
        private static I_SizeColor_Change I_SizeColor_Type;
        /// <summary>
        /// 设置自己的实现接口
        /// </summary>
        public static void Set_ISizeColor(I_SizeColor_Change ISize)
        {
            // Passing null here switches every forwarding method back to its fallback result.
            I_SizeColor_Type = ISize;
        }
        /// <summary>
        /// 设置单据全局颜色尺码ColumnName
        /// </summary>
        public static void Set_FZ_ColumnName()
        {
            if (I_SizeColor_Type != null)
            {
                // Passing the static fields by ref lets the implementation rename the shared
                // columns in place; without an implementation the defaults stay as declared.
                I_SizeColor_Type.Set_FZ_ColumnName(ref SizeColor_Class.FZ_ColorIDName, ref SizeColor_Class.FZ_ColorName, ref SizeColor_Class.FZ_SizeIDName, ref SizeColor_Class.FZ_SizeName, ref SizeColor_Class.FZ_NumberName, ref SizeColor_Class.FZ_Type);
            }
        }
        /// <summary>
        /// 得到颜色表
        /// </summary>
        /// <param name="SelectRow">选择行</param>
        /// <param name="GoodsID">商品ID，这个参数为了通用，因为其他地方出货至打印调用时也不会设置全局颜色尺码</param>
        public static DataTable Get_GoodsColorList(Context context, DataRow SelectRow,string GoodsID)
        {
            // Created before the try, so with no implementation or on an exception the caller
            // receives a table with no columns and no rows, and loops over it run zero times.
            DataTable ColorList = new DataTable();
            try
            {
                if (I_SizeColor_Type != null)
                {
                    ColorList = I_SizeColor_Type.Get_GoodsColorList(context, SelectRow, GoodsID);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "颜色尺码查询 接口错误 ", "", true);
            }
            return ColorList;
        }
        /// <summary>
        /// 根据条码得到颜色ID
        /// </summary>
        public static string Get_ColorID(Context context, string ColorCode, string GoodsID)
        {
            try
            {
                // An unregistered implementation and a thrown exception both end in an empty
                // string.
                string ColorID = "";
                if (I_SizeColor_Type != null)
                {
                    ColorID = I_SizeColor_Type.Get_ColorID(context, ColorCode, GoodsID);
                }
                return ColorID;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "颜色尺码 扫描条码错误 ", "", true);
                return "";
            }
        }


        /// <summary>
        /// 得到尺码
        /// </summary>
        public static DataTable Get_GoodsSizeList(Context context, DataRow SelectRow, string GoodsID)
        {
            // The same fallback as for the colour list applies: an empty, column-less table when
            // nothing is registered or the call throws.
            DataTable SizeList = new DataTable();
            try
            {
                if (I_SizeColor_Type != null)
                {
                    SizeList = I_SizeColor_Type.Get_GoodsSizeList(context, SelectRow, GoodsID);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(尺码查询 接口错误 ", "", true);
            }
            return SizeList;
        }
        /// <summary>
        /// 根据条码得到尺码ID
        /// </summary>
        public static string Get_SizeID(Context context, string SizeCode, string GoodsID)
        {
            try
            {
                // The size ID returned by the implementation is passed straight through, or an
                // empty string when none is registered.
                string ColorID = "";
                if (I_SizeColor_Type != null)
                {
                    ColorID = I_SizeColor_Type.Get_SizeID(context, SizeCode, GoodsID);
                }
                return ColorID;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(扫描条码错误 ", "", true);
                return "";
            }
        }
        /// <summary>
        /// 得到商品颜色尺码数据表
        /// </summary>
        public static DataTable Get_GoodsSizeTable(Context context, string BillName, List<CtrlMessage> D_CtrlList,ref DataTable ColorSizeTable, string GoodsID, string ColorID, string BatchNumber, bool IsGift=false, DataRow  GoodsRow=null)
        {
            DataTable SizeColorTable = new DataTable();
            try
            {
                // Any rows the implementation hands back through this ref are dropped and only the
                // table is returned; Get_GoodsSizeDataRow passes the caller's array so those rows
                // reach the caller there.
                DataRow[] SizeColorRow = null;
                if (SizeColor_Class.FZ_Type == 1)
                {
                    if (I_SizeColor_Type != null)
                    {
                        // ColorSizeTable is passed by ref, so the implementation may fill or
                        // replace the caller's table as well as return a separate one.
                        SizeColorTable = I_SizeColor_Type.Get_GoodsSizeTable_Type1(context, BillName, D_CtrlList, ref SizeColorRow, ref ColorSizeTable, GoodsID, ColorID, BatchNumber, IsGift, GoodsRow);
                    }
                }
                else
                {
                    if (I_SizeColor_Type != null)
                    {
                        SizeColorTable = I_SizeColor_Type.Get_GoodsSizeTable_Type2(context, BillName, D_CtrlList, ref SizeColorRow, ref ColorSizeTable, GoodsID, BatchNumber, IsGift, GoodsRow);
                    }
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(扫描条码错误 ", "", true);
            }
            return SizeColorTable;
        }
        /// <summary>
        /// 得到商品颜色尺码数据行
        /// </summary>
        public static DataRow[] Get_GoodsSizeDataRow(Context context, string BillName, List<CtrlMessage> D_CtrlList, ref DataRow[] ReturnRow, ref DataTable ColorSizeTable, string GoodsID, string ColorID, string BatchNumber, bool IsGift = false, DataRow GoodsRow = null)
        {
            try
            {
                // Without an implementation this empty table stays in place, so the method returns
                // a zero-length array instead of null.
                DataTable SizeColorTable = new DataTable();
                if (SizeColor_Class.FZ_Type == 1)
                {
                    if (I_SizeColor_Type != null)
                    {
                        SizeColorTable = I_SizeColor_Type.Get_GoodsSizeTable_Type1(context, BillName, D_CtrlList, ref ReturnRow, ref ColorSizeTable, GoodsID, ColorID, BatchNumber, IsGift, GoodsRow);
                    }
                }
                else
                {
                    if (I_SizeColor_Type != null)
                    {
                        SizeColorTable = I_SizeColor_Type.Get_GoodsSizeTable_Type2(context, BillName, D_CtrlList, ref ReturnRow, ref ColorSizeTable, GoodsID, BatchNumber, IsGift, GoodsRow);
                    }
                }
                // Select with no filter returns every row of the returned table as an array, while
                // ReturnRow separately carries whatever rows the implementation sets.
                return SizeColorTable.Select();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(扫描条码错误 ", "", true);
                // Callers must handle both outcomes: null after a failure and an empty array when
                // nothing is registered.
                return null;
            }
        }

        public static DataRow Get_GoodsColorSizeRow(Context context, DataTable ColorSizeTable, string GoodsID, string ColorID, string SizeID, string BatchNumber, bool IsGift = false, double Price=0)
        {
            // Stays null when no implementation is registered or the lookup throws.
            DataRow SizeColorRow = null;
            try
            {
                if (I_SizeColor_Type != null)
                {
                    SizeColorRow = I_SizeColor_Type.Get_GoodsColorSizeRow(context, ColorSizeTable, GoodsID, ColorID, SizeID, BatchNumber, IsGift,Price);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(扫描条码错误 ", "", true);
            }
            return SizeColorRow;
        }
        /// <summary>
        /// 得到库存表
        /// </summary>
        /// <param name="StockID">仓库ID</param>
        /// <param name="GoodsID">商品ID</param>
        /// <param name="ColorID">颜色ID</param>
        /// <param name="SizeID">尺码ID</param>
        public static DataTable Get_GoodsColor_StockNum(Context context, string BillName, string StockID, string GoodsID, string ColorID = "",string SizeID="")
        {
            // ColorID and SizeID default to empty strings, which are forwarded unchanged.
            DataTable StockTable = new DataTable();
            try
            {
                if (I_SizeColor_Type != null)
                {
                    StockTable = I_SizeColor_Type.Get_GoodsColor_StockNum(context, BillName, StockID, GoodsID, ColorID,SizeID);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(扫描条码错误 ", "", true);
            }
            return StockTable;
        }
        /// <summary>
        /// 颜色尺码直接给表单添加一行
        /// </summary>
        public static DataRow GoodsSiseTable_AddRow(Context context, string BillName, DataRow D_DataRow, int D_PDANumber,ref DataTable ColorSizeTable, string StockID, string GoodsID, string ColorID, string SizeID, string ColorName, string SizeName, double Number, double Price, double StockNumber, string BatchNumber, bool IsGift = false, SizeColor_Class SizeColor_Privilege = null)
        {
            try
            {
                // With no implementation registered, null is returned without an error message.
                DataRow mrow = null;
                if (I_SizeColor_Type != null)
                {
                    mrow = I_SizeColor_Type.GoodsSiseTable_AddRow(context, BillName, D_DataRow, D_PDANumber, ref ColorSizeTable, StockID, GoodsID, ColorID, SizeID, ColorName, SizeName, Number, Price, StockNumber, BatchNumber, IsGift, SizeColor_Privilege);
                    try
                    {
                        // Stamps the PDA row number onto the new row; if mrow is null or lacks the
                        // column, the inner catch ignores the failure and the row is still
                        // returned as is.
                        mrow[CommonVariable.PDA_RowNum] = D_PDANumber;
                    }
                    catch (Exception ex)
                    {
                    }
                }
                return mrow;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(扫描条码错误 ", "", true);
                return null;
            }
        }

        /// <summary>
        /// 保存单据颜色尺码
        /// </summary>
        public static void SaveColorSize_Add(Context context,ref SqlCommand SqlComm, string BillName, string Bill_TypeID, ref DataRow D_Row, string GoodsID_ColumnName, string MID_ColumnName, string M_TableName, string D_TableName, string M_ID, string D_ID, ref DataTable ColorSizeTable, ref SizeColor_Class ColorSize_Privilege, int D_Index)
        {
            // Parameters are cleared before delegating, even when nothing is registered, so the
            // implementation starts without parameters left from earlier statements on the same
            // SqlCommand; exceptions are not caught and reach the caller.
            SqlComm.Parameters.Clear();
            if (I_SizeColor_Type != null)
            {
                I_SizeColor_Type.SaveColorSize_Add(context, ref SqlComm, BillName, Bill_TypeID, ref D_Row, GoodsID_ColumnName, MID_ColumnName, M_TableName, D_TableName, M_ID, D_ID, ref ColorSizeTable, ref ColorSize_Privilege, D_Index);
            }
        }
        /// <summary>
        /// 单据删除时调用
        /// </summary>
        public static void Change_Bill_Del_Size(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string M_ID, string D_TableName, string Size_TableName)
        {
            // As with saving, parameters are cleared first and any exception propagates to the
            // caller.
            SqlComm.Parameters.Clear();
            if (I_SizeColor_Type != null)
            {
                I_SizeColor_Type.Change_Bill_Del_Size(context, ref SqlComm, BillName, Bill_TypeID, M_ID, D_TableName, Size_TableName);
            }
        }

        /// <summary>
        /// 颜色尺码把数量变成二位表
        /// </summary>
        public static DataTable StockNumColorSize_To_2D(Context context, DataTable NumberTable,string GoodsID,string GoodsID_ColumnName,string Data_Type, DataRow SelectRow=null)
        {
            try
            {
                // These locals shadow the static column names; the implementation may rename them
                // through ref, together with GoodsID_ColumnName and Data_Type, before they are
                // used to read the tables.
                string FZ_NumberName = "数量";
                string FZ_SizeName = "尺码";
                string FZ_ColorName = "颜色";
                string FZ_SizeIDName = "尺码ID";
                string FZ_ColorIDName = "颜色ID";
                if (I_SizeColor_Type != null)
                {
                    I_SizeColor_Type.StockNumColorSize_To_2D(context, ref FZ_SizeIDName, ref FZ_SizeName, ref FZ_ColorIDName, ref FZ_ColorName, ref FZ_NumberName, ref GoodsID_ColumnName, ref Data_Type);
                }
              
                DataTable StockNumberTable = new DataTable();
                DataTable ColorTable;
                DataTable SizeTable;
                // Without a supplied row, the goods row is looked up by GoodsID; the first row is
                // taken only when the count check holds, otherwise SelectRow stays null and is
                // passed on as is.
                if (SelectRow == null)
                {
                    BarCodeMessage mbarmessage = null;
                    DataTable GoodsTable = XH_Bill.User_ChangeClass.Select_GoodsMessage(context,"", null, CommonVariable.System_IsPDA, false, GoodsID_ColumnName, Data_Type, GoodsID, "", ref mbarmessage, "", null);
                    if (GoodsTable != null && GoodsTable.Rows.Count >1)
                    {
                        SelectRow = GoodsTable.Rows[0];
                    }
                }
                ColorTable = Get_GoodsColorList(context,SelectRow, GoodsID);
                SizeTable = Get_GoodsSizeList(context,SelectRow, GoodsID);
                // Column 0 holds the colour name, and each size adds a string column named after
                // its display name; for example, sizes S and M with colours Red and Blue give
                // three columns and two rows. A repeated size name makes Columns.Add throw, and
                // the outer catch then returns null.
                StockNumberTable.Columns.Add("颜色/尺码", typeof(string));
                for (int i = 0; i < SizeTable.Rows.Count; i++)
                {
                    StockNumberTable.Columns.Add(SizeTable.Rows[i][FZ_SizeName].ToString(), typeof(string));
                }
                for (int i = 0; i < ColorTable.Rows.Count; i++)
                {
                    string ColorID = ColorTable.Rows[i][FZ_ColorIDName].ToString();
                    string ColorColumnName = ColorTable.Rows[i][FZ_ColorName].ToString();
                    DataRow inrow = StockNumberTable.NewRow();
                    inrow[0] = ColorColumnName;
                    // The row is added before its cells are filled; the later assignments still
                    // show in the table because inrow is the same row object.
                    StockNumberTable.Rows.Add(inrow);
                    // Column j corresponds to size row j - 1 because column 0 is the colour label,
                    // so the column and size orders must match.
                    for (int j = 1; j < StockNumberTable.Columns.Count; j++)
                    {
                        // A cell starts blank and stays blank unless a non-zero total is found.
                        inrow[j] = "";
                        string mSizeID = SizeTable.Rows[j - 1][FZ_SizeIDName].ToString();
                        string mSizeColumnName = SizeTable.Rows[j - 1][FZ_SizeName].ToString();
                        double SumNum = 0;
                        try
                        {
                            // Every quantity row matching this colour ID and size ID is summed;
                            // for example, two rows for the same pair with quantities 2 and 1.5
                            // give 3.5. If filtering or conversion fails, the failure is ignored
                            // and the total reached so far is used.
                            DataRow[] mrow = NumberTable.Select(FZ_ColorIDName + "='" + ColorID + "'" + " and " + FZ_SizeIDName + "='" + mSizeID + "'");
                            if (mrow.Length > 0)
                            {
                                for (int g = 0; g < mrow.Length; g++)
                                {
                                    SumNum += Convert.ToDouble(mrow[g][FZ_NumberName]);
                                }
                            }
                        }
                        catch
                        {

                        }
                        // A zero total, including one from rows that cancel out such as 2 and -2,
                        // leaves the cell blank.
                        if (SumNum != 0)
                        {
                            inrow[j] = FunctionSet.DecmailToString(SumNum.ToString());
                        }
                    }
                }
                return StockNumberTable;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "(颜色尺码把数量变成二位表) ", "", true);
                // Any failure while building the grid is reported, and null is returned.
                return null;
            }
        }


        /// <summary>
        /// 判断是否是显示有库存数量的单据
        /// </summary>
        public static bool IsBIll_SelectStockNumber(string BillName)
        {
            // False is the answer for every bill when no implementation is registered.
            if (I_SizeColor_Type != null)
            {
                return I_SizeColor_Type.IsBIll_SelectStockNumber(BillName);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 扫描条码调用
        /// </summary>
        /// <param name="BillName">单据名字</param>
        /// <param name="BarCodeValue">条码值</param>
        /// <param name="D_GoodsID_ColumnName">单据里面商品字段名字</param>
        /// <param name="GoodsID_DataType">单据里面商品字段类型 0为string， 1为double</param>
        /// <param name="SizeColor_Privilege">颜色尺码公用类</param>
        /// <returns>返回扫描到的颜色尺码对应的商品</returns>
        public static DataRow Select_GoodsBar_ColorSize(Context context,string BillName, string  BarCodeValue, string D_GoodsID_ColumnName, string GoodsID_DataType, ref SizeColor_Class SizeColor_Privilege)
        {
            try
            {
                // The implementation fills Sql for this bill and barcode and may rename the ID
                // columns used to read the result.
                string FZ_ColorIDName = "颜色ID";
                string FZ_SizeIDName = "尺码ID";
                string Sql = "";
                if (I_SizeColor_Type != null)
                {
                    I_SizeColor_Type.Select_GoodsBar_ColorSize(BillName, ref Sql, BarCodeValue, ref FZ_SizeIDName, ref FZ_ColorIDName);
                }
                // An empty query means the bill has no barcode lookup; the thrown message is
                // reported by the catch below, and null is returned.
                if (Sql == "")
                {
                    throw new Exception("本单据不支持条码扫描");
                }
                DataRow ReturnRow = null;
                DataTable BarTable = FunctionSet.ExecuteFill(context, Sql, null);
                // Exactly one matching barcode row is required; zero or several matches return
                // null without a message and leave the ID fields on SizeColor_Privilege unchanged.
                if (BarTable != null && BarTable.Rows.Count == 1)
                {
                    string GoodsID = "";
                    GoodsID = BarTable.Rows[0][D_GoodsID_ColumnName].ToString();
                    // The size and colour IDs are written to the caller's object before the goods
                    // lookup, so they stay set even if no goods row is found; a null
                    // SizeColor_Privilege throws here and is reported.
                    SizeColor_Privilege.GoodsSizeID = BarTable.Rows[0][FZ_SizeIDName].ToString();
                    SizeColor_Privilege.GoodsColorID = BarTable.Rows[0][FZ_ColorIDName].ToString();
                    BarCodeMessage BarMessage = null;
                    DataTable GoodsTable = XH_Bill.User_ChangeClass.Select_GoodsMessage(context,"", null, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, GoodsID_DataType, GoodsID, "", ref BarMessage, "", null);
                    // Only the first goods row is returned, even if several match.
                    if (GoodsTable != null && GoodsTable.Rows.Count > 0)
                    {
                        ReturnRow = GoodsTable.Rows[0];
                    }
                }
                return ReturnRow;
            }
            catch (Exception e)
            {
                FunctionSet.MessgeError(context, e, "", "", "条码扫描出错  " ,true);
                return null;
            }
          
        }

        /// <summary>
        /// 颜色尺码开单调用单据
        /// </summary>
        public static void Check_Bill_Call_SizeColor(Context context, string Source_BillName,string BillName, ref DataTable CallTable, ref DataTable DTable)
        {
            // Does nothing without an implementation; there is no catch here, so exceptions reach
            // the caller.
            if (I_SizeColor_Type != null)
            {
                I_SizeColor_Type.Check_Bill_Call_SizeColor(context, Source_BillName,BillName, ref CallTable, ref DTable);
            }
        }
        /// <summary>
        /// 条件尺码调用单据
        /// </summary>
        public static string Check_Select_SizeColor_Str(Context context, string BillName, string SourceBillName, string MID)
        {
            // Any exception is swallowed, so a failure and an unregistered implementation both
            // give an empty string.
            try
            {
                if (I_SizeColor_Type != null)
                {
                  return I_SizeColor_Type.Check_Select_SizeColor_Str(context, BillName, SourceBillName, MID);
                }
            }
            catch
            {

            }
            return "";
        }


        /// <summary>
        /// Without an implementation or on failure this returns an empty string rather than the
        /// incoming Sql, so the caller gets no query text back in those cases.
        /// </summary>
        public static string SetSelectSql_Master(Context context, string BIllName,string SourceBill,string Sql, string ID_ColumnName, string MID, Dictionary<string, string> Filters)
        {
            try
            {
                if (I_SizeColor_Type != null)
                {
                    return I_SizeColor_Type.SetSelectSql_Master(context, BIllName, SourceBill, Sql, ID_ColumnName,MID, Filters);
                }
            }
            catch
            {

            }
            return "";
        }
        /// <summary>
        /// Follows the same rule as SetSelectSql_Master: an empty string, not the original Sql,
        /// when nothing is registered or the call throws.
        /// </summary>
        public static string SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID )
        {
            try
            {
                if (I_SizeColor_Type != null)
                {
                    return I_SizeColor_Type.SetSelectSql_Deatil(context, BIllName, SourceBill, Sql, ID_ColumnName,MID );
                }
            }
            catch
            {

            }
            return "";
        }
    } //尺码颜色封装类
}
