/*
 * Turns a selected goods row into size and colour data for a clothing-style bill detail, and
 * writes quantity changes back into the bill detail rows. Get_GoodsDetail_SizeColor builds a
 * DataTable filter from the batch, gift and unit detail controls, and passes the batch and gift
 * values on to SizeColor_ChangeClass to load the size rows. Goods_ListView_ItemClick_ShowColorSize
 * loads the size and colour tables off the UI thread, then opens the picker on the UI thread; the
 * isChangeGoodsShowNumber flag makes a repeated call close the picker instead.
 * GoodsList_Updata_Change and GoodsList_Updata_Change2 set a quantity, recompute the formula
 * columns and refresh either NewAdapter or GridView1's adapter.
 */
using System;
using Environment = System.Environment;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using FentaRix;
using static FentaRix.Struct_Class;


namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 获取商品扩展属性Where解析式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Get_GoodsDetail_SizeColor(ref DataRow[] ReturnRows, ref DataTable SizeTable, DataRow GoodsRow, string GoodsID, string ColorID)
        {
            // Formula collects parenthesised equality clauses joined by " and " in DataTable
            // filter syntax. For example, a batch column BatchNo holding B1 and a gift column
            // IsGift holding 0 give "(BatchNo='B1') and (IsGift='0')". Goods and colour are never
            // added to it.
            string Formula = "";
            try
            {
                //获取动态绑定字段
                #region 批次显示
                string Bill_BatchNo = "";
                string ColumnBatchNo = "";
                try
                {
                    try
                    {
                        // With no batch control there is no batch clause, and Bill_BatchNo stays
                        // "" when it is passed to Get_GoodsSizeDataRow.
                        if (Ctrl_D_BatchNo != null)
                        {
                            // The filter column name comes from the control's configuration row,
                            // not from the control text.
                            ColumnBatchNo = Ctrl_D_BatchNo.Ctrl_DataRow[DataRow_Name].ToString();
                            // An existing detail row supplies the batch value. Without one, the
                            // control's visible text is used. The clause is added even when the
                            // value is empty, giving "(col='')".
                            if (GoodsRow != null)
                            {
                                Bill_BatchNo = GoodsRow[Ctrl_D_BatchNo.Ctrl_DataRow[DataRow_Name].ToString()].ToString();
                            }
                            else if (Ctrl_D_BatchNo.ShowText.ToString() != "")
                            {
                                Bill_BatchNo = Ctrl_D_BatchNo.ShowText;
                            }

                            if (Formula == "")
                            {
                                Formula = "(" + ColumnBatchNo + "='" + Bill_BatchNo + "')";
                            }
                            else
                            {
                                Formula = Formula + " and (" + ColumnBatchNo + "='" + Bill_BatchNo + "')";
                            }
                        }
                    }
                    catch { }
                }
                catch { }
                #endregion

                #region 赠品显示
                string Bill_IsGift = "";
                string ColumnIsGift = "";
                bool isGift = false;
                try
                {
                    try
                    {
                        if (Ctrl_D_IsGift != null)
                        {
                            ColumnIsGift = Ctrl_D_IsGift.Ctrl_DataRow[DataRow_Name].ToString();
                            if (GoodsRow != null)
                            {
                                // The gift filter value is read from the column named by
                                // DataRow_Name.
                                Bill_IsGift = GoodsRow[Ctrl_D_IsGift.Ctrl_DataRow[DataRow_Name].ToString()].ToString();

                                // Gift status is read from the column named by DataRow_IsEnable. A
                                // boolean cell formats as "True", so only a true value sets
                                // isGift.
                                if (GoodsRow[Ctrl_D_IsGift.Ctrl_DataRow[DataRow_IsEnable].ToString()].ToString() == "True")
                                    isGift = true;
                            }
                            else if (Ctrl_D_IsGift.ShowText.ToString() == "True")
                            {
                                Bill_IsGift = Ctrl_D_IsGift.ReturnID;
                                isGift = true;
                            }

                            if (Formula == "")
                            {
                                Formula = "(" + ColumnIsGift + "='" + Bill_IsGift + "')";
                            }
                            else
                            {
                                Formula = Formula + " and (" + ColumnIsGift + "='" + Bill_IsGift + "')";
                            }
                        }
                    }
                    catch { }
                }
                catch { }
                #endregion

                #region 单位显示
                string Bill_Unit = "";
                string ColumnUnit = "";
                try
                {
                    try
                    {
                        if (Ctrl_D_UnitName != null)
                        {
                            ColumnUnit = Ctrl_D_UnitName.Ctrl_DataRow[DataRow_Name].ToString();
                            if (GoodsRow != null)
                            {
                                Bill_Unit = GoodsRow[Ctrl_D_UnitName.Ctrl_DataRow[DataRow_Name].ToString()].ToString();
                            }
                            else if (Ctrl_D_UnitName.ShowText.ToString() != "")
                            {
                                // With no row, the unit filter uses the control's ReturnID, not
                                // its display text.
                                Bill_Unit = Ctrl_D_UnitName.ReturnID;
                            }

                            // Unlike batch and gift, the unit clause is added only when a unit
                            // value was found.
                            if (Bill_Unit != "")
                            {
                                if (Formula == "")
                                {
                                    Formula = "(" + ColumnUnit + "='" + Bill_Unit + "')";
                                }
                                else
                                {
                                    Formula = Formula + " and (" + ColumnUnit + "='" + Bill_Unit + "')";
                                }
                            }
                        }
                    }
                    catch { }
                }
                catch { }
                #endregion

                // With FZ_Type 1 the size lookup is narrowed to ColorID. Other types pass an empty
                // colour. The rows and size table come back through the ref parameters, not
                // through Formula.
                if (SizeColor_Class.FZ_Type == 1)
                {
                    SizeColor_ChangeClass.Get_GoodsSizeDataRow(this, BillName, D_CtrlList, ref ReturnRows, ref SizeTable, GoodsID, ColorID, Bill_BatchNo, isGift, GoodsRow);
                }
                else
                {
                    SizeColor_ChangeClass.Get_GoodsSizeDataRow(this, BillName, D_CtrlList, ref ReturnRows, ref SizeTable, GoodsID, "", Bill_BatchNo, isGift, GoodsRow);
                }
            }
            catch
            { }

            // Every exception above is swallowed, so a failure returns whatever clauses were built
            // before it, possibly "".
            return Formula;
        }

        /// <summary>
        /// 选择商品后弹框显示尺码颜色
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Goods_ListView_ItemClick_ShowColorSize(Context context, object GoodsRow)
        {
            try
            {
                // The flag works as a toggle. If a picker load is already marked active, this call
                // clears the flag, dismisses the progress HUD, closes the dialog stored at
                // Goods_SizeList_Dialog[2] after a 500 ms delay, and opens nothing.
                if (isChangeGoodsShowNumber == true)
                {
                    isChangeGoodsShowNumber = false;

                    RunOnUiThread(delegate
                    {
                        Global_Variables.FunctionSet.kProgressHUD_Dismiss(context);

                        AlertDialog ad_Goods_SelectSizeColor = (((AlertDialog)Goods_SizeList_Dialog[2]));
                        if (ad_Goods_SelectSizeColor != null
                            && ad_Goods_SelectSizeColor.IsDisposed == false
                            && ad_Goods_SelectSizeColor.IsShowing == true)
                        {
                            ad_Goods_SelectSizeColor.Delay_Millisecond(500).Dismiss();
                        }
                    });

                    return;
                }
                // The flag is set before the slow lookups, so a second call arriving meanwhile
                // takes the branch above. Each path below clears it again.
                isChangeGoodsShowNumber = true;

                #region 获取初始仓库ID
                // The stock comes from the detail-level stock control first and then from the bill
                // header control. A null ReturnID is normalised to "" so the picker always
                // receives a string.
                string tStockID = "";
                if (Ctrl_D_Stock != null)
                {
                    tStockID = Ctrl_D_Stock.ReturnID;
                }
                else if (Ctrl_Bill_Stock != null)
                {
                    tStockID = Ctrl_Bill_Stock.ReturnID;
                }
                
                if (tStockID == null)
                {
                    tStockID = "";
                }
                #endregion

                #region 获取动态绑尺码码表信息
                //首先获取选择的商品信息
                DataRow Gooods_SelectRow = (DataRow)GoodsRow;

                // IsThreadGO is checked after each lookup. The exception jumps to the outer catch,
                // which clears the flag and reports the error on the UI thread.
                if (!IsThreadGO)
                {
                    throw new Exception("切换单据，终止启动");
                }

                // The size list is looked up by the goods ID held in the D_GoodsID_ColumnName
                // column of the selected row.
                DataTable Curr_SizeTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());

                if (!IsThreadGO)
                {
                    throw new Exception("切换单据，终止启动");
                }

                DataTable Curr_ColorTable =new DataTable();
                // For FZ_Type 1 the colour table has exactly one row, built from the selected
                // goods row's own colour ID and name. Other types load the full colour list for
                // the goods.
                if (SizeColor_Class.FZ_Type == 1)
                {
                    Curr_ColorTable.Columns.Add(SizeColor_Privilege.ColorColumn_ID,  typeof(string));
                    Curr_ColorTable.Columns.Add(SizeColor_Class.FZ_ColorName,  typeof(string));
                    Curr_ColorTable.Rows.Add(new Object[] { Gooods_SelectRow[SizeColor_Privilege.ColorColumn_ID].ToString(), Gooods_SelectRow[SizeColor_Class.FZ_ColorName].ToString() });
                }
                else
                {
                    Curr_ColorTable = SizeColor_ChangeClass.Get_GoodsColorList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());
                }
                

                if (!IsThreadGO)
                {
                    throw new Exception("切换单据，终止启动");
                }

                // The table lookups above run on the calling thread, and only the dialog work is
                // posted to the UI thread. tStockID is copied into __StockID for the callbacks.
                RunOnUiThread(delegate
                {
                    try
                    {
                        Global_Variables.FunctionSet.kProgressHUD_Dismiss(context);


                        string __StockID = tStockID;

                        // With no sizes, the user gets a yes/no prompt. "Yes" opens the picker
                        // anyway, and the other two callbacks clear the flag. The finally block
                        // also clears the flag as soon as this delegate returns, before the user
                        // answers.
                        if (Curr_SizeTable == null || Curr_SizeTable.Rows.Count <= 0)
                        {
                            Global_Variables.FunctionSet.kProgressHUD_Dismiss(context);

                            MessageBox_Class.Messge_YESNO(Bill_FZ_Msg.Curr_GoodsSize_NotExist, delegate
                            {
                                Goods_ListView_ItemClick_ShowColorSize_Touch(context, Gooods_SelectRow, __StockID);
                            }, delegate
                            {
                                isChangeGoodsShowNumber = false;
                            }, delegate
                            {
                                isChangeGoodsShowNumber = false;
                            });

                            return;
                        }

                        // A missing colour list is handled the same way as missing sizes, using
                        // its own message.
                        if (Curr_ColorTable == null || Curr_ColorTable.Rows.Count <= 0)
                        {
                            Global_Variables.FunctionSet.kProgressHUD_Dismiss(context);

                            MessageBox_Class.Messge_YESNO(Bill_FZ_Msg.Curr_GoodsColor_NotExist, delegate
                            {
                                Goods_ListView_ItemClick_ShowColorSize_Touch(context, Gooods_SelectRow, __StockID);
                            }, delegate
                            {
                                isChangeGoodsShowNumber = false;
                            }, delegate
                            {
                                isChangeGoodsShowNumber = false;
                            });

                            return;
                        }

                        //执行选择界面，动态调出，尺码信息
                        Goods_ListView_ItemClick_ShowColorSize_Touch(context, Gooods_SelectRow, __StockID);




                    }
                    catch (Exception ex)
                    {
                        // Closing the dialog is wrapped separately, so a failure there cannot hide
                        // the original error reported next.
                        try
                        {
                            Global_Variables.FunctionSet.kProgressHUD_Dismiss(context);

                            AlertDialog ad_Goods_SelectSizeColor = (((AlertDialog)Goods_SizeList_Dialog[2]));
                            if (ad_Goods_SelectSizeColor != null
                                && ad_Goods_SelectSizeColor.IsDisposed == false
                                && ad_Goods_SelectSizeColor.IsShowing == true)
                            {
                                ad_Goods_SelectSizeColor.Dismiss();
                            }
                        }
                        catch { }
                        Global_Variables.FunctionSet.MessgeError(context, ex, "", "呼出尺码错误", BillName ?? "", true);
                    }
                    finally
                    {
                        // This runs on every UI-thread path, including the early returns after a
                        // prompt, so the next tap starts a fresh load.
                        isChangeGoodsShowNumber = false;
                    }
                });
                #endregion
            }
            catch (Exception ex)
            {
                // Errors before the UI post, including a bill-switch abort, clear the flag here
                // because the finally above never ran.
                isChangeGoodsShowNumber = false;

                RunOnUiThread(delegate
                {
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "呼出尺码错误", BillName ?? "", true);
                });
            }
        }

        /// <summary>
        /// 单据明细数量对修改，并更新到对应单据明细DataRow，同时更新对应金额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata_Change(Context context, ref DataRow UpdateRow, double SizeNumber)
        {
            try
            {
                // The quantity column is validated only in debug builds. In release builds a bad
                // name fails at the assignment below and reaches the outer catch.
                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new Exception("数量对应字段为空，请检查");
                    }
                    if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
                    {
                        throw new Exception("数量对应字段“" + D_Qty_ColumnName + "”不存在，请检查");
                    }
                }

                // The row's position in D_DataTable is also used to address NewAdapter, so the
                // adapter items must follow the table's row order.
                int UpdateIndex = D_DataTable.Rows.IndexOf(UpdateRow);
                UpdateRow[D_Qty_ColumnName] = SizeNumber;
                NewAdapter[UpdateIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];

                // The one-row clone makes Compute evaluate each expression against this row alone.
                // For example, with Qty 3 and Price 10, "Sum(Qty*Price)" or "Qty*Price" yields 30.
                DataTable UpdateTable = D_DataTable.Clone();     //复制旧表头
                DataRow UpdateTable_Row = UpdateTable.NewRow();  //新建新行
                for (int j = 0; j < D_DataTable.Columns.Count; j++)
                {
                    UpdateTable_Row[j] = UpdateRow[j];
                }
                UpdateTable.Rows.Add(UpdateTable_Row);



                // FormulaList is filled once, from the control rows with a non-empty formula, as
                // [column, display name, expression], and is reused on later calls. Entries keep
                // D_CtrlRows order.
                if (FormulaList.Count == 0)
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        string tReturnName = D_CtrlRows[i][DataRow_Name].ToString();
                        string tShowName = D_CtrlRows[i][DataRow_ShowName].ToString();
                        string tFormula = D_CtrlRows[i][DataRow_Formula].ToString();

                        if (D_CtrlRows[i][DataRow_Formula].ToString() != "")
                        {
                            FormulaList.Add(new string[] { tReturnName, tShowName, tFormula });
                        }
                    }
                }




                // The extension hook may change the real row and the scratch row before any
                // formula is evaluated.
                if (billExtension != null) billExtension.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref UpdateTable_Row);

                UpdateRow.BeginEdit();
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] TempFormulaRow = FormulaList[i];
                    try
                    {
                        // The result is written to the scratch row first, so later formulas in the
                        // list see values computed earlier in the same pass.
                        object SetItemNull = UpdateTable.Compute(TempFormulaRow[2].ToString(), "");
                        UpdateTable_Row[TempFormulaRow[0]] = SetItemNull;
                        UpdateRow[TempFormulaRow[0]] = SetItemNull;
                        NewAdapter[UpdateIndex].SourceRow[TempFormulaRow[0]] = SetItemNull;
                    }
                    catch (Exception err)
                    {
                        // The rethrown message names the column, display name and expression. The
                        // outer catch reports it, and the method returns null.
                        throw new Exception("计算“" + TempFormulaRow[0] + "”时发生错误" + Environment.NewLine +
                            "显示名称：" + TempFormulaRow[1] + Environment.NewLine + "计算数据集：" + TempFormulaRow[2] + Environment.NewLine + "错误信息：" + err.Message, err);
                    }
                }
                UpdateTable.Dispose();
                UpdateRow.EndEdit();


                if (billExtension != null) billExtension.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow);


                #region 更新数据行
                // The adapter item is pointed at the updated row and redrawn. The row index is
                // then looked up again after the hooks, for scrolling.
                NewAdapter[UpdateIndex].SourceRow = UpdateRow;
                NewAdapter.NotifyDataSetChanged();

                try
                {
                    int Curr_SourceIndex = D_DataTable.Rows.IndexOf(UpdateRow);
                    // Selection and highlighting are cosmetic, so failures in them are ignored and
                    // the updated row is still returned.
                    Goods_ListView.SetSelection(Curr_SourceIndex);
                    NewAdapter.Highlight_List.Clear();
                    // Only the edited row stays highlighted, because the list is cleared first.
                    NewAdapter.Highlight_List.Add(Curr_SourceIndex);

                    NewAdapter.NotifyDataSetInvalidated();
                }
                catch { }
                #endregion


                return UpdateRow;
            }
            catch (Exception ex)
            {
                // Callers receive null on any failure and must check for it before using the row.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "总计计算错误", BillName ?? "", true);
                return null;
            }
        }

        /// <summary>
        /// 单据明细数量对修改，并更新到对应单据明细DataRow，同时更新对应金额          (新版数据网格)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata_Change2(Context context, ref DataRow UpdateRow, double SizeNumber)
        {
            try
            {
                // Same debug-only checks as GoodsList_Updata_Change. This variant targets
                // GridView1's multi-line adapter instead of NewAdapter.
                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new Exception("数量对应字段为空，请检查");
                    }
                    if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
                    {
                        throw new Exception("数量对应字段“" + D_Qty_ColumnName + "”不存在，请检查");
                    }
                }

                // The index into D_DataTable is reused as the index into the GridView1 adapter, so
                // both must share row order.
                int UpdateIndex = D_DataTable.Rows.IndexOf(UpdateRow);
                UpdateRow[D_Qty_ColumnName] = SizeNumber;
                ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[UpdateIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];

                // A single-row copy lets each Compute expression see only this row's values.
                DataTable UpdateTable = D_DataTable.Clone();     //复制旧表头
                DataRow UpdateTable_Row = UpdateTable.NewRow();  //新建新行
                for (int j = 0; j < D_DataTable.Columns.Count; j++)
                {
                    UpdateTable_Row[j] = UpdateRow[j];
                }
                UpdateTable.Rows.Add(UpdateTable_Row);



                // This shares the FormulaList cache with GoodsList_Updata_Change. Whichever method
                // runs first fills it from D_CtrlRows.
                if (FormulaList.Count == 0)
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        string tReturnName = D_CtrlRows[i][DataRow_Name].ToString();
                        string tShowName = D_CtrlRows[i][DataRow_ShowName].ToString();
                        string tFormula = D_CtrlRows[i][DataRow_Formula].ToString();

                        if (D_CtrlRows[i][DataRow_Formula].ToString() != "")
                        {
                            FormulaList.Add(new string[] { tReturnName, tShowName, tFormula });
                        }
                    }
                }




                // The hook receives both the bill row and the scratch row before the formulas run.
                if (billExtension != null) billExtension.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref UpdateTable_Row);

                UpdateRow.BeginEdit();
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] TempFormulaRow = FormulaList[i];
                    try
                    {
                        // Each computed value goes to the scratch row, the bill row and the
                        // adapter's source row, so all three agree.
                        object SetItemNull = UpdateTable.Compute(TempFormulaRow[2].ToString(), "");
                        UpdateTable_Row[TempFormulaRow[0]] = SetItemNull;
                        UpdateRow[TempFormulaRow[0]] = SetItemNull;
                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[UpdateIndex].SourceRow[TempFormulaRow[0]] = SetItemNull;
                    }
                    catch (Exception err)
                    {
                        // Any formula error aborts the remaining formulas and surfaces through the
                        // outer catch as a null return.
                        throw new Exception("计算“" + TempFormulaRow[0] + "”时发生错误" + Environment.NewLine +
                            "显示名称：" + TempFormulaRow[1] + Environment.NewLine + "计算数据集：" + TempFormulaRow[2] + Environment.NewLine + "错误信息：" + err.Message, err);
                    }
                }
                UpdateTable.Dispose();
                UpdateRow.EndEdit();


                if (billExtension != null) billExtension.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow);


                #region 更新数据行
                // Unlike the NewAdapter variant, display refresh errors are swallowed here as
                // well, so the updated row is still returned.
                try
                {
                    ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[UpdateIndex].SourceRow = UpdateRow;
                    ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();

                    try
                    {
                        int Curr_SourceIndex = D_DataTable.Rows.IndexOf(UpdateRow);
                        GridView1.DataGrid_ListView.SetSelection(Curr_SourceIndex);

                        // The highlight is kept on both the grid and its adapter, each reduced to
                        // the edited row only.
                        GridView1.Highlight_List.Clear();
                        GridView1.Highlight_List.Add(Curr_SourceIndex);
                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(Curr_SourceIndex);

                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                    }
                    catch { }
                }
                catch { }
                #endregion


                // The returned row is the same object passed in by ref, now holding the new
                // quantity and recomputed columns.
                return UpdateRow;
            }
            catch (Exception ex)
            {
                // The error is reported against this activity, not the passed context, and the
                // caller gets null.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "总计计算错误", BillName ?? "", true);
                return null;
            }
        }
    }
}
