/*
 * Supplies typed default values for detail columns and applies an edit to one row of the bill's
 * detail table. Get_Ctrl_DefValue turns a configured default string into a value suited to the
 * column kind. Both update methods add the entered quantity to a row of D_DataTable and may
 * overwrite price, discount and tax from the input controls. They then rerun the column formulas
 * from D_CtrlRows on a one-row copy and mirror each changed column into the list item's SourceRow
 * at the same index. User_Change hooks run before and after the formula pass, and FormulaList is
 * built on first use and shared by both methods.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using FentaRix;
using System.Data;
using System.Linq;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 获取控件默认值 NullValue,Current,CurrentAndTime,DateTime
        /// </summary>
        /// <param name="ColumnType">字段类型</param>
        /// <param name="Value">字段默认值</param>
        /// <returns></returns>
        public object Get_Ctrl_DefValue(string ColumnType, string Value)
        {
            // Result starts as the raw text, so a column type matching none of the branches, or a
            // date keyword outside the switch, comes back as the original string.
            object Result = Value;

            try
            {
                // Both null and the literal "NullValue" map to DBNull, which the caller can store
                // straight into a DataRow.
                if (Value == null)
                {
                    return DBNull.Value;
                }

                if (Value == "NullValue")
                {
                    return DBNull.Value;
                }
                // Type names are compared after upper-casing both sides, so the match ignores
                // case.
                if (ColumnType.ToUpper() == "日期型(DateTime)".ToUpper())
                {
                    switch (Value.ToLower())
                    {
                        // "current" uses the bill's start date, not today's date.
                        case "current":
                            Result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy/MM/dd");
                            break;
                        case "currentandtime":
                            // Combines the bill start date with the current clock time, giving
                            // "yyyy/MM/dd HH:mm:ss".
                            Result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy/MM/dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                            break;
                        case "datetime":
                            // "datetime" uses today's date with no time part.
                            Result = DateTime.Now.ToString("yyyy/MM/dd");
                            break;

                        // An empty default on a date column yields DBNull, unlike the numeric
                        // branches below, where empty becomes 1.
                        case "":
                            Result = DBNull.Value;
                            break;

                        default:
                            break;
                    }
                }
                // Long and Int share this branch and both produce an Int32, so a value outside the
                // Int32 range throws and is reported by the outer catch.
                if (ColumnType.ToUpper() == "整数型(Long)".ToUpper() || ColumnType.ToUpper() == "整数型(Int)".ToUpper())
                {
                    // "是" maps to 1 and "否" maps to 0.
                    if (Value == "是") Value = "1";
                    if (Value == "否") Value = "0";
                    if (Value == "") Value = "1";
                    try
                    {
                        Result = Convert.ToInt32(Value);
                    }
                    catch
                    {
                        // Text such as "2.5" fails the direct conversion and goes through decimal
                        // instead; Convert.ToInt32(decimal) rounds half to even, so "2.5" gives 2
                        // and "3.5" gives 4.
                        Result = Convert.ToInt32(Convert.ToDecimal(Value));
                    }
                }
                if (ColumnType.ToUpper() == "浮点型(Double)".ToUpper())
                {
                    if (Value == "") Value = "1";
                    // The text is parsed with the current culture's number format.
                    Result = Convert.ToDouble(Value);
                }
                if (ColumnType.ToUpper() == "字符型(String)".ToUpper())
                {
                    Result = Value.ToString();
                }
            }
            catch (System.Exception ex)
            {
                // After reporting, the method returns Result as it stood when the error occurred,
                // for example the unconverted string when numeric parsing failed.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "获取表体默认值", this.BillName, true);
            }
            return Result;
        }

        /// <summary>
        /// 更新一行物料
        /// 更新一行数据
        /// </summary>
        /// <param name="context">this</param>
        /// <param name="UpdateRow">更新对象</param>
        /// <returns>返回更新完成的对象</returns>
        public DataRow GoodsList_Updata(Context context, DataRow UpdateRow)
        {
            // Every exception, including those from the debug checks and the formula loop, reaches
            // the outer catch, which reports it and returns null, so callers must handle a null
            // row.
            try
            {
                #region 调试增加的代码
                // These checks run only in debug state; otherwise a missing control fails at the
                // next statement and is reported by the outer catch.
                if (Global_Variables.IsDebugState)
                {
                    if (this.Ctrl_D_GoodsNumber == null)
                    {
                        throw new System.Exception("Ctrl_D_GoodsNumber变量为null");
                    }
                }
                #endregion

                var CtrlShowText = this.Ctrl_D_GoodsNumber.ShowText;
                if (string.IsNullOrWhiteSpace(CtrlShowText))
                {
                    // A blank quantity input counts as 0, so the stored quantity is kept instead
                    // of failing conversion.
                    CtrlShowText = "0";
                }


                #region 调试增加的代码
                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
                    {
                        throw new System.Exception("数量的字段名为空!");
                    }

                    if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
                    {
                        throw new System.Exception("不存在列" + this.D_Qty_ColumnName + ",无法进行赋值!");
                    }
                }
                #endregion

                // RowIndex is the row's position in D_DataTable and also indexes NewAdapter, so
                // the adapter's items must follow the table's row order; a row not in the table
                // gives -1.
                var RowIndex = D_DataTable.Rows.IndexOf(UpdateRow);


                // Quantity accumulates: stored 3 plus entered 2 stores 5. A DBNull stored quantity
                // cannot convert to double, and the outer catch reports it.
                UpdateRow[this.D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[this.D_Qty_ColumnName]) + Convert.ToDouble(CtrlShowText);

                // Each value written to UpdateRow is copied into the adapter item's SourceRow so
                // the list shows it without rebinding.
                NewAdapter[RowIndex].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];

                // Price, discount and tax are taken from the input fields only when the login
                // setting for this bill is not "1" or IsExistingBill is true. Otherwise the row keeps
                // its stored values.
                if ((Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "不允许编辑价格", "").ToString() != "1") || IsExistingBill)
                {
                    // Price, discount and tax each sit in their own catch, so non-numeric text in
                    // one input skips only that field while the others still apply.
                    try
                    {
                        if (this.D_Price_ColumnName != "")
                        {

                            #region 调试增加的代码
                            if (Global_Variables.IsDebugState)
                            {
                                if (!UpdateRow.Table.Columns.Contains(this.D_Price_ColumnName))
                                {
                                    throw new System.Exception("不存在列" + this.D_Price_ColumnName + ",无法进行赋值!");
                                }
                            }
                            #endregion

                            UpdateRow[this.D_Price_ColumnName] = Convert.ToDouble(this.Ctrl_D_Price.ShowText);

                            NewAdapter[RowIndex].SourceRow[this.D_Price_ColumnName] = UpdateRow[this.D_Price_ColumnName];
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (this.Ctrl_D_Discount != null)
                        {
                            // The discount column is named by the control's configuration row
                            // ("SqlColumn"), not by a fixed field.
                            var Colunmn = this.Ctrl_D_Discount.Ctrl_DataRow["SqlColumn"].ToString();
                            UpdateRow[Colunmn] = Convert.ToDouble(this.Ctrl_D_Discount.ShowText);

                            NewAdapter[RowIndex].SourceRow[Colunmn] = UpdateRow[Colunmn];
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (this.Ctrl_D_Tax != null)
                        {
                            // The tax column is looked up the same way as the discount column.
                            var Colunmn = this.Ctrl_D_Tax.Ctrl_DataRow["SqlColumn"].ToString();
                            UpdateRow[Colunmn] = Convert.ToDouble(this.Ctrl_D_Tax.ShowText);

                            NewAdapter[RowIndex].SourceRow[Colunmn] = UpdateRow[Colunmn];
                        }
                    }
                    catch
                    {
                    }
                }


                // Clone copies the schema but no rows, so InsertTable holds exactly one copy of
                // the edited row and Compute works over that row alone.
                DataTable InsertTable = D_DataTable.Clone();
                var Insert_UpdateRow = InsertTable.NewRow();
                // Copying by ordinal relies on the clone having the same column order as
                // D_DataTable.
                for (int i = 0; i < D_DataTable.Columns.Count; i++)
                {
                    Insert_UpdateRow[i] = UpdateRow[i];
                }
                InsertTable.Rows.Add(Insert_UpdateRow);

                // The list is filled only while it is empty, so later calls reuse it as built.
                // Each entry is {SqlColumn, DisplayName, ExpressionId}, in D_CtrlRows order.
                if (FormulaList.Count == 0)
                {
                    for (int i = 0; i < this.D_CtrlRows.Length; i++)
                    {
                        var ColumnName = this.D_CtrlRows[i]["SqlColumn"].ToString();
                        var ColumnCHName = this.D_CtrlRows[i]["DisplayName"].ToString();
                        // Only controls with a non-empty ExpressionId become formulas.
                        if (this.D_CtrlRows[i]["ExpressionId"].ToString() != "")
                        {
                            FormulaList.Add(new string[] { ColumnName, ColumnCHName, this.D_CtrlRows[i]["ExpressionId"].ToString() });
                        }
                    }
                }


                // The hook receives both rows by ref after the inputs are applied and before any
                // formula runs, so values it sets on Insert_UpdateRow are seen by Compute.
                if (User_Change != null)
                {
                    this.User_Change.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref Insert_UpdateRow);
                }


                // Formulas run in list order, and each result is written into Insert_UpdateRow
                // before the next one is computed, so a later formula can use an earlier formula's
                // result.
                for (int i = 0; i < this.FormulaList.Count; i++)
                {
                    var Item = this.FormulaList[i];
                    try
                    {
                        var ExpressionId = Item[2];


                        // ExpressionId is the expression text, with no filter. With one row in the
                        // table, an aggregate such as Sum(Qty * Price) equals that row's product,
                        // for example 5 × 2.5 = 12.5.
                        var Vaule = InsertTable.Compute(ExpressionId.ToString(), "");
                        Insert_UpdateRow[Item[0]] = Vaule;
                        UpdateRow[Item[0]] = Vaule;

                        NewAdapter[RowIndex].SourceRow[Item[0]] = Vaule;
                    }
                    catch (System.Exception ex)
                    {
                        // A failing formula stops the loop; results already written stay in
                        // UpdateRow and the adapter. The wrapped message names the target column,
                        // its display name and the expression.
                        throw new System.Exception("表体公式执行失败!\r\n公式的更新的字段名:" + Item[0] + "\r\n公式的字段名:" + Item[1] + ",公式:" + Item[2] + "\r\n错误:" + ex.Message, ex);
                    }
                }


                InsertTable.Dispose();




                if (User_Change != null)
                {
                    // The after hook sees the row with every formula result applied.
                    this.User_Change.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow);
                }


                if (this.Is_FastBarcode == false)
                {

                    ((Activity)context).RunOnUiThread(() =>
                        {
                            var ReportXmlPath = System.IO.Path.Combine(Global_Variables.SD_Path, Global_Variables.Dir_ReportXml_FileName, this.BillName + ".xml");
                            if (System.IO.File.Exists(ReportXmlPath))
                            {
                            }




                        });
                }


                // Returns the row passed in, unless a User_Change hook replaced it through ref.
                return UpdateRow;
            }
            catch (System.Exception ex)
            {
                // BillName ?? "" keeps the error report working when the bill name is null.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "更新表体数据", this.BillName ?? "", true);
                return null;
            }
        }


        /// <summary>
        /// 更新一行物料
        /// 更新一行数据
        /// </summary>
        /// <param name="context">this</param>
        /// <param name="UpdateRow">更新对象</param>
        /// <returns>返回更新完成的对象</returns>
        public DataRow GoodsList_Updata2(Context context, DataRow UpdateRow)
        {
            // Follows the same sequence as GoodsList_Updata, but every copy to the list goes
            // through GridView1's ListView adapter and is skipped when Is_FastBarcode is true, so
            // in that mode only D_DataTable changes.
            try
            {
                #region 调试增加的代码
                if (Global_Variables.IsDebugState)
                {
                    if (this.Ctrl_D_GoodsNumber == null)
                    {
                        throw new System.Exception("Ctrl_D_GoodsNumber变量为null");
                    }
                }
                #endregion

                // A blank quantity input counts as 0.
                var CtrlShowText = this.Ctrl_D_GoodsNumber.ShowText;
                if (string.IsNullOrWhiteSpace(CtrlShowText))
                {
                    CtrlShowText = "0";
                }


                #region 调试增加的代码
                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
                    {
                        throw new System.Exception("数量的字段名为空!");
                    }

                    if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
                    {
                        throw new System.Exception("不存在列" + this.D_Qty_ColumnName + ",无法进行赋值!");
                    }
                }
                #endregion

                // RowIndex must match the adapter item's position whenever the list copy below is
                // made.
                var RowIndex = D_DataTable.Rows.IndexOf(UpdateRow);


                // The quantity accumulates onto the stored value, as in GoodsList_Updata.
                UpdateRow[this.D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[this.D_Qty_ColumnName]) + Convert.ToDouble(CtrlShowText);


                // The adapter is fetched by an "as" cast on each write rather than held in a
                // field.
                if (this.Is_FastBarcode == false)
                {
                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[RowIndex].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];
                }

                // Uses the same login-setting rule for price, discount and tax as
                // GoodsList_Updata.
                if ((Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "不允许编辑价格", "").ToString() != "1") || IsExistingBill)
                {
                    try
                    {
                        if (this.D_Price_ColumnName != "")
                        {

                            #region 调试增加的代码
                            if (Global_Variables.IsDebugState)
                            {
                                if (!UpdateRow.Table.Columns.Contains(this.D_Price_ColumnName))
                                {
                                    throw new System.Exception("不存在列" + this.D_Price_ColumnName + ",无法进行赋值!");
                                }
                            }
                            #endregion

                            UpdateRow[this.D_Price_ColumnName] = Convert.ToDouble(this.Ctrl_D_Price.ShowText);

                            if (this.Is_FastBarcode == false)
                            {
                                (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[RowIndex].SourceRow[this.D_Price_ColumnName] = UpdateRow[this.D_Price_ColumnName];
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (this.Ctrl_D_Discount != null)
                        {
                            // The discount column comes from the control's "SqlColumn" entry.
                            var Colunmn = this.Ctrl_D_Discount.Ctrl_DataRow["SqlColumn"].ToString();
                            UpdateRow[Colunmn] = Convert.ToDouble(this.Ctrl_D_Discount.ShowText);

                            if (this.Is_FastBarcode == false)
                            {
                                (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[RowIndex].SourceRow[Colunmn] = UpdateRow[Colunmn];
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (this.Ctrl_D_Tax != null)
                        {
                            var Colunmn = this.Ctrl_D_Tax.Ctrl_DataRow["SqlColumn"].ToString();
                            UpdateRow[Colunmn] = Convert.ToDouble(this.Ctrl_D_Tax.ShowText);


                            if (this.Is_FastBarcode == false)
                            {
                                (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[RowIndex].SourceRow[Colunmn] = UpdateRow[Colunmn];
                            }
                        }
                    }
                    catch
                    {
                    }
                }


                // Builds the same one-row copy that the formulas are evaluated against.
                DataTable InsertTable = D_DataTable.Clone();
                var Insert_UpdateRow = InsertTable.NewRow();
                for (int i = 0; i < D_DataTable.Columns.Count; i++)
                {
                    Insert_UpdateRow[i] = UpdateRow[i];
                }
                InsertTable.Rows.Add(Insert_UpdateRow);

                // FormulaList is shared with GoodsList_Updata, so whichever method runs first
                // fills it.
                if (FormulaList.Count == 0)
                {
                    for (int i = 0; i < this.D_CtrlRows.Length; i++)
                    {
                        var ColumnName = this.D_CtrlRows[i]["SqlColumn"].ToString();
                        var ColumnCHName = this.D_CtrlRows[i]["DisplayName"].ToString();
                        if (this.D_CtrlRows[i]["ExpressionId"].ToString() != "")
                        {
                            FormulaList.Add(new string[] { ColumnName, ColumnCHName, this.D_CtrlRows[i]["ExpressionId"].ToString() });
                        }
                    }
                }


                if (User_Change != null)
                {
                    this.User_Change.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref Insert_UpdateRow);
                }


                for (int i = 0; i < this.FormulaList.Count; i++)
                {
                    var Item = this.FormulaList[i];
                    try
                    {
                        var ExpressionId = Item[2];


                        // Evaluated over the single copied row; the result feeds later formulas
                        // through Insert_UpdateRow.
                        var Vaule = InsertTable.Compute(ExpressionId.ToString(), "");
                        Insert_UpdateRow[Item[0]] = Vaule;
                        UpdateRow[Item[0]] = Vaule;



                        if (this.Is_FastBarcode == false)
                        {
                            (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter)[RowIndex].SourceRow[Item[0]] = Vaule;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The outer catch reports this wrapped error and returns null.
                        throw new System.Exception("表体公式执行失败!\r\n公式的更新的字段名:" + Item[0] + "\r\n公式的字段名:" + Item[1] + ",公式:" + Item[2] + "\r\n错误:" + ex.Message, ex);
                    }
                }


                InsertTable.Dispose();




                if (User_Change != null)
                {
                    // The after hook runs only when every formula succeeded.
                    this.User_Change.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow);
                }



                if (this.Is_FastBarcode == false)
                {

                    ((Activity)context).RunOnUiThread(() =>
                        {
                            // The path is built the same way as in GoodsList_Updata.
                            var ReportXmlPath = System.IO.Path.Combine(Global_Variables.SD_Path, Global_Variables.Dir_ReportXml_FileName, this.BillName + ".xml");
                            if (System.IO.File.Exists(ReportXmlPath))
                            {
                            }


                        });
                }


                return UpdateRow;
            }
            catch (System.Exception ex)
            {
                // Reports the error under the bill name, or an empty name when it is null.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "更新表体数据", this.BillName ?? "", true);
                return null;
            }
        }



    }

}
