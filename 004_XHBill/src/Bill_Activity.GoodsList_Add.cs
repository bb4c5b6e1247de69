/*
 * Builds one goods-list row from the bill's on-screen controls and their configuration rows,
 * applies the configured formulas, numbers the row, stores it in D_DataTable and shows it in the
 * list adapter. Each configuration row in D_CtrlRows supplies its column's value from one of four
 * sources: the matching entry in D_CtrlList, the configured default, SelectRow, or the unit
 * control. Every value goes through Get_Ctrl_DefValue. Values are built in a row of a one-row
 * clone of D_DataTable, so that DataTable.Compute can evaluate formulas against it, and are copied
 * into the row that is really added. FormulaList is kept across calls, and the optional
 * User_Change hooks run before the formulas and after numbering.
 */
using System;
using Environment = System.Environment;
using System.Data;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Activity : Android.App.Activity
    {
        /// <summary>
        /// Returns the row added to D_DataTable, or null after reporting an error. When
        /// IsChangeGoodsRowIng is set and Old_Index is not negative, the row is inserted back at
        /// Old_Index. If Old_PDA_RowNum is also given, the row keeps that number.
        /// </summary>
        public DataRow GoodsList_Add(Context context, int Old_Index = -1, string Old_PDA_RowNum = "")
        {
            // Also gates the formula collection inside the loop, so formulas are added to
            // FormulaList only once and not on every call.
            bool is_HasFormulaList = false;
            try
            {
                #region 将界面控件数据传送到数据行

                // The clone has D_DataTable's columns but no rows, so formulas computed on it see
                // only the row being built.
                DataTable DataClone = D_DataTable.Clone();
                DataRow Ctrl_Add_DataRow = DataClone.NewRow();
                // AddRow belongs to D_DataTable's schema but stays detached until Rows.Add or
                // InsertAt near the end.
                DataRow AddRow = D_DataTable.NewRow();

                //20200506
                if (FormulaList.Count == 0)
                {
                    // FormulaList is filled only on a call that finds it empty, and it is reused
                    // by later calls. A call that fails empties it again (see the catch), so a
                    // list kept for later calls holds the formulas of every column.
                    is_HasFormulaList = true;//需要获取FormulaList数据源
                }

                // Each configuration row names its target column in D_Button, and each pass ends
                // by copying that column into AddRow.
                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    string Col_Name = D_CtrlRows[i]["D_Button"].ToString();
                    string Def_ValueType = D_CtrlRows[i]["DefValue_Type"].ToString();
                    string Def_Value = D_CtrlRows[i]["DefValue"].ToString();
                    string Ret_Value = "";
                    string Show_Value = "";
                    // Columns with an input way or the Is_UBtnToTxt flag take their value from a
                    // control on screen. The others take it from defaults, SelectRow or the unit
                    // control.
                    if (D_CtrlRows[i]["CtrlInput_Way"].ToString() != "" || Convert.ToBoolean(D_CtrlRows[i]["Is_UBtnToTxt"]))
                    {

                        bool Ret_ISFind = false;

                        // DataRow.Equals is reference equality, so the match is the control built
                        // from this exact configuration row; the break keeps the first one.
                        for (int j = 0; j < D_CtrlList.Count; j++)
                        {
                            if ((D_CtrlList[j].Ctrl_DataRow).Equals(D_CtrlRows[i]))
                            {
                                Ret_ISFind = true;

                                //20200415
                                if (D_CtrlList[j].CtrlType.ToUpper() == "RFID" || D_CtrlList[j].CtrlType.ToUpper() == "RFIDNAME")
                                {
                                    // A U_Button RFID control copies its shown text into ReturnID,
                                    // while Ret_Value stays empty, so the shown text is what
                                    // reaches the row.
                                    if (D_CtrlList[j].Is_U_Button)
                                    {
                                        //20201209更改以前功能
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
                                        Ret_Value = D_CtrlList[j].ReturnID;

                                        //20200531,当工单号为数字时，扫条码错误，代码优化（先做备用）
                                        try
                                        {
                                            // An RFIDNAME control with a default but no scanned id
                                            // resolves the default through its combo table.
                                            // D_Other_ComBox holds "keycol,valuecol", for example
                                            // "sku,sku_name".
                                            if (D_CtrlList[j].CtrlType.ToUpper() == "RFIDNAME" && Def_Value != "" && Ret_Value == "" && D_CtrlList[j].ComBoxDataTable != null)
                                            {

                                                for (int i3 = 0; i3 < D_CtrlList[j].ComBoxDataTable.Rows.Count; i3++)
                                                {
                                                    string KeyValue = D_CtrlList[j].Ctrl_DataRow["D_Other_ComBox"].ToString();  //用来取检索KEY或VALUE

                                                    #region 类型检查
                                                    // Debug-only checks: the setting must be non-blank,
                                                    // must hold exactly two comma-separated names, and
                                                    // both names must be columns of the combo table.
                                                    if (Global_Variables.IsDebugState)
                                                    {
                                                        string D_CtrlName = D_CtrlList[j].Ctrl_DataRow["SubTitle"].ToString();
                                                        string D_ColumnName = D_CtrlList[j].Ctrl_DataRow["D_Button"].ToString();
                                                        if (string.IsNullOrWhiteSpace(KeyValue))
                                                        {
                                                            throw new Exception("控件标题:" + D_CtrlName + "," + Environment.NewLine +
                                                                    "数据行列值: D_Button = " + D_ColumnName + "," + Environment.NewLine +
                                                                    "其他下拉框有误，\"其他下拉框\"参数为空");
                                                        }
                                                        if (KeyValue.Split(',').Length != 2)
                                                        {
                                                            throw new Exception("控件标题:" + D_CtrlName + "," + Environment.NewLine +
                                                                    "数据行列值: D_Button = " + D_ColumnName + "," + Environment.NewLine +
                                                                    "其他下拉框有误，\"其他下拉框\"参数为不包含\",\"字符" + Environment.NewLine +
                                                                    "规则:\"DataTable字段1,DataTable字段2\"" + Environment.NewLine +
                                                                    "格式:sku,sku_name" + KeyValue + "," + Environment.NewLine +
                                                                    "格式:sku,sku_name" + KeyValue + ",");
                                                        }

                                                        if (!D_CtrlList[j].ComBoxDataTable.Columns.Contains(KeyValue.Split(',')[0].ToString()))
                                                        {
                                                            throw new Exception("控件标题:" + D_CtrlName + "," + Environment.NewLine +
                                                                    "数据行列值: D_Button = " + D_ColumnName + "," + Environment.NewLine +
                                                                    "其他下拉框有误，\"其他下拉框\"参数的DataTable字段不存在: " + KeyValue.Split(',')[0].ToString() + ",");
                                                        }
                                                        if (!D_CtrlList[j].ComBoxDataTable.Columns.Contains(KeyValue.Split(',')[1].ToString()))
                                                        {
                                                            throw new Exception("控件标题:" + D_CtrlName + "," + Environment.NewLine +
                                                                    "数据行列值: D_Button = " + D_ColumnName + "," + Environment.NewLine +
                                                                    "其他下拉框有误，\"其他下拉框\"参数的DataTable字段不存在: " + KeyValue.Split(',')[1].ToString() + ",");
                                                        }
                                                    }


                                                    #endregion

                                                    string Key = KeyValue.Split(',')[0].ToString();
                                                    string Value = KeyValue.Split(',')[1].ToString();
                                                    // The comparison is case-insensitive and trimmed.
                                                    // Example: a default "abc" matches a row whose
                                                    // sku_name is "ABC ", and that row's sku becomes
                                                    // ReturnID. The loop does not stop at a match, so
                                                    // the last matching row wins.
                                                    if (Def_Value.ToUpper().Trim() == D_CtrlList[j].ComBoxDataTable.Rows[i3][Value].ToString().ToUpper().Trim())
                                                    {
                                                        D_CtrlList[j].ReturnID = D_CtrlList[j].ComBoxDataTable.Rows[i3][Key].ToString();
                                                        D_CtrlList[j].ShowText = D_CtrlList[j].ComBoxDataTable.Rows[i3][Value].ToString();
                                                        Ret_Value = D_CtrlList[j].ReturnID;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                }

                                // Read after the RFID handling, so it reflects any lookup made
                                // above.
                                Show_Value = D_CtrlList[j].ShowText;
                                break;
                            }
                        }

                        // A non-empty Ret_Value, or the D_DataTable value type, goes straight to
                        // the else branch, which passes Ret_Value as it is, even when empty.
                        // Otherwise the shown text or the default is used.
                        if (Ret_Value == "" && D_CtrlRows[i]["DefValue_Type"].ToString() != "D_DataTable")
                        {
                            // A control was found on screen, so its shown text is the source, and
                            // date-time inputs are reformatted first.
                            if (Ret_ISFind)
                            {
                                if (D_CtrlRows[i]["CtrlInput_Way"].ToString() == "DateTime")
                                {
                                    #region 如果是日期时间的话，进行日期转化控制


                                    // An empty date clears the column, except for the ShowText
                                    // type, which leaves the new row's default in place.
                                    if (Show_Value != "")
                                    {
                                        string formater = Def_ValueType.ToLower();
                                        // For a "datefull" value type the default names the format
                                        // (year, month, day, mmdd, hh, mm, hhmm) that Show_Value is
                                        // reformatted to; any other default leaves it unchanged.
                                        if (formater == "datefull" && !string.IsNullOrWhiteSpace(Def_Value))
                                        {
                                            formater = Def_Value.ToLower();
                                            switch (formater)
                                            {
                                                case "year":
                                                    // Convert.ToDateTime throws on text it cannot parse,
                                                    // which reaches the outer catch and fails the whole
                                                    // add. Example: "2020-05-06 14:30" gives "2020"
                                                    // here.
                                                    Show_Value = Convert.ToDateTime(Show_Value).ToString("yyyy");
                                                    break;
                                                case "month":
                                                    Show_Value = Convert.ToDateTime(Show_Value).ToString("MM");
                                                    break;
                                                case "day":
                                                    Show_Value = Convert.ToDateTime(Show_Value).ToString("dd");
                                                    break;
                                                case "mmdd":
                                                    // Example: "2020-05-06 14:30" gives "05-06".
                                                    Show_Value = Convert.ToDateTime(Show_Value).ToString("MM-dd");
                                                    break;
                                                case "hh":
                                                    Show_Value = Convert.ToDateTime(Show_Value).ToString("HH");
                                                    break;
                                                case "mm":
                                                    // Lowercase "mm" is minutes, unlike "MM" (month)
                                                    // above. Example: "2020-05-06 14:30" gives "30".
                                                    Show_Value = Convert.ToDateTime(Show_Value).ToString("mm");
                                                    break;
                                                case "hhmm":
                                                    // Example: "2020-05-06 14:30" gives "14:30", using
                                                    // the 24-hour clock.
                                                    Show_Value = Convert.ToDateTime(Show_Value).ToString("HH:mm");
                                                    break;
                                            }
                                        }

                                        // Def_ValueType is still the original type here (for
                                        // example "datefull"), not the format name taken from
                                        // Def_Value.
                                        Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, Show_Value);
                                    }
                                    else if (Def_ValueType != "ShowText")
                                    {
                                        Ctrl_Add_DataRow[Col_Name] = "";
                                    }

                                    #endregion
                                }
                                else
                                {
                                    Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, Show_Value);
                                }
                            }
                            else if (Show_Value == "")
                            {
                                Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, Def_Value);
                            }
                            else
                            {
                                Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, Show_Value);
                            }
                        }
                        else
                        {
                            // Ret_Value here is either the RFID id found above or, for the
                            // D_DataTable type, possibly empty.
                            Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, Ret_Value);
                        }


                        #region 控件返回值，防止显示值和返回值不统一导致错误，如果需要区分请在ToString()后，返回对象ReturnID(返回值)，ShowText(显示数值)


                        //修改按钮列的值，主要使用于ComBox等控件的ToString()函数改变后，导致获取值异常需修改
                        if (D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString() != "")
                        {
                            //修改U_BUTTON类型的控件
                            for (int j = 0; j < D_CtrlRows.Length; j++)
                            {
                                if (D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString().ToUpper() == D_CtrlRows[j]["D_Button"].ToString().ToUpper())
                                {
                                    // This reassignment persists for the rest of the pass, so a
                                    // formula collected below for this column records the other
                                    // column's value type.
                                    Def_ValueType = D_CtrlRows[j]["DefValue_Type"].ToString();
                                    break;
                                }
                            }

                            if (Global_Variables.IsDebugState)
                            {
                                if (!Ctrl_Add_DataRow.Table.Columns.Contains(D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString()))
                                {

                                    string D_CtrlName = D_CtrlRows[i]["SubTitle"].ToString();
                                    string D_ColumnName = D_CtrlRows[i]["D_Button"].ToString();
                                    throw new Exception("控件标题:" + D_CtrlName + "," + Environment.NewLine +
                                            "数据行列值: D_Button = " + D_ColumnName + "," + Environment.NewLine +
                                            "Btn_Text_or_Hide_ColName存在错误,\"Btn_Text_or_Hide_ColName\"参数的DataTable字段不存在: " + D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString() +
                                            ",\"Btn_Text_or_Hide_ColName\"作用为:\"修改一个数据行ColName值\"");
                                }
                            }
                            // This writes only to Ctrl_Add_DataRow. The value reaches AddRow when
                            // a configuration row for that column is processed later and copies
                            // it, or through the hooks.
                            Ctrl_Add_DataRow[D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString()] = Get_Ctrl_DefValue(Def_ValueType, Show_Value);

                            //赋值后另一列的ToString被赋值了，此处只能用显示值
                        }


                        #endregion
                    }
                    else
                    {
                        //将默认非表的值设置上
                        if (D_CtrlRows[i]["DefValue_Type"].ToString() != "收单明细标题" && Def_Value != "")
                        {
                            Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, Def_Value);
                        }

                        // The 行选定值 type copies a field of SelectRow, named by
                        // Btn_Text_or_Hide_ColName, and overrides any default set above.
                        if (D_CtrlRows[i]["DefValue_Type"].ToString() == "行选定值")
                        {
                            if (D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString() != "")
                            {

                                if (Global_Variables.IsDebugState)
                                {
                                    if (!SelectRow.Table.Columns.Contains(D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString())) 
                                    {

                                        string D_ColumnName = D_CtrlRows[i]["D_Button"].ToString();
                                        
                                        throw new Exception("数据行列值: D_Button = " + D_ColumnName + "," + Environment.NewLine +
                                                "其他下拉框有误，\"其他下拉框\"参数的DataTable字段不存在: " + D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString() +
                                                ",\"Btn_Text_or_Hide_ColName\"作用为:\"将表值赋值给一个DataRow\"");

                                    }
                                }
                                
                                
                                Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, SelectRow[D_CtrlRows[i]["Btn_Text_or_Hide_ColName"].ToString()].ToString()); 
                            }
                        }

                        // A UNIT column without an input way takes the URate_ColumnName field of
                        // the unit control's selected row. It is skipped when there is no unit
                        // control.
                        if (D_CtrlRows[i]["DefValue_Type"].ToString() == "UNIT" && string.IsNullOrWhiteSpace(D_CtrlRows[i]["CtrlInput_Way"].ToString()))
                        {
                            if (Ctrl_D_UnitName != null)
                            {
                                
                                if (Global_Variables.IsDebugState)
                                {
                                    if (!Ctrl_D_UnitName.Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName))
                                    {
                                        string D_CtrlName = Ctrl_D_UnitName.Ctrl_DataRow["SubTitle"].ToString();
                                        string D_ColumnName = Ctrl_D_UnitName.Ctrl_DataRow["D_Button"].ToString();
                                        throw new Exception("控件标题:" + D_CtrlName + "," + Environment.NewLine +
                                                "数据行列值: D_Button = " + D_ColumnName + "," + Environment.NewLine +
                                                "其他下拉框有误，\"其他下拉框\"参数的DataTable字段不存在: " + URate_ColumnName + ",");
                                    }
                                }
                                
                                Ctrl_Add_DataRow[Col_Name] = Get_Ctrl_DefValue(Def_ValueType, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                            }
                        }


                    }



                    //添加公式，20200506

                    if (is_HasFormulaList && D_CtrlRows[i]["D_Formula"].ToString() != "")
                    {
                        // The entry layout is column name, value type, expression. Entries follow
                        // D_CtrlRows order, so a formula can read the results of earlier formulas
                        // already written into Ctrl_Add_DataRow.
                        string[] FormulaStr = new string[3];
                        FormulaStr[0] = Col_Name;
                        FormulaStr[1] = Def_ValueType;
                        FormulaStr[2] = D_CtrlRows[i]["D_Formula"].ToString();
                        FormulaList.Add(FormulaStr);
                    }


                    // Only this pass's own column is copied. Formula results are copied separately
                    // below.
                    AddRow[Col_Name] = Ctrl_Add_DataRow[Col_Name];
                }
                // The row must be in the clone before Compute runs, or the formulas would see no
                // rows.
                DataClone.Rows.Add(Ctrl_Add_DataRow);

                #region 添加公式

                // Runs before the formulas and receives both rows by reference, so it can change
                // the inputs the formulas read.
                if (User_Change != null)
                    User_Change.GoodsList_Add_FormulaList_before(context, BillName, ref AddRow, ref Ctrl_Add_DataRow);


                //添加公式到数据源
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] Formula = FormulaList[i];
                    try
                    {

                        // The empty filter means the expression is evaluated over the clone's
                        // single row. A failure is rethrown with the column, type and expression,
                        // and the outer catch then reports it.
                        object FormulaValue = DataClone.Compute(Formula[2].ToString(), "");

                        if (FormulaValue != null)
                        {
                            // Each result is written into Ctrl_Add_DataRow as well as AddRow, so
                            // later formulas in the list see it.
                            Ctrl_Add_DataRow[Formula[0]] = FormulaValue;
                            AddRow[Formula[0]] = FormulaValue; // 20200510
                        }

                    }
                    catch (Exception ex)
                    {
                        throw new Exception("列名: " + Formula[0] + "赋值有误" + Environment.NewLine +
                               "字段:" + Formula[1] + "," + Environment.NewLine +
                               "公式:" + Formula[2] + "," + Environment.NewLine +
                               "错误描述信息:" + ex.Message, ex);
                    }

                }

                #endregion


                #endregion

                // When a row is being changed, it keeps its previous number. Convert.ToInt32
                // throws if Old_PDA_RowNum is not numeric.
                if (Old_Index > -1 && IsChangeGoodsRowIng&& Old_PDA_RowNum != "")
                {
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = Convert.ToInt32(Old_PDA_RowNum);
                }

                else if (D_DataTable.Rows.Count == 0)
                {
                    // The first row of an empty table is numbered 0.
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = 0;
                }
                else
                {
                    // The next number is the largest row number plus 1, not the row count. Example:
                    // largest row numbered 7 gives 8, even after deletions or a row put back at
                    // its old place. This requires the values to be convertible to integers.
                    int maxRowNum = -1;
                    foreach (DataRow numRow in D_DataTable.Rows)
                    {
                        // Fields of deleted rows cannot be read (DataRow throws
                        // DeletedRowInaccessibleException), so those rows are skipped.
                        if (numRow.RowState == DataRowState.Deleted) continue;
                        maxRowNum = Math.Max(maxRowNum, Convert.ToInt32(numRow[Global_Variables.CommonVariable.PDA_RowNum]));
                    }
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = maxRowNum + 1;
                }

                // Runs after numbering and before insertion, so the hook sees the final PDA_RowNum
                // and can still change AddRow.
                if (User_Change != null)
                    User_Change.GoodsList_Add_FormulaList_after(context, BillName, ref AddRow, ref Ctrl_Add_DataRow);
               
                if (Old_Index > -1 && IsChangeGoodsRowIng)
                {
                    // Puts a changed row back at its old position. InsertAt appends the row when
                    // Old_Index is past the end.
                    D_DataTable.Rows.InsertAt(AddRow, Old_Index);
                }
                else
                {
                    D_DataTable.Rows.Add(AddRow);
                }
                // The clone is no longer needed once the formulas are computed, and AddRow does
                // not belong to it.
                DataClone.Dispose();

                // In fast-barcode mode the adapter item is added on the calling thread. Otherwise
                // the add is posted to the UI thread, which requires context to be an Activity.
                if (Is_FastBarcode)
                {
                    if (!Global_Variables.Is_DataGridView)
                    {
                        GridViewType newMyType = new GridViewType();
                        newMyType.SourceRow = AddRow;
                        newMyType.CheckedValue = false;
                        // The item starts unchecked and wraps the same AddRow that is stored in
                        // D_DataTable.
                        NewAdapter.AddItem(newMyType);
                    }
                }
                else
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        if (!Global_Variables.Is_DataGridView)
                        {
                            GridViewType newMyType = new GridViewType();
                            newMyType.SourceRow = AddRow;
                            newMyType.CheckedValue = false;
                            NewAdapter.AddItem(newMyType);
                        }
                    });
                }

                // The row is already in D_DataTable when returned, so callers must not add it
                // again.
                return AddRow;

            }
            catch (Exception Ex)
            {
                // Empties FormulaList only when this call began filling it, so a list that was
                // complete before this call is kept.
                if (is_HasFormulaList) FormulaList.Clear();
                // Reports the error against this activity and bill; no row is added to the
                // adapter, and callers get null.
                Global_Variables.FunctionSet.MessgeError(this, Ex, "", "GoodsList_Add()", BillName ?? "", true);
                return null;
            }
        }
    }
}
