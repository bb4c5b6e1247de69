/*
 * Builds one new goods line for the bill and adds it to the table behind the selected tab:
 * D_DataTable when tab 1 is selected, otherwise D_DataTable2. For each column config in D_CtrlRows
 * it picks a value from the bound control, a linked column, a system value, the selected header
 * row or the unit control. It fills two rows in step: NewRow in a one-row schema clone, where the
 * formulas in FormulaList are computed, and dr, which is the row actually stored. The User_Change
 * hooks run before and after the formulas and may alter either row. The new row gets the next
 * PDA_RowNum, the UI text is refreshed, and dr is returned, or null after any failure.
 */
namespace XH_Bill
{
    using System;
    using Environment = System.Environment;
    using System.Data;
    using System.Runtime.CompilerServices;

    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views.InputMethods;
    using Android.Widget;
    using FentaRix;
    using static FentaRix.Struct_Class;

    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 添加行.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Add(Context context, int Old_Index = -1)
        {
            // Any exception, including the debug-mode configuration checks, ends in the catch at
            // the bottom, which reports it and returns null, so callers must handle a null row.
            try
            {
                DataTable dt_TEMP;
                DataRow NewRow, dr;

                // The tab choice made here must match the one made again before the insert,
                // because dr belongs to the table picked now.
                if (tabhost.TabWidget.GetChildAt(1).Selected)
                {
                    // The clone copies only the schema, so dt_TEMP ends up holding NewRow alone
                    // and formulas are computed from this row's values. dr is created from the
                    // real table but stays detached until the end.
                    dt_TEMP = D_DataTable.Clone();
                    NewRow = dt_TEMP.NewRow();
                    dr = D_DataTable.NewRow();
                }
                else
                {
                    dt_TEMP = D_DataTable2.Clone();
                    NewRow = dt_TEMP.NewRow();
                    dr = D_DataTable2.NewRow();
                }

                // FormulaList is filled only while it is empty, so it is built on the first call
                // that finds formulas and then reused, and entries are not added twice. If no
                // column has a formula, the list stays empty and is simply rebuilt on each call.
                Boolean Is_TheFormulOnly = false;
                if (FormulaList.Count == 0)
                {
                    Is_TheFormulOnly = true;
                }

                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    string ColumnName = D_CtrlRows[i]["Column_ColumnName"].ToString();
                    string Text_Def = D_CtrlRows[i]["Column_Enter_TextDef"].ToString();
                    string ont_DataType = D_CtrlRows[i]["Column_ControlName"].ToString();
                    string ReturnID = "";
                    string ShowText = "";

                    // Columns with a control type, or marked as local, take their value from a
                    // control. All other columns take it from system values further down.
                    if (D_CtrlRows[i]["Column_ControlType"].ToString() != "" || Convert.ToBoolean(D_CtrlRows[i]["Column_IsLocalColumn"]))
                    {
                        bool B1 = false;
                        // B1 records whether any control is bound to this config row. The match is
                        // on the DataRow itself, which is a reference comparison, and only the
                        // first matching control is used.
                        for (int j = 0; j < D_CtrlList.Count; j++)
                        {
                            if (D_CtrlList[j].Ctrl_DataRow.Equals(D_CtrlRows[i]))
                            {
                                B1 = true;
                                if (D_CtrlList[j].CtrlType.ToUpper() == "行ComboBox填ReturnID".ToUpper() ||
                                     D_CtrlList[j].CtrlType.ToUpper() == "行ComboBox填ShowText".ToUpper())
                                {
                                    // For a U-button control, the control's ReturnID is
                                    // overwritten with its ShowText while the local ReturnID stays
                                    // empty, so the value below is taken from ShowText.
                                    if (D_CtrlList[j].Is_U_Button)
                                    {
                                        try
                                        {
                                            D_CtrlList[j].ReturnID = D_CtrlList[j].ShowText;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        ReturnID = D_CtrlList[j].ReturnID;

                                        try
                                        {
                                            // For a 填ShowText combo that has no ReturnID yet, the
                                            // ID is looked up from the combo's data table by
                                            // matching the Column_ControlName value against its
                                            // display column.
                                            if (D_CtrlList[j].CtrlType.ToUpper() == "行ComboBox填ShowText".ToUpper() && ont_DataType != "" && ReturnID == "")
                                            {
                                                if (D_CtrlList[j].ComBoxDataTable != null)
                                                {
                                                    for (int k = 0; k < D_CtrlList[j].ComBoxDataTable.Rows.Count; k++)
                                                    {
                                                        // 下拉框数据源 has the form "IdColumn,ShowColumn". For
                                                        // example, "ID,Name" reads the ID column of the row
                                                        // whose Name column matches.
                                                        string ReturnIDAndShowText = D_CtrlList[j].Ctrl_DataRow["下拉框数据源"].ToString();
                                                        string Id, Show;
                                                        if (Global_Variables.IsDebugState)
                                                        {
                                                            string msg_Col_Name = D_CtrlList[j].Ctrl_DataRow["正常显示名"].ToString(); ;
                                                            string msg_Name = D_CtrlList[j].Ctrl_DataRow["Column_ColumnName"].ToString();
                                                            if (string.IsNullOrWhiteSpace(ReturnIDAndShowText))
                                                            {
                                                                throw new Exception("【编号5-D71】"
                                                                      + msg_Col_Name + "分配到的下拉框数据源为空?" + Environment.NewLine
                                                                                  + "数据中唯一名" + msg_Name + "" + Environment.NewLine
                                                                                  + "请联系技术员处理");
                                                            }
                                                            if (ReturnIDAndShowText.Split(',').Length != 2)
                                                            {
                                                                throw new Exception("【编号5-D72】"
                                                                     + msg_Col_Name + "分配到的下拉框数据源,没有符合格式?" + Environment.NewLine
                                                                                 + "数据中唯一名" + msg_Name + "" + Environment.NewLine
                                                                                 + "格式是:返回ID,显示名" + Environment.NewLine
                                                                                 + "格式实际是:" + Environment.NewLine
                                                                                 + "格式是 " + ReturnIDAndShowText + "" + Environment.NewLine
                                                                                 + "格式是 " + ReturnIDAndShowText + "");
                                                            }
                                                            if (!D_CtrlList[j].ComBoxDataTable.Columns.Contains(ReturnIDAndShowText.Split(',')[0].ToString()))
                                                            {
                                                                throw new Exception("【编号5-D73】"
                                                                              + msg_Col_Name + "分配到的下拉框数据源,不存在此列?" + Environment.NewLine
                                                                                          + "数据中唯一名" + msg_Name + "" + Environment.NewLine
                                                                                          + "下拉框列名是:" + ReturnIDAndShowText.Split(',')[0].ToString() + "");
                                                            }
                                                            if (!D_CtrlList[j].ComBoxDataTable.Columns.Contains(ReturnIDAndShowText.Split(',')[1].ToString()))
                                                            {
                                                                throw new Exception("【编号5-D74】" + ""
                                                                              + msg_Col_Name + "分配到的下拉框数据源,不存在此列?" + Environment.NewLine
                                                                                          + "数据中唯一名" + msg_Name + "?" + Environment.NewLine
                                                                                          + "下拉框列名是:" + ReturnIDAndShowText.Split(',')[1].ToString() + "?");
                                                            }
                                                        }
                                                        Id = ReturnIDAndShowText.Split(',')[0].ToString();
                                                        Show = ReturnIDAndShowText.Split(',')[1].ToString();

                                                        // The match ignores case and surrounding spaces. The
                                                        // loop does not stop at the first hit, so with
                                                        // duplicate display values the last matching row
                                                        // supplies ReturnID and ShowText.
                                                        if (ont_DataType.ToUpper().Trim() == D_CtrlList[j].ComBoxDataTable.Rows[k][Show].ToString().ToUpper().Trim())
                                                        {
                                                            D_CtrlList[j].ReturnID =
                                                                      D_CtrlList[j].ComBoxDataTable.Rows[k][Id].ToString();
                                                            D_CtrlList[j].ShowText =
                                                                      D_CtrlList[j].ComBoxDataTable.Rows[k][Show].ToString();
                                                            ReturnID = D_CtrlList[j].ReturnID;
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
                                // ShowText is read after the lookup so that it reflects any update
                                // made above. When no control matched, ShowText stays empty.
                                ShowText = D_CtrlList[j].ShowText;
                                break;
                            }
                        }

                        // With no ID and no "True" unit flag, the value comes from text. Otherwise
                        // the ID is used, and it may be empty when the flag is "True".
                        if (ReturnID == "" && D_CtrlRows[i]["Column_DefUnitName"].ToString() != "True")
                        {
                            if (B1)
                            {
                                // A numeric Nud control with empty text is written as "" unless
                                // its default is "Null". In that case the column keeps its table
                                // default.
                                if (D_CtrlRows[i]["Column_ControlType"].ToString() == "行数字Nud.Value")
                                {
                                    if (ShowText != "")
                                    {
                                        NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, ShowText);
                                    }
                                    else if (Text_Def != "Null") NewRow[ColumnName] = "";
                                }
                                else
                                {
                                    NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, ShowText);
                                }
                            }
                            else
                            {
                                if (ShowText == "")
                                {
                                    // With no bound control, the Column_ControlName value itself
                                    // is passed as the source text for the default value.
                                    NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, ont_DataType);
                                }
                                else
                                {
                                    NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, ShowText);
                                }
                            }
                        }
                        else
                        {
                            NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, ReturnID);
                        }

                        #region 列联动

                        // Column_Linkage names another column that receives this column's
                        // ShowText. It is formatted with the Column_Enter_TextDef of the config
                        // row whose Column_Enter_Column matches the linkage name, ignoring case.
                        if (D_CtrlRows[i]["Column_Linkage"].ToString() != "")
                        {
                            for (int j = 0; j < D_CtrlRows.Length; j++)
                            {
                                if (D_CtrlRows[i]["Column_Linkage"].ToString().ToUpper() == D_CtrlRows[j]["Column_Enter_Column"].ToString().ToUpper())
                                {
                                    // This overwrites the local Text_Def, so a formula entry added
                                    // later for this column stores the linked row's Text_Def. If
                                    // no row matches, Text_Def keeps its own value.
                                    Text_Def = D_CtrlRows[j]["Column_Enter_TextDef"].ToString();
                                    break;
                                }
                            }

                            if (Global_Variables.IsDebugState)
                            {
                                if (!NewRow.Table.Columns.Contains(D_CtrlRows[i]["Column_Linkage"].ToString()))
                                {
                                    string msg_Col_Name = D_CtrlRows[i]["正常显示名"].ToString();
                                    string msg_Name = D_CtrlRows[i]["Column_ColumnName"].ToString();
                                    throw new Exception("【编号5-D75】"
                                         + msg_Col_Name + "分配到的列联动,不存在此列?" + Environment.NewLine
                                                     + "数据中唯一名" + msg_Name + "" + Environment.NewLine
                                                     + "列联动是:" + D_CtrlRows[i]["Column_Linkage"].ToString() + "不存在?");
                                }
                            }

                            // The linked value is written only to NewRow. Formulas can read it,
                            // but the copy into dr below copies only this config row's own column.
                            NewRow[D_CtrlRows[i]["Column_Linkage"].ToString()] = Get_Ctrl_DefValue(Text_Def, ShowText);
                        }
                        #endregion
                    }
                    else
                    {
                        // System-value columns take the Column_ControlName value unless either the
                        // system type or that value is "Null".
                        if (D_CtrlRows[i]["Column_SystemValueType"].ToString() != "Null" && ont_DataType != "Null")
                        {
                            NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, ont_DataType);
                        }
                        // A Column_ID column then overrides that value with the key read from
                        // SelectRow, using the column that Column_DefKeyValue names.
                        if (D_CtrlRows[i]["Column_SystemValueType"].ToString() == "Column_ID")
                        {
                            if (D_CtrlRows[i]["Column_DefKeyValue"].ToString() != "")
                            {
                                if (Global_Variables.IsDebugState)
                                {
                                    if (!SelectRow.Table.Columns.Contains(D_CtrlRows[i]["Column_DefKeyValue"].ToString()))
                                    {
                                        string msg_Name = D_CtrlRows[i]["Column_ColumnName"].ToString();

                                        throw new Exception("【编号5-D76】"
                                           + msg_Name + "分配到的预设主键ID列?" + Environment.NewLine
                                                       + "数据中分配到的文本框值是:" + D_CtrlRows[i]["Column_DefKeyValue"].ToString() + "");
                                    }
                                }
                                NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, SelectRow[D_CtrlRows[i]["Column_DefKeyValue"].ToString()].ToString());
                            }
                        }
                        // A unit-rate column has the "是" flag and no control type. It copies the
                        // conversion rate from the row selected in the unit control, which this
                        // check requires to exist.
                        if (D_CtrlRows[i]["Column_DefUnitName"].ToString() == "是" && string.IsNullOrWhiteSpace(D_CtrlRows[i]["Column_ControlType"].ToString()) && Ctrl_D_UnitName != null)
                        {
                            if (Global_Variables.IsDebugState)
                            {
                                if (!Ctrl_D_UnitName.Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName))
                                {
                                    string msg_Col_Name = Ctrl_D_UnitName.Ctrl_DataRow["正常显示名"].ToString();
                                    string msg_Name = Ctrl_D_UnitName.Ctrl_DataRow["Column_ColumnName"].ToString();
                                    throw new Exception("【编号5-D77】"
                                     + msg_Col_Name + "分配到的中转率列名?" + Environment.NewLine
                                                 + "数据中唯一名" + msg_Name + "" + Environment.NewLine
                                                 + "文本框中转率列名应是,<UnitConvertRate>,实际是:" + URate_ColumnName + "");
                                }
                            }
                            NewRow[ColumnName] = Get_Ctrl_DefValue(Text_Def, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                        }
                    }

                    if (Is_TheFormulOnly)
                    {
                        if (D_CtrlRows[i]["Column_Formula"].ToString() != "")
                        {
                            // Each entry holds the target column, its Text_Def and the expression.
                            // Index 2 is what gets computed, and index 1 appears only in error
                            // text.
                            string[] Fo = new string[3] { ColumnName, Text_Def, D_CtrlRows[i]["Column_Formula"].ToString() };
                            FormulaList.Add(Fo);
                        }
                    }

                    // dr gets each configured column's value as soon as it is decided. Formula
                    // results overwrite these values later.
                    dr[ColumnName] = NewRow[ColumnName];
                }

                // Adding NewRow to dt_TEMP is required before Compute, because formulas read their
                // operands from the rows of that table.
                dt_TEMP.Rows.Add(NewRow);

                if (User_Change != null)
                {
                    // The hook gets both rows by ref, so it can change or replace them before the
                    // formulas run.
                    User_Change.GoodsList_Add_FormulaList_before(context, BillName, ref dr, ref NewRow);
                }

                // Formulas run in list order on the same row, so a later formula sees earlier
                // results. For example, "Qty * Price" with Qty 2 and Price 3.5 writes 7 into its
                // column before the next formula is computed.
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] Fo = FormulaList[i];
                    try
                    {
                        //解析表达式
                        object varValue = dt_TEMP.Compute(Fo[2].ToString(), "");
                        // A null result leaves both rows unchanged. A DBNull result is still
                        // written.
                        if (varValue != null)
                        {
                            NewRow[Fo[0]] = varValue;
                            dr[Fo[0]] = varValue;
                        }
                    }
                    catch (Exception m)
                    {
                        // A failing formula is rethrown with its column, default value and
                        // expression. The outer catch then turns it into an error report and a
                        // null return.
                        throw new Exception("【编号5-D78】" + Fo[0] + "字段公式解析错误?" + Environment.NewLine
                                                              + "解析改字段的控件文本框值:" + Fo[1] + "" + Environment.NewLine
                                                              + "解析改字段的文本框公式是:" + Fo[2] + "" + Environment.NewLine
                                                              + "具体错误是:" + m.Message, m);
                    }
                }

