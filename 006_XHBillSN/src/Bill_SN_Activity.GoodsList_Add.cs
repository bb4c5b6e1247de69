/*
 * Builds one goods line for the bill's detail table D_DataTable from the column-definition rows
 * D_CtrlRows and their on-screen controls in D_CtrlList, converting every value to its column type
 * through Get_Ctrl_DefValue. GoodsList_Add first fills a scratch row in an empty copy of
 * D_DataTable's schema and copies each defined column into the real new row as it goes. Return
 * controls give a code for their own column and a display text for a target column; other columns
 * take defaults, values from the selected stock row, or values from the unit control's selected
 * row. The method then runs the bill handler hooks before and after the formula pass, numbers the
 * line, and inserts or appends it. FormulaList is shared state that is filled only while it is
 * empty and reused on later calls.
 */
using Android.App;
using Android.Content;
using System;
using System.Data;
using System.Runtime.CompilerServices;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 向单据数据集行添加数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Add(Context context,int Old_Index=-1)
        {
            // Any exception here, including wrapped formula errors, ends in the outer catch, which
            // reports it and returns null. Steps already done by then, such as filling FormulaList
            // or adding the row, are not undone.
            try
            {
                // Values are gathered in a row of a schema-only copy so the formula pass can run
                // DataTable.Compute over a table holding just this line, without touching the
                // lines already in D_DataTable.
                DataTable Temp_DataTable = D_DataTable.Clone();//克隆一个空表结构
                DataRow Temp_RowView = Temp_DataTable.NewRow();//新行
                // AddRow is created by D_DataTable but stays detached until the insert or append
                // at the end. It receives each column through the copy at the bottom of the loop,
                // plus the formula results.
                DataRow AddRow = D_DataTable.NewRow();

                bool Is_New = false;
                // Formulas are recorded only when the list is empty, which in practice means the
                // first call. Later calls reuse the recorded entries, so Formula changes in
                // D_CtrlRows are not picked up while the list holds entries.
                if (FormulaList.Count == 0) Is_New = true;
                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    string ColumnName = D_CtrlRows[i]["ColumnName"].ToString();//表头字段名
                    string ColumnType = D_CtrlRows[i]["ColumnType"].ToString();
                    string Def_Value = D_CtrlRows[i]["Def_Value"].ToString();//默认值
                    string CtrlText = "";
                    string Ctrl_Def = "";
                    // A definition counts as a return control when it names a
                    // ReturnTargetColumnName or has IsReturnDataCtrl set. Such definitions read
                    // their values from a matching on-screen control; all others use defaults or
                    // selected rows.
                    if (D_CtrlRows[i]["ReturnTargetColumnName"].ToString() != ""
                        || Convert.ToBoolean(D_CtrlRows[i]["IsReturnDataCtrl"]) == true)
                    {
                        // IsGetValue records whether a control for this definition was found. When
                        // none is found, CtrlText stays empty and the value comes from Def_Value
                        // below.
                        bool IsGetValue = false;
                        //获取自己控件的 Text值
                        for (int cc = 0; cc < D_CtrlList.Count; cc++)
                        {
                            // Controls are matched by their definition row object (DataRow.Equals
                            // compares references), not by column name.
                            if (D_CtrlList[cc].Ctrl_DataRow.Equals(D_CtrlRows[i]))//找 列表右边数据框控件
                            {
                                IsGetValue = true;
                                if (D_CtrlList[cc].CtrlType.ToUpper() == "Control_Edit".ToUpper() || D_CtrlList[cc].CtrlType.ToUpper() == "Control_ComBox".ToUpper())
                                {
                                    // For the unit button the displayed text is copied into
                                    // ReturnID while Ctrl_Def stays empty, so the column is filled
                                    // through the CtrlText path below.
                                    if (D_CtrlList[cc].Is_U_Button)
                                    {
                                        #region 单位按钮相关
                                        try
                                        {
                                            D_CtrlList[cc].ReturnID=D_CtrlList[cc].ShowText;
                                        }
                                        catch
                                        {

                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        // Ctrl_Def holds the code the control returns. When it is
                                        // non-empty it goes to ColumnName, and the display text
                                        // goes to the return target column.
                                        Ctrl_Def = D_CtrlList[cc].ReturnID;
                                        try
                                        {
                                            if (D_CtrlList[cc].CtrlType.ToUpper() == "Control_ComBox".ToUpper())
                                            {
                                                // A combo box with no selection yet is pre-selected
                                                // from Def_Value, which is matched against the
                                                // display column rather than the code column.
                                                if (Def_Value != "" && Ctrl_Def == "" && D_CtrlList[cc].ComBoxDataTable != null)
                                                {
                                                    for (int m = 0; m < D_CtrlList[cc].ComBoxDataTable.Rows.Count; m++)
                                                    {
                                                        string S_Column;
                                                        string V_Column;
                                                        // ColumnMapping has the form
                                                        // "codeColumn,displayColumn", for example
                                                        // Warehouse_Code,Warehouse_Name. The checks below
                                                        // run only in debug mode, and their exceptions end
                                                        // in the empty catch further down, so a bad mapping
                                                        // leaves the combo without a default instead of
                                                        // failing the row.
                                                        string TempDef = D_CtrlList[cc].Ctrl_DataRow["ColumnMapping"].ToString();
                                                        if (Global_Variables.IsDebugState)
                                                        {
                                                            string ReturnTargetColumnName = D_CtrlList[cc].Ctrl_DataRow["Caption"].ToString();
                                                            string ColumnName1 = D_CtrlList[cc].Ctrl_DataRow["ColumnName"].ToString();
                                                            if (string.IsNullOrWhiteSpace(TempDef))
                                                            {
                                                                throw new Exception("调试输出：" + ReturnTargetColumnName + "’" + Environment.NewLine + "对应" + ColumnName1 + "’" + Environment.NewLine + "“映射的数据源值和显示列”为空，请到系统管理-单据管理-表体设置界面，设置正确的映射" + Environment.NewLine + "NoShowText参数不为空，需要进行值转文本操作，故需要设置正确格式的NoShowText参数.");
                                                            }
                                                            if (TempDef.Split(',').Length != 2)
                                                            {
                                                                throw new Exception("调试输出：" + ReturnTargetColumnName + "’" + Environment.NewLine + "对应" + ColumnName1 + "’" + Environment.NewLine + "“映射的数据源值和显示列”格式错误，请到系统管理-单据管理-表体设置界面，设置正确的映射" + Environment.NewLine +
                                                                     "正确格式参考：Warehouse_Code,Warehouse_Name" + Environment.NewLine +
                                                                    "当前格式：" + TempDef + "’");
                                                            }
                                                            if (!D_CtrlList[cc].ComBoxDataTable.Columns.Contains(TempDef.Split(',')[0]))
                                                            {
                                                                throw new Exception("调试输出：" + ReturnTargetColumnName + "’" + Environment.NewLine + "对应" + ColumnName1 + "’" + Environment.NewLine + "“映射的数据源值和显示列”数据源返回的DataTable 列中，没有" + TempDef.Split(',')[0] + "’");
                                                            }
                                                            if (!D_CtrlList[cc].ComBoxDataTable.Columns.Contains(TempDef.Split(',')[1]))
                                                            {
                                                                throw new Exception("调试输出：" + ReturnTargetColumnName + "’" + Environment.NewLine + "对应" + ColumnName1 + "’" + Environment.NewLine + "“映射的数据源值和显示列”数据源返回的DataTable 列中，没有" + TempDef.Split(',')[1] + "’");
                                                            }
                                                        }
                                                        S_Column = TempDef.Split(',')[0];
                                                        V_Column = TempDef.Split(',')[1];

                                                        // The comparison ignores case and surrounding
                                                        // blanks, so Def_Value " main " matches a display
                                                        // value "MAIN". The loop does not stop at a match,
                                                        // so when display texts are duplicated the last
                                                        // matching row supplies ReturnID and ShowText.
                                                        if (Def_Value.ToUpper().Trim() == D_CtrlList[cc].ComBoxDataTable.Rows[m][V_Column].ToString().ToUpper().Trim())
                                                        {
                                                            D_CtrlList[cc].ReturnID = D_CtrlList[cc].ComBoxDataTable.Rows[m][S_Column].ToString();
                                                            D_CtrlList[cc].ShowText = D_CtrlList[cc].ComBoxDataTable.Rows[m][V_Column].ToString();
                                                            Ctrl_Def = D_CtrlList[cc].ReturnID;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }

                                }
                                // CtrlText is taken from every found control, whatever its type,
                                // after any combo pre-selection above has updated ShowText.
                                CtrlText = D_CtrlList[cc].ShowText;
                                break;
                            }
                        }

                        // Without a code from the control, the column gets the typed or default
                        // text. DefSourceColumnName "N" forces the else branch, where an empty
                        // Ctrl_Def is typed by Get_Ctrl_DefValue: it becomes DBNull for type D and
                        // 0 for type I.
                        if (Ctrl_Def == "" && D_CtrlRows[i]["DefSourceColumnName"].ToString() != "N")
                        {
                            #region  setp1
                            if (IsGetValue)//正常输入，取输入的值
                            {
                                // For date columns an empty entry is stored as an empty string.
                                // Entered text goes through Get_Ctrl_DefValue, which also resolves
                                // the bracketed date placeholders.
                                if (D_CtrlRows[i]["ColumnType"].ToString() == "D")
                                {
                                    if (CtrlText != "")
                                    {
                                        string ColumnType2 = ColumnType.ToLower();
                                        if (ColumnType2 == "date" && !string.IsNullOrWhiteSpace(Def_Value))
                                        {
                                            ColumnType2 = ColumnType.ToLower();
                                            switch (ColumnType2)
                                            {
                                                case "date":
                                                    CtrlText = Convert.ToDateTime(CtrlText).ToString("yyyy-MM-dd");
                                                    break;
                                                case "datetime":
                                                    CtrlText = Convert.ToDateTime(CtrlText).ToString("yyyy-MM-dd HH:mm:ss");
                                                    break;
                                                case "time":
                                                    CtrlText = Convert.ToDateTime(CtrlText).ToString("HH:mm:ss");
                                                    break;
                                                case "d":
                                                    CtrlText = Convert.ToDateTime(CtrlText).ToString("yyyy-MM-dd");
                                                    break;
                                                case "dt":
                                                    CtrlText = Convert.ToDateTime(CtrlText).ToString("yyyy-MM-dd HH:mm:ss");
                                                    break;
                                                case "t":
                                                    CtrlText = Convert.ToDateTime(CtrlText).ToString("HH:mm:ss");
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, CtrlText);
                                    }
                                    else
                                    {
                                        if (ColumnType != "")
                                        {
                                            Temp_RowView[ColumnName] = "";
                                        }
                                    }
                                }
                                else
                                    Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, CtrlText);
                            }
                            else//反之，如果未输入，则取默认值
                            {
                                // No control was found for this definition, so Def_Value supplies
                                // the value.
                                if (CtrlText == "")
                                {
                                    Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, Def_Value);
                                }
                                else
                                    Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, CtrlText);
                            }
                            #endregion
                        }
                        else
                        {
                            // Example: a combo with ReturnID "W01" stores "W01" in its own column,
                            // while its ShowText goes to the return target handled below.
                            Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, Ctrl_Def);
                        }

                        // Step 2 writes the display text CtrlText to the return target column,
                        // typed by the target's own definition when one exists. For example, a
                        // warehouse combo puts its code in Warehouse_Code and its name in
                        // Warehouse_Name. ColumnType is overwritten here, so the formula entry
                        // recorded later for this definition carries the target's type.
                        if (D_CtrlRows[i]["ReturnTargetColumnName"].ToString() != "")
                        {
                            #region 步骤2：处理隐藏列控件
                            for (int cc = 0; cc < D_CtrlRows.Length; cc++)
                            {
                                if (D_CtrlRows[i]["ReturnTargetColumnName"].ToString().ToUpper() == D_CtrlRows[cc]["ColumnName"].ToString().ToUpper())
                                {
                                    ColumnType = D_CtrlRows[cc]["ColumnType"].ToString();
                                    break;
                                }
                            }

                            // In debug mode a missing target column throws. That exception reaches
                            // the outer catch and aborts the whole row.
                            if (Global_Variables.IsDebugState)
                            if (!Temp_RowView.Table.Columns.Contains(D_CtrlRows[i]["ReturnTargetColumnName"].ToString()))
                            {
                                string Ctrl_Caption = D_CtrlRows[i]["Caption"].ToString();
                                string ColumnName1 = D_CtrlRows[i]["ColumnName"].ToString();
                                throw new Exception("调试输出：" + Ctrl_Caption + "’" + Environment.NewLine + "对应" + ColumnName1 + "’" + Environment.NewLine + "“映射数据表目标列名”：" + D_CtrlRows[i]["ReturnTargetColumnName"].ToString() + "’," + Environment.NewLine + "数据不存在，请检查系统管理-单据管理-表体设置界面，设置正确的【映射数据表目标列名】");
                            }
                            // The target value goes only into Temp_RowView, so formulas can read
                            // it. It reaches AddRow only through a formula, the handler hooks, or
                            // a definition whose own ColumnName is that target.
                            Temp_RowView[D_CtrlRows[i]["ReturnTargetColumnName"].ToString()] = Get_Ctrl_DefValue(ColumnType, CtrlText);
                            #endregion
                        }
                    }
                    else
                    {
                        //不是返回控件，为了计算合计，需要给数据集添加列
                        //例如：单据表头未用：未输入，也不用返回到列表，则给默认值，系统数据表行的默认值为 0
                        if (D_CtrlRows[i]["Def_Value"].ToString() != "N" && Def_Value != "N")
                        {
                            // Def_Value "N" means no default, so the column keeps the DefaultValue
                            // carried over from the cloned schema, usually DBNull.
                            Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, Def_Value);
                        }
                        // ControlDyStore takes the value from SelectRow, the selected dynamic
                        // stock row, and overrides any default set just above. An empty
                        // DefColumnName leaves that default in place.
                        if (D_CtrlRows[i]["DefSourceColumnName"].ToString() == "ControlDyStore")//取动态库存中的值
                        {
                            if (D_CtrlRows[i]["DefColumnName"].ToString() != "")
                            {
                                if (Global_Variables.IsDebugState)
                                if (!SelectRow.Table.Columns.Contains(D_CtrlRows[i]["DefColumnName"].ToString()))
                                {
                                    string ColumnName1 = D_CtrlRows[i]["ColumnName"].ToString();
                                    throw new Exception("对应" + ColumnName1 + "’" + Environment.NewLine + "动态库存行数据不存在" + D_CtrlRows[i]["DefColumnName"].ToString() + "列，解决：检查图片DraggingSet.jpg设置");
                                }
                                Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, SelectRow[D_CtrlRows[i]["DefColumnName"].ToString()].ToString());
                            }
                        }

                        #region 自动倒入系统条数
                        // A definition with neither a type nor a return target is filled from the
                        // unit control's selected row, using the column named by URate_ColumnName,
                        // and this overrides any earlier value. With a blank type,
                        // Get_Ctrl_DefValue passes the text through unchanged, except that "N" and
                        // null become DBNull. When Ctrl_D_UnitName is null, the earlier values
                        // stay.
                        if (string.IsNullOrWhiteSpace(D_CtrlRows[i]["ColumnType"].ToString()) && string.IsNullOrWhiteSpace(D_CtrlRows[i]["ReturnTargetColumnName"].ToString()) && Ctrl_D_UnitName != null)
                        {
                            if (Global_Variables.IsDebugState)
                            if (!Ctrl_D_UnitName.Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName))
                            {
                                string Ctrl_Caption = Ctrl_D_UnitName.Ctrl_DataRow["Caption"].ToString();
                                string ColumnName1 = Ctrl_D_UnitName.Ctrl_DataRow["ColumnName"].ToString();
                                throw new Exception("调试输出：" + Ctrl_Caption + "’" + Environment.NewLine + "对应" + ColumnName1 + "’" + Environment.NewLine + "CustomDBFlag参数不存在之前选中的行数据中(CtrlList), 数据不存在，请检查系统管理-单据管理-表体设置界面，设置正确的CustomDBFlag " + URate_ColumnName + "’");
                            }
                            Temp_RowView[ColumnName] = Get_Ctrl_DefValue(ColumnType, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                        }
                        #endregion
                    }
                    // Each entry is {column, type, expression}. The type is used only in the error
                    // message of the formula pass.
                    if(Is_New && D_CtrlRows[i]["Formula"].ToString()!="")
                    {
                        string[] temp = new string[3];
                        temp[0] = ColumnName;
                        temp[1] = ColumnType;
                        temp[2] = D_CtrlRows[i]["Formula"].ToString();
                        FormulaList.Add(temp);
                    }
                
                    // Copying per column keeps AddRow in step with the scratch row for every
                    // defined column. A ColumnName missing from the schema throws and aborts the
                    // row through the outer catch.
                    AddRow[ColumnName] = Temp_RowView[ColumnName];
                }
                //单据像体中添加行的之前，可以做一些操作

                Temp_DataTable.Rows.Add(Temp_RowView);

                // The scratch row was attached to its table just before this, so Compute sees it
                // as the table's only row. Both handler hooks receive AddRow and Temp_RowView by
                // ref and may change or replace them around the formula pass.
                if (billHandler != null)
                {
                    billHandler.GoodsList_Add_FormulaList_before(context,BillName,ref AddRow, ref Temp_RowView);
                }

                // Formulas run in list order, and each result is written back into Temp_RowView,
                // so a formula can use the result of one listed before it. With a single row, an
                // aggregate such as Sum(Qty*Price) equals this line's own Qty*Price.
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] temp = FormulaList[i];
                    string ColumnName = temp[0];

                    try
                    {
                        object result = Temp_DataTable.Compute(((temp[2])).ToString(), "");
                        // DBNull.Value is not null, so a formula that yields no value still
                        // overwrites the column with DBNull.
                        if (result != null)
                        {
                            AddRow[temp[0]] = result;
                            Temp_RowView[temp[0]] = result;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is wrapped with the column, type and expression and rethrown.
                        // The outer catch then reports it and returns null before the row is
                        // added.
                        throw new Exception("计算公式-" + ColumnName + "是执行公式错误" + Environment.NewLine + "字段:" + temp[1] + "’" + Environment.NewLine + "公式:" + temp[2] + "’" + Environment.NewLine + ex.Message, ex);
                    }
                }
                if (billHandler != null)
                {
                    billHandler.GoodsList_Add_FormulaList_after(context,BillName, ref AddRow, ref Temp_RowView);
                }
                // Line numbers continue from the highest number in the table. For rows numbered
                // 0, 1, 2 the new line gets 3, and the first line of an empty document gets 0.
                if (D_DataTable.Rows.Count == 0)
                {
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = 0;
                }
                else
                {
                    int MaxRowNum = -1;
                    foreach (DataRow Row in D_DataTable.Rows)
                    {
                        // Reading a field of a deleted row throws, so deleted rows are skipped. If
                        // every row is deleted, MaxRowNum stays -1 and the new line gets 0.
                        if (Row.RowState == DataRowState.Deleted) continue;
                        MaxRowNum = Math.Max(MaxRowNum, Convert.ToInt32(Row[Global_Variables.CommonVariable.PDA_RowNum]));
                    }
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = MaxRowNum + 1;
                }

                // When an edited line is being replaced, it goes back at its old position. It
                // still receives the next number after the current highest number, not its old number.
                if (IsChangeGoodsRowIng && Old_Index>-1)
                {
                    // Old_Index is used only while IsChangeGoodsRowIng is set; otherwise the line
                    // is appended even when an index is passed. DataRowCollection.InsertAt with a
                    // position beyond the row count appends at the end.
                    D_DataTable.Rows.InsertAt(AddRow, Old_Index);
                }
                else
                {
                    D_DataTable.Rows.Add(AddRow);
                }

                // Disposing the scratch table does not affect AddRow, which now belongs to
                // D_DataTable. The context must be an Activity, because the cast below throws
                // otherwise, and that error is reported after the row has already been added.
                Temp_DataTable.Dispose();
                ((Activity)context).RunOnUiThread(() =>
                {
                });
                return AddRow;

            }
            catch (Exception ex)
            {
                // Errors are reported through MessgeError with the bill name, or an empty string
                // when BillName is null. Null is returned instead of the row.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "行添加到集合中出现异常", BillName ?? "", true);
                return null;
            }
        }

        /// <summary>
        /// 将控件值与数据类型进行匹配
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Get_Ctrl_DefValue(string ColumnType, string Value)
        {
            // result starts as the raw string, so unlisted types and non-placeholder D values come
            // back unchanged. After a conversion failure, the same raw string is returned.
            object result = Value;
            try
            {
                if (Value == null)
                    return DBNull.Value;
                // "N" is the no-value sentinel and is checked before any type, so even an S column
                // gets DBNull for it.
                if (Value == "N")
                    return DBNull.Value;
                // Type codes are compared case-insensitively. For D, the start-date token gives
                // Bill_StartDate as yyyy-MM-dd, and the two range tokens join that date with "-"
                // to the current date or the current date and time. The bill-date token gives
                // today's date, and an empty string gives DBNull.
                if (ColumnType.ToUpper() == "D".ToUpper())
                {
                    switch (Value.ToLower())
                    {
                        case "[系统开始日期]":
                            result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                            break;
                        case "[系统开始日期]-[系统当前日期]":
                            result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + "-" + DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        case "[系统开始日期]-[单据制单日期]":
                            result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + "-" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            break;
                        case "[单据制单日期]":
                            result = DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        case "":
                            result = DBNull.Value;
                            break;
                        default:
                            break;
                    }
                }
                if (ColumnType.ToUpper() == "I".ToUpper() || ColumnType.ToUpper() == "Int32".ToUpper())
                {
                    if (Value == "True")
                        Value = "1";
                    if (Value == "False")
                        Value = "0";
                    if (Value == "")
                        Value = "0";
                    try
                    {
                        result = Convert.ToInt32(Value);
                    }
                    catch
                    {
                        result = Convert.ToInt32(Convert.ToDecimal(Value));
                    }
                }
                if (ColumnType.ToUpper() == "F".ToUpper())
                {
                    if (Value == "")
                        Value = "0";
                    result = Convert.ToDouble(Value);
                }
                // For S, the value is returned as a string.
                if (ColumnType.ToUpper() == "S".ToUpper())
                    result = Value.ToString();

            }
            catch (Exception e)
            {
                // Conversion errors are reported here rather than thrown, so the caller receives
                // the unconverted string and carries on. A null ColumnType also ends here, because
                // its ToUpper call throws, and Value is returned as it is.
                Global_Variables.FunctionSet.MessgeError(this, e, "", "数据类型转换错误", BillName??"", true);
            }
            return result;
        }

    }

}
