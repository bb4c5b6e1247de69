/*
 * Builds one new detail row for the bill being checked and appends it to the detail table
 * D_DataTable. Each configuration row in D_CtrlRows decides one column, taking its value from the
 * matching control in D_CtrlList (its ID or display text), from the configured default, from
 * SelectRow, or from the unit control. The values are first assembled in a one-row scratch copy of
 * the table, so the formulas collected in FormulaList can be evaluated with DataTable.Compute, and
 * each result is copied into the real row. Optional billCheckHandler hooks run before and after
 * the formula step. The row then gets the next row number, is shown on the grid through the UI
 * thread, and may be saved to a backup SQLite table.
 */
using System;
using Environment = System.Environment;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 添加 一行明细数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Add(Context context, DataRow Old_GoodsRow)
        {
            // Returns the row that was added to D_DataTable, or null when any step throws, after
            // the error has been shown through MessgeError. When Old_GoodsRow is given, the new
            // row inherits its DRUG and MAIN_LAB ids and its PendingKeys columns, and the old row
            // is redrawn and re-saved to the backup as well.
            try
            {
                // The goods number text is read once, before any column is built, and is handed to
                // both grid callbacks at the end.
                string Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;


                // tempTable has the same columns as D_DataTable but no rows, so once tempRow is
                // added it holds exactly one row. DataTable.Compute over it therefore sees only
                // this new line and none of the rows already in the bill.
                DataTable tempTable = D_DataTable.Clone();
                DataRow tempRow = tempTable.NewRow();

                // AddRow belongs to D_DataTable and receives each column value copied from
                // tempRow, plus the formula results.
                DataRow AddRow = D_DataTable.NewRow();
                #region zongjin
                // FormulaList is shared across calls and this pass records formulas only when it
                // is empty. The first added row therefore builds the list and later rows reuse it.
                bool isZond = false;
                if (FormulaList.Count == 0)
                {
                    isZond = true;
                }
                #endregion
                // Each row of D_CtrlRows configures one column of the detail row; each pass fills
                // that column in tempRow and copies it to AddRow at the end.
                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    string Fields = D_CtrlRows[i]["Fields"].ToString();
                    string DataType = D_CtrlRows[i]["DataType"].ToString();
                    string DefValue = D_CtrlRows[i]["DefValue"].ToString();


                    // U_ID holds the selected ID and U_CodeText the display text of the matched
                    // control; both stay empty when no control matches.
                    string U_ID = "";
                    string U_CodeText = "";

                    // Columns backed by a source table or a U button take their value from the
                    // on-screen control; all other columns go to the default-value branch below.
                    if (D_CtrlRows[i]["Sou_TableName"].ToString() != "" || Convert.ToBoolean(D_CtrlRows[i]["Is_U_Button"]))
                    {
                        // Stays false when no control in D_CtrlList was built from this
                        // configuration row. In that case U_CodeText stays empty and the
                        // configured default is used.
                        bool IsFindCtrlID = false;
                        //按钮附带的隐藏ID
                        for (int j = 0; j < D_CtrlList.Count; j++)
                        {
                            // The control is matched by calling Equals with the configuration row
                            // itself, so it must have been created from this same DataRow instance
                            // of D_CtrlRows.
                            if (D_CtrlList[j].Ctrl_DataRow.Equals(D_CtrlRows[i]))
                            {
                                IsFindCtrlID = true;
                                // Only auto-complete and spinner controls supply an ID here; for
                                // any other control type only the display text is used.
                                if (D_CtrlList[j].CtrlType.ToUpper() == CtrlObjectType.Auto_CompleteTextView.ToUpper() ||
                                    D_CtrlList[j].CtrlType.ToUpper() == CtrlObjectType.Spinner.ToUpper())
                                {
                                    // For a U button control the typed text is copied into its
                                    // ReturnID. U_ID stays empty, so the branch below decides the
                                    // column from the source type and ShowText.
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
                                        // For ordinary drop-downs the column stores the selected
                                        // ID, while ShowText still feeds U_CodeText and any sync
                                        // column.
                                        U_ID = D_CtrlList[j].ReturnID;
                                        #region  Spinner 正确性检验

                                        // Any exception inside this block is caught and ignored,
                                        // leaving U_ID as it stood before the lookup.
                                        try
                                        {
                                            if (D_CtrlList[j].CtrlType.ToUpper() == CtrlObjectType.Spinner.ToUpper())
                                            {
                                                // When nothing is selected but a default is
                                                // configured, the default is treated as display text
                                                // and looked up in the spinner's data so the
                                                // matching ID can be selected.
                                                if (DefValue != "" && U_ID == "")
                                                {
                                                    //检查内容是否合法
                                                    if (D_CtrlList[j].ComBoxDataTable != null)
                                                    {
                                                        for (int k = 0; k < D_CtrlList[j].ComBoxDataTable.Rows.Count; k++)
                                                        {
                                                            // DataSet_Field must have the form "value
                                                            // column,display column". For example, "Id,Name"
                                                            // makes Id the stored ID and Name the text compared
                                                            // with DefValue.
                                                            string Spinner_ValueMember = D_CtrlList[j].Ctrl_DataRow[CtrlDataRow.DataSet_Field].ToString();
                                                            #region 异常检测
                                                            // These checks run only in debug state and describe
                                                            // a misconfigured DataSet_Field with the function
                                                            // code and field name.
                                                            if (Global_Variables.IsDebugState)
                                                            {
                                                                string Some_A1 = D_CtrlList[j].Ctrl_DataRow[CtrlDataRow.Fun_Code].ToString();
                                                                string Some_A0 = D_CtrlList[j].Ctrl_DataRow[CtrlDataRow.Fields].ToString();
                                                                if (string.IsNullOrWhiteSpace(Spinner_ValueMember))
                                                                {
                                                                    throw new Exception("功能编号：" + Some_A1 + "。" + Environment.NewLine +
                                                                                        "控件名称：" + Some_A0 + "。" + Environment.NewLine +
                                                                                        "DataSet_Field不能为空。");
                                                                }



                                                                if (Spinner_ValueMember.Split(',').Length != 2)
                                                                {
                                                                    throw new Exception("功能编号：" + Some_A1 + "。" + Environment.NewLine +
                                                                                        "控件名称：" + Some_A0 + "。" + Environment.NewLine +
                                                                                        "DataSet_Field：“" + Environment.NewLine +
                                                                                        Spinner_ValueMember + "”。" + Environment.NewLine +
                                                                                        "为不正确值。正确格式应为 “值类型,显示类型”");
                                                                }
                                                                if (D_CtrlList[j].ComBoxDataTable.Columns.Contains(Spinner_ValueMember.Split(',')[0]) == false)
                                                                {
                                                                    throw new Exception("功能编号：" + Some_A1 + "。" + Environment.NewLine +
                                                                                        "控件名称：" + Some_A0 + "。" + Environment.NewLine +
                                                                                        "在SQLite表：" + Spinner_ValueMember.Split(',')[0].ToString() + "。" + Environment.NewLine +
                                                                                        "该列不存在。");
                                                                }
                                                                if (D_CtrlList[j].ComBoxDataTable.Columns.Contains(Spinner_ValueMember.Split(',')[1]) == false)
                                                                {
                                                                    throw new Exception("功能编号：" + Some_A1 + "。" + Environment.NewLine +
                                                                                        "控件名称：" + Some_A0 + "。" + Environment.NewLine +
                                                                                        "在SQLite表：" + Spinner_ValueMember.Split(',')[1].ToString() + "。" + Environment.NewLine +
                                                                                        "该列不存在。");
                                                                }
                                                            }
                                                            #endregion
                                                            string Key_Fileds_Name = Spinner_ValueMember.Split(',')[0].ToString();
                                                            string Key_Text_Name = Spinner_ValueMember.Split(',')[1].ToString();
                                                            // The comparison ignores case and surrounding
                                                            // spaces. The loop does not stop on a match, so if
                                                            // several rows share the text, the last one wins.
                                                            if (DefValue.ToUpper().Trim() == D_CtrlList[j].ComBoxDataTable.Rows[k][Key_Text_Name].ToString().ToUpper().Trim())
                                                            {
                                                                // Selecting the row updates the control itself as
                                                                // well as U_ID, so the screen and the stored value
                                                                // agree.
                                                                D_CtrlList[j].ReturnID = D_CtrlList[j].ComBoxDataTable.Rows[k][Key_Fileds_Name].ToString();
                                                                D_CtrlList[j].ShowText = D_CtrlList[j].ComBoxDataTable.Rows[k][Key_Text_Name].ToString();
                                                                U_ID = D_CtrlList[j].ReturnID;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                        #endregion
                                    }
                                }

                                // The display text is captured for every matched control type, not
                                // just drop-downs, and the search ends at the first matching
                                // control.
                                U_CodeText = D_CtrlList[j].ShowText;
                                break;
                            }
                        }
                        // With no ID and a non-SQLite source, the value comes from the display
                        // text or the default. Otherwise the ID is stored, which for a SQLite
                        // source may be an empty string.
                        if (U_ID == "" && D_CtrlRows[i]["Source_Type"].ToString() != CommonTools.Source_Type_Value.Source_Type_Sqlite)
                        {
                            if (IsFindCtrlID)
                            {
                                // For text views, a non-empty text is first rewritten in the date
                                // format named by DefValue. An empty text stores an empty string,
                                // except in UUID columns, which are left unset.
                                if (D_CtrlRows[i]["ControlType"].ToString() == CtrlObjectType.TextView)//文本
                                {
                                    if (U_CodeText != "")
                                    {
                                        //===================================这一段代码是为了 日期格式化

                                        switch (DefValue.ToLower())
                                        {
                                            case Column_DefValue.Common_Date:
                                                {
                                                    // U_ID is always empty inside this branch, so the
                                                    // reformat always happens. If the text does not
                                                    // parse as a date, Convert.ToDateTime throws and the
                                                    // whole add ends in the outer catch with a null
                                                    // return.
                                                    if (string.IsNullOrWhiteSpace(U_ID))
                                                    {
                                                        U_CodeText = Convert.ToDateTime(U_CodeText).ToString(Column_DefValue.Common_Date);
                                                    }
                                                    break;
                                                }
                                            case Column_DefValue.Common_DateTime:
                                                {
                                                    if (string.IsNullOrWhiteSpace(U_ID))
                                                    {
                                                        U_CodeText = Convert.ToDateTime(U_CodeText).ToString(Column_DefValue.Common_DateTime_E);
                                                    }
                                                    break;
                                                }
                                            case Column_DefValue.Common_Week:
                                                {
                                                    if (string.IsNullOrWhiteSpace(U_ID))
                                                    {
                                                        U_CodeText = Convert.ToDateTime(U_CodeText).ToString(Column_DefValue.Common_Week);
                                                    }
                                                    break;
                                                }
                                            // The start-of-range case reuses the plain date
                                            // format, while the end-of-range case below uses its
                                            // own format.
                                            case Column_DefValue.Common_Get_Date_Begin:
                                                {
                                                    if (string.IsNullOrWhiteSpace(U_ID))
                                                    {
                                                        U_CodeText = Convert.ToDateTime(U_CodeText).ToString(Column_DefValue.Common_Date);
                                                    }
                                                    break;
                                                }
                                            case Column_DefValue.Common_Get_Date_End:
                                                {
                                                    if (string.IsNullOrWhiteSpace(U_ID))
                                                    {
                                                        U_CodeText = Convert.ToDateTime(U_CodeText).ToString(Column_DefValue.Common_Get_Date_End);
                                                    }
                                                    break;
                                                }
                                            default:
                                                break;

                                        }

                                        tempRow[Fields] = Get_Ctrl_DefValue(DataType, U_CodeText);
                                    }
                                    else if (DataType != Column_DefValue.Common_UUID)
                                    {
                                        tempRow[Fields] = "";
                                    }
                                }
                                else
                                {
                                    tempRow[Fields] = Get_Ctrl_DefValue(DataType, U_CodeText);
                                }

                            }
                            else
                            {
                                // U_CodeText is filled only when a control matched, so on this
                                // path it is empty and the configured default is converted.
                                if (U_CodeText == "")
                                {
                                    tempRow[Fields] = Get_Ctrl_DefValue(DataType, DefValue);
                                }
                                else
                                {
                                    tempRow[Fields] = Get_Ctrl_DefValue(DataType, U_CodeText);
                                }
                            }
                        }
                        else
                        {
                            tempRow[Fields] = Get_Ctrl_DefValue(DataType, U_ID);
                        }
                        #region 如果设置了“同步列”
                        // A sync column receives the display text of the same control while Fields
                        // holds the ID. The data type for the conversion comes from the
                        // configuration row whose ColumnName equals the sync column name, ignoring
                        // case; with no such row, this column's own DataType is used.
                        if (D_CtrlRows[i]["SaleColu_Name"].ToString() != "")
                        {
                            for (int AA = 0; AA < D_CtrlRows.Length; AA++)
                            {
                                if (D_CtrlRows[i]["SaleColu_Name"].ToString().ToUpper() == D_CtrlRows[AA]["ColumnName"].ToString().ToUpper())
                                {
                                    // DataType is overwritten here, so the formula entry recorded
                                    // later for this configuration row carries the sync column's
                                    // type instead of its own.
                                    DataType = D_CtrlRows[AA]["DataType"].ToString();
                                    break;
                                }
                            }
                            #region 异常检测
                            if (Global_Variables.IsDebugState)
                            {
                                // In debug state, a sync column name that is not a column of the
                                // detail table stops the add with a message naming the function
                                // and field.
                                if (tempRow.Table.Columns.Contains(D_CtrlRows[i]["SaleColu_Name"].ToString()) == false)
                                {
                                    string Some_A1 = D_CtrlRows[i]["Fun_Code"].ToString();
                                    string Some_A0 = D_CtrlRows[i]["Fields"].ToString();
                                    throw new Exception("功能编号：" + Some_A1 + "。" + Environment.NewLine +
                                                        "控件名称：" + Some_A0 + "。" + Environment.NewLine +
                                                        "存在“同步列”设置，但是该列：" + D_CtrlRows[i]["SaleColu_Name"].ToString() + "不存在，请检查“本地单据格式”数据集对应的SQLite表。");
                                }
                            }
                            #endregion
                            tempRow[D_CtrlRows[i]["SaleColu_Name"].ToString()] = Get_Ctrl_DefValue(DataType, U_CodeText);

                        }
                        #endregion
                    }
                    else
                    {
                        // Columns whose default is the row-number or MAIN_LAB_ID_E marker are not
                        // converted here and keep the table default. The row number itself is
                        // assigned after the loop.
                        if (DefValue != Column_DefValue.Fields_Common_RowNum && DefValue != Column_DefValue.Fields_Common_MAIN_LAB_ID_E)
                        {
                            tempRow[Fields] = Get_Ctrl_DefValue(DataType, DefValue);
                        }

                        // For the company marker with a Prameter set, the value is read from that
                        // column of SelectRow, overriding the default written above.
                        if (DefValue == Column_DefValue.Fields_Common_GetCompany)//获取公司名称
                        {
                            if (D_CtrlRows[i]["Prameter"].ToString() != "")
                            {
                                #region 异常检测
                                if (Global_Variables.IsDebugState)
                                {
                                    if (SelectRow.Table.Columns.Contains(D_CtrlRows[i]["Prameter"].ToString()) == false)
                                    {
                                        string Some_A1 = D_CtrlRows[i]["Fields"].ToString();
                                        throw new Exception("列名：" + Some_A1 + "。" + Environment.NewLine +
                                                            "控件绑定的数据：" + D_CtrlRows[i]["Prameter"].ToString() + "，在传入的源数据表中不存在，请检查SQLite表和单据功能号。");
                                    }
                                }
                                #endregion
                                tempRow[Fields] = Get_Ctrl_DefValue(DataType, SelectRow[D_CtrlRows[i]["Prameter"].ToString()].ToString());
                            }
                        }


                        #region  计量单位
                        // Inside this branch Sou_TableName is already empty. Every common-source
                        // column therefore takes the unit rate from the selected row of the unit
                        // control whenever that control exists, replacing any value set above.
                        if (D_CtrlRows[i]["Source_Type"].ToString() == CommonTools.Source_Type_Value.Source_Type_Common &&
                            string.IsNullOrWhiteSpace(D_CtrlRows[i]["Sou_TableName"].ToString()) &&
                           Ctrl_D_UnitName != null)
                        {
                            #region 异常检测
                            if (Global_Variables.IsDebugState)
                            {
                                if (Ctrl_D_UnitName.Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName) == false)
                                {
                                    string Some_A1 = Ctrl_D_UnitName.Ctrl_DataRow[CtrlDataRow.Fun_Code].ToString();
                                    string Some_A0 = Ctrl_D_UnitName.Ctrl_DataRow[CtrlDataRow.Fields].ToString();
                                    throw new Exception("功能编号：" + Some_A1 + "。" + Environment.NewLine +
                                                        "列名：" + Some_A0 + "。" + Environment.NewLine +
                                                        "关联的默认选中列：" + URate_ColumnName + "。在控件绑定的数据中不存在。");
                                }
                            }
                            #endregion
                            tempRow[Fields] = Get_Ctrl_DefValue(DataType, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                        }
                        #endregion

                    }



                    #region 公式计算
                    // Each recorded entry is {column, data type, expression}. Entries follow the
                    // order of D_CtrlRows, which is also the order in which the formulas are
                    // evaluated.
                    if (isZond && D_CtrlRows[i]["CommandType_Write"].ToString() != "")
                    {
                        string[] FirstIndex = new string[3];
                        FirstIndex[0] = Fields;
                        FirstIndex[1] = DataType;
                        FirstIndex[2] = D_CtrlRows[i]["CommandType_Write"].ToString();
                        FormulaList.Add(FirstIndex);
                    }
                    #endregion
                    // The copy runs after every branch, so a column left unset in tempRow is
                    // copied as its default value.
                    AddRow[Fields] = tempRow[Fields];
                }
                // The scratch row must be in tempTable before Compute runs; otherwise the
                // aggregates would see an empty table.
                tempTable.Rows.Add(tempRow);

                if (billCheckHandler != null)
                {
                    // Both rows are passed by ref, so the handler can change values or replace
                    // either row before the formulas run. Whatever AddRow holds afterwards is what
                    // gets numbered and added.
                    billCheckHandler.GoodsList_Add_FormulaList_before(context, BillName, ref AddRow, ref tempRow);

                }

                #region 公式计算2
                // Formulas run in list order and each result is written back into tempRow, so a
                // later formula can use an earlier result. For example, with Qty 3 and Price 2.5
                // in the scratch row, "Max(Qty) * Max(Price)" returns 7.5, because the table has
                // only that one row.
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] Exp = FormulaList[i];
                    try
                    {
                        // An empty filter makes Compute evaluate over every row of tempTable,
                        // which is just the scratch row.
                        object obj = tempTable.Compute(Exp[2].ToString(), "");
                        // A null result leaves both rows unchanged; DBNull is not null and is
                        // written.
                        if (obj != null)
                        {
                            tempRow[Exp[0]] = obj;
                            AddRow[Exp[0]] = obj;
                        }
                    }
                    catch (Exception exOut)
                    {
                        // A failing formula is rethrown with its column, type and expression, and
                        // the outer catch turns it into an error message and a null return.
                        throw new Exception("Max 方法调用出错。" + System.Environment.NewLine +
                                            "列名" + Exp[0] + "。" + System.Environment.NewLine +
                                            "列类型：" + Exp[1] + "。" + System.Environment.NewLine +
                                            "运算表达式：" + Exp[2] + "。" + System.Environment.NewLine +
                                            "（详细错误：" + exOut.Message + "）", exOut);
                    }
                }
                #endregion

                #region 加入默认“è_drug_id”和“MAIN_LAB_ID”的默认值
                // New rows default to MAIN_LAB_ID 0 and DRUG_ID -1; these are replaced only when
                // an existing row is given.
                AddRow[Column_DefValue.Fields_Common_MAIN_LAB_ID] = 0;
                AddRow[Column_DefValue.Fields_Common_DRUG_ID] = -1;
                if (Old_GoodsRow != null)
                {
                    AddRow[Column_DefValue.Fields_Common_DRUG_ID] = Old_GoodsRow[Column_DefValue.Fields_Common_DRUG_ID];
                    AddRow[Column_DefValue.Fields_Common_MAIN_LAB_ID] = Old_GoodsRow[Column_DefValue.Fields_Common_MAIN_LAB_ID];
                    try
                    {
                        // Each PendingKeys column is copied on its own; a column missing from
                        // either row is skipped without stopping the rest.
                        for (int i = 0; i < PendingKeys.Count; i++)
                        {
                            try
                            {
                                AddRow[PendingKeys[i].ToString()] = Old_GoodsRow[PendingKeys[i].ToString()];
                            }
                            catch { }
                        }
                    }
                    catch { }

                   


                }
                #endregion


                #region 插入一行数据 之后的自定义 方法开始
                if (billCheckHandler != null)
                {
                    // This hook runs after the formulas and the carried-over ids, and it too may
                    // replace AddRow or tempRow by ref.
                    billCheckHandler.GoodsList_Add_FormulaList_after(context, BillName, ref AddRow, ref tempRow);
                }
                #endregion

                #region 行号
                // The row number continues from the last row of the table, not from the largest
                // number: if the last row is numbered 4, the new row gets 5. An empty table starts
                // at 0.
                if (D_DataTable.Rows.Count == 0)
                {
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = 0;
                }
                else
                {
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = Convert.ToInt32(D_DataTable.Rows[D_DataTable.Rows.Count - 1][Global_Variables.CommonVariable.PDA_RowNum]) + 1;
                }
                #endregion
                // The row joins D_DataTable only after numbering and both hooks, so the handlers
                // see it before it is part of the table.
                D_DataTable.Rows.Add(AddRow);

                #region 临时列表检查单 保存
                // tempTable is no longer needed once the formula results are in AddRow. The grid
                // update is posted to the UI thread, and because context is cast to Activity,
                // callers must pass an Activity.
                tempTable.Dispose();
                ((Activity)context).RunOnUiThread(() => AddRowToGrid(AddRow, Goods_Add_Number));
                try
                {
                    // The backup copy is keyed by the new row's PDA_RowNum, and any failure while
                    // saving is ignored, so the add still succeeds.
                    if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, Convert.ToInt32(AddRow[Global_Variables.CommonVariable.PDA_RowNum]), AddRow, "_BackUp_Check");
                    }
                }
                catch { }

                // When the row was derived from an existing one, that row is also redrawn with the
                // goods number on the UI thread.
                if (Old_GoodsRow != null)
                {
                    ((Activity)context).RunOnUiThread(() => AddNumberToExistingRow(Old_GoodsRow, Goods_Add_Number));
                    try
                    {
                        // The old row's backup entry is deleted and then saved again under its own
                        // row number, so the backup holds its current values; failures are
                        // ignored.
                        if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                        {
                            //保存到数据库中
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this,
                                                                                       D_TableName_CE, 
                                                                                       Convert.ToInt32(Old_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), "_BackUp_Check");

                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, 
                                                                                     D_TableName_CE, 
                                                                                     Convert.ToInt32(Old_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), 
                                                                                     Old_GoodsRow, "_BackUp_Check");
                        }
                    }
                    catch { }
                }
                #endregion


                // The returned row is the one stored in D_DataTable, including any replacement
                // made by the handlers.
                return AddRow;
            }
            catch (Exception EXCE)
            {


                // Every error from the steps above ends here: it is reported with the bill name,
                // and the method returns null, so callers must check for null.
                Global_Variables.FunctionSet.MessgeError(this,
                                                         EXCE,
                                                         "",
                                                         "347288",
                                                         "添加明细项" + BillName, true);
                return null;
            }
        }
    }
}