                if (User_Change != null)
                {
                    // The second hook sees final formula values, and the PDA_RowNum and insert
                    // below use whatever dr it leaves.
                    User_Change.GoodsList_Add_FormulaList_after(context, BillName, ref dr, ref NewRow);
                }

                if (tabhost.TabWidget.GetChildAt(1).Selected)
                {
                    // The row number is the largest PDA_RowNum plus one. For example, if the
                    // largest holds 4, the new row gets 5, even when it is inserted at Old_Index.
                    // An empty table starts at 0.
                    if (D_DataTable.Rows.Count == 0)
                    {
                        dr[Global_Variables.CommonVariable.PDA_RowNum] = 0;
                    }
                    else
                    {
                        int maxRowNum = -1;
                        foreach (DataRow numRow in D_DataTable.Rows)
                        {
                            // Rows.Count includes rows marked Deleted, and their values are
                            // skipped here. If every row is deleted, maxRowNum stays at -1 and the
                            // new row gets 0.
                            if (numRow.RowState == DataRowState.Deleted) continue;
                            maxRowNum = Math.Max(maxRowNum, Convert.ToInt32(numRow[Global_Variables.CommonVariable.PDA_RowNum]));
                        }
                        dr[Global_Variables.CommonVariable.PDA_RowNum] = maxRowNum + 1;
                    }
                    // Inserting at Old_Index puts the row back in its old position, for example
                    // when a line is replaced. The index must be within the table's row count, and
                    // in grid mode the row is always appended instead.
                    if (Old_Index > -1 && !Global_Variables.Is_DataGridView)
                    {
                        D_DataTable.Rows.InsertAt(dr, Old_Index);
                    }
                    else
                    {
                        D_DataTable.Rows.Add(dr);
                    }
                }
                else
                {
                    // Same numbering and insert rules as for D_DataTable, applied to the other
                    // tab's table.
                    if (D_DataTable2.Rows.Count == 0)
                    {
                        dr[Global_Variables.CommonVariable.PDA_RowNum] = 0;
                    }
                    else
                    {
                        int maxRowNum = -1;
                        foreach (DataRow numRow in D_DataTable2.Rows)
                        {
                            if (numRow.RowState == DataRowState.Deleted) continue;
                            maxRowNum = Math.Max(maxRowNum, Convert.ToInt32(numRow[Global_Variables.CommonVariable.PDA_RowNum]));
                        }
                        dr[Global_Variables.CommonVariable.PDA_RowNum] = maxRowNum + 1;
                    }
                    if (Old_Index > -1 && !Global_Variables.Is_DataGridView)
                    {
                        D_DataTable2.Rows.InsertAt(dr, Old_Index);
                    }
                    else
                    {
                        D_DataTable2.Rows.Add(dr);
                    }
                }

                // Disposing dt_TEMP does not affect dr, which now belongs to the real table.
                dt_TEMP.Dispose();
                // In fast barcode mode the UI refresh is skipped. Otherwise it is posted to the UI
                // thread, which requires context to be an Activity.
                if (!Is_FastBarcode)
                {
                    ((Activity)context).RunOnUiThread(delegate() { _w_UpDataTv_Connet(); });
                }

                return dr;
            }
            catch (Exception y)
            {
                // Errors are reported through MessgeError with the bill name, or an empty string
                // when BillName is null, and null is returned in place of a row.
                Global_Variables.FunctionSet.MessgeError(this, y, "", "【编号5-D79】新增行数据错误.", BillName ?? "", true);
                return null;
            }
        }
    }
}
