/*
 * Prepares and saves entry-form fields described by CtrlMessage objects and their Ctrl_DataRow
 * configuration. Message_Add_New fills the form: text defaults for U_Text controls, the next
 * six-digit code for the goods-archive entry, combo-box rows loaded once per control, store lists
 * narrowed to Store_Jurisdiction, and a default row for each combo box. Add_NewMessage reads those
 * controls (CtrlName.Text, or ReturnID for combo and select controls) against D_Table's column
 * list and builds a parameterized INSERT; for t_item_info it first rejects barcodes already on
 * file. It then runs the insert and its follow-up statements in one transaction on the shared
 * DataBaseConnection.SqlConn, and any failure is reported through FunctionSet.MessgeError and
 * returns false.
 */
using Android.Content;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 信息录入
    /// </summary>
    class MessageAddUtils
    {
        /// <summary>
        /// 信息录入清除值
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name">新增名称</param>
        /// <param name="CtrlList">录入中所有控件集合</param>
        /// <param name="IsClear">是否清除信息</param>
        public static void Message_ClearValue(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref bool IsClear)
        {
        }

        /// <summary>
        /// 信息录入转分类值改变事件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name">新增名称</param>
        /// <param name="CtrlList">录入中所有控件集合</param>
        /// <param name="Ctrl_D_GoodsClass">商品分类控件数据</param>
        /// <param name="Ctrl_D_Code">编码控件数据</param>
        public static void Message_Add_GoodsClass_Change(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code)
        {
        }

        /// <summary>
        /// 信息录入初始化
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name">新增名称</param>
        /// <param name="CtrlList">录入中所有控件集合</param>
        /// <param name="Ctrl_D_GoodsClass">商品分类控件数据</param>
        /// <param name="Ctrl_D_Code">编码控件数据</param>
        public static void Message_Add_New(Context context, string Add_Name,
            ref List<CtrlMessage> CtrlList,
            ref CtrlMessage Ctrl_D_GoodsClass,
            ref CtrlMessage Ctrl_D_Code)
        {
            //编码不可修改，获取一个可用的编码
            string Sql = "";
            ///默认值处理
            foreach (CtrlMessage Ctrl in CtrlList)
            {
                string CtrlType = Ctrl.Ctrl_DataRow["ControlType"].ToString();
                // Only U_Text controls get a default in this pass, and only when DefaultValue is
                // non-blank and is not the word NULL in any case, with surrounding spaces ignored;
                // for example " null " is skipped, while " 5 " is applied with its spaces intact.
                if (CtrlType == "U_Text" && !string.IsNullOrWhiteSpace(Ctrl.Ctrl_DataRow["DefaultValue"].ToString()) && Ctrl.Ctrl_DataRow["DefaultValue"].ToString().ToUpper().Trim() != "NULL")
                {
                    // The default goes into ReturnID, ShowText and the visible text alike, because
                    // Add_NewMessage later reads CtrlName.Text for plain text controls.
                    Ctrl.ReturnID = Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                    Ctrl.ShowText = Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                    Ctrl.CtrlName.Text = Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                }
            }

            //编码处理
            switch (Add_Name.ToLower())
            {
                // Add_Name is lowered before the switch; lowering leaves these Chinese labels
                // unchanged, so this case matches only the exact name.
                case "新增商品档案":
                    // Without a code control there is nothing to fill, so the lookup query is not
                    // run.
                    if (Ctrl_D_Code != null)
                    {
                        string PBarde = "";
                        // LIKE '______' keeps only six-character item_subno values;
                        // ISNULL(...,0)+1 makes the first code 1 when none exist, and otherwise
                        // one more than the largest.
                        Sql = "select isnull(max(Replace(item_subno,'','')),0)+1 from t_item_info where item_subno like '______'";
                        try
                        {
                            PBarde = FunctionSet.ExecuteScalar(context, Sql, false, true, false).ToString();
                        }
                        catch (Exception Err)
                        {
                            // A failed query leaves an empty string, which the padding below turns
                            // into "000000" rather than leaving the field blank.
                            PBarde = "";
                        }
                        // PadLeft pads to at least six digits: a scalar of 42 becomes "000042",
                        // while a seven-digit value is kept whole. The same text is then shown in
                        // the control.
                        Ctrl_D_Code.ShowText = PBarde.ToString().PadLeft(6, '0');
                        Ctrl_D_Code.CtrlName.Text = Ctrl_D_Code.ShowText;
                    }
                    break;
            }

            // All_CtrlList is a second reference to the same list object, not a copy, and is what
            // Bill_Select_Before_Judge receives by ref.
            List<CtrlMessage> All_CtrlList = CtrlList;
            foreach (CtrlMessage Ctrl in CtrlList)
            {
                // Only combo-box controls are handled in this pass, with the type compared without
                // regard to case.
                if (Ctrl.CtrlType.ToUpper() == "U_ComBox".ToUpper())
                {
                    ///判断下拉框是否已经加载
                    if (Ctrl.ComBoxDataTable == null)
                    {
                        #region 加载下拉框
                        // The foreach iteration variable cannot be passed by ref, so it is copied
                        // into temp_Ctrl for Bill_Select_Before_Judge; both refer to the same
                        // CtrlMessage object.
                        CtrlMessage temp_Ctrl = Ctrl;
                        List<CtrlMessage> Before_Ctrl = new List<CtrlMessage>();
                        Sql = "";
                        // The configured SelectSql goes through
                        // SelectUtils.Bill_Select_Before_Judge, and the string it returns is the
                        // query actually executed to fill the list.
                        Sql = SelectUtils.Bill_Select_Before_Judge(context, Add_Name, "-1", ref Before_Ctrl, ref All_CtrlList, ref temp_Ctrl, Ctrl.Ctrl_DataRow["SelectSql"].ToString(), false, null);

                        // The result is kept on the control, so the null check above skips this
                        // whole load on later calls for the same control.
                        Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(context, Sql, null, true, false);
                        string Type = Ctrl.ColumnType;
                        switch (Type)
                        {
                            case "仓库":
                                // Store lists are narrowed only when the user has at least one
                                // permitted store; an empty Store_Jurisdiction leaves every loaded
                                // row in place.
                                if (CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    string CStr = "";
                                    // Builds a quoted, comma-separated list: permitted stores 01
                                    // and 03 give '01','03'.
                                    for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                    {
                                        if (j == 0)
                                        {
                                            CStr = "'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                        }
                                        else
                                        {
                                            CStr = CStr + ",'" + CommonVariable.Store_Jurisdiction[j] + "'";
                                        }
                                    }
                                    // SelectValue holds two comma-separated column names: part 0
                                    // is used for the returned ID and part 1 for the shown text.
                                    // The filter is applied to the part 1 column, so with
                                    // SelectValue "id,name" it reads " name in ('01','03')".
                                    Ctrl.ComBoxDataTable.DefaultView.RowFilter = " " + Ctrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1] + " in (" + CStr + ")";

                                    // ToTable copies only the rows that pass the filter, so the
                                    // item array and default search below index the permitted
                                    // rows; setting RowFilter alone would leave Rows unfiltered.
                                    Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                }
                                break;
                        }

                        ///列数据资料Combox下拉行总数+1，最后一行为空,增加一位key用于解决spinner自动定位问题
                        Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                        // Each item is the part 1 column of the row at the same index, so
                        // ComBoxItem_Index values set below line up with these items; three rows
                        // give four items, the last one empty.
                        for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                        {
                            Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1]].ToString();
                        }
                        Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                        #endregion
                    }

                    // A preset default ID from FunctionSet.Get_DefValue_ID is looked up only for
                    // store and salesperson columns; other column types keep this empty.
                    string TempDefValue = "";
                    #region 设置默认值
                    switch (Ctrl.ColumnType)
                    {
                        case "仓库":
                            TempDefValue = FunctionSet.Get_DefValue_ID("仓库");
                            string StoreName = FunctionSet.Get_DefValue("仓库");
                            break;
                        case "业务员":
                            TempDefValue = FunctionSet.Get_DefValue_ID("业务员");
                            string EmpName = FunctionSet.Get_DefValue("业务员");
                            // With no preset salesperson, the logged-in user's OpenID becomes the
                            // default.
                            if (string.IsNullOrWhiteSpace(TempDefValue))
                            {
                                TempDefValue = CommonVariable.OpenID;
                                string EmpTypeName = CommonVariable.OpenName;
                            }
                            break;
                    }
                    // Any failure while matching the default, such as a missing column, is
                    // swallowed and the control keeps whatever selection it had.
                    try
                    {
                        string DefValue = Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                        // A non-empty preset ID replaces the control's own DefaultValue outright
                        // for this search.
                        if (TempDefValue != "")
                        {
                            ///先使用预设参数默认值，当预设参数默认值在当前下拉控件中不存在时，则使用控件参数中的默认值
                            DefValue = TempDefValue;
                        }
                        if (DefValue != null)
                        {
                            // The rows are scanned in order and the first match wins; no match
                            // leaves ReturnID, ShowText and the index as they were.
                            for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                            {
                                // A preset default is matched against the ID column (first
                                // SelectValue part); the control's own default against the display column.
                                if (DefValue == Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[TempDefValue != "" ? 0 : 1]].ToString())
                                {
                                    // ReturnID takes the part 0 column and ShowText the part 1
                                    // column of the matched row; ComBoxItem_Index j points at the
                                    // same entry in ComBox_Items.
                                    Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[0]].ToString();
                                    Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1]].ToString();
                                    Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[j];
                                    Ctrl.ComBoxItem_Index = j;
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    { }
                    // Fallback for required lists: when no default matched, IsNotNull is true and
                    // the list has rows, the first row is selected, so an empty ShowText with five
                    // rows picks row 0. A DBNull IsNotNull makes Convert.ToBoolean throw, which
                    // the empty catch absorbs, leaving no selection.
                    try
                    {
                        if (Ctrl.ShowText == "" && Convert.ToBoolean(Ctrl.Ctrl_DataRow["IsNotNull"]) && Ctrl.ComBoxDataTable.Rows.Count > 0)
                        {
                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[0]].ToString();
                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[0][Ctrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1]].ToString();
                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[0];
                            Ctrl.ComBoxItem_Index = 0;
                            if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                            {
                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                            }
                        }
                    }
                    catch
                    { }
                    #endregion
                }
            }
        }

        /// <summary>
        /// 新增信息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name">新增名称</param>
        /// <param name="IsAdd">是否新增（是：新增，否：修改）</param>
        /// <param name="Key_ID_Column">ID主列</param>
        /// <param name="Key_ID_IsAuto">是否自动生成ID</param>
        /// <param name="Key_ID_Value">ID主列值</param>
        /// <param name="Key_ID_Type">ID主列值类型</param>
        /// <param name="TableName">表名</param>
        /// <param name="Add_MessageName">新增名称（新增档案时为姓名）</param>
        /// <param name="Py_ColumnName">拼音列名称</param>
        /// <param name="CtrlList">列表</param>
        /// <param name="D_Table">多单据库列表</param>
        /// <returns></returns>
        public static bool Add_NewMessage(
            Context context,
            string Add_Name,
            bool IsAdd,
            string Key_ID_Column,
            bool Key_ID_IsAuto,
            string Key_ID_Value,
            string Key_ID_Type,
            string TableName
            , string Add_MessageName
            , string Py_ColumnName
            , List<CtrlMessage> CtrlList
            , DataTable D_Table)
        {
            // Every exception below, including the duplicate-barcode message and rethrown database
            // errors, lands in the outer catch, which shows it and returns false.
            try
            {
                // Only the add path does work; with IsAdd false nothing is written and the method
                // returns true.
                if (IsAdd)
                {
                    string PY = "";
                    // The pinyin comes from the second control's ShowText, so CtrlList needs at
                    // least two entries; fewer makes the index throw into the outer catch. PY is
                    // used only by the goods-archive py_code update after the insert.
                    PY = FunctionSet.GetPY(CtrlList[1].ShowText);
                    // WHERE 1=3 is never true, so the fill returns no rows but carries the table's
                    // columns, which are used only to test which configured columns exist.
                    DataTable ColumnTable = FunctionSet.ExecuteFill(context, "select * from [" + TableName + "] where 1=3", null, true, false);
                    string Sql = "Insert into [" + TableName + "] ";
                    string ID = "";
                    string InsertColumn = "";
                    string InsertValue = "";
                    // Each entry is a pair of parameter name and value, added to the SqlCommand
                    // only after the full INSERT text is built.
                    List<object[]> Paramet = new List<object[]>();
                    for (int i = 0; i < D_Table.Rows.Count; i++)
                    {
                        bool IsShow = false;
                        // A missing IsShow value is stored as DBNull, which Convert.ToBoolean
                        // rejects, so the catch treats that column as not shown.
                        if (D_Table.Rows[i]["IsShow"] != null)
                        {
                            try
                            {
                                IsShow = Convert.ToBoolean(D_Table.Rows[i]["IsShow"]);
                            }
                            catch
                            {
                                IsShow = false;
                            }
                        }
                        string ColumnName = D_Table.Rows[i]["ColumnName"].ToString();
                        string DataType = D_Table.Rows[i]["DataType"].ToString().ToUpper();
                        // Configured columns absent from the real table are skipped entirely and
                        // never reach the INSERT.
                        if (ColumnTable.Columns.Contains(ColumnName))
                        {
                            #region 字段赋值
                            string ControlType = "";
                            if (D_Table.Rows[i]["ControlType"] != null)
                            {
                                try
                                {
                                    ControlType = D_Table.Rows[i]["ControlType"].ToString();
                                }
                                catch
                                { }
                            }
                            string DefValue = "";
                            if (D_Table.Rows[i]["DefaultValue"] != null)
                            {
                                try
                                {
                                    DefValue = D_Table.Rows[i]["DefaultValue"].ToString();
                                }
                                catch
                                { }
                            }

                            bool IsInCtrlList = false;
                            #region 处理自定义控件中的内容
                            string CtrlValue = "";
                            // A visible column with a control type takes its value from the
                            // control whose ColumnName matches case-insensitively; hidden or
                            // untyped columns fall back to DefaultValue. A visible column with no
                            // matching control keeps an empty value and IsInCtrlList stays false.
                            if (ControlType != "" & IsShow)
                            {
                                for (int j = 0; j < CtrlList.Count; j++)
                                {
                                    if (ColumnName.ToUpper() == CtrlList[j].Ctrl_DataRow["ColumnName"].ToString().ToUpper())
                                    {
                                        IsInCtrlList = true;
                                        string SelectText = CtrlList[j].CtrlName.Text.Trim();
                                        // Blank text uses the configured default; combo and select
                                        // controls contribute their ReturnID, the chosen row's ID,
                                        // rather than the shown text; other controls contribute
                                        // the trimmed text.
                                        if (SelectText == "")
                                        {
                                            CtrlValue = DefValue;
                                        }
                                        else if (ControlType.ToUpper() == "U_ComBox".ToUpper() || ControlType.ToUpper() == "U_SelectText".ToUpper())
                                        {
                                            CtrlValue = CtrlList[j].ReturnID;
                                        }
                                        else
                                        {
                                            CtrlValue = SelectText;
                                        }
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                CtrlValue = DefValue;
                            }

                            ///手动生成不可修改、不可空等

                            if (!IsInCtrlList && ColumnName.ToUpper() == Key_ID_Column.ToUpper())
                            {
                                // The key column is generated only when no control supplied it. An
                                // auto key is left out of the INSERT so the database assigns it; a
                                // manual key takes MAX+1 over rows whose item_no does not start
                                // with two letters, padded to eight digits, so a maximum of 1234
                                // gives "00001235".
                                if (Key_ID_IsAuto)
                                {
                                    #region 不用赋值
                                    continue;
                                    #endregion
                                }
                                else
                                {
                                    #region 手动生成
                                    string MaxSql = "select isnull(max(" + Key_ID_Column + "),0)+1 MaxNo from [" + TableName + "] where item_no not like '[a-zA-Z][a-zA-Z]%'";
                                    ID = FunctionSet.SqlServer_ExecuteScalar(context, null, MaxSql, true, 60, false).ToString().PadLeft(8, '0');
                                    CtrlValue = ID;
                                    #endregion
                                }
                            }
                            if (IsInCtrlList && ColumnName.ToUpper() == Key_ID_Column.ToUpper())
                            {
                                // A key typed into a control becomes ID, which the follow-up
                                // statements use as @Key_ID.
                                ID = CtrlValue;
                            }
                            //当字段为py时，拼音
                            if (ColumnName.ToUpper() == Py_ColumnName.ToUpper())
                            {
                                // The pinyin column always gets the pinyin of Add_MessageName,
                                // overriding both the control value and the default; DefValue is
                                // overwritten too so the NULL test below judges the pinyin.
                                DefValue = FunctionSet.GetPY(Add_MessageName);
                                CtrlValue = DefValue;
                            }

                            // A column is inserted unless its value is the word NULL in any case.
                            // A DefaultValue of NULL excludes the column only when no control
                            // backs it: a control holding "abc" is still inserted, while an
                            // unbacked column with default NULL is left out.
                            if ((DefValue.ToUpper() != "NULL" | IsInCtrlList) && CtrlValue.ToUpper() != "NULL")
                            {
                                // Numeric columns are tested before the keyword branches, so ToDay
                                // in an Int column is sent as a plain string parameter rather than
                                // a date.
                                if (DataType.ToUpper() == "Int".ToUpper() || DataType.ToUpper() == "Double".ToUpper())
                                {
                                    #region 数字型
                                    // Every branch appends exactly one column name and one value
                                    // expression, keeping InsertColumn and InsertValue aligned
                                    // position by position; the empty checks only decide whether a
                                    // comma comes first.
                                    if (InsertColumn == "")
                                    {
                                        InsertColumn = "" + ColumnName + "";
                                    }
                                    else
                                    {
                                        InsertColumn = InsertColumn + "," + ColumnName;
                                    }
                                    decimal NumValue;
                                    // Parsing uses the invariant culture with NumberStyles.Float:
                                    // "12.50" becomes decimal 12.50 and "1e3" becomes 1000, while
                                    // "1,000" or an empty value fails and is passed on as the
                                    // original string.
                                    if (decimal.TryParse(CtrlValue, NumberStyles.Float, CultureInfo.InvariantCulture, out NumValue))
                                    {
                                        Paramet.Add(new object[2] { "@" + ColumnName, NumValue });
                                    }
                                    else
                                    {
                                        Paramet.Add(new object[2] { "@" + ColumnName, CtrlValue });
                                    }
                                    if (InsertValue == "")
                                    {
                                        InsertValue = "@" + ColumnName;
                                    }
                                    else
                                    {
                                        InsertValue = InsertValue + ",@" + ColumnName;
                                    }
                                    #endregion
                                }
                                else if (DataType.ToUpper() == "Guid".ToUpper())
                                {
                                    #region Guid类型
                                    // Guid columns ignore the supplied value; NewID() generates
                                    // one on the server.
                                    if (InsertColumn == "")
                                    {
                                        InsertColumn = ColumnName;
                                    }
                                    else
                                    {
                                        InsertColumn = InsertColumn + "," + ColumnName;
                                    }
                                    if (InsertValue == "")
                                    {
                                        InsertValue = "NewID()";
                                    }
                                    else
                                    {
                                        InsertValue += ",NewID()";
                                    }
                                    #endregion
                                }
                                else if (CtrlValue.ToUpper() == "ToDay".ToUpper())
                                {
                                    #region 当前日期
                                    // The keyword ToDay, matched case-insensitively, is replaced
                                    // by the device's local date as a quoted yyyy-MM-dd literal,
                                    // not a parameter; ToDayTime and Time below work the same way
                                    // with a time part.
                                    if (InsertColumn == "")
                                    {
                                        InsertColumn = ColumnName;
                                    }
                                    else
                                    {
                                        InsertColumn = InsertColumn + "," + ColumnName;
                                    }
                                    if (InsertValue == "")
                                    {
                                        InsertValue = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                                    }
                                    else
                                    {
                                        InsertValue = InsertValue + ",'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                                    }
                                    #endregion
                                }
                                else if (CtrlValue.ToUpper() == "ToDayTime".ToUpper())
                                {
                                    #region 当前日期
                                    if (InsertColumn == "")
                                    {
                                        InsertColumn = ColumnName;
                                    }
                                    else
                                    {
                                        InsertColumn = InsertColumn + "," + ColumnName;
                                    }
                                    if (InsertValue == "")
                                    {
                                        InsertValue = "'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                                    }
                                    else
                                    {
                                        InsertValue = InsertValue + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                                    }
                                    #endregion
                                }
                                else if (CtrlValue.ToUpper() == "Time".ToUpper())
                                {
                                    #region 当前日期
                                    if (InsertColumn == "")
                                    {
                                        InsertColumn = ColumnName;
                                    }
                                    else
                                    {
                                        InsertColumn = InsertColumn + "," + ColumnName;
                                    }
                                    if (InsertValue == "")
                                    {
                                        InsertValue = "'" + DateTime.Now.ToString("HH:mm:ss") + "'";
                                    }
                                    else
                                    {
                                        InsertValue = InsertValue + ",'" + DateTime.Now.ToString("HH:mm:ss") + "'";
                                    }
                                    #endregion
                                }
                                else if (CtrlValue == "")
                                {
                                    #region 空
                                    // An empty value that is not a keyword is written as the
                                    // literal '' rather than bound as a parameter.
                                    if (InsertColumn == "")
                                    {
                                        InsertColumn = ColumnName;
                                    }
                                    else
                                    {
                                        InsertColumn = InsertColumn + "," + ColumnName;
                                    }
                                    if (InsertValue == "")
                                    {
                                        InsertValue = "''";
                                    }
                                    else
                                    {
                                        InsertValue += ",''";
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region 不是数字
                                    // Any other text is bound as a string parameter named after
                                    // its column, such as @item_name.
                                    if (InsertColumn == "")
                                    {
                                        InsertColumn = ColumnName;
                                    }
                                    else
                                    {
                                        InsertColumn = InsertColumn + "," + ColumnName;
                                    }
                                    Paramet.Add(new object[2] { "@" + ColumnName, CtrlValue });


                                    if (InsertValue == "")
                                    {
                                        InsertValue = "@" + ColumnName;
                                    }
                                    else
                                    {
                                        InsertValue = InsertValue + ",@" + ColumnName;
                                    }
                                    #endregion
                                }
                            }
                            #endregion
                            #endregion
                        }
                    }
                    switch (TableName.ToLower())
                    {
                        case "t_item_info":
                            // The barcode check runs only for t_item_info and only when D_Table
                            // configures an item_barcode column.
                            if (D_Table.Select("ColumnName='item_barcode'").Length > 0)
                            {
                                string CheckBarcode = "";
                                try
                                {
                                    foreach (CtrlMessage Ctrl in CtrlList)
                                    {
                                        // TableName is reused here to hold each control's column
                                        // name, so after this loop it no longer names the table;
                                        // the INSERT prefix was already built into Sql.
                                        TableName = Ctrl.Ctrl_DataRow["ColumnName"].ToString().ToLower();
                                        switch (TableName)
                                        {
                                            case "item_barcode":
                                                // The last control bound to item_barcode supplies
                                                // the text, which may list several barcodes
                                                // separated by commas.
                                                CheckBarcode = Ctrl.ShowText;
                                                break;
                                        }
                                    }
                                }
                                catch (Exception ErrBarcode)
                                {
                                }

                                // Split always returns at least one element, so the length test
                                // passes; blank entries are skipped, and an empty barcode text
                                // produces no query at all.
                                string[] BarcodeArray = CheckBarcode.Split(',');
                                string BarcodeSql = "";
                                string BarcodeStingList = "";
                                if (BarcodeArray.Length > 0)
                                {
                                    foreach (string Bar in BarcodeArray)
                                    {
                                        if (string.IsNullOrWhiteSpace(Bar)) continue;
                                        // Single quotes are doubled before the barcode is placed
                                        // inside a quoted SQL literal.
                                        string SafeBar = Bar.Replace("'", "''");
                                        if (string.IsNullOrWhiteSpace(BarcodeSql))
                                        {
                                            // The first barcode is looked up in t_item_unit, and
                                            // each later one in t_item_info joined by UNION ALL;
                                            // "A,B" yields a select of 'A' from t_item_unit
                                            // followed by a select of 'B' from t_item_info.
                                            BarcodeSql = BarcodeSql + "select '" + SafeBar + "'barcode from t_item_unit where item_barcode in('" + SafeBar + "') " + Environment.NewLine;
                                        }
                                        else
                                        {
                                            BarcodeSql = BarcodeSql + "union all" + Environment.NewLine;
                                            BarcodeSql = BarcodeSql + "select '" + SafeBar + "'barcode from t_item_info where item_barcode in('" + SafeBar + "') " + Environment.NewLine;
                                        }
                                    }
                                    DataTable BarcodeDataTable = null;
                                    // A failure of the lookup is swallowed, which leaves
                                    // BarcodeStingList empty and lets the insert proceed.
                                    try
                                    {
                                        // With no query built the table stays null and the
                                        // duplicate check finds nothing.
                                        BarcodeDataTable = string.IsNullOrWhiteSpace(BarcodeSql) ? null : FunctionSet.ExecuteFill(context, BarcodeSql, false, true, false);
                                        if (BarcodeDataTable != null && BarcodeDataTable.Rows.Count > 0)
                                        {
                                            foreach (DataRow R in BarcodeDataTable.Rows)
                                            {
                                                // Each returned row is one barcode already on file,
                                                // and each is listed on its own line.
                                                BarcodeStingList = BarcodeStingList + "条码[" + R["barcode"].ToString() + "]" + Environment.NewLine;
                                            }
                                        }
                                        BarcodeDataTable?.Dispose();
                                        BarcodeDataTable = null;
                                    }
                                    catch (Exception ErrBarcode)
                                    {
                                    }
                                    // Any hit throws before the transaction starts, so nothing is
                                    // written and the outer catch shows the list of barcodes.
                                    if (!string.IsNullOrWhiteSpace(BarcodeStingList))
                                    {
                                        BarcodeStingList = BarcodeStingList + "已经存在!";
                                        throw new Exception(BarcodeStingList);
                                    }
                                }
                            }
                            break;
                    }
                    // The shared connection is reset before use; the command and every statement
                    // below run on DataBaseConnection.SqlConn inside the transaction begun next.
                    FunctionSet.ReSet_SqlServer_Connection();
                    SqlCommand sqlcmd = new SqlCommand("", DataBaseConnection.SqlConn);
                    sqlcmd.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                    try
                    {
                        ///SQL语句拼接完整
                        sqlcmd.CommandText = Sql + "(" + InsertColumn + ") Values (" + InsertValue + ")";
                        ///参数赋值
                        for (int i = 0; i < Paramet.Count; i++)
                        {
                            object[] s = Paramet[i];
                            // AddWithValue infers each SQL type from the value, so numbers parsed
                            // above go as decimal and the remaining values as text.
                            sqlcmd.Parameters.AddWithValue(s[0].ToString(), s[1]);
                        }
                        // If create_user or modify_user were bound as parameters, their values are
                        // replaced by the logged-in OpenID whatever the form held; columns written
                        // as literals are not affected.
                        if (sqlcmd.Parameters.Contains("@create_user"))
                        {
                            sqlcmd.Parameters["@create_user"].Value = CommonVariable.OpenID;
                        }
                        if (sqlcmd.Parameters.Contains("@modify_user"))
                        {
                            sqlcmd.Parameters["@modify_user"].Value = CommonVariable.OpenID;
                        }
                        ///SQL语句执行
                        sqlcmd.ExecuteNonQuery();
                        // Clearing removes the INSERT parameters before @Key_ID and the others are
                        // added for the follow-up statements.
                        sqlcmd.Parameters.Clear();
                        if (Key_ID_IsAuto)
                        {
                            // @@IDENTITY returns the last identity value generated on this
                            // connection, and it is padded to eight digits: 57 becomes "00000057".
                            sqlcmd.CommandText = "select @@identity";
                            //自动生成
                            ID = sqlcmd.ExecuteScalar().ToString().PadLeft(8, '0'); ;
                        }

                        // For manual keys ID holds the typed key or the MAX+1 value. If neither path set it, the
                        // follow-up statements match on an empty key.
                        sqlcmd.Parameters.AddWithValue("@Key_ID", ID);
                        // A null OpenID is sent as an empty string so the parameter always has a
                        // value.
                        sqlcmd.Parameters.AddWithValue("@Oper_User", CommonVariable.OpenID ?? "");
                        sqlcmd.Parameters.AddWithValue("@Computer_Name", "机器号：" + CommonVariable.Android_Number);
                        // Add_Name is matched exactly here; names other than these three get no
                        // follow-up statement.
                        switch (Add_Name)
                        {
                            case "新增商品档案":
                                sqlcmd.Parameters.AddWithValue("@Py_Code", PY ?? "");
                                // Only the goods-archive path uses PY, the pinyin of the second
                                // control computed at the start.
                                sqlcmd.CommandText = "update t_item_info set py_code  = @Py_Code where item_no = @Key_ID";
                                sqlcmd.ExecuteNonQuery();

                                // Copies the new item into t_item_unit as a unit row with
                                // unit_type 0 and pack 1.0, prices taken from the item, is_cg and
                                // is_pf set to 1, and the other flags and z1 to z9 prices set to
                                // 0.
                                sqlcmd.CommandText = "insert into t_item_unit(item_no,unit_type,item_pack,item_size,item_unit_no,item_barcode,item_in_price,item_sale_price,item_vip_price,item_pf_price,item_dist_price,is_cg,is_pf,is_dist,is_integral,is_stop,item_z1_price,item_z2_price,item_z3_price,item_z4_price,item_z5_price,item_z6_price,item_z7_price,item_z8_price,item_z9_price) select item_no,0 unit_type,1.0 item_pack,item_size,item_unit_no,item_barcode,item_in_price,item_sale_price,item_vip_price,item_pf_price,item_dist_price,1 is_cg,1 is_pf,0 is_dist,0 is_integral,0 is_stop,0 item_z1_price,0 item_z2_price,0 item_z3_price,0 item_z4_price,0 item_z5_price,0 item_z6_price,0 item_z7_price,0 item_z8_price,0 item_z9_price From t_item_info where item_no=@Key_ID";

                                sqlcmd.ExecuteNonQuery();

                                // Writes a log row built from the inserted item's subno, name and
                                // item_no, with the operator and device name parameters.
                                sqlcmd.CommandText = "insert into t_sys_log(oper_date,user_id,computer_name,module_name,description,memo) select getdate() [oper_date],@Oper_User [user_id],@Computer_Name [computer_name],'商品档案' module_name,'新增商品['+item_subno+'.'+item_name+']，商品内码['+item_no+']' [description],'新增' [memo] From t_item_info where item_no=@Key_ID";
                                sqlcmd.ExecuteNonQuery();
                                break;
                            case "新增货商档案":
                                // The supplier and customer paths only log, reading sup_no and
                                // sup_name, or cust_no and cust_name, of the row matching @Key_ID.
                                sqlcmd.CommandText = "insert into t_sys_log(oper_date,user_id,computer_name,module_name,description,memo) select getdate() [oper_date],@Oper_User [user_id],@Computer_Name [computer_name],'货商档案' module_name,'新增货商['+sup_no+'.'+sup_name+']' [description],'新增' [memo] From t_sup_info where sup_no=@Key_ID";
                                sqlcmd.ExecuteNonQuery();
                                break;
                            case "新增客户档案":
                                sqlcmd.CommandText = "insert into t_sys_log(oper_date,user_id,computer_name,module_name,description,memo) select getdate() [oper_date],@Oper_User [user_id],@Computer_Name [computer_name],'客户档案' module_name,'新增客户['+cust_no+'.'+cust_name+']' [description],'新增' [memo] From t_cust_info where cust_no=@Key_ID";
                                sqlcmd.ExecuteNonQuery();
                                break;
                        }

                        // The commit comes only after every follow-up statement succeeds, so a
                        // failure in the unit copy or a log write also undoes the insert.
                        sqlcmd.Transaction.Commit();
                        sqlcmd.Dispose();
                    }
                    catch (Exception Err)
                    {
                        try
                        {
                            // Rollback and disposal failures are ignored so that the original
                            // error is the one rethrown.
                            sqlcmd.Transaction.Rollback();
                            sqlcmd.Dispose();
                        }
                        catch
                        {
                        }
                        // Only the message is carried into the new exception, which the outer
                        // catch then reports.
                        throw new Exception(Err.Message);
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                // The error is shown with the entry name, and false signals the failure to the
                // caller.
                FunctionSet.MessgeError(context, err, "", "", "新增<" + Add_Name + ">", true);
                return false;
            }
        }

        /// <summary>
        /// 信息录入编辑框Entry
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name">新增名称</param>
        /// <param name="CtrlList">录入中所有控件集合</param>
        /// <param name="Ctrl_D_GoodsClass">商品分类控件数据</param>
        /// <param name="Ctrl_D_Code">编码控件数据</param>
        /// <param name="Curr_Ctrl">当前控件</param>
        public static void Message_Add_EditText_Enter_After(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code, ref CtrlMessage Curr_Ctrl)
        {

        }
    }
}
