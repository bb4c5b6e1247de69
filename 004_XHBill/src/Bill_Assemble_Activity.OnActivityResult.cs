/*
 * Handles results returned to the assembly-bill activity from other screens, branching on
 * requestCode. Code 0 applies a picker's choice to a main or detail control: it copies the return
 * and display values named in the control's Adden2 setting, refreshes the EditText and runs
 * Btn_Select_After. For the goods-name detail control it also clears the detail fields and adds a
 * goods line through Select_GoodsID. Code 1 loads a saved bill by ID from local SQLite or from SQL
 * Server, turns Guid columns into strings, numbers the detail rows, binds both grids, keeps copies
 * of the details and may reset and refill the temporary edit tables. Picker results arrive through
 * the global FentaRix.Global_Variables.Struct_SelectData, which the picker fills before returning;
 * code 88 and multi-select results only show a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Runtime;
using System.Threading.Tasks;
namespace XH_Bill
{
    /// <summary>
    /// 装配工单的界面,只是使用同两个表,不使用界面,
    /// 所以内部直接引用了 Bill_Activity 这个类里面的类型
    /// </summary>
    public partial class Bill_Assemble_Activity : Activity
    {

        #region 事件

        /// <summary>
        /// 界面回调
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Reset before the try, so every return path leaves the global dialog flag cleared,
            // including early returns and errors.
            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
            try
            {
                // The three requestCode checks are separate ifs, but only one value can match, so
                // exactly one branch or none runs.
                if (requestCode == 0)  //选择返回值
                {
                    // IsSelect is a global flag set by the app's own selection screen; when it is
                    // false the result is ignored.
                    if (!FentaRix.Global_Variables.Struct_SelectData.IsSelect)  //不是安卓选择器
                        return;
                    // Index encodes both the list and the position: zero or more points into
                    // M_CtrlList, and a negative value stands for detail position -(100 + n). If
                    // the extra is missing, the default -1 goes to the detail branch as -99, the
                    // list indexer throws, and the outer handler reports it.
                    int Index = data.GetIntExtra("Index", -1);
                    FentaRix.Struct_Class.CtrlMessage CtrlMessage;
                    List<FentaRix.Struct_Class.CtrlMessage> CtrlList;
                    // Tells Btn_Select_After which control list the selected control belongs to.
                    bool IsMain = true;
                    if (Index >= 0)
                    {
                        CtrlMessage = M_CtrlList[Index];
                        CtrlList = M_CtrlList;
                    }
                    else
                    {
                        // Example: -103 gives Math.Abs(-103) - 100 = 3, so D_CtrlList[3] is used.
                        Index = Math.Abs(Index) - 100;
                        CtrlMessage = D_CtrlList[Index];
                        CtrlList = D_CtrlList;
                        IsMain = false;
                    }

                    // Single-select results arrive in Select_DataRow, and multi-select results
                    // arrive in SelectDataTable.
                    if (!FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox) //非选择多个
                    {
                        // A null row means nothing was picked, so the control and its values stay
                        // unchanged.
                        if (FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
                        {

                            // Stored on the control first so the hook and M_Ctrl_SetValue below
                            // can read the whole chosen row, not just the two copied values.
                            CtrlMessage.Ctrl_SelectDataRow = FentaRix.Global_Variables.Struct_SelectData.Select_DataRow;
                            #region 检查是否配置正确

                            // In debug mode only, this checks that Adden2
                            // ("returnColumn,displayColumn") names two columns that exist in the
                            // picker's row table. Any failure is shown and then rethrown, so the
                            // rest of the selection is skipped.
                            if (FentaRix.Global_Variables.IsDebugState)
                            {
                                try
                                {
                                    // An Adden2 value with fewer than two comma-separated entries
                                    // makes BackStr[1] throw, and the catch below handles it the
                                    // same way as a missing column.
                                    string[] BackStr = CtrlMessage.Ctrl_DataRow["Adden2"].ToString().Split(',');
                                    string CtrlName = CtrlMessage.Ctrl_DataRow["CtrlName"].ToString();
                                    string DataColumnName = CtrlMessage.Ctrl_DataRow["DataColumnName"].ToString();
                                    if (!CtrlMessage.Ctrl_SelectDataRow.Table.Columns.Contains(BackStr[0].ToString()))
                                        throw new Exception("返回列:" + CtrlName + "" + Environment.NewLine + "SQLID:" + DataColumnName + "" + Environment.NewLine + "[Adden2]第一个返回值不包含列名:" + BackStr[0].ToString() + "");
                                    if (!CtrlMessage.Ctrl_SelectDataRow.Table.Columns.Contains(BackStr[1].ToString()))
                                        throw new Exception("返回列:" + CtrlName + "" + Environment.NewLine + "SQLID:" + DataColumnName + "" + Environment.NewLine + "[Adden2]第一个返回值不包含列名:" + BackStr[1].ToString() + "");
                                }
                                catch (Exception ex)
                                {
                                    // After the debug message the exception is rethrown and
                                    // reaches the outer handler at the end of the method, which
                                    // reports it a second time.
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this,ex, ex.Message, "调试信息", BillName + "-界面-BUG-1", true);
                                    throw new Exception(ex.Message, ex);
                                }
                            }
                            #endregion

                            try //获取值
                            {
                                // Example: Adden2 "GoodsID,GoodsName" sets ReturnID to the text of
                                // row["GoodsID"]. If this fails, an error is shown but processing
                                // continues, and ReturnID keeps its earlier value.
                                CtrlMessage.ReturnID = CtrlMessage.Ctrl_SelectDataRow[CtrlMessage.Ctrl_DataRow["Adden2"].ToString().Split(',')[0].ToString()].ToString();//获取选择 返回值 放到ReturnID
                            }
                            catch
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this,null, "Adden2-返回值-无效" + CtrlMessage.Ctrl_DataRow["Adden2"].ToString().Split(',')[0].ToString() + "-请设置正确", "", "", true);
                            }
                            try
                            {
                                // The second Adden2 entry gives the text shown in the control. On
                                // failure ShowText keeps its earlier value and processing
                                // continues.
                                CtrlMessage.ShowText = CtrlMessage.Ctrl_SelectDataRow[CtrlMessage.Ctrl_DataRow["Adden2"].ToString().Split(',')[1].ToString()].ToString();//获取选择 显示值 放到ShowText
                            }
                            catch
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this,null, "Adden2-返回值-无效" + CtrlMessage.Ctrl_DataRow["Adden2"].ToString().Split(',')[1].ToString() + "-请设置正确", "", "", true);
                            }
                            // CtrlName holds the view object itself; if it is not an EditText the
                            // cast throws and the outer handler reports it.
                            EditText EditText = (EditText)CtrlMessage.CtrlName;
                            // The assignment is skipped when the text is already equal, so
                            // text-change listeners are not triggered for an unchanged value.
                            if (EditText.Text != CtrlMessage.ShowText)
                            {
                                EditText.Text = CtrlMessage.ShowText;
                            }

                            //------------------------特殊的特殊写法------------------开始
                            try
                            {
                                // Per-bill hook after a selection, receiving the control by ref so
                                // it can change it. Its exceptions are wrapped with the hook name
                                // and end this selection in the outer handler.
                                Btn_Select_After(ref CtrlMessage, IsMain);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("界面[Btn_Select_After]异常:" + Environment.NewLine + ex.Message, ex);
                            }
                            //------------------------特殊的特殊写法------------------结束


                            try
                            {
                                // Only the goods-name detail control starts adding a goods line.
                                // Any exception inside this try is swallowed, so the main-list
                                // check below still runs.
                                if (CtrlMessage.Equals(Ctrl_D_GoodsName))
                                {
                                    //--------------------------清除那部分数据----------开始
                                    Clear_D_CtrlListText_Value(true, 2);
                                    // Values are cleared first, then the on-screen text, both with
                                    // the same (true, 2) arguments. The load branch uses (false,
                                    // 0) instead.
                                    Clear_D_CtrlListText_UI(true, 2);
                                    //--------------------------清除那部分数据----------结束

                                    string BarCodeStr = "MATE";  //-- 还需要匹配这个条码资料
                                    try
                                    {
                                        BarCodeStr = FentaRix.Global_Variables.Struct_SelectData.Select_DataRow["BarCode"].ToString();
                                    }
                                    catch
                                    {
                                    }
                                    if (BarCodeStr == null)
                                        BarCodeStr = "";
                                    // Null, empty and the choose-one text are all treated as
                                    // having no barcode.
                                    if (BarCodeStr == "" || BarCodeStr == FentaRix.Global_Variables.CommonVariable.DataTable_ChooseOne_String)
                                    {
                                        BarCodeStr = "MATE";
                                    }
                                    // When User_Change is set, Select_BarCode_Before can veto
                                    // adding the line. A veto with an empty ErrStr is silent.
                                    if (User_Change != null)
                                    {
                                        string ErrStr = "";
                                        // The hook receives the chosen goods ReturnID and can fill
                                        // ErrStr to explain a refusal.
                                        if (User_Change.Select_BarCode_Before(this,false, CtrlMessage.ReturnID, ref ErrStr))
                                        {
                                            // Select_GoodsID receives the resolved barcode
                                            // together with the full picked row.
                                            Select_GoodsID(this, "", "", BarCodeStr, CtrlMessage.Ctrl_SelectDataRow);
                                        }
                                        else
                                        {
                                            if (ErrStr != "")
                                            {
                                                FentaRix.Global_Variables.FunctionSet.MessgeError(this,null, ErrStr, "", "",true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //-- 插入新明细资料
                                        Select_GoodsID(this,"", "", BarCodeStr, CtrlMessage.Ctrl_SelectDataRow);
                                    }


                                }
                            }
                            catch
                            {

                            }
                            // Detail controls stop here: only controls in M_CtrlList go on to
                            // M_Ctrl_SetValue.
                            if (!M_CtrlList.Contains(CtrlMessage))
                                return;
                            // In this branch CtrlList is M_CtrlList, passed by ref so
                            // M_Ctrl_SetValue can update the list.
                            M_Ctrl_SetValue(CtrlMessage, ref CtrlList);
                        }

                    }
                    else //----------------------------------------------------------------------选择多个-------------------------------------------
                    {
                        // Multi-select result: when SelectDataTable has rows, a progress dialog is
                        // shown. All exceptions here are swallowed.
                        try
                        {
#pragma warning disable CS0665 // 赋值运算在条件表达式内使用，请考虑改用 "if" 语句。 (https://msdn.microsoft.com/query/roslyn.query?appId=Roslyn&k=k(CS0665))
                            if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null && FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 0)
                            {
                                #region 显示档案
                                #region 工作
                                var NewShowDialog = new FentaRix.User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                                // IsThreadGO is an activity field set true as the dialog opens;
                                // the Cancel button sets it false and closes the dialog.
                                IsThreadGO = true;
                                NewShowDialog.SetTitle("系统操作");
                                NewShowDialog.SetMessage("正在读取主数据, 请等待...");
                                NewShowDialog.SetButton("取消", delegate
                                {
                                    IsThreadGO = false;
                                    NewShowDialog.Dismiss();
                                });
                                // Not cancelable, so back presses and outside taps leave it open;
                                // only the Cancel button closes it.
                                NewShowDialog.SetCancelable(false);
                                NewShowDialog.Show();
                                Task.Factory.StartNew(delegate
                                {
                                    //无
                                });
                                #endregion
                                #endregion
                            }
#pragma warning restore CS0665 // 赋值运算在条件表达式内使用，请考虑改用 "if" 语句。 (https://msdn.microsoft.com/query/roslyn.query?appId=Roslyn&k=k(CS0665))
                        }
                        catch
                        {

                        }
                    }

                }
                // Request 1 returns a saved bill's main ID under "Back" and an "IsPDA" flag that
                // decides where the bill is read from. Errors in this branch are reported as a
                // data-source load error and are not rethrown.
                if (requestCode == 1)  //加载返回值
                {
                    try
                    {
                        string BackStr = "";
                        try
                        {
                            BackStr = data.GetStringExtra("Back");
                        }
                        catch
                        {

                        }
                        // An empty ID means no bill was chosen, so the current form is left as it
                        // is.
                        if (BackStr == "")
                            return;

                        // Main and detail fields are cleared before loading, so nothing from the
                        // previous bill is shown with the new one.
                        Clear_M_CtrlListText(true);
                        //-----------------------------清除明细-----------开始
                        Clear_D_CtrlListText_Value(false, 0);
                        Clear_D_CtrlListText_UI(false, 0);
                        //-----------------------------清除明细-----------结束


                        M_Main_ID = BackStr;
                        // Chooses the SQLite or SQL Server source below, and is also passed to the
                        // customization hooks and the temporary save.
                        IsCheck_IsPDA = data.GetBooleanExtra("IsPDA", false);
                        // Marks the form as editing an existing bill rather than creating one.
                        IsNewBill = false;
                        // Group1 is called directly as an event handler, with a null sender and
                        // null args.
                        if (GroupState2)  //打开就显示基本
                        {
                            Group1(null, null);
                        }

                        // The title suffix follows the device-wide System_IsPDA setting, not the
                        // IsPDA flag of the loaded bill.
                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                        {
                            Title = BillName + "[PDA]";
                        }
                        else
                        {
                            Title = BillName + "[PC]";
                        }

                        #region --加--

                        if (IsCheck_IsPDA)
                        {
                            // Local path: three SQLite reads for the same ID, one from the main
                            // table, one from the detail table and one from the detail table with
                            // the "_B" suffix. The ID is formatted by SetSqliteValue according to
                            // M_ID_ColumnType, because the detail foreign key holds the same
                            // value.
                            M_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.PrintStockGlobal_Data, "select * from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "", true, "", 60, false, true);
                            D_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.PrintStockGlobal_Data, "select * from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "", true, "", 60, false, true);
                            D_DataTable2 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.PrintStockGlobal_Data, "select * from " + D_TableName_CE + "_B where " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "", true, "", 60, false, true);
                        }
                        else
                        {
                            string W_FMStr = "";
                            // Server path: the customization hook may return a replacement main
                            // query. A null or empty result falls back to the configured SqlStr,
                            // which is then wrapped as derived table SqlafTable1 and filtered by
                            // the ID.
                            string BillView_Select_SqlStr_ = User_ChangeClass.Bill_Select_SqlStr(this, false, BillName, "", M_SqlRow["SqlStr"].ToString().Trim(), "", true, null, ref W_FMStr, true);
                            if (BillView_Select_SqlStr_ == null) BillView_Select_SqlStr_ = "";
                            if (BillView_Select_SqlStr_ == "") BillView_Select_SqlStr_ = M_SqlRow["SqlStr"].ToString().Trim();
                            // Same fallback for the detail query, except that this hook also
                            // receives the bill ID.
                            string D_SqlStr = User_ChangeClass.Bill_Select_SqlStr_D(this, false, BillName, "", D_SqlRow["SqlStr"].ToString().Trim(), M_Main_ID);
                            if (D_SqlStr == null) D_SqlStr = "";
                            if (D_SqlStr == "") D_SqlStr = D_SqlRow["SqlStr"].ToString().Trim();

                            M_DataTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, "Select * From (" + BillView_Select_SqlStr_ + ") SqlafTable1 Where " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "", true, "", 60, false);
                            D_DataTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, "Select * From (" + D_SqlStr + ") SqlafTable1 Where " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "", true, "", 60, false);
                            // The server path fills no second detail table, so D_DataTable2
                            // becomes an empty table with its previous schema, or a new table with
                            // no columns. PDA_RowNum is added to it further down.
                            D_DataTable2 = D_DataTable2 != null ? D_DataTable2.Clone() : new DataTable();
                            if (User_Change != null)
                            {
                                // Runs only on the server path, after both server tables are
                                // filled.
                                User_Change.SelectBill_Server(this, BillName);
                            }
                        }


                        #endregion

                        // M_GuidColumns and D_GuidColumns are semicolon-separated column names,
                        // e.g. "AGuid;BGuid". Any listed column typed Guid is turned into a string
                        // column. A column's DataType cannot change once the table holds rows, so
                        // the code retypes an empty clone and copies the rows into it.
                        if (!String.IsNullOrWhiteSpace(M_GuidColumns) || !String.IsNullOrWhiteSpace(D_GuidColumns))
                        {
                            if (!String.IsNullOrWhiteSpace(M_GuidColumns))
                            {
                                string[] M_GuidColumnStr = M_GuidColumns.Split(';');
                                // Clone copies only the schema, so the column types can still be
                                // changed on it.
                                DataTable M_DataTable_DataTypeSet1 = M_DataTable.Clone();
                                bool IsDataTypeSet = false;
                                foreach (string Str in M_GuidColumnStr)
                                {
                                    if (M_DataTable_DataTypeSet1.Columns.Contains(Str))
                                    {
                                        DataColumn NowDC = M_DataTable_DataTypeSet1.Columns[Str];
                                        // Only columns whose type name is "Guid" (any letter case)
                                        // are retyped; listed names that are missing or have
                                        // another type are ignored.
                                        if (NowDC.DataType.Name.ToUpper() == "Guid".ToUpper())
                                        {
                                            IsDataTypeSet = true;
                                            NowDC.DataType = typeof(string);
                                        }
                                    }
                                }
                                // If no column was retyped, the original table is kept and the
                                // rows are not copied.
                                if (IsDataTypeSet)
                                {
                                    foreach (DataRow DR in M_DataTable.Rows)
                                    {
                                        M_DataTable_DataTypeSet1.Rows.Add(DR.ItemArray);
                                    }
                                    M_DataTable = M_DataTable_DataTypeSet1;
                                }
                            }
                            // Same string conversion for the detail table, using the detail column
                            // list.
                            if (!String.IsNullOrWhiteSpace(D_GuidColumns))
                            {
                                string[] D_GuidColumnStr = D_GuidColumns.Split(';');
                                DataTable D_DataTable_DataTypeSet1 = D_DataTable.Clone();
                                bool IsDataTypeSet = false;
                                foreach (string Str in D_GuidColumnStr)
                                {
                                    if (D_DataTable_DataTypeSet1.Columns.Contains(Str))
                                    {
                                        DataColumn NowDC = D_DataTable_DataTypeSet1.Columns[Str];
                                        if (NowDC.DataType.Name.ToUpper() == "Guid".ToUpper())
                                        {
                                            IsDataTypeSet = true;
                                            NowDC.DataType = typeof(string);
                                        }
                                    }
                                }
                                if (IsDataTypeSet)
                                {
                                    foreach (DataRow DR in D_DataTable.Rows)
                                    {
                                        D_DataTable_DataTypeSet1.Rows.Add(DR.ItemArray);
                                    }
                                    D_DataTable = D_DataTable_DataTypeSet1;
                                }
                            }
                        }

                        // PDA_RowNum is an int column that holds each row's position. It is added
                        // here if missing and filled after the hooks run.
                        if (!D_DataTable.Columns.Contains(FentaRix.Global_Variables.CommonVariable.PDA_RowNum))
                        {
                            D_DataTable.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                        }
                        if (D_DataTable2 != null)
                        {
                            // Only D_GuidColumns affects the second detail table, even though the
                            // outer condition also accepts M_GuidColumns.
                            if (!String.IsNullOrWhiteSpace(M_GuidColumns) || !String.IsNullOrWhiteSpace(D_GuidColumns))
                            {

                                // Same clone, retype and copy steps as for D_DataTable, applied to
                                // the second detail table.
                                if (!String.IsNullOrWhiteSpace(D_GuidColumns))
                                {
                                    string[] D_GuidColumnStr = D_GuidColumns.Split(';');
                                    DataTable D_DataTable_DataTypeSet1 = D_DataTable2.Clone();
                                    bool IsDataTypeSet = false;
                                    foreach (string Str in D_GuidColumnStr)
                                    {
                                        if (D_DataTable_DataTypeSet1.Columns.Contains(Str))
                                        {
                                            DataColumn NowDC = D_DataTable_DataTypeSet1.Columns[Str];
                                            if (NowDC.DataType.Name.ToUpper() == "Guid".ToUpper())
                                            {
                                                IsDataTypeSet = true;
                                                NowDC.DataType = typeof(string);
                                            }
                                        }
                                    }
                                    if (IsDataTypeSet)
                                    {
                                        foreach (DataRow DR in D_DataTable2.Rows)
                                        {
                                            D_DataTable_DataTypeSet1.Rows.Add(DR.ItemArray);
                                        }
                                        D_DataTable2 = D_DataTable_DataTypeSet1;
                                    }
                                }
                            }

                            if (!D_DataTable2.Columns.Contains(FentaRix.Global_Variables.CommonVariable.PDA_RowNum))
                            {
                                D_DataTable2.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                            }
                        }
                        // These hooks get the tables and control lists by ref and may replace
                        // them, so they run before row numbering and grid binding.
                        User_ChangeClass.Set_Select_M_Table(this, IsCheck_IsPDA, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                        User_ChangeClass.Set_Select_D_Table(this, IsCheck_IsPDA, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false, M_Main_ID);



                        // Requires at least one main row; if the ID matches none, this index
                        // throws and the load ends in this branch's handler with the form already
                        // cleared.
                        DataRowToClass(M_DataTable.Rows[0]);
                        //-1.------最后赋值索引号
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            // Numbers rows in their final order after the hooks; for example,
                            // three rows get 0, 1 and 2.
                            D_DataTable.Rows[i][FentaRix.Global_Variables.CommonVariable.PDA_RowNum] = i;
                        }
                        GridView1.Set_SourceDataTable(D_DataTable, false,"", 0, 0, 0, "", "");


                        //-2.------最后赋值索引号
                        for (int i = 0; i < D_DataTable2.Rows.Count; i++)
                        {
                            D_DataTable2.Rows[i][FentaRix.Global_Variables.CommonVariable.PDA_RowNum] = i;
                        }
                        // The second grid is bound the same way; on the server path its table has
                        // no rows.
                        GridView2.Set_SourceDataTable(D_DataTable2, false, "", 0, 0, 0, "", "");


                        // Copy includes the data, so later edits to the bound tables do not change
                        // these copies.
                        D_DataTable_old = D_DataTable.Copy();
                        D_DataTable_old2 = D_DataTable2.Copy();
                        //-----------------------------------------------------第二种缓存-----用来判断数量加减-----1-------结束

                        #region //-----------------------------------------------------第三种缓存-----用来将数量不大于BOM的数量-----1-------开始
                        try
                        {
                            // Only when Temporary_Change_BackUp is set: the four temporary tables
                            // derived from D_TableName_CE are emptied, the hook runs, and both
                            // detail tables are saved again. Any exception is swallowed so the
                            // load continues.
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                            {
                                #region 打开时重新建表(默认不保留)
                                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.PrintStockGlobal_Data, "Delete From  " + D_TableName_CE + "_Editd", false, 60, false, true);
                                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.PrintStockGlobal_Data, "Delete From  " + D_TableName_CE + "_EditdOld", false, 60, false, true);
                                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.PrintStockGlobal_Data, "Delete From  " + D_TableName_CE + "_EditdB", false, 60, false, true);
                                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.PrintStockGlobal_Data, "Delete From  " + D_TableName_CE + "_EditdBOld", false, 60, false, true);
                                if (User_Change != null)
                                {
                                    User_Change.Bill_TemporaryDel_Last(this, BillName, false); //--每次打开是否需要清除
                                }

                                #endregion

                                #region 主缓存1-保存一次数据
                                // The second table is saved under the "_B" name, the same suffix
                                // its SQLite table uses, with the same bill ID and PDA flag.
                                FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_ALLSave(this, D_TableName_CE, D_DataTable, M_Main_ID, IsCheck_IsPDA);
                                FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_ALLSave(this, D_TableName_CE + "_B", D_DataTable2, M_Main_ID, IsCheck_IsPDA);
                                #endregion
                            }
                        }
                        catch
                        {
                        }
                        #endregion

                        if (User_Change != null)
                        {
                            try
                            {
                                // Runs after the grids and temporary copies are ready, with the
                                // loaded main row. Exceptions are wrapped with the hook name and
                                // reported by this branch's handler.
                                User_Change.Chnage_Bill_SelecAfter(this, BillName, ref M_CtrlList, ref D_CtrlList, M_DataTable.Rows[0]);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("界面[Change_Bill_SelecAfter]异常:" + ex.Message, ex);
                            }
                        }
                        if (User_Change != null)
                        {
                            try
                            {
                                // Runs after the previous hook and receives only the main control
                                // list and the main row.
                                User_Change.Chnage_Bill_CtrlIsEdit(this, BillName, ref M_CtrlList, M_DataTable.Rows[0]);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("界面[Chnage_Bill_CtrlIsEdit]异常:" + ex.Message, ex);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // BillName may be null, so an empty string is passed instead.
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this,ex, "", "界面加载数据源异常!", BillName ?? "", true);
                    }
                }
                // Request 88 only shows the progress dialog when SelectDataTable has rows; this
                // method does nothing else for it.
                if (requestCode == 88)  //回调，用来打印明细
                {
                    try
                    {
#pragma warning disable CS0665 // 赋值运算在条件表达式内使用，请考虑改用 "if" 语句。 (https://msdn.microsoft.com/query/roslyn.query?appId=Roslyn&k=k(CS0665))
                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null && FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 0)
                        {
                            #region 显示档案
                            #region 工作
                            var NewShowDialog = new FentaRix.User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
                            IsThreadGO = true;
                            NewShowDialog.SetTitle("系统操作");
                            NewShowDialog.SetMessage("正在读取主数据, 请等待...");
                            NewShowDialog.SetButton("取消", delegate
                            {
                                IsThreadGO = false;
                                NewShowDialog.Dismiss();
                            });
                            // As in the multi-select branch, only the Cancel button closes the
                            // dialog and clears IsThreadGO.
                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();
                            Task.Factory.StartNew(delegate
                            {
                            });
                            #endregion
                            #endregion
                        }
#pragma warning restore CS0665 // 赋值运算在条件表达式内使用，请考虑改用 "if" 语句。 (https://msdn.microsoft.com/query/roslyn.query?appId=Roslyn&k=k(CS0665))
                    }
                    catch
                    {
                        
                    }
                }
            }
            catch(Exception ex)
            {
                // Catches anything not handled inside, including the rethrown debug check and the
                // wrapped hook errors, and reports it as debug information with the bill name or
                // an empty string.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this,ex, "", "调试信息", BillName ?? "", true);
            }
        }
        #endregion
    }
}
