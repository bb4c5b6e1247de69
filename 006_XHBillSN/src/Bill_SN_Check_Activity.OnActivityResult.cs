/*
 * Handles the results that other screens return to this bill serial-number check screen, branching
 * on the request code. Code 0 applies a pick from a selection screen to a header or detail
 * control. A single row copies an ID and display text, runs the after-select hooks and, for the
 * goods control, starts a background load; a multi-select table is handed to a background
 * DoubleGoodsState job. Code 1 clears the form and reloads an existing bill through a
 * Generic_Int_Task whose background and post-execute events are wired to a LoadTaskState. Code 2
 * builds a new bill from a referenced one: it runs the passed SQL, maps columns through the XML
 * layout rows, seeds expected detail rows and serial tables, fills header defaults and can mirror
 * the result into SQLite temporary tables. Code 11 stores a returned column-layout string and
 * refreshes the detail adapter.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using FentaRix;
using XH_Bill;
using static FentaRix.Global_Variables;
using XH_Bill_SN;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // The dialog-open flag is reset first, so it is cleared even when a branch below
                // returns early.
                CommonVariable.System_IsDialogState = false;

                //选择单号
                if (requestCode == 0)
                {
                    //选择状态不正确
                    if (global::FentaRix.Global_Variables.Struct_SelectData.IsSelect == false)
                    {
                        // The selection screen reported no valid pick, so no control or table is
                        // touched.
                        return;
                    }

                    //返回的控件编码
                    int ReturnCtrlID = data.GetIntExtra("Code", -1);

                    // -1 is the default when the "Code" extra is absent, so it means there is no
                    // target control.
                    if (ReturnCtrlID == -1)
                    {
                        return;
                    }

                    //表身控件
                    Struct_Class.CtrlMessage Ctrl = null;
                    // D_List is whichever list the control came from, and it is passed by ref to
                    // M_Ctrl_SetValue at the end of the single-pick path.
                    List<Struct_Class.CtrlMessage> D_List = null;

                    // Tells Btn_Select_After whether the picked control is a header control (true)
                    // or a detail control (false).
                    bool IsM_Ctrl = true;

                    // The sign of the code selects the list. A non-negative value indexes
                    // M_CtrlList directly, and a detail control is sent as -(index + 100). For
                    // example, -103 gives Abs(-103) - 100 = 3, which is D_CtrlList[3].
                    if (ReturnCtrlID >= 0)
                    {
                        Ctrl = M_CtrlList[ReturnCtrlID];
                        D_List = M_CtrlList;
                    }
                    else
                    {
                        ReturnCtrlID = System.Math.Abs(ReturnCtrlID) - 100;
                        Ctrl = D_CtrlList[ReturnCtrlID];
                        D_List = D_CtrlList;

                        IsM_Ctrl = false;
                    }

                    //非显示为了多选
                    if (Struct_SelectData.IsShowCheckBox == false)
                    {
                        //有返回时
                        if (global::FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
                        {
                            // Single-pick path: the whole selected row is kept on the control, so
                            // later steps can read any of its columns.
                            Ctrl.Ctrl_SelectDataRow = global::FentaRix.Global_Variables.Struct_SelectData.Select_DataRow;

                            // In debug mode both column names in the control's "TableIDs" setting
                            // must exist in the selected row's table. A missing one shows an error
                            // and is rethrown, so the outer catch ends the whole handler.
                            if (global::FentaRix.Global_Variables.IsDebugState)
                            {
                                try
                                {
                                    // TableIDs holds two comma-separated column names: the first
                                    // gives the saved ID and the second gives the text shown.
                                    string TableIDs = Ctrl.Ctrl_DataRow["TableIDs"].ToString();
                                    string TableName = Ctrl.Ctrl_DataRow["TableName"].ToString();
                                    string TableFullName = Ctrl.Ctrl_DataRow["UserColumn"].ToString();

                                    if (!Ctrl.Ctrl_SelectDataRow.Table.Columns.Contains(TableIDs.Split(',')[0].ToString()))
                                    {
                                        throw new Exception("选择" + TableName + "时" + Environment.NewLine + "" + TableFullName + "" + Environment.NewLine + "表中没有找到保存ID『" + TableIDs.Split(',')[0].ToString() + "』");
                                    }

                                    if (!Ctrl.Ctrl_SelectDataRow.Table.Columns.Contains(TableIDs.Split(',')[1].ToString()))
                                    {
                                        throw new Exception("选择" + TableName + "时" + Environment.NewLine + "" + TableFullName + "" + Environment.NewLine + "表中没有找到保存ID『" + TableIDs.Split(',')[1].ToString() + "』");
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    FunctionSet.MessgeError(this, ex, ex.Message, "保存信息错误！", BillName + "出现 200318001 号错误");

                                    throw new Exception(ex.Message, ex);
                                }
                            }

                            //设置保存的内容
                            try
                            {
                                // The first TableIDs column becomes ReturnID. If the read fails, a
                                // message is shown and processing continues with the control's
                                // previous ReturnID.
                                Ctrl.ReturnID = Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["TableIDs"].ToString().Split(',')[0].ToString()].ToString();
                            }
                            catch
                            {
                                FunctionSet.MessgeError(this, null, "读取保存ID时" + Ctrl.Ctrl_DataRow["TableIDs"].ToString().Split(',')[0].ToString() + "出错", "", "");
                            }
                            try
                            {
                                // The second TableIDs column becomes ShowText, with the same
                                // show-and-continue handling on failure.
                                Ctrl.ShowText = Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["TableIDs"].ToString().Split(',')[1].ToString()].ToString();
                            }
                            catch
                            {
                                FunctionSet.MessgeError(this, null, "读取保存ID时" + Ctrl.Ctrl_DataRow["TableIDs"].ToString().Split(',')[1].ToString() + "出错", "", "");
                            }

                            //设置控件显示
                            EditText TextView = (EditText)Ctrl.CtrlName;

                            // The text is written only when it differs from ShowText, so an
                            // unchanged value is not reassigned.
                            if (TextView.Text != Ctrl.ShowText)
                            {
                                TextView.Text = Ctrl.ShowText;
                            }

                            //选中后更新单据的方法
                            try
                            {
                                // Ctrl is passed by ref, so Btn_Select_After may replace the
                                // reference that the goods check and the M_CtrlList check below
                                // work on. Its failure is wrapped and ends the handler through the
                                // outer catch.
                                Btn_Select_After(ref Ctrl, IsM_Ctrl);
                            }
                            catch (System.Exception ex)
                            {
                                throw new Exception("更新单据时选择后过程出错！" + Environment.NewLine + ex.Message, ex);
                            }

                            //是商品时的方法
                            try
                            {

                                // Picking the goods control clears the detail values and UI with
                                // mode 2 before the goods data is loaded.
                                if (Ctrl.Equals(Ctrl_D_GoodsName))
                                {
                                    Clear_D_CtrlListText_Value(true, 2);
                                    Clear_D_CtrlListText_UI(true, 2);

                                    // The quantity comes from the picked row's "ColorQty" column.
                                    // A missing column, null, "" or "0" all fall back to "1"; for
                                    // example, ColorQty 0 gives "1".
                                    string GoodsNumber = "1";
                                    try { GoodsNumber = global::FentaRix.Global_Variables.Struct_SelectData.Select_DataRow["ColorQty"].ToString(); }
                                    catch { }
                                    if (GoodsNumber == null) { GoodsNumber = ""; }
                                    if ((GoodsNumber == "") || (GoodsNumber == "0")) { GoodsNumber = "1"; }

                                    // When a billCheckHandler exists, Select_BarCode_Before can
                                    // veto the load. A false result with an empty ErrorMessage
                                    // aborts without any message.
                                    if (billCheckHandler != null)
                                    {
                                        string ErrorMessage = "";
                                        if (billCheckHandler.Select_BarCode_Before(this, false, Ctrl.ReturnID, ref ErrorMessage))
                                        {
                                            // IsGridReady is set and a non-cancelable progress
                                            // dialog is shown on the UI thread before
                                            // Bill_D_CtrlList_SelectAfter_Task starts on a pool
                                            // thread. The dialog's Cancel button runs
                                            // ResetScanFlagOnStop.
                                            progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                            IsGridReady = true;
                                            progressDialog.SetTitle(Resource.String.Tip);
                                            progressDialog.SetMessage(Resource.String.WaitProsessingBarDescription);

                                            //添加“取消”按钮, 如果不需要, 不添加即可
                                            progressDialog.SetButton(Resource.String.Cancel, new System.EventHandler(ResetScanFlagOnStop));

                                            //不允许取消
                                            progressDialog.SetCancelable(false);

                                            //然后显示:
                                            progressDialog.Show();

                                            //开始任务
                                            System.Threading.Tasks.Task.Factory.StartNew<string>(() => Bill_D_CtrlList_SelectAfter_Task(GoodsNumber));
                                        }
                                        else
                                        {
                                            if (ErrorMessage != "")
                                            {
                                                FunctionSet.MessgeError(this, null, ErrorMessage, "", "");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This is the same load as above for when there is no
                                        // handler, except that the Cancel button is wired to
                                        // ResetProcessingFlag.
                                        progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                        IsGridReady = true;
                                        progressDialog.SetTitle(Resource.String.Tip);
                                        progressDialog.SetMessage(Resource.String.WaitProsessingBarDescription);

                                        //添加“取消”按钮, 如果不需要, 不添加即可
                                        progressDialog.SetButton(Resource.String.Cancel, new System.EventHandler(ResetProcessingFlag));

                                        //不允许取消
                                        progressDialog.SetCancelable(false);

                                        //然后显示:
                                        progressDialog.Show();

                                        //开始任务
                                        System.Threading.Tasks.Task.Factory.StartNew<string>(() => Bill_D_CtrlList_SelectAfter_Task(GoodsNumber));
                                    }
                                }
                            }
                            catch
                            {

                            }

                            // Only header controls continue to M_Ctrl_SetValue; a detail pick
                            // stops here. Any exception in the goods block above is swallowed, so
                            // this check still runs.
                            if (!M_CtrlList.Contains(Ctrl))
                            {
                                return;
                            }

                            //返回数据
                            M_Ctrl_SetValue(Ctrl, ref D_List);
                        }
                    }
                    else
                    {
                        //有返回数据时
                        try
                        {
                            // Multi-select path: a null or empty SelectDataTable leaves the bill
                            // unchanged.
                            if (global::FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null && global::FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 0)
                            {
                                // DoubleGoodsState carries the activity and its own dialog, so
                                // AddDoubleGoods can work on this screen from the pool thread. The
                                // dialog's Cancel button runs ClearProcessingFlag.
                                DoubleGoodsState DoubleGoods = new DoubleGoodsState();
                                DoubleGoods.Activity = this;
                                DoubleGoods.NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                IsGridReady = true;
                                DoubleGoods.NewShowDialog.SetTitle(Resource.String.Tip);
                                DoubleGoods.NewShowDialog.SetMessage("正在生成单据数据..." + Environment.NewLine + "请耐心等待！");

                                //添加“取消”按钮, 如果不需要, 不添加即可
                                DoubleGoods.NewShowDialog.SetButton(Resource.String.Cancel, new System.EventHandler(ClearProcessingFlag));

                                //不允许取消
                                DoubleGoods.NewShowDialog.SetCancelable(false);

                                //然后显示:
                                DoubleGoods.NewShowDialog.Show();

                                // The job starts only after the dialog is shown, so the dialog is
                                // visible for the whole run.
                                Task.Factory.StartNew(new Action(DoubleGoods.AddDoubleGoods));
                            }
                        }
                        catch
                        {

                        }
                    }

                }
                //导单、查单
                else if (requestCode == 1)
                {
                    try
                    {
                        // Request code 1 reopens an existing bill whose key comes back in
                        // "StrVlaue".
                        LoadTaskState LoadTask = new LoadTaskState();
                        LoadTask.Activity = this;

                        string StrVlaue = "";
                        try
                        {
                            StrVlaue = data.GetStringExtra("StrVlaue");
                        }
                        catch { }

                        // Only an empty string stops here; the form is left unchanged in that
                        // case.
                        if (StrVlaue == "")
                        {
                            return;
                        }

                        // Header and detail (mode 0) are cleared before loading, so values from
                        // the previous bill do not mix with the loaded one.
                        Clear_M_CtrlListText(true);
                        Clear_D_CtrlListText_Value(true, 0);
                        Clear_D_CtrlListText_UI(true, 0);

                        try
                        {
                            Source_BillName = data.GetStringExtra("bill_name");
                        }
                        catch { }

                        // M_Main_ID takes the returned key before the load task starts, so the
                        // loader works on the chosen bill.
                        M_Main_ID = StrVlaue;

                        // IsCheck_IsPDA takes the "IsNew" extra (false when absent), and IsNewBill
                        // false marks this as an existing bill.
                        IsCheck_IsPDA = data.GetBooleanExtra("IsNew", false);
                        IsNewBill = false;

                        // If the grouped view is active, it is toggled back before loading.
                        if (GroupState2)
                        {
                            ToggleGroupView(null, null);
                        }

                        // The title text differs between PDA mode and other modes.
                        if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                        {
                            Title = "『" + this.BillName + "』保存了一张采购单";
                        }
                        else
                        {
                            Title = "『" + this.BillName + "』导入了一张采购单";
                        }

                        // LoadSourceData is attached to the background event and ApplyLoadedData
                        // to the post-execute event. Both handlers must be attached before Execute
                        // starts the task.
                        LoadTask._task = new Generic_Int_Task(this, true, false, "");
                        LoadTask._task.Event_RunInBackground += new EventHandler(LoadTask.LoadSourceData);
                        LoadTask._task.Event_PostExecute_Event += new EventHandler(LoadTask.ApplyLoadedData);
                        LoadTask._task.Execute();
                    }
                    catch (System.Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "查看引用单时出错！", "『" + this.BillName + "』出现 200318003 号错误");
                    }
                }
                //选择客户进行引用，这块又要进行判断（还是只查找单据）
                else if (requestCode == 2)
                {
                    try
                    {
                        // Request code 2 builds a new bill from a referenced bill. The "name"
                        // extra selects the layout rows; an empty value stops here.
                        string name = "";
                        try
                        {
                            name = data.GetStringExtra("name");
                        }
                        catch { }

                        if (name == "")
                        {
                            return;
                        }

                        Clear_M_CtrlListText(true);
                        // Unlike request code 1, the detail clear here passes false as its first
                        // argument.
                        Clear_D_CtrlListText_Value(false, 0);
                        Clear_D_CtrlListText_UI(false, 0);


                        try
                        {
                            Source_BillName = data.GetStringExtra("bill_name");
                        }
                        catch { }

                        IsCheck_IsPDA = false;
                        // IsNewBill true marks the result as a new bill, which is given a fresh
                        // bill number below.
                        IsNewBill = true;


                        if (global::FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                        {
                            Title = "『" + this.BillName + "』导入了一张单据";
                        }
                        else
                        {
                            Title = "『" + this.BillName + "』引用了一张单据";
                        }

                        if (GroupState2)
                        {
                            ToggleGroupView(null, null);
                        }

                        // StrVlaue_M and StrVlaue_D are the SQL for the header and detail data. In
                        // debug mode a blank one throws, and the throw is reported by this
                        // branch's catch.
                        string StrVlaue_M = data.GetStringExtra("StrVlaue_M");
                        string StrVlaue_D = data.GetStringExtra("StrVlaue_D");
                        if (FentaRix.Global_Variables.IsDebugState)
                        {
                            if (string.IsNullOrWhiteSpace(StrVlaue_M))
                            {
                                throw new Exception("传入的主表SQL语句为空");
                            }
                            if (string.IsNullOrWhiteSpace(StrVlaue_D))
                            {
                                throw new Exception("传入的明细SQL语句为空");
                            }
                        }
                        //检查传入的数据
                        string sqlstr = "";
                        try
                        {
                            // "sqlstr" is an optional third query for the source serial data. Null
                            // is turned into "", so no query runs and Check_Bill_Call_SN receives
                            // an empty table.
                            sqlstr = data.GetStringExtra("sqlstr");
                        }
                        catch { }
                        if (sqlstr == null)
                        {
                            sqlstr = "";
                        }

                        // These queries run synchronously on the calling thread before any data is
                        // mapped.
                        DataTable SQLDataTable_M = FunctionSet.SqlServer_ExecuteFill(this, null, StrVlaue_M, true, "", 60, false);
                        DataTable SQLDataTable_D = FunctionSet.SqlServer_ExecuteFill(this, null, StrVlaue_D, true, "", 60, false);
                        DataTable SQLDataTable_Source = new DataTable();
                        if (sqlstr != "")
                        {
                            SQLDataTable_Source = FunctionSet.SqlServer_ExecuteFill(this, null, sqlstr, true, "", 60, false);
                        }


                        // A null or empty header result, or a null or empty detail result, shows a
                        // message and stops before any bill table is changed.
                        if (SQLDataTable_M == null)
                        {
                            FunctionSet.MessgeError(this, null, "没取到与客户匹配的采购单数据，请查验条件设置正确性！", "", "");
                            return;
                        }

                        if (SQLDataTable_D == null)
                        {
                            FunctionSet.MessgeError(this, null, "没取到与客户匹配的采订单数据，请查验条件设置正确性！", "", "");
                            return;
                        }

                        if (SQLDataTable_M.Rows.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "没取到与客户匹配的采购单数据，请查验条件设置正确性！", "", "");
                            return;
                        }

                        if (SQLDataTable_D.Rows.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "没取到与客户匹配的采订单数据，请查验条件设置正确性！", "", "");
                            return;
                        }


                        DataRow[] M_XMLRows = null;
                        DataRow M_New = null;
                        DataRow[] D_XMLRows = null;

                        // M_GuidColumns and D_GuidColumns are semicolon-separated column names.
                        // Matching Guid columns are retyped to string on a schema-only Clone, and
                        // the rows are then copied in through ItemArray, because a DataColumn's
                        // type cannot be changed once it holds data.
                        if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                        {
                            if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                            {
                                string[] SplitColumns = M_GuidColumns.Split(new string[] { ";" }, StringSplitOptions.None);
                                DataTable NewM = SQLDataTable_M.Clone();

                                bool IsModify = false;
                                foreach (string BackDkey in SplitColumns)
                                {
                                    if (NewM.Columns.Contains(BackDkey))
                                    {
                                        DataColumn key1 = NewM.Columns[BackDkey];
                                        // The type check compares type names case-insensitively.
                                        if (key1.DataType.Name.ToUpper() == typeof(Guid).Name.ToUpper())
                                        {
                                            IsModify = true;
                                            key1.DataType = typeof(string);
                                        }
                                    }
                                }
                                // The result table is replaced only when at least one column was
                                // retyped.
                                if (IsModify)
                                {
                                    foreach (DataRow rr in SQLDataTable_M.Rows)
                                    {
                                        NewM.Rows.Add(rr.ItemArray);
                                    }
                                    SQLDataTable_M = NewM;
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                            {
                                string[] SplitColumns = D_GuidColumns.Split(new string[] { ";" }, StringSplitOptions.None);
                                DataTable NewM = SQLDataTable_D.Clone();

                                bool IsModify = false;
                                foreach (string BackDkey in SplitColumns)
                                {
                                    if (NewM.Columns.Contains(BackDkey))
                                    {
                                        DataColumn key1 = NewM.Columns[BackDkey];
                                        if (key1.DataType.Name.ToUpper() == typeof(Guid).Name.ToUpper())
                                        {
                                            IsModify = true;
                                            key1.DataType = typeof(string);
                                        }
                                    }
                                }
                                if (IsModify)
                                {
                                    foreach (DataRow rr in SQLDataTable_D.Rows)
                                    {
                                        NewM.Rows.Add(rr.ItemArray);
                                    }
                                    SQLDataTable_D = NewM;
                                }
                            }

                        }
                        // The header layout rows are picked by BillTypeID and TableCode. name is
                        // inserted without quotes, so TableCode is compared as a number. Each
                        // layout row maps a source TableColumn to a bill UserColumn.
                        M_XMLRows = CommonVariable.DataSet_XML_Message.Tables["单据主表"].Select("BillTypeID='" + Bill_XMLID + "' And TableCode=" + name);

                        //写入主表数据行
                        M_New = M_DataTable.NewRow();

                        // Only the first header result row is used. Layout rows with a blank
                        // TableColumn are skipped, and failed assignments are ignored, leaving
                        // that field at its default.
                        for (int IntArray = 0; IntArray < M_XMLRows.Length; IntArray++)
                        {
                            if (M_XMLRows[IntArray]["TableColumn"].ToString().Trim() != "")
                            {
                                //内容可能为空
                                try
                                {
                                    M_New[M_XMLRows[IntArray]["UserColumn"].ToString().Trim()] = SQLDataTable_M.Rows[0][M_XMLRows[IntArray]["TableColumn"].ToString().Trim()];
                                }
                                catch
                                {
                                }
                            }
                        }
                        // The new header row is appended, and later steps read it as
                        // M_DataTable.Rows[0].
                        M_DataTable.Rows.Add(M_New);

                        //写入表身数据
                        D_XMLRows = CommonVariable.DataSet_XML_Message.Tables["单据表身"].Select("BillTypeID='" + Bill_XMLID + "' And TableCode=" + name);

                        // One detail row is built for each source row, using the same
                        // TableColumn-to-UserColumn mapping from the body layout rows.
                        for (int i = 0; i < SQLDataTable_D.Rows.Count; i++)
                        {
                            DataRow D_New = D_DataTable_Source.NewRow();
                            for (int IntArray = 0; IntArray < D_XMLRows.Length; IntArray++)
                            {
                                if (D_XMLRows[IntArray]["TableColumn"].ToString().Trim() != "")
                                {
                                    //内容可能为空
                                    try
                                    {
                                        D_New[D_XMLRows[IntArray]["UserColumn"].ToString().Trim()] = SQLDataTable_D.Rows[i][D_XMLRows[IntArray]["TableColumn"].ToString().Trim()];
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            D_DataTable_Source.Rows.Add(D_New);
                        }

                        // The ID, TotalQty and PDA row-number columns are added only when they are
                        // missing, so the loop below can always write them.
                        if (!D_DataTable_Source.Columns.Contains("ID"))
                        {
                            D_DataTable_Source.Columns.Add("ID", typeof(Int32));
                        }


                        if (!D_DataTable_Source.Columns.Contains("TotalQty"))
                        {
                            D_DataTable_Source.Columns.Add("TotalQty", typeof(Double));
                        }


                        if (!D_DataTable_Source.Columns.Contains(CommonVariable.PDA_RowNum))
                        {
                            D_DataTable_Source.Columns.Add(CommonVariable.PDA_RowNum, typeof(Int32));
                        }


                        // Each row's source quantity moves into TotalQty (rounded to 2) and the
                        // quantity column is reset to 0, so rows start as expected totals with
                        // nothing checked. ID and row number take the row's position; for example,
                        // the third row gets 2 for both.
                        for (int reNum = 0; reNum < D_DataTable_Source.Rows.Count; reNum++)
                        {
                            D_DataTable_Source.Rows[reNum]["TotalQty"] = FunctionSet.Double_Round(D_DataTable_Source.Rows[reNum][D_Qty_ColumnName].ToString(), 2);
                            D_DataTable_Source.Rows[reNum][D_Qty_ColumnName] = 0;
                            D_DataTable_Source.Rows[reNum]["ID"] = reNum;
                            D_DataTable_Source.Rows[reNum][CommonVariable.PDA_RowNum] = reNum;
                        }
                        // D_DataTable receives the schema only, so the checked table starts empty
                        // while D_DataTable_Source holds the expected rows.
                        D_DataTable = D_DataTable_Source.Clone();
                        // The header controls are filled from the mapped header row.
                        FillControls(M_DataTable.Rows[0]);

                        // Both serial tables are emptied, SN_Table_Check is filled from the source
                        // serial data, and SN_Table takes its schema with no rows.
                        SN_Privilege.SN_Table_Check.Rows.Clear();
                        SN_Privilege.SN_Table.Rows.Clear();
                        SN_ChangeClass.Check_Bill_Call_SN(this, Source_BillName, BillName, ref SQLDataTable_Source, ref SN_Privilege.SN_Table_Check);
                        SN_Privilege.SN_Table = SN_Privilege.SN_Table_Check.Clone();
                        // When there is a bill-number control, it shows a freshly generated
                        // number.
                        if (Ctrl_Bill_Number != null)
                        {
                            Ctrl_Bill_Number.CtrlName.Text = XH_Bill.User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null);
                            Ctrl_Bill_Number.ShowText = Ctrl_Bill_Number.CtrlName.Text;
                            Ctrl_Bill_Number.CtrlName.Selected = true;
                        }
                        if (Ctrl_Bill_DateTime != null)
                        {
                            // The date control's "Content" setting decides ShowText: DATETIME
                            // keeps the full timestamp, TOTABLE keeps only the time, and anything
                            // else keeps the date. The displayed text is always today's date.
                            if (Ctrl_Bill_DateTime.Ctrl_DataRow["Content"].ToString().ToUpper() == "DATETIME")
                            {
                                Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                if (Ctrl_Bill_DateTime.CtrlName.Text != System.DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    Ctrl_Bill_DateTime.CtrlName.Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                            else if (Ctrl_Bill_DateTime.Ctrl_DataRow["Content"].ToString().ToUpper() == "TOTABLE")
                            {
                                Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("HH:mm:ss");
                                if (Ctrl_Bill_DateTime.CtrlName.Text != System.DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    Ctrl_Bill_DateTime.CtrlName.Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                            else
                            {
                                Ctrl_Bill_DateTime.ShowText = System.DateTime.Today.ToString("yyyy-MM-dd");
                                if (Ctrl_Bill_DateTime.CtrlName.Text != System.DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    Ctrl_Bill_DateTime.CtrlName.Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                        }

                        // The creator control shows CommonVariable.OpenName.
                        if (Ctrl_Bill_Creater != null)
                        {
                            Ctrl_Bill_Creater.ShowText = CommonVariable.OpenName;
                            //改动
                            if (Ctrl_Bill_Creater.CtrlName.Text != Ctrl_Bill_Creater.ShowText)
                            {
                                Ctrl_Bill_Creater.CtrlName.Text = Ctrl_Bill_Creater.ShowText;
                            }
                        }

                        // ShowText takes a generated number and the display is synced to it.
                        // Errors in this step are ignored.
                        try
                        {
                            if (Ctrl_Bill_Number != null)
                            {
                                Ctrl_Bill_Number.ShowText = XH_Bill.User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null);
                                Ctrl_Bill_Number.CtrlName.Selected = true;
                                if (Ctrl_Bill_Number.CtrlName.Text != Ctrl_Bill_Number.ShowText)
                                {
                                    Ctrl_Bill_Number.CtrlName.Text = Ctrl_Bill_Number.ShowText;
                                }
                            }

                        }
                        catch
                        {
                        }

                        // Is_DataGridView chooses the detail display. Grid mode binds both the
                        // checked and source tables. Adapter mode rebuilds GoodsList from the
                        // source rows, each one unchecked, and then notifies the adapter.
                        if (global::FentaRix.Global_Variables.Is_DataGridView)
                        {
                            //设置数据源
                            GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                            GridView1_Old.Set_SourceDataTable(D_DataTable_Source, false, "", 0, 0, 0, "", "");
                        }
                        else
                        {
                            NewAdapter_Source.GoodsList.Clear();
                            DetailGridTypes.Clear();
                            for (int NN = 0; NN < D_DataTable_Source.Rows.Count; NN++)
                            {
                                GridViewType GT = new GridViewType();
                                GT.SourceRow = D_DataTable_Source.Rows[NN];
                                GT.CheckedValue = false;
                                NewAdapter_Source.AddItem(GT);
                            }
                            NewAdapter_Source.NotifyDataSetChanged();
                        }

                        // The handler's after-select hook receives both control lists and the
                        // header row. Its failure is wrapped and reported by this branch's catch.
                        if (billCheckHandler != null)
                        {
                            try
                            {
                                billCheckHandler.Chnage_Bill_SelecAfter(this, BillName, ref M_CtrlList, ref D_CtrlList, M_DataTable.Rows[0], true);
                            }
                            catch (System.Exception ex)
                            {
                                throw new Exception("单据选择后更新时…………" + ex.Message, ex);
                            }
                        }

                        try
                        {
                            // With Temporary_Check_BackUp on, the header and detail temp tables
                            // are emptied and then refilled from the header row (with M_Main_ID)
                            // and the source rows. The serial temp table is refilled too when
                            // SN_Type is 1, and any failure here is ignored.
                            if (CommonVariable.Temporary_Check_BackUp)
                            {
                                //清空临时表
                                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, "delete from " + M_TableName_CE, false, 60, false, true);
                                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, "delete from " + D_TableName_CE, false, 60, false, true);
                                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, "delete from " + D_TableName_CE, false, 60, false, true);

                                FunctionSet.Temporary_Sqlite_Check_Save_M(this, M_TableName_CE, M_DataTable.Rows[0], M_Main_ID);
                                FunctionSet.Temporary_Sqlite_Check_ALLSave(this, D_TableName_CE, D_DataTable_Source, "");

                                if (SN_Privilege.SN_Type == 1)
                                {
                                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, "delete from " + SN_Privilege.SN_TableName_CE, false, 60, false, true);
                                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, "delete from " + SN_Privilege.SN_TableName_CE, false, 60, false, true);
                                    FunctionSet.Temporary_Sqlite_Check_ALLSave(this, SN_Privilege.SN_TableName_CE, SN_Privilege.SN_Table_Check, "");
                                }
                            }
                        }
                        catch
                        {
                        }

                        //检查是否存在第二模块，有则将单据引用显示
                        try
                        {
                            // Bill_New_After_Judge runs last, after all controls and tables are
                            // filled.
                            XH_Bill.User_ChangeClass.Bill_New_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, true);
                        }
                        catch (System.Exception ex)
                        {
                            throw new Exception("更新单据时合计算统方法出错…………" + ex.Message, ex);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "从客户获取采购单出错", "『" + this.BillName + "』出现 200318004 号错误");
                    }
                }
                //选择商品添加明细表
                else if (requestCode == 11)
                {
                    try
                    {
                        // Request code 11 receives a column-layout string in "svalue"; an empty
                        // string changes nothing.
                        string backstring = data.GetStringExtra("svalue");
                        if (backstring == "")
                        {
                            return;
                        }

                        // The layout string is stored in SaveValue on D_SqlRow. A column-by-column
                        // copy is then encrypted and written through the XML SQLite connection,
                        // matched on ID and BillTypeID, so the encryption is applied to the copy
                        // rather than to D_SqlRow.
                        D_SqlRow.BeginEdit();
                        D_SqlRow["SaveValue"] = backstring;
                        D_SqlRow.EndEdit();

                        DataRow NewRow = D_SqlRow.Table.NewRow();
                        for (int IntColumn = 0; IntColumn < D_SqlRow.Table.Columns.Count; IntColumn++)
                        {
                            NewRow[IntColumn] = D_SqlRow[IntColumn];
                        }
                        FDataEncrypt.Encrypt(NewRow, FDataEncrypt.IsNewSqlite_PWType, "");

                        FunctionSet.Sqlite_UpdateDataRow(this, DataBaseConnection.SqliteConnXML, NewRow, "ID", " And BillTypeID=" + Bill_XMLID);

                        try
                        {
                            // When the price control's SumValue is false, the DPrice and
                            // TotalAmount entries are reformatted in the string used for display
                            // only; the saved value was written above.
                            if (Ctrl_D_Price != null)
                            {
                                if ((!Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow["SumValue"])))
                                {
                                    backstring = FunctionSet.Bill_IsNotShowPrice_Format(backstring, "DPrice");
                                    backstring = FunctionSet.Bill_IsNotShowPrice_Format(backstring, "TotalAmount");
                                }
                            }

                        }
                        catch
                        {
                            
                        }


                        // The layout string becomes ExcludedKeys and the adapter's ShowColumnCSS,
                        // and NotifyDataSetChanged redraws the list. Any failure in this branch is
                        // swallowed.
                        ExcludedKeys = FunctionSet.Get_ShowColumnList(this, backstring, false);
                        NewAdapter.ShowColumnCSS = ExcludedKeys;
                        NewAdapter.NotifyDataSetChanged();

                        FunctionSet.MessgeError(this, null, "配色和尺码保存成功！", "", "");

                    }
                    catch
                    {
                    }


                }
            }
            catch (System.Exception ex)
            {
                // Exceptions that escape a branch, including those rethrown in request code 0, are
                // reported here.
                FunctionSet.MessgeError(this, ex, "", "获得Activity时出错", "『" + this.BillName + "』出现 200318005 号错误");
            }
        }
    }
}
