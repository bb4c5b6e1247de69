/*
 * Adds the pending goods selection to the check bill's detail lists and then refreshes the totals
 * on screen. AddGoodsList first runs the required-field check, the bill-specific pre-add rule and
 * an optional checkHandler hook. It then reads price, batch, gift and stock from the detail
 * controls and either updates an existing goods line or adds a new one, writing size rows under it
 * and optionally mirroring them to a temporary SQLite backup. When FZ_Type is 1 this runs once per
 * distinct color; otherwise it runs once. Afterwards the controls are cleared, the list is
 * refreshed and SumValue totals configured columns through GoodsSumValue, and SelectRow is
 * cleared, so each selection is consumed by one call.
 */
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Java.Sql;
using Android.Media;
using static FentaRix.Global_Variables;
using System.Timers;
using Android.Provider;
using Android.Views.InputMethods;
using static FentaRix.Struct_Class;
namespace MelriVia
{
    /// <summary>
    /// 验单引用
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region 添加记录至列表

        /// <summary>
        /// 添加记录至列表
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="AddColorSizeTable">添加的尺美颜色表</param>
        /// <param name="ChangeRow">改变引用所要改变属性的的DataRow</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual string AddGoodsList(Context context, DataTable AddColorSizeTable,DataRow ChangeRow=null, int Change_Index = -1)
        {
            // Error_String is both the return value and the ref target that the validation helpers
            // fill; an empty string means no error text was produced.
            Context context_ = context;
            string Error_String = "";
            try
            {
                #region 检查

                try
                {
                    // With no pending selection the method returns the empty error string at once:
                    // no checks, no add, no UI refresh and no after-hook.
                    if (SelectRow == null)
                    {
                        return Error_String;
                    }

                    // Required-field check over the detail controls. On failure the text it filled
                    // in is returned, and it is shown in a message box only outside fast-barcode
                    // mode; in that mode the caller gets the text alone.
                    if (!FunctionSet.NotNull_Check(context_, ref D_CtrlList, BillName, ref Error_String))
                    {
                        if (!Is_FastBarcode)
                        {
                            ((Activity)context_).RunOnUiThread(() =>
                            {
                                NoticeTools noticeTools = new NoticeTools(context_);
                                noticeTools.ShowMessageBox(Error_String, 2);
                            });
                        }
                        return Error_String;
                    }

                    #region 修改
                    try
                    {
                        // Bill-specific pre-add rule, given the current detail and size tables,
                        // the incoming color/size table and the selected row; it may change the
                        // master and detail control lists through ref and reports failure the same
                        // way as the required-field check.
                        if (!XH_Bill.User_ChangeClass.Add_Goods_Before_Judge(context_, BillName, Bill_TypeID, D_DataTable, SizeColor_Privilege.GoodsSize_Table, AddColorSizeTable, SelectRow, ref M_CtrlList, ref D_CtrlList, true, false, ref Error_String))
                        {
                            if (!Is_FastBarcode)
                            {
                                ((Activity)context_).RunOnUiThread(() =>
                                {
                                    NoticeTools noticeTools = new NoticeTools(context_);
                                    noticeTools.ShowMessageBox(Error_String, 2);
                                });
                            }
                            return Error_String;
                        }
                    }
                    catch (Exception Error)
                    {
                        // An exception in the rule keeps its message in Error_String, but the
                        // method returns an empty string and nothing is added.
                        Error_String = Error.Message;
                        return "";
                    }
                    #endregion

                    // Optional hook: a handler in checkHandler can cancel the add by setting IfGo
                    // to false, and the method then returns an empty string with no add and no
                    // refresh.
                    if (checkHandler != null)
                    {
                        bool IfGo = true;
                        checkHandler.AddGoodsList_Before(context_, ref IfGo);
                        if (!IfGo)
                        {
                            return "";
                        }
                    }
                }
                catch {
                    // Any other exception during the checks ends the call with an empty string and
                    // no message.
                    return "";
                }

                // Set to true only where GoodsList_Add is called, and handed to
                // checkHandler.AddGoodsList_Last at the end.
                bool IsAddTable = false;

                #endregion

                #region 商品列表
                try
                {

                    #region 初始化

                    // Parallel lists: index N of ColorIDList pairs with index N of ColorNameList,
                    // and each id appears once.
                    List<string> ColorIDList = new List<string>();
                    List<string> ColorNameList = new List<string>();

                    /***尺码库存***/
                    double StockNumber = 0;
                    // The stock id comes from the detail stock control if present, else from the
                    // bill-level stock control.
                    string Stock_ID = "";
                    if (Ctrl_D_Stock != null)
                    {
                        Stock_ID = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        Stock_ID = Ctrl_Bill_Stock.ReturnID;
                    }
                    // A null ReturnID becomes an empty string, which the per-color stock step
                    // below treats as no stock chosen.
                    Stock_ID = Stock_ID != null ? Stock_ID : "";

                    // Unit price parsed from the price control; empty or non-numeric text leaves 0
                    // because the conversion exception is swallowed.
                    double PriceNumber = 0;
                    if (Ctrl_D_Price != null)
                    {
                        try
                        {
                            PriceNumber=Convert.ToDouble(Ctrl_D_Price.ShowText);
                        }
                        catch { }
                    }

                    // Batch number and gift flag below are read once and shared by every size row
                    // this call writes.
                    string BatchNo = "";
                    try
                    {
                        if (Ctrl_D_BatchNo != null)
                        {
                            BatchNo = Ctrl_D_BatchNo.ShowText;
                        }
                    }
                    catch { }

                    // The gift flag is true only when the control's trimmed text equals the
                    // literal 是; any other text, a missing control or an exception leaves it
                    // false.
                    bool IsGift = false;
                    try
                    {
                        if (Ctrl_D_IsGift != null)
                        {
                            if (Ctrl_D_IsGift.ShowText.Trim() == "是")
                            {
                                IsGift = true;
                            }
                        }
                    }
                    catch { }
                    #endregion

                    #region 如果添加的有尺码颜色===如果添加的有尺码颜色 只添加一条明细

                    //如果是尺码颜色
                    if (SizeColor_Class.FZ_Type == 1)
                    {
                        // Builds the distinct colors from the incoming table in first-seen order,
                        // keeping the first name seen for each id; e.g. rows (C1,S), (C1,M),
                        // (C2,S) give ColorIDList [C1, C2]. Without a table the single color
                        // already in the color control is used.
                        if (AddColorSizeTable != null)
                        {
                            for (int i = 0; i < AddColorSizeTable.Rows.Count; i++)
                            {
                                if (!ColorIDList.Contains(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorIDName].ToString()))
                                {
                                    ColorIDList.Add(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorIDName].ToString());
                                    ColorNameList.Add(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString());
                                }
                            }
                        }
                        else
                        {
                            ColorIDList.Add(Ctrl_D_Color.ReturnID);
                            ColorNameList.Add(Ctrl_D_Color.ShowText);
                        }


                        #region 添加

                        // One goods line is added or updated per distinct color. Each pass
                        // overwrites the color, quantity and stock controls, so after the loop
                        // they hold the last color's values until the clear step.
                        for (int N = 0; N < ColorIDList.Count; N++)
                        {
                            #region 重选颜色

                            // The color control is pointed at this pass's color first; the
                            // remaining steps of the pass run with it in place.
                            Ctrl_D_Color.ReturnID = ColorIDList[N].ToString();
                            Ctrl_D_Color.ShowText = ColorNameList[N].ToString();

                            #endregion

                            #region 重取库存

                            double TempStock_Number = 0;
                            if (Ctrl_D_StockNumber != null)
                            {
                                try
                                {
                                    // ShowStockNum refreshes the stock control and its text is
                                    // parsed into TempStock_Number; a missing control or
                                    // unparsable text leaves 0.
                                    ShowStockNum(this, true, false, true);
                                    TempStock_Number = Convert.ToDouble(Ctrl_D_StockNumber.ShowText);
                                }
                                catch { }
                            }

                            #endregion

                            #region 重新算出 数量 - 件数

                            // Quantity for this color is the sum of the numbers in its rows of the
                            // incoming table, written to the quantity control; e.g. S=2 and M=3
                            // for color C1 give 5.
                            if (AddColorSizeTable != null)
                            {
                                double GoodsCount = 0;
                                DataRow[] Temp = AddColorSizeTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + ColorIDList[N].ToString() + "'");
                                for (int M = 0; M < Temp.Length; M++)
                                {
                                    // A non-numeric number cell throws here; the exception ends
                                    // the whole goods block and is swallowed by its outer catch.
                                    GoodsCount += Convert.ToDouble(Temp[M][SizeColor_Class.FZ_NumberName]);
                                }
                                Ctrl_D_GoodsNumber.ShowText = FunctionSet.DecmailToString(GoodsCount.ToString());
                            }

                            #endregion

                            #region 重新算出库存

                            // When this bill type uses per-color stock, the stock for goods, stock
                            // id and color is summed and shown in the stock control.
                            // TempStock_Number, which the size rows receive, is not changed by
                            // this step.
                            if (SizeColor_ChangeClass.IsBIll_SelectStockNumber(BillName))
                            {
                                double ColorStock_Number = 0;
                                // With no stock id the method returns a looked-up message at once,
                                // skipping the remaining colors and the clear, refresh, barcode,
                                // SelectRow release and after-hook steps.
                                if (Stock_ID == "")
                                {
                                    return LookupStrings.StringLookup.NG7y7jFGA9(11470);
                                }
                                try
                                {
                                    // A failed lookup or a bad cell is swallowed and leaves the
                                    // color stock at 0 or at the partial sum reached so far.
                                    DataTable ColorStockTable = SizeColor_ChangeClass.Get_GoodsColor_StockNum(this, BillName, Stock_ID, SelectRow[D_GoodsID_ColumnName].ToString(), ColorIDList[N].ToString(), "");
                                    if (ColorStockTable != null)
                                    {
                                        for (int i = 0; i < ColorStockTable.Rows.Count; i++)
                                        {
                                            ColorStock_Number += Convert.ToDouble(ColorStockTable.Rows[i][SizeColor_Class.FZ_NumberName]);
                                        }
                                    }
                                }
                                catch { }
                                if (Ctrl_D_StockNumber != null)
                                {
                                    Ctrl_D_StockNumber.ShowText = FunctionSet.DecmailToString(ColorStock_Number.ToString());
                                }
                            }
                            

                            #endregion

                            #region 添加Goods明细行

                            #region 初始化

                            // GoodsSource decides between adding and updating below, while Goods
                            // decides which source check runs and is passed to GoodsList_Add or
                            // the update methods.
                            double Goods_Number = 0;
                            DataRow GoodsSource = FindGoodsList("");

                            DataRow Goods = FindGoodsList_Old(ref Goods_Number);

                            bool IfGo = true;
                            bool IfGoDB = true;

                           
                            #endregion

                            #region 验证来源是否可以添加
                            // Source checks report through IfGoDB; when it is false no goods line
                            // is added or updated for this color and no size rows are written.
                            if (Goods == null)
                            {
                                // The do/while(false) makes this break leave only that block, so
                                // processing continues to the add step, where IfGoDB false skips
                                // the add.
                                do {
                                    XH_Bill.User_ChangeClass.CheckBill_GoodsNotSource_IsTrue(context_, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(), D_CtrlList, D_DataTable, D_DataTable_Source, SizeColor_Privilege.GoodsSize_Table, SizeColor_DataTable_Source, IsChange, ref IfGoDB); if (!IfGoDB) {
                                        break;
                                    }
                                } while(false);
                            }
                            else
                            {
                                //已添加商品
                                XH_Bill.User_ChangeClass.CheckBill_Goods_InSource_IsTrue(context_, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(), D_CtrlList, D_DataTable, D_DataTable_Source, SizeColor_Privilege.GoodsSize_Table, SizeColor_DataTable_Source, IsChange, ref IfGoDB, ref IfGo); if (!IfGoDB) {
                                    // This break sits directly in the color loop, so a failed
                                    // check on an already-added goods ends this and all remaining
                                    // colors; execution moves on to the clear and refresh steps.
                                    break;
                                }
                            }
                            #endregion

                            #region 走到这里 添加进商品明细 进行 添加 修改

                            // Add_GoodsRow stays null when the checks fail, and null skips the
                            // size rows below.
                            DataRow Add_GoodsRow = null;
                            if (GoodsSource == null)//来源为空
                            {
                                if (IfGoDB)
                                {
                                    // No matching line: GoodsList_Add creates one, with
                                    // Change_Index passed through (-1 by default).
                                    Add_GoodsRow = GoodsList_Add(context_, Goods, Change_Index);
                                    IsAddTable = true;
                                    try
                                    {
                                        // When the add replaces an existing line, each column
                                        // named in columnFilterList is copied from the old row. A column
                                        // missing from either row is skipped silently.
                                        if (ChangeRow != null)
                                        {
                                            try {
                                                for (int i = 0; i < columnFilterList.Count; i++) {
                                                    try
                                                    {

                                                        Add_GoodsRow[columnFilterList[i].ToString()] = ChangeRow[columnFilterList[i].ToString()];
                                                    }
                                                    catch { }
                                                }
                                            }
                                            catch {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                }
                            }
                            else//来源存在 且已添加
                            {
                                if (IfGoDB)
                                {
                                    int CurrNumber = Convert.ToInt32(GoodsSource[CommonVariable.PDA_RowNum]);
                                    // The global Is_DataGridView setting picks which update method
                                    // runs; either one returns the row that the size rows are
                                    // attached to.
                                    if (CommonVariable.Is_DataGridView)
                                    {
                                        Add_GoodsRow = GoodsList_Updata2(context_, GoodsSource, Goods);
                                    }
                                    else
                                    {
                                        Add_GoodsRow = GoodsList_Updata(context_, GoodsSource, Goods);
                                    }

                                }
                            }

                            #endregion

                            #region 开始添加尺码明细

                            if (Add_GoodsRow != null)
                            {
                                
                                #region 走到这里
                                // With an incoming table, only this pass's color rows become size
                                // rows, one per row, each with its own size id and number.
                                if (AddColorSizeTable != null)
                                {
                                    #region 获取对应颜色 不同尺码 数量

                                    // Same filter as the quantity step, so the size rows and the
                                    // quantity shown for this color cover the same rows.
                                    DataRow[] Current_ColorTable = AddColorSizeTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + ColorIDList[N].ToString() + "'");

                                    #endregion

                                    for (int i = 0; i < Current_ColorTable.Length; i++)
                                    {
                                        // GoodsSiseTable_AddRow is given the size table by ref and
                                        // the goods line's PDA_RowNum as its link, plus the shared
                                        // price, stock, batch and gift values, and returns the new
                                        // size row.
                                        DataRow newDR = SizeColor_ChangeClass.GoodsSiseTable_AddRow(context_, BillName, Add_GoodsRow, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]), ref SizeColor_Privilege.GoodsSize_Table, Stock_ID, SelectRow[D_GoodsID_ColumnName].ToString(), Current_ColorTable[i][SizeColor_Class.FZ_ColorIDName].ToString(), Current_ColorTable[i][SizeColor_Class.FZ_SizeIDName].ToString(), Current_ColorTable[i][SizeColor_Class.FZ_ColorName].ToString(), Current_ColorTable[i][SizeColor_Class.FZ_SizeName].ToString(), Convert.ToDouble(Current_ColorTable[i][SizeColor_Class.FZ_NumberName].ToString()), PriceNumber, TempStock_Number, BatchNo, IsGift, SizeColor_Privilege);
                                        try
                                        {
                                            // With Temporary_Check_BackUp on, the backup SQLite
                                            // table has the entry for the same goods, color, size
                                            // and line number deleted before the new row is saved;
                                            // backup errors are swallowed and do not undo the
                                            // in-memory add.
                                            if (CommonVariable.Temporary_Check_BackUp)
                                            {
                                            FunctionSet.Temporary_Sqlite_Check_Delete_Size(this,SizeColor_Privilege.SizeTableName_CE,newDR[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, newDR[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, newDR[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]));
                                            FunctionSet.Temporary_Sqlite_Check_Save_Size(this, SizeColor_Privilege.SizeTableName_CE, newDR);
                                            }
                                        }
                                        catch { }
                                    }
                                 
                                }
                                #endregion

                                #region 走到这里
                                else
                                {

                                    // Without an incoming table one size row is built from the
                                    // color, size and quantity controls; an empty quantity is set
                                    // to 1 so the conversion below does not throw.
                                    if (Ctrl_D_GoodsNumber.ShowText == "")
                                    {
                                        Ctrl_D_GoodsNumber.ShowText = "1";
                                    }

                                    // This branch passes the activity rather than context_ and
                                    // reads color and size straight from the controls.
                                    DataRow newDR = SizeColor_ChangeClass.GoodsSiseTable_AddRow(this, BillName, Add_GoodsRow, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]), ref SizeColor_Privilege.GoodsSize_Table, Stock_ID, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl_D_Color.ReturnID, Ctrl_D_Size.ReturnID, Ctrl_D_Color.ShowText, Ctrl_D_Size.ShowText, Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText), PriceNumber, TempStock_Number, BatchNo, IsGift, SizeColor_Privilege);
                                    try
                                    {
                                        if (CommonVariable.Temporary_Check_BackUp)
                                        {
                                            FunctionSet.Temporary_Sqlite_Check_Delete_Size(this, SizeColor_Privilege.SizeTableName_CE, newDR[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, newDR[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, newDR[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]));
                                            FunctionSet.Temporary_Sqlite_Check_Save_Size(this, SizeColor_Privilege.SizeTableName_CE, newDR);
                                        }
                                    }
                                    catch { }
                                    
                                   
                                }
                                #endregion
                            }
                            #endregion
                            #endregion
                        }

