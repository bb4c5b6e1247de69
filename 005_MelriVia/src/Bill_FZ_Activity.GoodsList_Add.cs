/*
 * Builds one new goods detail row for a bill and adds it to D_DataTable. Each field comes from its
 * configuration row in D_CtrlRows, and its value is taken from the matching on-screen control in
 * D_CtrlList or from the configured default, then converted by Get_Ctrl_DefValue. Values are
 * written both to a scratch row in a one-row clone of the table, so stored formulas can be
 * evaluated with DataTable.Compute, and to AddRow, which is the row actually added. FormulaList is
 * shared between calls and is filled only by a call that finds it empty. Optional billExtension
 * hooks run before and after the formulas, and any failure is reported through MessgeError and
 * gives null.
 */
using System;//调用C#系统核心类

using Android.App;//调用安卓应用程序类
using Android.Content;//调用安卓内容类
using Android.OS;//调用安卓系统内核类
using Android.Views;//调用安卓视图类
using Android.Widget;//调用安卓控件类

using FentaRix;//调用项目里的自定义类
using System.Data;
using static FentaRix.Struct_Class;
using XH_Bill;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Runtime.CompilerServices;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        #region --新增添加商品函数GoodsList_Add--
        /// <summary>
        /// 根据单据表 添加明细开子方法
        /// </summary>
        /// <param name="context">
        /// 填入所属窗体上下文环境
        /// </param>
        /// <param name="Old_Index">
        /// 明细表 新明细 插入旧明细行前的行号 用于带入点击新增按钮之前的储存行号 默认-1时行号添加到最后一行
        /// </param>
        /// <returns>新增的明细行，出错时为null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Add(Context context, int Old_Index = -1)
        {

            try
            {
                // Clone copies only the schema, so dt holds nothing but the new row and Compute
                // below evaluates formulas against this row alone; the clone is disposed before
                // returning.
                DataTable dt = D_DataTable.Clone();
                DataRow row = dt.NewRow();

                // AddRow is created from D_DataTable itself but stays detached until it is added
                // or inserted at the end, so the table is untouched if anything throws before
                // then.
                DataRow AddRow = D_DataTable.NewRow();

                // Formulas are collected only when FormulaList is empty on entry; later calls
                // reuse the stored list, which keeps the same expressions from being added again
                // on every new row.
                bool row_IsExist = false;
                if (FormulaList.Count == 0)
                {
                    row_IsExist = true;
                }

                // Each configuration row describes one detail field: D_FName is the column,
                // CtrlType the value type and DefValue the configured default.
                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    String ZD_FName = D_CtrlRows[i]["D_FName"].ToString();//字段名
                    String ValueType = D_CtrlRows[i]["CtrlType"].ToString();//数据类型
                    String ExValue = D_CtrlRows[i]["DefValue"].ToString();//默认值
                    String CtrlValue = "";
                    String CtrlShowText = "";

                    // Fields with any InputStyle, including the literal "NULL", or marked
                    // SonMember take their value from a bound control; only rows with an empty
                    // InputStyle and SonMember false go to the else branch.
                    if (D_CtrlRows[i]["InputStyle"].ToString() != "" || Convert.ToBoolean(D_CtrlRows[i]["SonMember"]) == true)
                    {
                        bool CtrlIsExist = false;

                        // Looks for the control that was built from this same configuration row;
                        // the break at the end stops at the first match.
                        for (int j = 0; j < this.D_CtrlList.Count; j++)
                        {
                            if (this.D_CtrlList[j].Ctrl_DataRow.Equals(D_CtrlRows[i]))
                            {
                                CtrlIsExist = true;

                                if (this.D_CtrlList[j].CtrlType.ToUpper() == "Textbox".ToUpper() || this.D_CtrlList[j].CtrlType.ToUpper() == "ComboBox".ToUpper())
                                {
                                    // For Is_U_Button controls the displayed text becomes the
                                    // ReturnID, but CtrlValue is left empty, so the field is
                                    // filled later from CtrlShowText; errors here are ignored.
                                    if (this.D_CtrlList[j].Is_U_Button)
                                    {
                                        try
                                        {
                                            this.D_CtrlList[j].ReturnID = this.D_CtrlList[j].ShowText;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        // For other text and combo controls the selected ReturnID
                                        // is the value stored in the field.
                                        CtrlValue = this.D_CtrlList[j].ReturnID;

                                        try
                                        {
                                            //CtrlType 验证控件类型是否为ComboBox ExValue验证补填值是否有 ReturnID综合查询结果返回值是否有 ComBoxDataTable 是否有指定的数据填充子集
                                            if (this.D_CtrlList[j].CtrlType.ToUpper() == "ComboBox".ToUpper() && ExValue != "" && CtrlValue == "" && this.D_CtrlList[j].ComBoxDataTable != null)
                                            {
                                                for (int p = 0; p < this.D_CtrlList[j].ComBoxDataTable.Rows.Count; p++)
                                                {
                                                    //通过列值获取 第二级表调用的第一级表列名
                                                    string SonMenus = this.D_CtrlList[j].Ctrl_DataRow["SonMenus"].ToString();
                                                    // In debug state the SonMenus binding is checked
                                                    // before use: it must be non-blank, split into
                                                    // exactly two names, and both names must be columns
                                                    // of ComBoxDataTable.
                                                    if (Global_Variables.IsDebugState)
                                                    {
                                                        //绑定的检验判断
                                                        String TextMessge = this.D_CtrlList[j].Ctrl_DataRow["D_Title"].ToString();
                                                        String D_ObjMarks = this.D_CtrlList[j].Ctrl_DataRow["D_ObjMarks"].ToString();

                                                        //绑定值未填写时
                                                        if (string.IsNullOrWhiteSpace(SonMenus))
                                                        {
                                                            throw new Exception("<插入数据>\r\n" + TextMessge + "控件中的:" + "\r\n" + "<标识符>:" + D_ObjMarks + "\r\n" + "<SonMenus> 列名：绑定的模型表列名" + "\r\n" + "<ShowViewType> 列名：显示类型,列名值必须是：Text、Button、Edit中选择其一" + "\r\n" + "未填写数据无法绑定");
                                                        }

                                                        //绑定值分割结果过多的情况或者过少的情况
                                                        if (SonMenus.Split(',').Length != 2 || SonMenus.Split(',').Length != 2)
                                                        {
                                                            throw new Exception("<插入数据>\r\n" + TextMessge + "控件中的:" + "\r\n" + "<标识符>:" + D_ObjMarks + "\r\n" + "<SonMenus> 列名：绑定的模型表列名" + "\r\n" + "<ShowViewType> 列名：显示类型,列名值必须是：Text、Button、Edit中选择其一" + "\r\n" + "必须填写:字段和指定的列名");
                                                        }
                                                        //分隔后的字段值验证
                                                        //第一级表的ID名验证
                                                        if (!this.D_CtrlList[j].ComBoxDataTable.Columns.Contains(SonMenus.Split(',')[0].ToString()))
                                                        {
                                                            throw new Exception("<插入数据>\r\n" + TextMessge + "控件中的:" + "\r\n" + "<标识符>:" + D_ObjMarks + "\r\n" + "<SonMenus> 列名：绑定的模型表列名" + "\r\n" + "<ShowViewType> 列名：显示类型,列名值必须是：Text、Button、Edit中选择其一" + "\r\n" + "没有找到对应指定的列字段:" + SonMenus.Split(',')[0].ToString() + "\r\n" + "请检查postresql查询工具中的值是否正确或者是否已经绑定了控件");
                                                        }
                                                        //第一级表的名验证    
                                                        if (!this.D_CtrlList[j].ComBoxDataTable.Columns.Contains(SonMenus.Split(',')[1].ToString()))
                                                        {
                                                            throw new Exception("<插入数据>\r\n" + TextMessge + "控件中的:" + "\r\n" + "<标识符>:" + D_ObjMarks + "\r\n" + "<SonMenus> 列名：绑定的模型表列名" + "\r\n" + "<ShowViewType> 列名：显示类型,列名值必须是：Text、Button、Edit中选择其一" + "\r\n" + "没有找到对应指定的列字段:" + SonMenus.Split(',')[1].ToString() + "\r\n" + "请检查postresql查询工具中的值是否正确或者是否已经绑定了控件");
                                                        }
                                                    }

                                                    //赋值可变量
                                                    string SonKeyValue = SonMenus.Split(',')[0].ToString();//通过列值获取 第二级表调用的第一级表列名
                                                    string SonDisPlayValue = SonMenus.Split(',')[1].ToString();//通过列值获取 第二级表调用的第一级表列名

                                                    if (ExValue.ToUpper().Trim() == this.D_CtrlList[j].ComBoxDataTable.Rows[p][SonDisPlayValue].ToString().ToUpper().Trim())
                                                    {
                                                        this.D_CtrlList[j].ReturnID = this.D_CtrlList[j].ComBoxDataTable.Rows[p][SonKeyValue].ToString();
                                                        this.D_CtrlList[j].ShowText = this.D_CtrlList[j].ComBoxDataTable.Rows[p][SonDisPlayValue].ToString();
                                                        CtrlValue = this.D_CtrlList[j].ReturnID;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        { }
                                    }

                                }//Textbox ComboBox 处理结束

                                // ShowText is read after any update made by the default matching
                                // above, so it can carry the matched display text.
                                CtrlShowText = this.D_CtrlList[j].ShowText;

                                break;
                            }
                        }


                        // Runs when the control gave no ReturnID and the field is not
                        // "NULL"-styled. With a bound control the field is filled from its
                        // displayed text. Without one, CtrlShowText is still empty, so the
                        // configured default is used.
                        if (CtrlValue == "" && D_CtrlRows[i]["InputStyle"].ToString() != "NULL")
                        {
                            if (CtrlIsExist)
                            {
                                //补填的赋值
                                if (D_CtrlRows[i]["InputStyle"].ToString() == "Modify")
                                {
                                    // For "Modify" fields only non-empty displayed text is
                                    // converted and stored.
                                    if (CtrlShowText != "")
                                    {
                                        //日期数据类型文本转化
                                        String ModifyType = ValueType.ToLower();
                                        if (ModifyType == "datetime" && !string.IsNullOrWhiteSpace(ExValue))
                                        {
                                            ModifyType = ValueType.ToLower();
                                            switch (ModifyType)
                                            {
                                                case "open_dtp":
                                                    CtrlShowText = Convert.ToDateTime(CtrlShowText).ToString("yyyyMMdd");
                                                    break;
                                                case "open_dtp2":
                                                    CtrlShowText = Convert.ToDateTime(CtrlShowText).ToString("yyyyMMdd HH:mm");
                                                    break;
                                                case "open_dtp3":
                                                    CtrlShowText = Convert.ToDateTime(CtrlShowText).ToString("yyyyMMdd HH");
                                                    break;
                                                case "open_dtp4":
                                                    CtrlShowText = Convert.ToDateTime(CtrlShowText).ToString("yyyyMMdd");
                                                    break;
                                                case "open_dtp5":
                                                    CtrlShowText = Convert.ToDateTime(CtrlShowText).ToString("yyyyMMdd HH:mm:ss");
                                                    break;
                                                case "open_dtp6":
                                                    CtrlShowText = Convert.ToDateTime(CtrlShowText).ToString("yyyyMMdd");
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }

                                        //对指定类型进行赋值
                                        row[ZD_FName] =
                                             Get_Ctrl_DefValue(ValueType,
                                                 CtrlShowText);
                                    }
                                    else if (ValueType != "DateTime")
                                    {
                                        // An empty Modify value clears non-DateTime fields to an
                                        // empty string, while a DateTime field keeps the column
                                        // default of the new row.
                                        row[ZD_FName] = "";
                                    }
                                }
                                else
                                {
                                    // Any other input style stores the displayed text, converted
                                    // by type, even when it is empty; for example, an empty
                                    // TextBox text converts to 1.
                                    row[ZD_FName] =
                                        Get_Ctrl_DefValue(ValueType,
                                            CtrlShowText);
                                }

                            }
                            else if (CtrlShowText == "")
                            {
                                // With no bound control the configured default is converted;
                                // keywords such as "today" on a DateTime field are resolved in
                                // Get_Ctrl_DefValue.
                                row[ZD_FName] =
                                    Get_Ctrl_DefValue(ValueType,
                                        ExValue);
                            }
                            else
                            {
                                row[ZD_FName] =
                                    Get_Ctrl_DefValue(ValueType,
                                        CtrlShowText);
                            }

                        }
                        else
                        {
                            // A ReturnID from the control is stored as is after conversion.
                            // "NULL"-styled fields also land here, often with an empty CtrlValue,
                            // which Get_Ctrl_DefValue turns into a type-dependent default.
                            row[ZD_FName] = Get_Ctrl_DefValue(ValueType, CtrlValue);
                        }


                        //子菜单转换字段
                        if (D_CtrlRows[i]["D_MenuFields"].ToString() != "")
                        {
                            // D_MenuFields names a second column that receives the control's
                            // display text. Its type is taken from the configuration row with that
                            // field name, compared without regard to case. If no row matches, the
                            // current field's type is kept.
                            for (int e = 0; e < D_CtrlRows.Length; e++)
                            {
                                if (D_CtrlRows[i]["D_MenuFields"].ToString().ToUpper() == D_CtrlRows[e]["D_FName"].ToString().ToUpper())
                                {
                                    ValueType = D_CtrlRows[e]["CtrlType"].ToString();//数据类型
                                    break;
                                }
                            }
                            // In debug state a missing D_MenuFields column raises a configuration
                            // error here, instead of the less descriptive failure from the
                            // assignment below.
                            if (Global_Variables.IsDebugState && !row.Table.Columns.Contains(D_CtrlRows[i]["D_MenuFields"].ToString()))
                            {
                                String TextMessge = D_CtrlRows[i]["D_Title"].ToString();
                                String D_ObjMarks = D_CtrlRows[i]["D_ObjMarks"].ToString();

                                throw new Exception("<插入数据>\r\n" + TextMessge + "控件中的:" + "\r\n" + "<标识符>:" + D_ObjMarks + "\r\n" + D_CtrlRows[i]["D_MenuFields"].ToString() + "<找不到：绑定值：'有没有子菜单'。<<<<" + "\r\n" + "未找到:" + D_CtrlRows[i]["D_MenuFields"].ToString() + "字段\r\n类型:" + D_CtrlRows[i]["D_MenuFields"].ToString());
                            }
                            row[D_CtrlRows[i]["D_MenuFields"].ToString()] = Get_Ctrl_DefValue(ValueType, CtrlShowText);
                        }
                    }
                    else
                    {

                        // Fields without a bound control simply take their non-empty configured
                        // default.
                        if (D_CtrlRows[i]["InputStyle"].ToString() != "NULL" && ExValue != "")
                        {
                            row[ZD_FName] =
                                Get_Ctrl_DefValue(ValueType, ExValue);
                        }

                        if (D_CtrlRows[i]["InputStyle"].ToString() == "Select")
                        {
                            if (D_CtrlRows[i]["D_DataSource"].ToString() != "")
                            {
                                if (Global_Variables.IsDebugState && !SelectRow.Table.Columns.Contains(D_CtrlRows[i]["D_DataSource"].ToString()))
                                {
                                    String D_ObjMarks = D_CtrlRows[i]["D_ObjMarks"].ToString();

                                    throw new Exception("<标识符>:" + D_ObjMarks + "控件中的:" + "\r\n" + "没有找到对应指定的列字段:" + D_CtrlRows[i]["D_DataSource"].ToString() + "\r\n" + "请检查postresql查询工具中的值是否正确或者是否已经绑定了控件");
                                }
                                row[ZD_FName] =
                                    Get_Ctrl_DefValue(ValueType,
                                        (SelectRow[D_CtrlRows[i]["D_DataSource"].ToString()].ToString()));
                            }
                        }

                        if (D_CtrlRows[i]["InputStyle"].ToString() == "NULL" && String.IsNullOrWhiteSpace(D_CtrlRows[i]["SonMenu"].ToString()) && Ctrl_D_UnitName != null)
                        {
                            if (Global_Variables.IsDebugState && !Ctrl_D_UnitName.Ctrl_SelectDataRow.Table.Columns.Contains(PriceColumnName))
                            {
                                String TextMessge = Ctrl_D_UnitName.Ctrl_DataRow["D_Title"].ToString();
                                String D_ObjMarks = Ctrl_D_UnitName.Ctrl_DataRow["D_ObjMarks"].ToString();

                                throw new Exception("<插入数据>\r\n" + TextMessge + "控件中的:" + "\r\n" + "<标识符>:" + D_ObjMarks + "\r\n" + "没有找到对应指定的列字段:" + PriceColumnName);
                            }
                            row[ZD_FName] = Get_Ctrl_DefValue(ValueType, Ctrl_D_UnitName.Ctrl_SelectDataRow[PriceColumnName].ToString());
                        }
                    }


                    //记录弹窗价格处理公式数据
                    if (row_IsExist && D_CtrlRows[i]["Formula"].ToString() != "")
                    {
                        String[] srtarray = new String[3];
                        srtarray[0] = ZD_FName;
                        srtarray[1] = ValueType;
                        srtarray[2] = D_CtrlRows[i]["Formula"].ToString();
                        FormulaList.Add(srtarray);
                    }

                    // Every configured field is mirrored into AddRow, including fields left at
                    // their column default, so AddRow matches the scratch row before the formulas
                    // run.
                    AddRow[ZD_FName] = row[ZD_FName];
                }

                //原始表添加数据用于演算
                dt.Rows.Add(row);


                //执行开始的扩展演算
                if (billExtension != null) billExtension.GoodsList_Add_FormulaList_before(context, BillName, ref AddRow, ref row);


                //--执行临时演算获得最终结果并替换字段值--

                for (int i = 0; i < FormulaList.Count; i++)
                {
                    // Formulas are evaluated one by one over the single row in dt. A result is
                    // written back into that row before the next formula runs, so a later formula
                    // sees the values an earlier one computed.
                    String[] srtarray = FormulaList[i];

                    try
                    {
                        // The empty filter makes Compute use every row of dt, which here is only
                        // the new row.
                        Object scalar =
                            dt.Compute(srtarray[2].ToString(), "");
                        if (scalar != null)
                        {
                            // Results go to both rows: row feeds the next formulas and AddRow is
                            // the row returned.
                            row[srtarray[0]] = scalar;
                            AddRow[srtarray[0]] = scalar;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The wrapped message names the field, the control type and the
                        // expression. It is caught by the outer handler below, so the caller
                        // receives null and no row is added.
                        throw new Exception("<演算逻辑错误>\r\n 字段名称:" + srtarray[0] + "<表达式填写逻辑验证不正确>"
                            + "\r\n"
                            + "控件类型:" + srtarray[1]
                            + "\r\n"
                            + "验证字段公式:" + srtarray[2]
                            + "\r\n"
                            + "错误消息:" + ex.Message, ex
                            );
                    }


                }

                // The after-hook runs before the row number is assigned and the row is added, so
                // its changes to AddRow are part of what gets stored.
                if (billExtension != null) billExtension.GoodsList_Add_FormulaList_after(context, BillName, ref AddRow, ref row);

                // Row number is one more than the largest existing row number; an empty table
                // starts at 0.
                if (D_DataTable.Rows.Count == 0)
                {
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = 0;
                }
                else
                {
                    int maxRowNum = -1;
                    foreach (DataRow dr in D_DataTable.Rows)
                    {
                        // Deleted rows are skipped because reading their current values throws;
                        // example: live numbers 0, 1 and 4 give maxRowNum 4, so the new row gets
                        // 5.
                        if (dr.RowState == DataRowState.Deleted) continue;
                        maxRowNum = Math.Max(maxRowNum, Convert.ToInt32(dr[Global_Variables.CommonVariable.PDA_RowNum]));
                    }
                    // If every row is deleted, maxRowNum stays -1 and the new row gets 0, the same
                    // as for an empty table.
                    AddRow[Global_Variables.CommonVariable.PDA_RowNum] = maxRowNum + 1;
                }


                // Inserting at Old_Index happens only in grid mode with a non-negative index; the
                // default of -1 always appends to the end.
                if (Global_Variables.Is_DataGridView && Old_Index > -1)
                {
                    D_DataTable.Rows.InsertAt(AddRow, Old_Index);
                }
                else
                {
                    D_DataTable.Rows.Add(AddRow);
                }


                // The scratch row belongs to dt and is not returned; only AddRow outlives this
                // call.
                dt.Dispose();

                ((Activity)context).RunOnUiThread(() =>
                {
                });

                // The returned row is the one now held in D_DataTable, so later changes to it
                // change the table.
                return AddRow;
            }
            catch (Exception ex)
            {
                // Every failure above, including configuration and formula errors, is reported
                // with the E200SqlError message; execution then falls through to return null.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", ErrorMessge.getErrorMessge("E200SqlError"), BillName ?? "", true);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 取控件默认值。用于单据控件输入时的默认赋值.
        /// </summary>
        /// <param name="ColumnType">
        /// 控件类型:
        /// 填入单据配置表词段：--CtrlType--的内容。
        /// 例如：TextBox、ComboBox、CheckBox、DateTime、Numeric
        /// </param>
        /// <param name="Value">
        /// 需要转换的值
        /// </param>
        /// <returns>
        /// 按控件类型转换后的值
        /// </returns>
        
        //-----获取值函数
        #region dic_DefValue
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Get_Ctrl_DefValue(string ColumnType, string Value)
        {
            // Starting from the input string means an unlisted control type, or a DateTime keyword
            // that is not recognised, returns the value unchanged.
            object result = Value;

            try
            {
                // Null and the literal text "NULL" both become DBNull for every control type,
                // before any type-specific conversion.
                if (Value == null)
                {
                    return System.DBNull.Value;
                }

                if (Value == "NULL")
                {
                    return System.DBNull.Value;
                }
                
                // DateTime keywords are matched without regard to case. "today" gives
                // Bill_StartDate as yyyyMMdd. "today+1" and "today+2" append the current time to
                // that date, with or without seconds. "today+3" gives only the current time. An
                // empty string gives DBNull.
                if (ColumnType.ToUpper() == "DateTime".ToUpper())
                {
                    String DefVaule = Value.ToLower();
                    switch (DefVaule)
                    {
                        case "today":
                            result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyyMMdd"); break;
                        case "today+1":
                            result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyyMMdd") + " " + DateTime.Now.ToString("HH:mm");
                            break;
                        case "today+2":
                            result = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyyMMdd") + " " + DateTime.Now.ToString("HH:mm:ss");
                            break;
                        case "today+3":
                            result = DateTime.Now.ToString("HH:mm");
                            break;
                        case "":
                            result = System.DBNull.Value;
                            break;
                    }
                }

                // TextBox and ComboBox values are stored as integers: "Y" maps to 1, "N" to 0 and
                // an empty value to 1.
                if (ColumnType.ToUpper() == "TextBox".ToUpper() || ColumnType.ToUpper() == "ComboBox".ToUpper())
                {
                    if (Value == "Y")
                    {
                        Value = "1";
                    }
                    if (Value == "N")
                    {
                        Value = "0";
                    }
                    if (Value == "")
                    {
                        Value = "1";
                    }

                    try
                    {
                        // Whole-number text converts directly. Text such as "2.5" fails here and
                        // goes through decimal instead, where Convert.ToInt32 rounds half to even:
                        // 2.5 gives 2 and 3.5 gives 4.
                        result = Convert.ToInt32(Value);
                    }
                    catch
                    {
                        //将Value值转化成十进制数值类型，再将它转换为integer型数字
                        result = Convert.ToInt32(Convert.ToDecimal(Value));
                    }

                }
                // CheckBox values become doubles, and an empty value counts as 1.
                if (ColumnType.ToUpper() == "CheckBox".ToUpper())
                {
                    if (Value == "")
                    {
                        Value = "1";
                    }
                    result = Convert.ToDouble(Value);

                }
                // Numeric values stay text, so the column type decides how they are read.
                if (ColumnType.ToUpper() == "Numeric".ToUpper())
                {
                    result = Value.ToString();
                }

            }
            catch (Exception ex)
            {
                // If a conversion throws, for example for "abc" in a TextBox field, the error is
                // reported. The result still holds the original input string, which is then
                // returned.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", ErrorMessge.getErrorMessge("E200SqlError"), BillName ?? "", true);
            }
            return (result);
        }
        #endregion
    }
}
