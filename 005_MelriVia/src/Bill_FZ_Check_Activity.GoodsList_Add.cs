/*
 * Builds one new goods row for the check bill's detail table from the current state of the body
 * controls, computes its formula columns, and appends it to D_DataTable. Each configuration row in
 * D_CtrlRows yields one column value. The value comes from the matching live control in D_CtrlList
 * (its ID or its formatted text), or from the configured RawValue, the selected source row, or the
 * unit control's conversion rate. A single-row clone table lets DataTable.Compute evaluate the
 * configured formulas, and the optional checkHandler may adjust the rows before and after that
 * step. When Source_GoodsRow is given, its index, delete flag and check columns carry over, and
 * the temporary SQLite backup is refreshed for both rows.
 */
using System;
using Environment = System.Environment;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region 新建行（异步）
        /// <summary>
        /// 新建行
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="Source_GoodsRow">原始数据行Row</param>
        /// <param name="Change_Index">修改第几行数（-1为添加，其他为修改）</param>
        /// <returns></returns>
        public DataRow GoodsList_Add(Context context, DataRow Source_GoodsRow, int Change_Index = -1)
        {
            // Any exception ends in MessgeError and a null return instead of propagating. That
            // includes the debug-mode configuration errors thrown below and a failed date
            // conversion.
            try
            {
                var Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;

                // The clone has D_DataTable's columns but no rows, so `row` is its only row and
                // table.Compute later evaluates each formula against just that row. AddRow belongs
                // to D_DataTable and is the row that is finally added and returned.
                DataTable table = D_DataTable.Clone();
                DataRow row = table.NewRow();
                var AddRow = D_DataTable.NewRow();
                // Formulas are collected only while FormulaList is empty, that is on the first
                // call; later calls reuse those entries rather than adding them again.
                bool RunFormulaState = false;
                if (FormulaList.Count == 0)
                {
                    RunFormulaState = true;
                }
                // Each D_CtrlRows entry configures one control, and its ColumnName is the target
                // column in both row and AddRow.
                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    string D_ColumnName = D_CtrlRows[i]["ColumnName"].ToString();
                    string DefValueType = D_CtrlRows[i]["DefValueType"].ToString();
                    string RawValue = D_CtrlRows[i]["RawValue"].ToString();
                    string ReturnID = "";
                    string ShowText = "";
                    // Enabled controls, and any control with a CheckFunctionIndex, take their
                    // value from the live control when one exists. The rest fall to the else
                    // branch and use configured values.
                    if (D_CtrlRows[i]["CheckFunctionIndex"].ToString() != "" || Convert.ToBoolean(D_CtrlRows[i]["Enabled"]))
                    {
                        bool IsExist = false;
                        // The live control is matched to this configuration row by DataRow
                        // equality; only the first match is used, and IsExist records whether one
                        // was found.
                        foreach (var item in D_CtrlList)
                        {
                            if (item.Ctrl_DataRow.Equals(D_CtrlRows[i]))
                            {
                                IsExist = true;
                                #region Button
                                if (item.CtrlType.ToUpper() == "Button".ToUpper()
                                    || item.CtrlType.ToUpper() == "EdittextButton".ToUpper())
                                {
                                    // For a U button the shown text itself is the value, so
                                    // ReturnID is overwritten with ShowText.
                                    if (item.Is_U_Button)
                                    {
                                        try
                                        {
                                            item.ReturnID = item.ShowText;
                                            ReturnID = item.ReturnID;
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        ReturnID = item.ReturnID;

                                        try
                                        {
                                            // An EdittextButton with a RawValue but no selected ID
                                            // recovers the ID from its dropdown table. With
                                            // ItemValueMember "ID,Text" and RawValue " box ", a
                                            // row whose Text is "BOX" matches, because case and
                                            // surrounding spaces are ignored, and that row's ID
                                            // becomes ReturnID.
                                            if (item.CtrlType.ToUpper() == "EdittextButton".ToUpper()
                                                && RawValue != "" && ReturnID == "" && item.ComBoxDataTable != null)
                                            {
                                                for (int n4 = 0; n4 < item.ComBoxDataTable.Rows.Count; n4++)
                                                {

                                                    // ItemValueMember is read as
                                                    // "valueColumn,textColumn", split on the comma.
                                                    string ItemValueMember = item.Ctrl_DataRow["ItemValueMember"].ToString();
                                                    // The format and both column names are checked only
                                                    // in debug state. Outside it, a bad setting fails
                                                    // inside the empty catch and leaves ReturnID empty.
                                                    if (Global_Variables.IsDebugState)
                                                    {
                                                        var Ctrl_Name = item.Ctrl_DataRow["ShowName"].ToString();
                                                        var Ctrl_LNote = item.Ctrl_DataRow["LNote"].ToString();

                                                        if (string.IsNullOrWhiteSpace(ItemValueMember))
                                                        {
                                                            throw new Exception("异常抛出,源自：" + Ctrl_Name + "（" + Environment.NewLine + "错误行:" + Ctrl_LNote + "）" + Environment.NewLine + "错误原因：表体控件列表中" +
                                                                   "[" + Ctrl_Name + "]的[值/类型参数]为空，请完善此内容！！！");
                                                        }
                                                        if (ItemValueMember.Split(',').Length != 2)
                                                        {
                                                            throw new Exception("异常抛出,源自：" + Ctrl_Name + "（" + Environment.NewLine + "错误行:" + Ctrl_LNote + "）" + Environment.NewLine +
                                                                "错误原因：表体控件列表中" + "[" + Ctrl_Name + "]的[值/类型参数]中有且只有两个参数，请完善此内容！！！" + Environment.NewLine +
                                                                    "正确设置方式如：ID,Text" + Environment.NewLine + "错误设置方式如：" + ItemValueMember);
                                                        }
                                                        if (!item.ComBoxDataTable.Columns.Contains(ItemValueMember.Split(',')[0].ToString()))
                                                        {
                                                            throw new Exception("异常抛出,源自：" + Ctrl_Name + "（" + Environment.NewLine + "错误行:" + Ctrl_LNote + "）" + Environment.NewLine + "错误原因：表体控件列表中" +
                                                                "[" + Ctrl_Name + "]的[值/类型参数]中没有列名:[" + ItemValueMember.Split(',')[0].ToString() + "],此列在结果集中不存在,请修改后再试！！！");
                                                        }
                                                        if (!item.ComBoxDataTable.Columns.Contains(ItemValueMember.Split(',')[1].ToString()))
                                                        {
                                                            throw new Exception("异常抛出,源自：" + Ctrl_Name + "（" + Environment.NewLine + "错误行:" + Ctrl_LNote + "）" + Environment.NewLine + "错误原因：表体控件列表中" +
                                                              "[" + Ctrl_Name + "]的[值/类型参数]中没有列名:[" + ItemValueMember.Split(',')[1].ToString() + "],此列在结果集中不存在,请修改后再试！！！");
                                                        }
                                                    }

                                                    string ValueIndex = ItemValueMember.Split(',')[0].ToString();
                                                    string TextIndex = ItemValueMember.Split(',')[1].ToString();
                                                    // The loop does not stop at a match, so if several
                                                    // dropdown rows match, the last one sets ReturnID
                                                    // and ShowText.
                                                    if ((RawValue.ToUpper().Trim()
                                                        == item.ComBoxDataTable.Rows[n4][TextIndex].ToString().ToUpper().Trim()))
                                                    {
                                                        item.ReturnID = item.ComBoxDataTable.Rows[n4][ValueIndex].ToString();
                                                        item.ShowText = item.ComBoxDataTable.Rows[n4][TextIndex].ToString();
                                                        ReturnID = item.ReturnID;
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                #endregion
                                // ShowText is read after the lookup above, so it reflects any text
                                // the lookup just assigned.
                                ShowText = item.ShowText;
                                break;
                            }
                        }
                        // A non-empty ReturnID is stored as the column value (see the else
                        // branch). Otherwise, unless the row is EditAndButton_Coll, the value is
                        // derived from text.
                        if (ReturnID == ""
                            && D_CtrlRows[i]["RowName"].ToString() != CtrlsRowName.EditAndButton_Coll)
                        {
                            if (IsExist)
                            {
                                // With CheckFunctionIndex "1", empty text clears the column. The
                                // exception is DefValue3, where the column keeps whatever the new
                                // row already holds.
                                if (D_CtrlRows[i]["CheckFunctionIndex"].ToString() == "1")
                                {
                                    if (ShowText != "")
                                    {
                                        string type = DefValueType.ToLower();
                                        // Dates are reformatted only when DefValueType starts with
                                        // the DateType prefix and RawValue is not blank; the
                                        // numeric suffix picks the output pattern. For example, -8
                                        // keeps only yyyyMMdd and -16 gives yyyyMMdd-HHmm.
                                        if (type.StartsWith("DateType_yyyyMMdd-HHmmss".ToLower()) && !(string.IsNullOrWhiteSpace(RawValue)))
                                        {
                                            type = DefValueType.ToLower();
                                            if (type == "DateType_yyyyMMdd-HHmmss-4".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyyyMMdd-HHmmss");
                                            }
                                            else if (type == "DateType_yyyyMMdd-HHmmss-7".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyMMddHHmmss");
                                            }
                                            else if (type == "DateType_yyyyMMdd-HHmmss-8".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyyyMMdd");
                                            }
                                            else if (type == "DateType_yyyyMMdd-HHmmss-16".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyyyMMdd-HHmm");
                                            }
                                            else if (type == "DateType_yyyyMMdd-HHmmss-18".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyyyMMddTHH:mm");
                                            }
                                            else if (type == "DateType_yyyyMMdd-HHmmss-20".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyyyMMddTHH:mm:ss");
                                            }
                                            else if (type == "DateType_yyyyMMdd-HHmmss-17".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyyyMMdd-HHmmsss");
                                            }
                                            else if (type == "DateType_yyyyMMdd-HHmmss-19".ToLower())
                                            {
                                                ShowText = Convert.ToDateTime(ShowText).ToString("yyyyMMddTHH:mm:sss");
                                            }
                                        }

                                        // The text, reformatted or not, is converted through
                                        // Get_Ctrl_DefValue according to DefValueType.
                                        row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, ShowText);

                                    }
                                    else
                                    {
                                        if (DefValueType != "DefValue3")
                                        {
                                            row[D_ColumnName] = "";
                                        }
                                    }
                                }
                                else
                                {
                                    // For any other CheckFunctionIndex the control's text is
                                    // stored, even when it is empty.
                                    row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, ShowText);
                                }
                            }
                            else
                            {
                                // Without a live control ShowText is still empty at this point, so
                                // the configured RawValue is what gets converted.
                                if (ShowText == "")
                                {
                                    row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, RawValue);
                                }
                                else
                                {
                                    row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, ShowText);
                                }
                            }
                        }
                        else
                        {
                            // When an ID was found, the ID rather than the display text is stored.
                            row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, ReturnID);
                        }

                        //扩展列
                        if (D_CtrlRows[i]["ExtendedColumns"].ToString() != "")
                        {
                            // ExtendedColumns names a second column that receives this control's
                            // text. It borrows the DefValueType of the control whose ColumnName_PH
                            // matches it, ignoring case, and otherwise keeps this control's own
                            // type.
                            for (int k = 0; k < D_CtrlRows.Length; k++)
                            {
                                if (D_CtrlRows[i]["ExtendedColumns"].ToString().ToUpper() == D_CtrlRows[k]["ColumnName_PH"].ToString().ToUpper())
                                {
                                    DefValueType = D_CtrlRows[k]["DefValueType"].ToString();
                                    break;
                                }
                            }
                            // A missing extended column is reported clearly only in debug state.
                            // Otherwise the indexer below throws and the outer catch handles it.
                            if (Global_Variables.IsDebugState && !row.Table.Columns.Contains(D_CtrlRows[i]["ExtendedColumns"].ToString()))
                            {
                                var Ctrl_Name = D_CtrlRows[i]["ShowName"].ToString();
                                var Ctrl_LNote = D_CtrlRows[i]["LNote"].ToString();
                                throw new Exception("异常抛出,源自：" + Ctrl_Name + "（" + Environment.NewLine + "错误行:" + Ctrl_LNote + "）" + Environment.NewLine + "错误原因：" + "表头控件中"
                                    + "ExtendedColumns扩展控件名称[" + D_CtrlRows[i]["ExtendedColumns"].ToString() + "]不存在，请修改完善此内容！！！");
                            }
                            row[D_CtrlRows[i]["ExtendedColumns"].ToString()] = Get_Ctrl_DefValue(DefValueType, ShowText);
                            // This copy is needed because the per-column copy at the end of the
                            // loop covers only D_ColumnName.
                            AddRow[D_CtrlRows[i]["ExtendedColumns"].ToString()] = row[D_CtrlRows[i]["ExtendedColumns"].ToString()];
                        }
                    }
                    else
                    {
                        // Non-live controls store their RawValue unless CheckFunctionIndex is "1"
                        // or the RawValue is the Memo marker.
                        if (D_CtrlRows[i]["CheckFunctionIndex"].ToString() != "1" && RawValue != CtrlsRowName.Memo)
                        {
                            row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, RawValue);
                        }

                        #region 选中数据
                        // Selected-data controls overwrite the value with the SelectRow column
                        // named by AssignKey, which gives this row the value from the chosen
                        // source record.
                        if (D_CtrlRows[i]["CheckFunctionIndex"].ToString() == ((int)BillFZ_CFI.CheckFunctionIndex_XZZS).ToString())
                        {
                            if (D_CtrlRows[i]["AssignKey"].ToString() != "")
                            {
                                if (Global_Variables.IsDebugState && !SelectRow.Table.Columns.Contains(D_CtrlRows[i]["AssignKey"].ToString()))
                                {
                                    var Ctrl_LNote = D_CtrlRows[i]["LNote"].ToString();

                                    throw new Exception("异常抛出,源自：" + Ctrl_LNote + "（" + Environment.NewLine + "错误行:" + Ctrl_LNote + "）" +
                                        Environment.NewLine + "错误原因：控件的AssignKey参数【" + D_CtrlRows[i]["AssignKey"].ToString() + "】在原单中不存在,请自行修改");
                                }
                                row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, SelectRow[D_CtrlRows[i]["AssignKey"].ToString()].ToString());
                            }
                        }
                        #endregion
                        // An arithmetic-coefficient column without a check function takes the
                        // conversion rate from the unit control's selected row, in column
                        // URate_ColumnName.
                        if (D_CtrlRows[i]["RowName"].ToString() == CtrlsRowName.ArithmeticCoefficient_Coll
                            && string.IsNullOrWhiteSpace(D_CtrlRows[i]["CheckFunctionIndex"].ToString()) && Ctrl_D_UnitName != null)
                        {
                            if (Global_Variables.IsDebugState && !Ctrl_D_UnitName.Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName))
                            {
                                var Ctrl_Name = Ctrl_D_UnitName.Ctrl_DataRow["ShowName"].ToString();
                                var Ctrl_LNote = Ctrl_D_UnitName.Ctrl_DataRow["LNote"].ToString();

                                throw new Exception("异常抛出,源自：" + Ctrl_Name + "（" + Environment.NewLine + "错误行:" + Ctrl_LNote + "）" +
                                    Environment.NewLine + "错误原因：单位转换控件的URate_ColumnName参数【" + URate_ColumnName + "】在结果集中不存在,请自行修改");
                            }
                            row[D_ColumnName] = Get_Ctrl_DefValue(DefValueType, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                        }
                    }
                    if (RunFormulaState)
                    {
                        if (D_CtrlRows[i]["CalculateFormula"].ToString() != "")
                        {
                            // Each formula entry holds target column, value type and expression,
                            // in that order, as consumed by the execution loop below.
                            string[] arrString = new string[3];
                            arrString[0] = D_ColumnName;
                            arrString[1] = DefValueType;
                            arrString[2] = D_CtrlRows[i]["CalculateFormula"].ToString();
                            FormulaList.Add(arrString);
                        }
                    }
                    // The column's final value is mirrored into AddRow. The formulas and handlers
                    // below may still change it.
                    AddRow[D_ColumnName] = row[D_ColumnName];
                }
                // The row must be inside the clone table for Compute to see its values.
                table.Rows.Add(row);
                #region 前置公式后置事件
                // The before-handler receives both rows and the source row by ref, so it can
                // change values, or replace rows, before the formulas run.
                if (checkHandler != null)
                {
                    checkHandler.GoodsList_Add_FormulaList_before(context, BillName, ref AddRow, ref row, ref Source_GoodsRow);
                }
                #endregion
                #region 执行公式
                // Formulas run in collection order, each against the single-row table. Because
                // each result is written back into row, a later formula sees the results of
                // earlier ones.
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    var Arr = FormulaList[i];
                    try
                    {
                        var Income = table.Compute(Arr[2].ToString(), "");
                        // A null result leaves the column's current value unchanged.
                        if (Income != null)
                        {
                            row[Arr[0]] = Income;
                            AddRow[Arr[0]] = Income;
                        }
                    }
                    catch (Exception e)
                    {
                        // The rethrown message names the column, the type and the expression, and
                        // keeps the original exception as inner.
                        throw new Exception("列:" + Arr[0] + "执行公式::[" + Environment.NewLine + "字段类型:" + Arr[1] + "]" + Environment.NewLine + "公式内容:[" + Arr[2] + "]" + Environment.NewLine + "执行异常:【" + e.Message, e);
                    }
                }
                #endregion

                // A new row starts not deleted with index -1. When editing, both values are
                // replaced from the source row.
                AddRow["IsDel"] = 0;
                AddRow[CommonVariable.PDA_IndexNumber] = -1;
                if (Source_GoodsRow != null)
                {
                    AddRow[CommonVariable.PDA_IndexNumber] = Source_GoodsRow[CommonVariable.PDA_IndexNumber];
                    AddRow["IsDel"] = Source_GoodsRow["IsDel"];
                    try
                    {
                        // Check columns are carried over from the source row. A column that is
                        // missing or can't be assigned is skipped by its own catch without
                        // stopping the others.
                        for (int i2 = 0; i2 < D_CheckColumnNames.Count; i2++)
                        {
                            try
                            {
                                AddRow[D_CheckColumnNames[i2].ToString()] = Source_GoodsRow[D_CheckColumnNames[i2].ToString()];
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                #region 后置事件
                if (checkHandler != null)
                {
                    // The after-handler sees the final formula values and carried-over fields, but
                    // runs before the row number is assigned.
                    checkHandler.GoodsList_Add_FormulaList_after(context, BillName, ref AddRow, ref row, ref Source_GoodsRow);
                }
                #endregion
                //设置物理主键
                if (D_DataTable.Rows.Count == 0)
                {
                    // Row numbers are the current maximum plus one, so existing numbers 0, 1 and 4
                    // give 5; an empty table starts at 0.
                    AddRow[CommonVariable.PDA_RowNum] = 0;
                }
                else
                {
                    try
                    {
                        var maxValue = D_DataTable.Compute("Max(" + CommonVariable.PDA_RowNum + ")", "");
                        if (maxValue != null)
                        {
                            AddRow[CommonVariable.PDA_RowNum] = Convert.ToInt32(maxValue) + 1;
                        }
                        else
                        {
                            // If Max returns no value, the last row's number plus one is used
                            // instead.
                            AddRow[CommonVariable.PDA_RowNum] = Convert.ToInt32(D_DataTable.Rows[D_DataTable.Rows.Count - 1][CommonVariable.PDA_RowNum]) + 1;
                        }
                    }
                    catch
                    {
                        // If Max or the conversion fails, for example on a DBNull result, the same
                        // last-row fallback applies.
                        AddRow[CommonVariable.PDA_RowNum] = Convert.ToInt32(D_DataTable.Rows[D_DataTable.Rows.Count - 1][CommonVariable.PDA_RowNum]) + 1;
                    }
                }
                // AddRow joins D_DataTable only now, after every value and its row number are set.
                // Source_GoodsRow is not removed here.
                D_DataTable.Rows.Add(AddRow);
                // The clone was needed only for formula evaluation.
                table.Dispose();
                #region UI上插入数据  以及 数据集中新增数据
                ((Activity)context).RunOnUiThread(() =>
                {
                });
                #endregion
                #region 临时数据集（新增数据）
                //临时数据集（新增数据）
                try
                {
                    // When backup is enabled, the new row is saved under its row number, and
                    // backup failures are ignored.
                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(AddRow[CommonVariable.PDA_RowNum]), AddRow, "新增数据");
                    }
                }
                catch { }
                #endregion
                #region 临时数据集（修改数据）
                //临时数据集（修改数据） 
                if (Source_GoodsRow != null)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {

                    });
                    try
                    {
                        if (CommonVariable.Temporary_Check_BackUp)
                        {
                            // For an edit, the source row's backup entry is deleted and then saved
                            // again under the source's own row number. This keeps any changes the
                            // handlers made through the ref parameter.
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(Source_GoodsRow[CommonVariable.PDA_RowNum]), "修改数据");
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(Source_GoodsRow[CommonVariable.PDA_RowNum]), Source_GoodsRow, "修改数据");
                        }
                    }
                    catch { }
                }
                #endregion
                // The caller receives the row that was added to D_DataTable.
                return AddRow;
            }
            catch (Exception ex)
            {
                // The error is shown through MessgeError, and null tells the caller that no row
                // was added.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "错误的", "GoodsList_Add#" + BillName, true);
                return null;
            }
        }
        #endregion
    }
}
