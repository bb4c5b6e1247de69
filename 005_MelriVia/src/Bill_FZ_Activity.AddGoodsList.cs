/*
 * Adds the currently selected goods to a bill's detail list and totals detail columns for the
 * footer. AddGoodsList first runs its guards: a selected row must exist, NotNull_Check must pass,
 * then the before-add judge and the optional extension hook. It then reads stock, price, stock
 * quantity, batch and gift values from the detail controls. For each color pass it either inserts
 * a detail row or updates the row FindGoodsList returns, appends size/color rows to
 * SizeColor_Privilege.GoodsSize_Table, and mirrors every change into the temporary SQLite backup
 * when that backup is switched on. Afterwards it clears the inputs, refreshes the list and totals
 * on the UI thread, records the barcode, drops SelectRow and calls the extension's final hook.
 * SumValue queues the footer update on the UI thread, and GoodsSumValue turns one column total of
 * D_DataTable into a label string.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static FentaRix.Struct_Class;
using FentaRix;
using XH_Bill;
using System.Data;
using System.Runtime.CompilerServices;
using Android.Database.Sqlite;
using Android.Database;
using Android.Graphics;
using Android.Content.Res;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 增加商品进单据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="AddColorSizeTable">尺码颜色表</param>
        /// <param name="Old_ChangeRow">原始修改行</param>
        /// <param name="Old_Index">原始Index</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string AddGoodsList(Context context, DataTable AddColorSizeTable, DataRow Old_ChangeRow = null, int Old_Index = -1)
        {
            // Error_String is the value handed back to the caller. NotNull_Check and
            // Add_Goods_Before_Judge fill it through ref when they reject the input. It stays
            // empty on success and also on the silent stops further down.
            string Error_String = "";

            // Exceptions not handled by an inner catch end up in the outer catch at the bottom.
            // That catch shows them through MessgeError and still returns Error_String, which can
            // then be empty.
            try
            {
                #region 主要是用于采集器的UI更新

                // Later steps index SelectRow[D_GoodsID_ColumnName] for the stock lookup and for
                // every size row. This guard keeps those lookups off a null row and returns an
                // empty string. SelectRow is set to null at the end of a completed add, so a
                // repeated call without a new selection stops here.
                if (SelectRow == null)
                {
                    return Error_String;
                }

                // When the required detail controls fail the check, the reason comes back in
                // Error_String and is returned as is. The cast to Activity assumes the caller
                // passes an Activity as context.
                if (!FentaRix.Global_Variables.FunctionSet.NotNull_Check(context, ref D_CtrlList, BillName, ref Error_String))
                {
                    //尺码颜色那种数据直插不做UI显示
                    if (Is_FastBarcode == false)
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            // The toast is posted with RunOnUiThread because this method may run
                            // off the UI thread. It is skipped in fast-barcode mode, so direct
                            // size/color inserts fail without a popup and only report through the
                            // return value.
                            Toast.MakeText(context, Error_String, ToastLength.Long).Show();
                        });
                    }
                    return Error_String;
                }


                #region 判断增加商品是否通过【引导自定义】[允许关闭]（be'fore）

                try
                {
                    // The judge receives the detail table, the current size table, the incoming
                    // color/size table and the selected row. It gets both control lists by ref, so
                    // it may change them before anything is added. A false result aborts the add
                    // with the judge's message.
                    if (XH_Bill.User_ChangeClass.Add_Goods_Before_Judge(context, BillName, Bill_TypeID, D_DataTable, SizeColor_Privilege.GoodsSize_Table, AddColorSizeTable, SelectRow, ref M_CtrlList, ref D_CtrlList, false, false, ref Error_String) == false)
                    {
                        if (!Is_FastBarcode)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Toast.MakeText(context, Error_String, ToastLength.Long).Show();
                            });
                        }

                        return Error_String;
                    }
                }
                catch (Exception ex)
                {
                    // An exception thrown by the judge becomes the return text. The error dialog
                    // is shown only outside fast-barcode mode, the same rule the toasts follow.
                    Error_String = ex.Message;

                    if (!Is_FastBarcode)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, "", "增加商品时", "", true);
                    }

                    return Error_String;
                }

                #endregion

                #region 自定义引导【单据界面开头添加接口函数之before】

                // Is_Add is true when at least one pass created a new detail row rather than
                // updating one. In the per-color branch, one new color among several
                // already-listed colors is enough to set it. It is passed to AddGoodsList_Last at
                // the end.
                bool Is_Add = false;

                // The extension can cancel by setting isNext to false. The method then returns an
                // empty string before any table or control is touched, which the caller cannot
                // tell apart from a successful add by the return value alone.
                if (billExtension != null)
                {
                    bool isNext = true;

                    //此时没有可以接着用的值 uniid
                    billExtension.AddGoodsList_Before(context, ref isNext);

                    if (isNext == false)
                    {
                        return "";
                    }
                }


                #endregion

                // Color_List and Color_NameList are filled together, so the same index holds a
                // color's ID and its display name.
                List<string> Color_List = new List<string>();
                List<string> Color_NameList = new List<string>();
                // num accumulates the quantity column of the incoming table. It is reset to zero
                // in the multi-color branch before that branch sums again.
                double num = 0;
                string stockNo = "";

                // A detail-level stock control takes precedence over the bill-level one. When
                // neither exists, stockNo stays empty.
                if (Ctrl_D_Stock != null)
                {
                    stockNo = Ctrl_D_Stock.ReturnID;
                }
                else if (Ctrl_Bill_Stock != null)
                {
                    stockNo = Ctrl_Bill_Stock.ReturnID;
                }

                // ReturnID can be null. Normalizing it to an empty string lets the later stockNo
                // == "" check and the string arguments treat a missing warehouse the same way.
                if (stockNo == null)
                {
                    stockNo = "";
                }

                // Parse failures are swallowed and leave price at 0. For example, "12.5" gives
                // 12.5, while empty or non-numeric text gives 0. The same price goes to every size
                // row this call creates.
                double price = 0;
                if (Ctrl_D_Price != null)
                {
                    try
                    {
                        price = Convert.ToDouble(Ctrl_D_Price.ShowText);
                    }
                    catch
                    {

                    }
                }

                // Read once before any color loop. The stock sum later written to
                // Ctrl_D_StockNumber does not change this local, so every size row receives the
                // value read here.
                double StockNumber = 0;
                if (Ctrl_D_StockNumber != null)
                {
                    try
                    {
                        StockNumber = Convert.ToDouble(Ctrl_D_StockNumber.ShowText);
                    }
                    catch
                    {

                    }
                }

                // BatchNo stays empty when there is no batch control or its text cannot be read.
                string BatchNo = "";
                try
                {
                    if (Ctrl_D_BatchNo != null)
                    {
                        BatchNo = Ctrl_D_BatchNo.ShowText;
                    }
                }
                catch (System.Exception ex)
                {
                }
                catch
                {
                }

                // The gift flag is set only when the trimmed text of the gift control equals "是".
                // Any other text leaves it false, and so does a null ShowText, whose exception the
                // catch absorbs.
                Boolean Is_Gfit = false;
                //单据类型==销售单
                try
                {
                    if (Ctrl_D_IsGift != null && Ctrl_D_IsGift.ShowText.Trim() == "是")
                    {
                        Is_Gfit = true;
                    }
                }
                catch (Exception ex)
                {

                }

                // FZ_Type 1 produces one detail row per distinct color, each carrying that color's
                // sizes. Any other value produces a single detail row that carries every color and
                // size row of the incoming table.
                if (SizeColor_Class.FZ_Type == 1)
                {
                    //单颜色多尺码-----------------------------------------------------------------------------
                    #region 单颜色多尺码------------------------------------------------------------------------------------------------------------------------------

                    if (AddColorSizeTable != null)
                    {
                        for (int i = 0; i < AddColorSizeTable.Rows.Count; i++)
                        {
                            if (!Color_List.Contains(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorIDName].ToString()))
                            {
                                Color_List.Add(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorIDName].ToString());
                                Color_NameList.Add(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString());
                            }

                            num += Convert.ToDouble(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_NumberName]);
                        }
                    }
                    else
                    {
                        // Without an incoming table there is one pass, using the color currently
                        // chosen in the color control. Ctrl_D_Color must exist here.
                        Color_List.Add(Ctrl_D_Color.ReturnID);
                        Color_NameList.Add(Ctrl_D_Color.ShowText);
                    }

                    // The color control is rewritten at the start of each pass, before
                    // FindGoodsList and the add/update calls below. This way each pass works with
                    // the current color and not the one left from the previous pass.
                    for (int j = 0; j < Color_List.Count; j++)
                    {
                        //转换ui界面的值
                        Ctrl_D_Color.ReturnID = Color_List[j].ToString();
                        Ctrl_D_Color.ShowText = Color_NameList[j].ToString();

                        //更正订单数
                        if (AddColorSizeTable != null)
                        {
                            // Sets the goods-number control to this color's share only. With the
                            // sample rows, the Red pass shows 2+3 = 5 and the Blue pass shows 1.
                            // The filter expression is built by quoting the color ID.
                            double sum = 0;
                            DataRow[] drs = AddColorSizeTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + Color_List[j].ToString() + "'");
                            for (int n = 0; n < drs.Length; n++)
                            {
                                sum += Convert.ToDouble(drs[n][SizeColor_Class.FZ_NumberName]);
                            }
                            Ctrl_D_GoodsNumber.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(sum.ToString());//新增的那一份
                        }

                        //颜色尺码库存
                        if (SizeColor_ChangeClass.IsBIll_SelectStockNumber(BillName))
                        {
                            #region 查询-显示-颜色尺码库存

                            // Only runs for bills configured to look up stock. With no warehouse,
                            // the method returns this message at once. Colors handled in earlier
                            // passes keep their changes, and the clearing and refresh steps at the
                            // end are skipped.
                            double sum = 0;
                            if (stockNo == "")
                            {
                                return "仓库号不能为空，请填写完整!!!";
                            }
                            try
                            {
                                // Sums the stock quantity rows returned for this goods and color.
                                // Any failure of the lookup or of the number parsing is swallowed,
                                // which leaves the sum at what had been added so far.
                                DataTable dtA = SizeColor_ChangeClass.Get_GoodsColor_StockNum(context, BillName, stockNo, SelectRow[D_GoodsID_ColumnName].ToString(), Color_List[j].ToString(), "");
                                if (dtA != null)
                                {
                                    for (int i = 0; i < dtA.Rows.Count; i++)
                                    {
                                        sum += Convert.ToDouble(dtA.Rows[i][SizeColor_Class.FZ_NumberName]);
                                    }
                                }
                            }
                            catch { }

                            if (Ctrl_D_StockNumber != null)
                            {
                                // Only the displayed stock figure changes here. The StockNumber
                                // local passed to the size rows keeps its earlier value.
                                Ctrl_D_StockNumber.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(sum.ToString());
                            }

                            #endregion
                        }

                        //查询GoodsTable是否已经存在 原本CtrlList对应界面的值 (Color_List[j].ToString()+Ctrl_D_Color.ShowText)
                        DataRow AddDataRow = FindGoodsList();
                        DataRow Updata_GoodRow;

                        // A null result means no existing detail row matches, so a new row is
                        // created. Otherwise the found row is updated in place.
                        if (AddDataRow == null)
                        {
                            #region   添加数据
                            //额外的改变
                            Is_Add = true;

                            // Old_Index, -1 by default, is passed straight to GoodsList_Add. The
                            // returned row may be null, which skips the backup and the size rows.
                            DataRow dr = GoodsList_Add(context, Old_Index);
                            Updata_GoodRow = dr;

                            if (dr != null)
                            {
                                // A non-empty M_Main_ID sends the row to the change backup keyed
                                // by that ID. An empty one sends it to the new-bill backup under
                                // the "BillText" tag. Each backup writes only when its global
                                // switch is on.
                                if (M_Main_ID != "")
                                {
                                    if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                    {
                                        // The row's PDA_RowNum value, converted to int, identifies
                                        // the detail row in the backup. Text that is not an
                                        // integer throws here.
                                        Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE, Convert.ToInt32(dr[Global_Variables.CommonVariable.PDA_RowNum].ToString()), dr, M_Main_ID, IsCheck_IsPDA);
                                    }
                                }
                                else
                                {
                                    if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                    {
                                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(dr[Global_Variables.CommonVariable.PDA_RowNum].ToString()), dr, "BillText");
                                    }
                                }
                            }

                            try
                            {
                                // With an old row supplied, each column in ColumnNameList is
                                // copied from it onto the new row, overwriting what GoodsList_Add
                                // set. The per-column catch skips columns missing from either row.
                                // The backup save above has already run before this copy.
                                if (Old_ChangeRow != null)
                                {
                                    #region 后门

                                    try
                                    {
                                        for (int t = 0; t < ColumnNameList.Count; t++)
                                        {
                                            try
                                            {
                                                dr[ColumnNameList[t].ToString()] = Old_ChangeRow[ColumnNameList[t].ToString()];
                                            }
                                            catch { }
                                        }

                                    }
                                    catch { }

                                    #endregion
                                }
                            }
                            catch { }
                            #endregion
                        }
                        else
                        {
                            #region 主表数据修改

                            // The row number is taken before the update, so the old backup entry
                            // can be deleted under that number even if the updated row reports a
                            // different one.
                            int NewRowColumn_PDA_RowNum_int = Convert.ToInt32(AddDataRow[Global_Variables.CommonVariable.PDA_RowNum]);
                            //修改数据
                            if (Global_Variables.Is_DataGridView)
                            {
                                // Is_DataGridView decides which update routine runs. Both receive
                                // the found row and false.
                                Updata_GoodRow = GoodsList_Updata2(context, AddDataRow, false);
                            }
                            else
                            {
                                Updata_GoodRow = GoodsList_Updata(context, AddDataRow, false);
                            }

                            if (Updata_GoodRow != null)
                            {
                                if (M_Main_ID != "")
                                {
                                    if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                    {
                                        // Delete-then-save keeps one backup entry per detail row.
                                        // The entry under the old row number is removed, then the
                                        // updated row is stored under its current number.
                                        Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(context, D_TableName_CE, NewRowColumn_PDA_RowNum_int, "暂存-明细表(是否修改)");
                                        Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), Updata_GoodRow, M_Main_ID, IsCheck_IsPDA);
                                    }
                                }
                                else
                                {
                                    if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                    {
                                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(context, D_TableName_CE, NewRowColumn_PDA_RowNum_int, "BillText");
                                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), Updata_GoodRow, "BillText");
                                    }
                                }
                            }
                            #endregion
                        }

                        //颜色尺码      
                        if (Updata_GoodRow != null)
                        {
                            // Each incoming row of the current color becomes one size row, with
                            // its own size and quantity. Price, stock number, batch and gift flag
                            // are shared by all of them.
                            if (AddColorSizeTable != null)
                            {
                                //多色多码
                                DataRow[] dr_FZ = AddColorSizeTable.Select(SizeColor_Class.FZ_ColorIDName + "='" + Color_List[j].ToString() + "'");
                                for (int i = 0; i < dr_FZ.Length; i++)
                                {
                                    // GoodsSize_Table is passed by ref, so the call may replace
                                    // the table instance held in SizeColor_Privilege.
                                    DataRow AddGoodSize = SizeColor_ChangeClass.GoodsSiseTable_AddRow(context, BillName, Updata_GoodRow, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), ref SizeColor_Privilege.GoodsSize_Table,
                                                        stockNo, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                        dr_FZ[i][SizeColor_Class.FZ_ColorIDName].ToString(), dr_FZ[i][SizeColor_Class.FZ_SizeIDName].ToString(),
                                                        dr_FZ[i][SizeColor_Class.FZ_ColorName].ToString(), dr_FZ[i][SizeColor_Class.FZ_SizeName].ToString(),
                                                        Convert.ToDouble(dr_FZ[i][SizeColor_Class.FZ_NumberName].ToString()), price, StockNumber, BatchNo, Is_Gfit, SizeColor_Privilege);

                                    // The size backup entry is deleted by goods, color, size and
                                    // detail row number before the new one is saved. Adding the
                                    // same combination again therefore replaces its entry rather
                                    // than adding a second one.
                                    if (M_Main_ID != "")
                                    {
                                        if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                        {
                                            //1.主表单前缀的情况
                                            Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                            Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize);
                                        }
                                    }
                                    else
                                    {
                                        if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                        {
                                            Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                            // In the new-bill path, size rows are stored with the
                                            // general New_Save routine under "BillText", while the
                                            // change path uses the dedicated size save.
                                            Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, SizeColor_Privilege.SizeTableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), AddGoodSize, "BillText");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //额外的补救措施
                                //增加的商品数量为空时-》给默认值
                                if (Ctrl_D_GoodsNumber.ShowText == "")
                                {
                                    Ctrl_D_GoodsNumber.ShowText = "0";
                                }

                                // Without an incoming table, a single size row is built from the
                                // color and size currently chosen in the controls.
                                DataRow AddGoodSize = SizeColor_ChangeClass.GoodsSiseTable_AddRow(context, BillName, Updata_GoodRow, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), ref SizeColor_Privilege.GoodsSize_Table,
                                                    stockNo, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                    Ctrl_D_Color.ReturnID, Ctrl_D_Size.ReturnID,
                                                    Ctrl_D_Color.ShowText, Ctrl_D_Size.ShowText,
                                                    Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText), price, StockNumber, BatchNo, Is_Gfit, SizeColor_Privilege);

                                if (M_Main_ID != "")
                                {
                                    if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                    {
                                        Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                        Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize);
                                    }
                                }
                                else
                                {
                                    if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                    {
                                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, SizeColor_Privilege.SizeTableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), AddGoodSize, "BillText");
                                    }
                                }
                            }
                        }

                    }
                    #endregion
                    //生成----主信息-----------------------------------------------------------------------------
                }
                else
                {
                    //多颜色多(单)尺码-----------------------------------------------------------------------------
                    num = 0;
                    // Writes the total of all incoming rows into the goods-number control before
                    // the lookup and add. With the sample rows this shows 2+3+1 = 6.
                    if (AddColorSizeTable != null)
                    {
                        for (int i = 0; i < AddColorSizeTable.Rows.Count; i++)
                        {
                            num += Convert.ToDouble(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_NumberName]);
                        }
                        Ctrl_D_GoodsNumber.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(num.ToString());
                    }

                    //查询GoodsTable是否已经存在 原本CtrlList对应界面的值
                    DataRow AddDataRow = FindGoodsList();
                    DataRow Updata_GoodRow;

                    // One lookup covers the whole incoming table. Unlike the per-color branch, the
                    // color control is not rewritten before FindGoodsList here.
                    if (AddDataRow == null)
                    {
                        #region   添加数据
                        //额外的改变
                        Is_Add = true;

                        DataRow dr = GoodsList_Add(context, Old_Index);
                        Updata_GoodRow = dr;

                        if (dr != null)
                        {
                            if (M_Main_ID != "")
                            {
                                if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                {
                                    Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE, Convert.ToInt32(dr[Global_Variables.CommonVariable.PDA_RowNum].ToString()), dr, M_Main_ID, IsCheck_IsPDA);
                                }
                            }
                            else
                            {
                                if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                {
                                    Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(dr[Global_Variables.CommonVariable.PDA_RowNum].ToString()), dr, "BillText");
                                }
                            }
                        }

                        try
                        {
                            if (Old_ChangeRow != null)
                            {
                                #region 后门

                                try
                                {
                                    for (int t = 0; t < ColumnNameList.Count; t++)
                                    {
                                        try
                                        {
                                            dr[ColumnNameList[t].ToString()] = Old_ChangeRow[ColumnNameList[t].ToString()];
                                        }
                                        catch { }
                                    }

                                }
                                catch { }

                                #endregion
                            }
                        }
                        catch { }
                        #endregion
                    }
                    else
                    {
                        #region 主表数据修改

                        // The old row number is kept for deleting the stale backup entry, as in
                        // the per-color branch.
                        int NewRowColumn_PDA_RowNum_int = Convert.ToInt32(AddDataRow[Global_Variables.CommonVariable.PDA_RowNum]);
                        //修改数据
                        if (Global_Variables.Is_DataGridView)
                        {
                            Updata_GoodRow = GoodsList_Updata2(context, AddDataRow, false);
                        }
                        else
                        {
                            Updata_GoodRow = GoodsList_Updata(context, AddDataRow, false);
                        }

                        // A null update result skips the backup and also the size rows below,
                        // since those depend on Updata_GoodRow.
                        if (Updata_GoodRow != null)
                        {
                            if (M_Main_ID != "")
                            {
                                if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                {
                                    Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(context, D_TableName_CE, NewRowColumn_PDA_RowNum_int, "暂存-明细表(是否修改)");
                                    Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), Updata_GoodRow, M_Main_ID, IsCheck_IsPDA);
                                }
                            }
                            else
                            {
                                if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                {
                                    Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(context, D_TableName_CE, NewRowColumn_PDA_RowNum_int, "BillText");
                                    Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), Updata_GoodRow, "BillText");
                                }
                            }
                        }
                        #endregion
                    }

                    //颜色尺码      
                    if (Updata_GoodRow != null)
                    {
                        // Every row of the incoming table, whatever its color, becomes a size row
                        // under the single detail row.
                        if (AddColorSizeTable != null)
                        {
                            //多色多码
                            for (int i = 0; i < AddColorSizeTable.Rows.Count; i++)
                            {
                                DataRow AddGoodSize = SizeColor_ChangeClass.GoodsSiseTable_AddRow(context, BillName, Updata_GoodRow, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), ref SizeColor_Privilege.GoodsSize_Table,
                                                    stockNo, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                    AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorIDName].ToString(), AddColorSizeTable.Rows[i][SizeColor_Class.FZ_SizeIDName].ToString(),
                                                    AddColorSizeTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString(), AddColorSizeTable.Rows[i][SizeColor_Class.FZ_SizeName].ToString(),
                                                    Convert.ToDouble(AddColorSizeTable.Rows[i][SizeColor_Class.FZ_NumberName].ToString()), price, StockNumber, BatchNo, Is_Gfit, SizeColor_Privilege);

                                if (M_Main_ID != "")
                                {
                                    if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                    {
                                        //1.主表单前缀的情况
                                        Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                        Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize);
                                    }
                                }
                                else
                                {
                                    if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                    {
                                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, SizeColor_Privilege.SizeTableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), AddGoodSize, "BillText");
                                    }
                                }
                            }
                        }
                        else
                        {
                            //额外的补救措施
                            //增加的商品数量为空时-》给默认值
                            if (Ctrl_D_GoodsNumber.ShowText == "")
                            {
                                // The same empty-quantity default as in the per-color path, so the
                                // conversion below gets "0" instead of empty text.
                                Ctrl_D_GoodsNumber.ShowText = "0";
                            }

                            DataRow AddGoodSize = SizeColor_ChangeClass.GoodsSiseTable_AddRow(context, BillName, Updata_GoodRow, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), ref SizeColor_Privilege.GoodsSize_Table,
                                                stockNo, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                Ctrl_D_Color.ReturnID, Ctrl_D_Size.ReturnID,
                                                Ctrl_D_Color.ShowText, Ctrl_D_Size.ShowText,
                                                Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText), price, StockNumber, BatchNo, Is_Gfit, SizeColor_Privilege);

                            if (M_Main_ID != "")
                            {
                                if (Global_Variables.CommonVariable.Temporary_Change_BackUp == true)
                                {
                                    Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                    Global_Variables.FunctionSet.Temporary_Sqlite_Change_Save_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize);
                                }
                            }
                            else
                            {
                                if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp == true)
                                {
                                    Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete_Size(context, SizeColor_Privilege.SizeTableName_CE, AddGoodSize[SizeColor_Privilege.SizeGoodsColumn].ToString(), SizeColor_Privilege.SizeGoodsColumn, AddGoodSize[SizeColor_Privilege.ColorColumn_ID].ToString(), SizeColor_Privilege.ColorColumn_ID, AddGoodSize[SizeColor_Privilege.SizeColumn_ID].ToString(), SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()));
                                    Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, SizeColor_Privilege.SizeTableName_CE, Convert.ToInt32(Updata_GoodRow[Global_Variables.CommonVariable.PDA_RowNum].ToString()), AddGoodSize, "BillText");
                                }
                            }
                        }
                    }
                    //生成--小信息-----------------------------------------------------------------------------

                }

                // Resets the detail input controls on the calling thread before the UI refresh is
                // queued.
                Clear_D_CtrlListText_Value(false, 0);

                ((Activity)context).RunOnUiThread(() =>
                {
                    // The goods list is redrawn here only outside DataGridView mode. The totals
                    // below are recalculated in both modes.
                    if (!FentaRix.Global_Variables.Is_DataGridView)
                    {
                        Bill_GoodsList_Refresh(context);
                    }

                    // SumValue posts its own work to the UI thread again, so the footer update
                    // runs after this block.
                    SumValue();//表格底部统计总量
                                //清空订单单价显示
                    FentaRix.Global_Variables.FunctionSet.SelectView(context, ref Ctrl_D_Price, "");
                    // The price, batch and stock-number controls are blanked so their values do
                    // not carry over into the next add.
                    FentaRix.Global_Variables.FunctionSet.SelectView(context, ref Ctrl_D_BatchNo, "");
                    FentaRix.Global_Variables.FunctionSet.SelectView(context, ref Ctrl_D_StockNumber, "");
                });

                // In barcode-only mode, the barcode that triggered this add is remembered once.
                // The Contains check keeps duplicates out of Add_BarCodeList.
                if (Bill_FZ_Activity.User_Privilege.IsBarCodeOnly)
                {
                    if (!Add_BarCodeList.Contains(currentBarcode))
                    {
                        Add_BarCodeList.Add(currentBarcode);
                    }
                }

                // Cleared so the next add does not reuse this barcode.
                currentBarcode = "";

                // Dropping the selection means each successful add consumes exactly one selected
                // goods row.
                if (SelectRow != null)
                {
                    SelectRow = null;
                }

                // The extension's final hook learns whether a new detail row was created.
                if (billExtension != null)
                {
                    billExtension.AddGoodsList_Last(context, Is_Add);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The message carries the bill name, or an empty string when BillName is null.
                // Error_String is then returned as it stood when the exception occurred.
                FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, "", "增加商品个数时，发生异常", BillName ?? "", true);
            }

            return Error_String;
        }

        /// <summary>
        /// 计算表列合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SumValue()
        {
            // Queues UpdateGoodsCountWithPrice on the UI thread rather than running it inline, so
            // callers on any thread can use it.
            RunOnUiThread(UpdateGoodsCountWithPrice);
        }

        /// <summary>
        /// 汇总合计
        /// </summary>
        /// <param name="ColumnName"></param>
        /// <param name="LabText"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GoodsSumValue(string ColumnName, string LabText)
        {
            // 类似合计
            if (ColumnName == "")
            {
                // An empty column name yields an empty string, without even the label text.
                return "";
            }

            // When prices are hidden, any label containing "价格" yields an empty string, which
            // removes that total from the footer.
            if (Bill_FZ_Activity.User_Privilege.IsNotShowPrice)
            {
                //不显示所有的Price
                if (LabText.Contains("价格"))
                {
                    return "";
                }
            }

            try
            {
                double count = 0;
                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                {
                    try
                    {
                        count += Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                    }
                    catch { }
                }
                return LabText + FentaRix.Global_Variables.FunctionSet.Double_Round(count.ToString(), 2).ToString();
            }
            catch
            {
                // Reached when the loop itself fails, for example with a null D_DataTable. The
                // label is then returned without a number.
                return LabText + "";
            }
        }
    }



}