                        #endregion
                    }
                    #endregion
                    #region 如果没有尺码颜色
                    else
                    {

                        #region 重新算出数量 件数

                        
                        // Plain mode sums every incoming row regardless of color, e.g. rows of 1,
                        // 2 and 4 give 7; without a table the quantity control keeps its text.
                        double GoodsCount = 0;
                        if (AddColorSizeTable != null)
                        {
                            for (int M = 0; M < AddColorSizeTable.Rows.Count; M++)
                            {
                                GoodsCount += Convert.ToDouble(AddColorSizeTable.Rows[M][SizeColor_Class.FZ_NumberName]);
                            }
                            Ctrl_D_GoodsNumber.ShowText = FunctionSet.DecmailToString(GoodsCount.ToString());
                        }

                        #endregion

                        #region 重新算出库存

                        double Stock_Number = 0;
                        if (Ctrl_D_StockNumber != null)
                        {
                            try
                            {
                                // Stock is read once for the whole add instead of per color; the
                                // second flag passed to ShowStockNum is false here, true in color
                                // mode.
                                ShowStockNum(this, false, false, true);
                                Stock_Number = Convert.ToDouble(Ctrl_D_StockNumber.ShowText);
                            }
                            catch { }
                        }

                        #endregion

                        #region 添加Goods明细行

                        #region 初始化

                        // Same lookups as in color mode, done once because there is only one goods
                        // line to place.
                        double Goods_Number = 0;
                        DataRow GoodsSource = FindGoodsList("");

                        DataRow Goods = FindGoodsList_Old(ref Goods_Number);


                        bool IfGo = true;
                        bool IfGoDB = true;
                        // The whole add sits in a do/while(false), so a failed source check breaks
                        // straight out to the clear and refresh steps.
                        do
                        {
                            #endregion
                            #region 验证来源是否可以添加
                            if (Goods == null)
                            {
                                // Same source checks as color mode, but both size tables are
                                // passed as null.
                                XH_Bill.User_ChangeClass.CheckBill_GoodsNotSource_IsTrue(context_, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(), D_CtrlList, D_DataTable, D_DataTable_Source, null, null, IsChange, ref IfGoDB); if (!IfGoDB) {
                                    break;
                                }
                               
                            }
                            else
                            {
                                XH_Bill.User_ChangeClass.CheckBill_Goods_InSource_IsTrue(context_, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(), D_CtrlList, D_DataTable, D_DataTable_Source, null, null, IsChange, ref IfGoDB, ref IfGo); if (!IfGoDB) {
                                    break;
                                }
                            }
                            #endregion;

                            #region 走到这里 添加进商品明细
                            DataRow Add_GoodsRow = null;
                            if (GoodsSource == null)//来源为空
                            {
                                if (IfGoDB)
                                {
                                    // As in color mode, a new line copies the columnFilterList
                                    // values from ChangeRow when one is given.
                                    Add_GoodsRow = GoodsList_Add(context_, Goods, Change_Index);
                                    IsAddTable = true;
                                    try
                                    {
                                        if (ChangeRow != null)
                                        {
                                            try {
                                                for (int i = 0; i < columnFilterList.Count; i++) {
                                                    try
                                                    {

                                                        Add_GoodsRow[columnFilterList[i].ToString()] = ChangeRow[columnFilterList[i].ToString()];
                                                    }
                                                    catch { }
                                                }
                                            }
                                            catch {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                }
                            }
                            else//来源存在 且已添加
                            {
                                if (IfGoDB)
                                {
                                    int CurrNumber = Convert.ToInt32(GoodsSource[CommonVariable.PDA_RowNum]);
                                    if (CommonVariable.Is_DataGridView)
                                    {
                                        Add_GoodsRow = GoodsList_Updata2(context_, GoodsSource, Goods);
                                    }
                                    else
                                    {
                                        Add_GoodsRow = GoodsList_Updata(context_, GoodsSource, Goods);
                                    }
                                }
                            }

                            #endregion
                            #region 开始添加尺码明细

                            if (Add_GoodsRow != null)
                            {
                                #region 走到这里
                                // Every incoming row becomes a size row under the one goods line,
                                // with its own color, size and number.
                                if (AddColorSizeTable != null)
                                {
                                    for (int i = 0; i < AddColorSizeTable.Rows.Count; i++) {
                                        DataRow newDR = SizeColor_ChangeClass.GoodsSiseTable_AddRow(context_, BillName, Add_GoodsRow, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]), ref SizeColor_Privilege.GoodsSize_Table, Stock_ID, SelectRow[D_GoodsID_ColumnName].ToString(), AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorIDName].ToString(), AddColorSizeTable.Rows[i][SizeColor_Class.FZ_SizeIDName].ToString(), AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString(), AddColorSizeTable.Rows[i][SizeColor_Class.FZ_SizeName].ToString(), Convert.ToDouble(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_NumberName].ToString()), PriceNumber, Stock_Number, BatchNo, IsGift, SizeColor_Privilege);
                                        try
                                        {
                                            if (CommonVariable.Temporary_Check_BackUp)
                                            {
                                                FunctionSet.Temporary_Sqlite_Check_Delete_Size(this, SizeColor_Privilege.SizeTableName_CE, newDR[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, newDR[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, newDR[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]));
                                                FunctionSet.Temporary_Sqlite_Check_Save_Size(this, SizeColor_Privilege.SizeTableName_CE, newDR);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                #endregion

                                #region 走到这里
                                else
                                {

                                    // Empty quantity defaults to 1, as in the color-mode branch.
                                    if (Ctrl_D_GoodsNumber.ShowText == "")
                                    {
                                        Ctrl_D_GoodsNumber.ShowText = "1";
                                    }

                                    DataRow newDR = SizeColor_ChangeClass.GoodsSiseTable_AddRow(this, BillName, Add_GoodsRow, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]), ref SizeColor_Privilege.GoodsSize_Table, Stock_ID, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl_D_Color.ReturnID, Ctrl_D_Size.ReturnID, Ctrl_D_Color.ShowText, Ctrl_D_Size.ShowText, Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText), PriceNumber, Stock_Number, BatchNo, IsGift, SizeColor_Privilege);
                                    try
                                    {
                                        if (CommonVariable.Temporary_Check_BackUp)
                                        {
                                            FunctionSet.Temporary_Sqlite_Check_Delete_Size(this, SizeColor_Privilege.SizeTableName_CE, newDR[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, newDR[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, newDR[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Add_GoodsRow[CommonVariable.PDA_RowNum]));
                                            FunctionSet.Temporary_Sqlite_Check_Save_Size(this, SizeColor_Privilege.SizeTableName_CE, newDR);
                                        }
                                    }
                                    catch { }

                                }
                                #endregion
                            }

                            #endregion
                            #endregion
                        } while (false);
                    }
                    #endregion
                }
                catch { }

                #endregion

                #region 明细清空

                // The detail controls are cleared after every call that gets this far, including
                // when the goods block failed or threw, since its exceptions are swallowed.
                Clear_D_CtrlListText_Value(false, 0);
              
                #endregion

                #region 刷新显示主界面
                ((Activity)context_).RunOnUiThread(() =>
                {
                    // The list refresh and totals are posted to the UI thread; SumValue also posts
                    // its own work to the UI thread.
                    FunctionSet.RefreshListView_Focus(GoodsImageTextAdapter.ImageTextArray.ToList(), 0, 0, GoodsListView, GoodsImageTextAdapter);
                    SumValue();
                });

                #endregion

                #region 添加单据专用的条码
                // In barcode-only mode the last scanned barcode is recorded once in
                // Add_BarCodeList; this must run before lastBarCode is reset below or an empty
                // code would be recorded.
                if (User_Privilege.IsBarCodeOnly)
                {
                    if (!Add_BarCodeList.Contains(lastBarCode)) {
                        Add_BarCodeList.Add(lastBarCode);
                    }
                }
                #endregion

                #region 添加条码到检查
                // Resetting lastBarCode here keeps the code of this add from being recorded again
                // by a later add.
                lastBarCode = "";
                #endregion

                #region 释放来源行
                // Clearing SelectRow means a repeat call without a new selection returns at the
                // first check.
                if (SelectRow != null)
                {
                    SelectRow = null;
                }
                #endregion
                #region After
                // The after-hook receives IsAddTable, true only if GoodsList_Add ran in this call.
                if (checkHandler != null)
                {
                    checkHandler.AddGoodsList_Last(context_, IsAddTable);
                }
                #endregion
            }
            catch (Exception Error)
            {
                #region 报错
                // Unexpected errors outside the inner catches are reported through MessgeError
                // with looked-up texts; Error_String is then returned as it stood.
                FunctionSet.MessgeError(this, Error, "", LookupStrings.StringLookup.NG7y7jFGA9(16458), BillName + LookupStrings.StringLookup.NG7y7jFGA9(16476), true);
                #endregion
            }
            return Error_String;
        }
        #endregion

        #region 求料表和
        /// <summary>
        /// 求和
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SumValue()
        {
            // Both totals are written on the UI thread into the bill_tool_sum layout, from the
            // quantity and amount columns configured in User_Privilege.
            RunOnUiThread(() =>
            {
                LinearLayout sumLinearLayout = null;
                #region 商品累计总量或数量
                sumLinearLayout = (LinearLayout)this.FindViewById(Resource.Id.bill_tool_sum);

                //总量
                TextView SumNumber = ((TextView)sumLinearLayout.FindViewById(Resource.Id.Bill_Tool_Sum_Num));

                // Column names are upper-cased before use, which also affects the exact name
                // comparison inside GoodsSumValue.
                SumNumber.Text = GoodsSumValue(User_Privilege.SumAmont_Column.ToUpper().ToString(), "总量");

                ((TextView)sumLinearLayout.FindViewById(Resource.Id.Bill_Tool_Sum_Price)).Text = GoodsSumValue(User_Privilege.SumCount_Column.ToUpper().ToString(), "总额");
                #endregion
            });
        }

        /// <summary>
        /// 返回求和内容
        /// </summary>
        /// <param name="ColumnName"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GoodsSumValue(string ColumnName, string LabText)
        {
            #region 无列名

            // An empty configured column yields an empty label rather than a zero total.
            if (ColumnName == "")
            {
                return "";
            }

            #endregion

            #region 不显示价格

            // When prices are hidden, a label containing the looked-up text gets an empty result,
            // so that total is not shown.
            if (User_Privilege.IsNotShowPrice)
            {
                if (LabText.Contains(LookupStrings.StringLookup.NG7y7jFGA9(9254)))
                {
                    return "";
                }
            }

            #endregion

            ///初始
            try
            {
                double Number = 0;

                // One column, matched by exact name, is summed from D_DataTable_Source; every
                // other column is summed from D_DataTable.
                if (ColumnName == LookupStrings.StringLookup.NG7y7jFGA9(15074))
                {
                    for (int i = 0; i < D_DataTable_Source.Rows.Count; i++)
                    {
                        // Cells that fail conversion, such as DBNull or non-numeric text, are
                        // skipped, so the total covers only numeric cells; e.g. 1.5, empty, 2 give
                        // 3.5.
                        try
                        {
                            Number += Convert.ToDouble(D_DataTable_Source.Rows[i][ColumnName]);
                        }
                        catch { }
                    }
                    // The result is the label followed by the total passed through Double_Round
                    // with 2 decimals.
                    return LabText + FunctionSet.Double_Round(Number.ToString(), 2).ToString();
                }
                else
                {
                    // Same skip-bad-cells rule as above, over the current detail table.
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        try
                        {
                            Number += Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                        }
                        catch { }
                    }
                    return LabText + FunctionSet.Double_Round(Number.ToString(), 2).ToString();
                }

            }
            catch
            {
                // A failure outside the per-row conversions, such as a null table, returns the
                // label followed by a looked-up fallback text.
                return LabText + LookupStrings.StringLookup.NG7y7jFGA9(1652);
            }
        }


        #endregion
    }
}
