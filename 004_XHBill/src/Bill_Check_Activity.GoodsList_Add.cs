/*
 * Builds one new detail row for the check bill from the configured column rows (D_CtrlRows) and
 * the live input controls (D_CtrlList), then appends it to D_DataTable. Values are first written
 * into a one-row scratch copy of the table, so that formulas in FormulaList can be evaluated with
 * DataTable.Compute. The before and after hooks of Bill_Check_Event can adjust both rows. When an
 * old row is passed, its position, WIP amount and related columns are carried over. The row then
 * gets the next row number and, if backup is on, is saved to the temporary SQLite store.
 */
using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Global_Variables.FunctionSet;
using static FentaRix.Global_Variables.CommonVariable;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    /// <summary>
    /// 验收单
    /// </summary>
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 当前数据添加
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Old_GoodsRow"></param>
        public void GoodsList_Add(Context context, DataRow Old_GoodsRow)
        {
            try
            {
                string Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;


                // The clone has the same columns but no rows, so once TemgoodsRow is added it is
                // the only row Compute sees; AddRow is created from D_DataTable but stays detached
                // until it is added near the end.
                DataTable TemgoodsTable = D_DataTable.Clone();
                DataRow TemgoodsRow = TemgoodsTable.NewRow();
                var AddRow = D_DataTable.NewRow();
                //本行是否有数据
                bool IsNullRow = false;
                // FormulaList is only filled when it is empty on entry, so the formula entries
                // collected on the first call are reused by later calls instead of being added
                // again.
                if(FormulaList.Count == 0)
                {
                    IsNullRow = true;
                }
                // Each config row describes one column: SQL_Key names the target column, SQL_Type
                // drives value conversion, and Value_Def is the configured default; the loop
                // writes one value per config row and mirrors it into AddRow at the end of each
                // pass.
                for(int tt = 0; tt < D_CtrlRows.Length; tt++)
                {
                    var SQL_Key = D_CtrlRows[tt][SqlItem_Long].ToString();
                    var SQL_Type = D_CtrlRows[tt][SqlItem_Type].ToString();
                    var Value_Def = D_CtrlRows[tt][DefaultValue].ToString();

                    var Ctrl_ReturnID = "";
                    var Ctrl_ShowText = "";
                    //默认
                    if (D_CtrlRows[tt][IsNo_Edit].ToString() != "" || Convert.ToBoolean(D_CtrlRows[tt][ZTD]))
                    {
                        // This branch covers config rows with a non-empty IsNo_Edit or a true ZTD
                        // flag and takes the value from the bound control; other rows fall to the
                        // else branch and use defaults or linked values.
                        bool IsSelect = false;
                        // The bound control is the one whose Ctrl_DataRow equals this config row;
                        // the first match wins because of the break, and IsSelect records whether
                        // any control matched.
                        for(int p = 0; p < D_CtrlList.Count; p ++)
                        {
                            if (D_CtrlList[p].Ctrl_DataRow.Equals(D_CtrlRows[tt]))
                            {
                                IsSelect = true;
                                //选择
                                if (D_CtrlList[p].CtrlType.ToUpper() == CtrlType_StandardText.ToUpper() ||
                                        D_CtrlList[p].CtrlType.ToUpper() == CtrlType_BaseDataComboBox.ToUpper())
                                {
                                    //选择， 或者下拉
                                    if (D_CtrlList[p].Is_U_Button)
                                    {
                                        // For controls with Is_U_Button, the typed text becomes
                                        // the control's ReturnID, but the local Ctrl_ReturnID
                                        // stays empty, so the value is later written from ShowText
                                        // rather than as an ID.
                                        try
                                        {
                                            //D_ReturnID 也改下
                                            D_CtrlList[p].ReturnID = D_CtrlList[p].ShowText;
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    else
                                    {
                                        Ctrl_ReturnID = D_CtrlList[p].ReturnID;

                                        try
                                        {
                                            // A combo with a configured default and no selection
                                            // yet gets that default resolved to an ID. The default
                                            // is compared, uppercased and trimmed, with each row's
                                            // name column; with config "ID,Name" and default "kg",
                                            // a row whose Name is "KG " matches and its ID is
                                            // taken. With no break, the last matching row wins.
                                            if (D_CtrlList[p].CtrlType.ToUpper() == CtrlType_BaseDataComboBox.ToUpper() && Value_Def != "" && Ctrl_ReturnID == "" && D_CtrlList[p].ComBoxDataTable != null)
                                            {
                                                for (int xx = 0; xx < D_CtrlList[p].ComBoxDataTable.Rows.Count; xx++)
                                                {
                                                    // The control's config gives the ID column and the
                                                    // name column of the combo data as one "ID,Name"
                                                    // string.
                                                    var Filter_ColumnBack = D_CtrlList[p].Ctrl_DataRow[ComBoxDataTable].ToString();
                                                    var ID = "";
                                                    var Name = "";
                                                    // In debug state the config string and both named
                                                    // columns are checked before use, with messages
                                                    // naming the control and its column.
                                                    if (IsDebugState)
                                                    {
                                                        var Ctrl_Name = D_CtrlList[p].Ctrl_DataRow[SqlItem_Name].ToString();
                                                        var Lang_Name = D_CtrlList[p].Ctrl_DataRow[SqlItem_Long].ToString();
                                                        if (string.IsNullOrWhiteSpace(Filter_ColumnBack))
                                                        {
                                                            throw new Exception($"{Name_Message}控：{Ctrl_Name} {Environment.NewLine}值所在的列：{Lang_Name} {Environment.NewLine}绑定的下拉数据不能为空！");
                                                        }
                                                        else
                                                        {
                                                            if (Filter_ColumnBack.Split(',').Length != 2)
                                                            {
                                                                throw new Exception($"{Name_Message}控：{Ctrl_Name} {Environment.NewLine}值所在的列：{Lang_Name} {Environment.NewLine}绑定的下拉数据格式错误！{Environment.NewLine}正确格式：ID,Name{Environment.NewLine}错误数据：{Filter_ColumnBack} ");
                                                            }
                                                            else
                                                            {
                                                                var ID_Column = Filter_ColumnBack.Split(',')[0].ToString();
                                                                var Name_Column = Filter_ColumnBack.Split(',')[1].ToString();
                                                                if (!D_CtrlList[p].ComBoxDataTable.Columns.Contains(ID_Column))
                                                                {
                                                                    throw new Exception($"{Name_Message}控：{Ctrl_Name} {Environment.NewLine}值所在的列：{Lang_Name} {Environment.NewLine}不存在列：{ID_Column} ");
                                                                }
                                                                if (!D_CtrlList[p].ComBoxDataTable.Columns.Contains(Name_Column))
                                                                {
                                                                    throw new Exception($"{Name_Message}控：{Ctrl_Name} {Environment.NewLine}值所在的列：{Lang_Name} {Environment.NewLine}不存在列：{Name_Column} ");
                                                                }
                                                            }

                                                        }
                                                    }
                                                    // Any exception from here on, such as a string
                                                    // without a comma, is caught by the empty catch
                                                    // below, which leaves Ctrl_ReturnID as it was.
                                                    ID = Filter_ColumnBack.Split(',')[0].ToString();
                                                    Name = Filter_ColumnBack.Split(',')[1].ToString();
                                                    if (Value_Def.ToUpper().Trim() == D_CtrlList[p].ComBoxDataTable.Rows[xx][Name].ToString().ToUpper().Trim())
                                                    {
                                                        D_CtrlList[p].ReturnID = D_CtrlList[p].ComBoxDataTable.Rows[xx][ID].ToString();
                                                        D_CtrlList[p].ShowText = D_CtrlList[p].ComBoxDataTable.Rows[xx][Name].ToString();
                                                        Ctrl_ReturnID = D_CtrlList[p].ReturnID;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                // ShowText is read after the default lookup, so a default applied
                                // above is what gets written.
                                Ctrl_ShowText = D_CtrlList[p].ShowText;
                                break;
                            }
                        }

                        // A non-empty ReturnID (or a hidden text control) writes the ID at the
                        // else branch. Otherwise a matched "可编辑" control writes its text,
                        // reformatted for date types, or "" when the text is empty and SQL_Type is
                        // not CommonEmpty. Any other matched control writes its text as is. With
                        // no match Ctrl_ShowText is still empty, so the configured default is
                        // used.
                        if ((Ctrl_ReturnID == "" && D_CtrlRows[tt][CtrlType].ToString() != CtrlType_HiddenText))
                        {
                            if (IsSelect)
                            {
                                if (D_CtrlRows[tt][IsNo_Edit].ToString() == "可编辑")
                                {
                                    if (Ctrl_ShowText != "")
                                    {
                                        var Lower_Char = SQL_Type.ToLower();
                                        // Reformatting only runs when the lowercased type equals
                                        // Type_dataTime and a default is configured; the switch
                                        // then picks a format by that same lowercased type, and a
                                        // type that matches no case leaves the text unchanged.
                                        if (Lower_Char == Type_dataTime && !string.IsNullOrWhiteSpace(Value_Def))
                                        {
                                            Lower_Char = SQL_Type.ToLower();

                                            switch (Lower_Char)
                                            {

                                                case Type_str_datatime:
                                                    // Convert.ToDateTime throws on text it cannot parse;
                                                    // the outer catch then reports the error and no row
                                                    // is added.
                                                    Ctrl_ShowText = System.Convert.ToDateTime(Ctrl_ShowText).ToString(Type_str_datatime);
                                                    break;

                                                case Type_str_date:
                                                    Ctrl_ShowText = System.Convert.ToDateTime(Ctrl_ShowText).ToString(Format_str_date);
                                                    break;

                                                case Type_str_datetimeL:
                                                    Ctrl_ShowText = System.Convert.ToDateTime(Ctrl_ShowText).ToString(Format_str_datetimeL);
                                                    break;

                                                case Type_str_time:
                                                    Ctrl_ShowText = System.Convert.ToDateTime(Ctrl_ShowText).ToString(Type_str_time);
                                                    break;

                                                case Type_str_yearmonth:
                                                    Ctrl_ShowText = System.Convert.ToDateTime(Ctrl_ShowText).ToString(Format_str_yearmonth);
                                                    break;

                                                case Type_str_timeL:
                                                    Ctrl_ShowText = System.Convert.ToDateTime(Ctrl_ShowText).ToString(Format_str_timeL);
                                                    break;

                                                case Type_str_monthday:
                                                    Ctrl_ShowText = System.Convert.ToDateTime(Ctrl_ShowText).ToString(Type_str_monthday);
                                                    break;
                                            }
                                        }
                                        TemgoodsRow[SQL_Key] = Get_Ctrl_DefValue(SQL_Type, Ctrl_ShowText);
                                    }
                                    else if (SQL_Type != CommonEmpty)
                                    {
                                        TemgoodsRow[SQL_Key] = "";
                                    }
                                }
                                else
                                {
                                    TemgoodsRow[SQL_Key] = Get_Ctrl_DefValue(SQL_Type, Ctrl_ShowText);
                                }
                            }
                            else
                            {
                                if (Ctrl_ShowText == "")
                                {
                                    TemgoodsRow[SQL_Key] = Get_Ctrl_DefValue(SQL_Type, Value_Def);
                                }
                                else
                                {
                                    TemgoodsRow[SQL_Key] = Get_Ctrl_DefValue(SQL_Type, Ctrl_ShowText);
                                }
                            }
                        }
                        else
                        {
                            TemgoodsRow[SQL_Key] =  Get_Ctrl_DefValue(SQL_Type, Ctrl_ReturnID);
                        }

                        //多列往一列，一列往多列

                        if (D_CtrlRows[tt][ColumnAssignment].ToString() != "")
                        {
                            #region 类型搜索 ，赋值对应的类型
                            // The value is also written to a second column named by
                            // ColumnAssignment. Its type comes from the config row whose
                            // SqlItemNameSEx matches that name case-insensitively; without a match
                            // SQL_Type keeps this row's own type. SQL_Type stays changed for the
                            // rest of this pass, so a formula entry recorded below for this row
                            // carries the assigned column's type.
                            for (int ss = 0; ss < D_CtrlRows.Length; ss++)
                            {
                                if (D_CtrlRows[tt][ColumnAssignment].ToString().ToUpper() == D_CtrlRows[ss][SqlItemNameSEx].ToString().ToUpper())
                                {
                                    SQL_Type = D_CtrlRows[ss][SqlItem_Type].ToString();
                                    break;
                                }
                            }
                            // In debug state a missing target column is reported before the write;
                            // outside debug state the indexer throws instead, and both reach the
                            // outer catch.
                            if (IsDebugState)
                            {
                                if (!TemgoodsRow.Table.Columns.Contains(D_CtrlRows[tt][ColumnAssignment].ToString()))
                                {
                                    var Tem_Ctrl_Name = D_CtrlRows[tt][SqlItem_Name].ToString();
                                    var Tem_Ctrl_Long_Name = D_CtrlRows[tt][SqlItem_Long].ToString();
                                    throw new Exception($"{Name_Message}控：{Tem_Ctrl_Name} {Environment.NewLine}值所在的列：{Tem_Ctrl_Long_Name} {Environment.NewLine}配置存在列赋值错误：{D_CtrlRows[tt][ColumnAssignment].ToString()} 却不存在！");
                                }
                            }
                            // The second column always receives the display text, not the
                            // ReturnID.
                            TemgoodsRow[D_CtrlRows[tt][ColumnAssignment].ToString()] = Get_Ctrl_DefValue(SQL_Type, Ctrl_ShowText);
                            #endregion
                        }
                    }
                    else
                    {
                        // In the default branch the configured default is written unless the
                        // SqlType is TypeBit_Czx or the default equals CommonBit_1.
                        if (D_CtrlRows[tt][SqlType].ToString() != TypeBit_Czx && Value_Def != CommonBit_1)
                        {
                            TemgoodsRow[SQL_Key] = Get_Ctrl_DefValue(SQL_Type, Value_Def);
                        }

                        //在不关联的数据下
                        if (D_CtrlRows[tt][SqlType].ToString() == TypeBit_Cz)
                        {
                            // For TypeBit_Cz rows with a combination column configured, the value
                            // is overwritten from that column of SelectRow; in debug state the
                            // column's existence is checked first.
                            if (D_CtrlRows[tt][SQLItemCombination].ToString() != "")
                            {
                                if (IsDebugState)
                                {
                                    if (!SelectRow.Table.Columns.Contains(D_CtrlRows[tt][SQLItemCombination].ToString()))
                                    {
                                        var Tem_Ctrl_Long_Name = D_CtrlRows[tt][SqlItem_Long].ToString();
                                        throw new Exception($"值所在的列：{Tem_Ctrl_Long_Name} {Environment.NewLine}不存在列：{D_CtrlRows[tt][SQLItemCombination].ToString()}，配置存在组合值错误！");
                                    }
                                }
                                TemgoodsRow[SQL_Key] = Get_Ctrl_DefValue(SQL_Type, SelectRow[D_CtrlRows[tt][SQLItemCombination].ToString()].ToString());
                            }
                        }
                        if (D_CtrlRows[tt][CtrlType].ToString() == D_Column_UnitName)
                        {
                            // IsNo_Edit is already empty in this branch, so the condition reduces
                            // to Ctrl_D_UnitName being present; the unit rate then comes from the
                            // URate_ColumnName column of the unit control's selected row.
                            if (string.IsNullOrWhiteSpace(D_CtrlRows[tt][IsNo_Edit].ToString()) && Ctrl_D_UnitName != null)
                            {
                                if (IsDebugState)
                                {
                                    if (!Ctrl_D_UnitName.Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName))
                                    {
                                        var Tem_Ctrl_Name = Ctrl_D_UnitName.Ctrl_DataRow[SqlItem_Name].ToString();
                                        var Tem_Ctrl_Long_Name = Ctrl_D_UnitName.Ctrl_DataRow[SqlItem_Long].ToString();
                                        throw new Exception($"{Name_Message}控：{Tem_Ctrl_Name} {Environment.NewLine}值所在的列：{Tem_Ctrl_Long_Name} {Environment.NewLine}不存在列：{URate_ColumnName} ");
                                    }
                                }
                                TemgoodsRow[SQL_Key] = Get_Ctrl_DefValue(SQL_Type, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                            }
                        }
                    }
                    //当本行的数据没数据时，启用公式
                    if(IsNullRow)
                    {
                        // Each formula entry holds the target column, its type and the expression
                        // text, in that order.
                        if (D_CtrlRows[tt][Formula].ToString() != "")
                        {
                            string[] tem_dd = new string[3];
                            tem_dd[0] = SQL_Key;
                            tem_dd[1] = SQL_Type;
                            tem_dd[2] = D_CtrlRows[tt][Formula].ToString();
                            FormulaList.Add(tem_dd);
                        }
                    }
                    // AddRow takes whatever the branches above wrote; columns no branch wrote keep
                    // the value NewRow gave them in both rows.
                    AddRow[SQL_Key] = TemgoodsRow[SQL_Key];
                }

                // The scratch row must be in its table before Compute runs, or the formulas would
                // evaluate over zero rows.
                TemgoodsTable.Rows.Add(TemgoodsRow);

                // The before hook gets both rows by ref and can change the values that the
                // formulas read from TemgoodsRow.
                if (Bill_Check_Event != null)
                {
                    //前置公式
                    Bill_Check_Event.GoodsList_Add_FormulaList_before(context, BillName, ref AddRow, ref TemgoodsRow);
                }
                // Formulas run in list order, and each result is written back to TemgoodsRow, so a
                // later formula can use an earlier result. For example, "Sum(Qty * Price)" with
                // Qty 3 and Price 2.5 gives 7.5, which goes into both rows.
                for (int wx = 0; wx < FormulaList.Count; wx++)
                {
                    var tem_dd = FormulaList[wx];
                    try
                    {
                        var Dis = TemgoodsTable.Compute(tem_dd[2].ToString(),"");
                        if (Dis != null)
                        {
                            TemgoodsRow[tem_dd[0]] = Dis;
                            AddRow[tem_dd[0]] = Dis;
                        }
                    }
                    catch(Exception ex)
                    {
                        // A failed formula is rethrown with its column, type, expression and the
                        // original message, and it keeps the original exception as the inner one.
                        throw new System.Exception($"{D_ProName}：{tem_dd[0]} {Environment.NewLine}" +
                            $"{D_Name}：{tem_dd[1]} {Environment.NewLine}" +
                            $"{D_Formula}：{tem_dd[2]} {Environment.NewLine}" +
                            $"{D_ErrorMessage}：{ex.Message}",ex);
                    }
                }

                // These defaults apply to new rows: WIP amount 0 and position -1.
                AddRow[T_CheckBill_WIP_Amount] = 0;
                AddRow[PDA_PositionId] = -1;

                // With an old row, its position, WIP amount and every column listed in
                // Relation_Arr are copied; an entry that fails to copy is skipped without stopping
                // the others.
                if (Old_GoodsRow != null)
                {
                    AddRow[PDA_PositionId] = Old_GoodsRow[PDA_PositionId];
                    AddRow[T_CheckBill_WIP_Amount] = Old_GoodsRow[T_CheckBill_WIP_Amount];
                    try
                    {
                        for (int xx = 0; xx < Relation_Arr.Count; xx++)
                        {
                            try
                            {
                                AddRow[Relation_Arr[xx].ToString()] = Old_GoodsRow[Relation_Arr[xx].ToString()];
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // The after hook sees the formula results and any carried-over values, before the
                // row number is set.
                if (Bill_Check_Event != null)
                {
                    //后置公式
                    Bill_Check_Event.GoodsList_Add_FormulaList_after(context, BillName, ref AddRow, ref TemgoodsRow);
                }
                // The row number is the last row's PDA_RowNum plus one, or 0 for an empty table;
                // if the last row holds 4, the new row gets 5. It follows the last row, not the
                // largest number.
                if (D_DataTable.Rows.Count == 0)
                {
                    AddRow[PDA_RowNum] = 0;
                }
                else
                {
                    AddRow[PDA_RowNum] = Convert.ToInt32(D_DataTable.Rows[D_DataTable.Rows.Count - 1][PDA_RowNum]) + 1;
                }

                // Only here does the row join D_DataTable, so an exception at any earlier step
                // leaves the table unchanged; the scratch table is no longer needed after this.
                D_DataTable.Rows.Add(AddRow);
                TemgoodsTable.Dispose();

                ((Activity)context).RunOnUiThread(() =>
                {
                });

                #region 删除临时缓存，备份
                try
                {
                    // The new row is saved to the temporary store under its row number with the
                    // tag "新增单身"; a failed backup is ignored and does not undo the add.
                    if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                    {
                        FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(AddRow[PDA_RowNum]), AddRow, "新增单身");
                    }
                }
                catch
                {

                }

                if (Old_GoodsRow != null)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                    });

                    try
                    {
                        if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                        {
                            // For a replaced row, the store entry under the old row's number is
                            // deleted, and then the old row is saved again under that number with
                            // the tag "修改单身".
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, Convert.ToInt32(Old_GoodsRow[PDA_RowNum]), "修改单身");
                            FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(Old_GoodsRow[PDA_RowNum]), Old_GoodsRow, "修改单身");
                        }
                    }
                    catch
                    {

                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Every error not caught inside, including the debug config checks and formula
                // errors, is shown through MessgeError with the bill name.
                FunctionSet.MessgeError(this, ex, "", $"保存单身数据出错:", $"{Title_Message}：{BillName}",true);
            }
        }
    }
}
