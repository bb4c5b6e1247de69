/*
 * Handles the results that child activities return to the bill-checking activity, choosing a
 * branch by request code. Code 0 applies a picker selection to a master or detail control and may
 * start a background barcode lookup or a multi-row merge. Code 1 loads a chosen check bill through
 * a background task. Code 2 builds a new bill from three SQL Server queries passed in the intent,
 * maps their columns through the XML definition tables, and refreshes controls, grids and the
 * optional SQLite cache. Code 11 stores a new bottom-list column setting. Input arrives through
 * the static Global_Variables.Struct_SelectData state and activity fields shared with the rest of
 * this partial class, and errors that escape a branch are reported by the outer catch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;



using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Util;

using Android.Media;

using FentaRix;
using static FentaRix.Global_Variables;

using XH_Bill;


namespace MelriVia
{
    // 验单引用
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Every branch reads its input from data; a request code other than 0, 1, 2 or 11 falls
        /// through and does nothing beyond resetting the dialog flag.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // This flag is cleared first on every callback, before any branch can return
                // early.
                FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; //设置是否显示弹出窗口

                if (requestCode == 0)
                {
                    // Request 0 depends on the shared selection state: when IsSelect is false,
                    // nothing is applied and the callback ends.
                    if (FentaRix.Global_Variables.Struct_SelectData.IsSelect == false)
                    {
                        return;
                    }

                    // The extra i holds the index of the control that opened the picker; -1 is the
                    // default when it is absent and stops processing.
                    int ni = data.GetIntExtra("i", -1);

                    if (ni == -1)
                    {
                        return;
                    }

                    FentaRix.Struct_Class.CtrlMessage ctrl = null;
                    List<FentaRix.Struct_Class.CtrlMessage> list = null;
                    bool isMaster = true;

                    // Non-negative indexes address M_CtrlList and negative ones address D_CtrlList
                    // after decoding; isMaster records which list was used and is passed to
                    // Btn_Select_After.
                    if (ni >= 0)
                    {
                        // ctrl and list must come from the same list, because list is later handed
                        // to M_Ctrl_SetValue.
                        ctrl = M_CtrlList[ni];
                        list = M_CtrlList;
                    }
                    else
                    {
                        // Detail indexes arrive offset by 100 and negated. For example, -105 gives
                        // Math.Abs(-105) - 100 = 5, so D_CtrlList[5] is used.
                        ni = Math.Abs(ni) - 100;
                        ctrl = D_CtrlList[ni];
                        list = D_CtrlList;
                        isMaster = false;
                    }

                    // Without check boxes, a single picked row is copied into the control. With
                    // check boxes, a whole table of rows is merged in the else branch.
                    if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox == false)
                    {
                        if (FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
                        {
                            // The control keeps a reference to the picked row; its YTD_String
                            // definition names the two columns read from that row below.
                            ctrl.Ctrl_SelectDataRow = FentaRix.Global_Variables.Struct_SelectData.Select_DataRow;

                            #region 调试显示列 是否为 控件内，不显示的"列" 信息
                            // In debug mode, both column names in YTD_String are checked against
                            // the picked row's table before use, so a bad definition is reported
                            // with its parameter and column names.
                            if (FentaRix.Global_Variables.IsDebugState == true)
                            {
                                try
                                {
                                    string debug_string;
                                    string debug_cs;
                                    string debug_name;
                                    debug_string = ctrl.Ctrl_DataRow["YTD_String"].ToString();
                                    debug_cs = ctrl.Ctrl_DataRow["YTD_CS_Parameter"].ToString();
                                    debug_name = ctrl.Ctrl_DataRow["YTD_ColumnName"].ToString();

                                    // Only the first two comma parts are checked; a YTD_String
                                    // with fewer parts throws here and is reported the same way.
                                    if (ctrl.Ctrl_SelectDataRow.Table.Columns.Contains(debug_string.Split(',')[0].ToString()) == false)
                                    {
                                        throw new Exception(
                                            "传递参数在列名上错误！" + debug_cs + "。" + System.Environment.NewLine +
                                            "错误参数列为：" + debug_name + "。" + System.Environment.NewLine +
                                            "提示:当前列名为：" + debug_string.Split(',')[0].ToString() + "。"
                                        );
                                    }

                                    if (ctrl.Ctrl_SelectDataRow.Table.Columns.Contains(debug_string.Split(',')[1].ToString()) == false)
                                    {
                                        throw new Exception(
                                            "传递参数在列名上错误！" + debug_cs + "。" + System.Environment.NewLine +
                                            "错误参数列为：" + debug_name + "。" + System.Environment.NewLine +
                                            "提示:当前列名为：" + debug_string.Split(',')[1].ToString() + "。"
                                        );
                                    }
                                }
                                catch (Exception yr_err)
                                {
                                    // The message names the bill and this method so the failing
                                    // definition can be traced.
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(
                                        this, yr_err, yr_err.Message,
                                        "运行错误", this.BillName + "→ Bill_FZ_Check_Activity.OnActivityResult",
                                        true
                                        );
                                    // After the message is shown, the error is rethrown. The rest
                                    // of this selection is skipped and the outer catch reports it
                                    // again.
                                    throw new Exception(yr_err.Message, yr_err);
                                }
                            }
                            #endregion

                            // YTD_String is split on commas: part 0 names the column holding the
                            // returned ID and part 1 the column holding the display text. For
                            // example, "A,B" sets ReturnID from column A and ShowText from column
                            // B. A missing column only shows a message and leaves the previous
                            // value.
                            try
                            { ctrl.ReturnID = ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["YTD_String"].ToString().Split(',')[0].ToString()].ToString(); }
                            catch { FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "选择错误！数据列名为" + ctrl.Ctrl_DataRow["YTD_String"].ToString().Split(',')[0].ToString() + "，请检查", "", "", true); }

                            try
                            { ctrl.ShowText = ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["YTD_String"].ToString().Split(',')[1].ToString()].ToString(); }
                            catch { FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "选择错误！数据列名为" + ctrl.Ctrl_DataRow["YTD_String"].ToString().Split(',')[1].ToString() + "，请检查", "", "", true); } //更改控件Ctrl显示Text文字

                            // The control's view is cast to EditText and written only when its
                            // text differs from ShowText.
                            EditText test_ybm007 = (EditText)ctrl.CtrlName;

                            if (test_ybm007.Text != ctrl.ShowText)
                            {
                                test_ybm007.Text = ctrl.ShowText;
                            }

                            #region 回调 Btn_Select_After方法
                            // Btn_Select_After runs after the ID and text are set. Its exception
                            // is wrapped with the method name and has no local catch, so it
                            // reaches the outer handler and skips the barcode lookup and
                            // M_Ctrl_SetValue.
                            try
                            {
                                this.Btn_Select_After(ref ctrl, isMaster);
                            }
                            catch (Exception Btn_Select_message)
                            {
                                throw new Exception("调用自定义方法『Btn_Select_After』出现异常！(" + System.Environment.NewLine + Btn_Select_message.Message, Btn_Select_message);
                            }
                            #endregion

                            #region 商品条码
                            try
                            {
                                // Only a selection on the detail goods-name control starts the
                                // goods lookup. Any exception in this whole block is swallowed, so
                                // the selection still reaches M_Ctrl_SetValue.
                                if (ctrl.Equals(this.Ctrl_D_GoodsName) == true)
                                {
                                    MelriVia.Bill_FZ_Check_Activity.GoodsSelectMessageQuery goToThread = new MelriVia.Bill_FZ_Check_Activity.GoodsSelectMessageQuery();
                                    //启动线程检查条形码
                                    goToThread.Owner = this;

                                    // Detail values and their UI are cleared before the lookup
                                    // starts.
                                    Clear_D_CtrlListText_Value(true, 2);
                                    Clear_D_CtrlListText_UI(true, 2);

                                    // GoodsNumber starts as "无" and keeps that value when the
                                    // picked row has no 商品条码 column; null, empty and "不明确" are
                                    // also normalized to "无".
                                    goToThread.GoodsNumber = "无";

                                    try
                                    {
                                        // The barcode is read from the global Select_DataRow, the
                                        // same row assigned to the control above.
                                        goToThread.GoodsNumber = FentaRix.Global_Variables.Struct_SelectData.Select_DataRow["商品条码"].ToString();
                                    }
                                    catch { }

                                    if (goToThread.GoodsNumber == null)
                                    {
                                        goToThread.GoodsNumber = "";
                                    }

                                    if (goToThread.GoodsNumber == "" || goToThread.GoodsNumber == "不明确")
                                    {
                                        goToThread.GoodsNumber = "无";
                                    }


                                    // With a checkHandler, Select_BarCode_Before decides from the
                                    // returned ID whether the lookup runs, and its strMessage is
                                    // shown when it refuses and the message is non-empty. Without
                                    // a handler, the lookup always runs, through
                                    // GetSelectMessageAgain instead of GetSelectMessage.
                                    if (checkHandler != null)
                                    {
                                        string strMessage = "";

                                        // ReturnID is passed as the goods identifier, and
                                        // strMessage collects the handler's reason when it returns
                                        // false.
                                        if (checkHandler.Select_BarCode_Before(this, false, ctrl.ReturnID, ref strMessage) == true)
                                        {
                                            //执行线程获取 接口商品信息
                                            progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);//定义自己的对话框（提示条）
                                            // IsThreadGO is raised before the non-cancelable
                                            // dialog appears; the only way out offered here is the
                                            // 中断 button and its handler.
                                            IsThreadGO = true; //设置只有线程走完了，才能关闭
                                            progressDialog.SetTitle("提示");
                                            progressDialog.SetMessage("正在生成商品信息数据，请等待...");
                                            progressDialog.SetButton("中断", ClearThreadFlagOnBack);
                                            progressDialog.SetCancelable(false);
                                            progressDialog.Show();//显示提示框
                                            // The lookup runs on a thread-pool task that is not
                                            // awaited, so the callback returns while the dialog
                                            // stays open.
                                            Task.Factory.StartNew<string>(goToThread.GetSelectMessage);
                                        }
                                        else
                                        {
                                            if (strMessage != "")
                                            {
                                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, strMessage, "", "", true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //执行线程获取 商品信息
                                        progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);//定义自己的对话框（提示条）
                                        IsThreadGO = true; //设置只有线程走完了，才能关闭
                                        progressDialog.SetTitle("提示");
                                        progressDialog.SetMessage("正在生成商品信息数据，请等待...");
                                        progressDialog.SetButton("中断", ClearThreadFlagOnHome);
                                        progressDialog.SetCancelable(false);
                                        progressDialog.Show();//显示提示框
                                        Task.Factory.StartNew<string>(goToThread.GetSelectMessageAgain);
                                    }
                                }
                            }
                            catch
                            {

                            }
                            #endregion

                            // Only master controls continue to M_Ctrl_SetValue; a detail selection
                            // stops here.
                            if (M_CtrlList.Contains(ctrl) == false)
                            {
                                return;
                            }

                            // list is passed by reference and is always M_CtrlList at this point.
                            this.M_Ctrl_SetValue(ctrl, ref list);
                        }
                    }
                    else
                    {
                        try
                        {
                            // Multi-selection mode needs a non-empty SelectDataTable; a null or
                            // empty table does nothing.
                            if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null &&
                                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 0)
                            {
                                // The merge gets its own dialog in NewShowDialog rather than the
                                // shared progressDialog field.
                                MelriVia.Bill_FZ_Check_Activity.DoubleGoodsAddState goToThread = new MelriVia.Bill_FZ_Check_Activity.DoubleGoodsAddState();

                                goToThread.Owner = this;

                                // This dialog is non-cancelable, and its 中断 button uses
                                // ClearThreadFlagOnError.
                                goToThread.NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);//定义自己的对话框（提示条）
                                IsThreadGO = true; //设置只有线程走完了，才能关闭
                                goToThread.NewShowDialog.SetTitle("提示");
                                goToThread.NewShowDialog.SetMessage("正在合并数据，请等待...");
                                goToThread.NewShowDialog.SetButton("中断", ClearThreadFlagOnError);
                                goToThread.NewShowDialog.SetCancelable(false);
                                goToThread.NewShowDialog.Show();//显示提示框
                                // SelectDoubleGoodsAdd runs on a background task that is not
                                // awaited.
                                System.Threading.Tasks.Task.Factory.StartNew(new Action(goToThread.SelectDoubleGoodsAdd));
                            }
                        }
                        catch { }
                    }
                }
                #region 验单回写
                else if (requestCode == 1)
                {
                    try
                    {
                        MelriVia.Bill_FZ_Check_Activity.CheckSaveContext goToThread = new MelriVia.Bill_FZ_Check_Activity.CheckSaveContext();
                        goToThread.Owner = this;

                        string new_hvm_dh = "";
                        try
                        {
                            // MID holds the identifier of the check bill; an empty value returns
                            // before anything on the form is cleared.
                            new_hvm_dh = data.GetStringExtra("MID");
                        }
                        catch { }

                        if (new_hvm_dh == "")
                        {
                            return;
                        }

                        #region 释放数据
                        // Master controls and all detail values and UI are cleared before the bill
                        // is loaded.
                        Clear_M_CtrlListText(true);
                        Clear_D_CtrlListText_Value(true, 0);
                        Clear_D_CtrlListText_UI(true, 0);
                        #endregion

                        #region 赋值单据开始前，检查表格数据
                        try
                        {
                            // A failure to read Source_BillName keeps its previous value.
                            Source_BillName = data.GetStringExtra("Source_BillName");
                        }
                        catch { }
                        #endregion

                        // M_Main_ID and the PDA flag come from the intent; IsNewBill is set false
                        // here, unlike request 2, which sets it true.
                        M_Main_ID = new_hvm_dh;
                        IsCheck_IsPDA = data.GetBooleanExtra("IsPDA", false);
                        IsNewBill = false;

                        // When GroupState2 is true, the group layout is toggled, as request 2 also
                        // does.
                        if (GroupState2 == true)
                        {
                            ToggleGroupLayout(null, null);
                        }


                        // The title shows the bill name with a suffix chosen by the global
                        // System_IsPDA flag.
                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == true) { this.Title = "确定" + this.BillName + "(移动端)"; } else { this.Title = "确定" + this.BillName + "(标准版)"; }

                        // The Generic_Int_Task runs LoadSizeColorData in the background and then
                        // OnConfirmClick as its post-execute event; both handlers are attached
                        // before Execute.
                        goToThread._task = new FentaRix.Generic_Int_Task(this, true, false, "");
                        goToThread._task.Event_RunInBackground += goToThread.LoadSizeColorData;
                        goToThread._task.Event_PostExecute_Event += goToThread.OnConfirmClick;
                        goToThread._task.Execute();
                    }
                    catch (Exception ex)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "确定验单错误。", "确定" + BillName, true);
                    }
                }
                #endregion
                #region 新的 验单回写 2017-02-21
                else if (requestCode == 2)
                {
                    try
                    {
                        string new_hvm_dh = "";
                        try
                        {
                            // SelectID holds the key that also filters the XML_Master and
                            // XML_Slave mapping rows below.
                            new_hvm_dh = data.GetStringExtra("SelectID");
                        }
                        catch { }

                        if (new_hvm_dh == "")
                        {
                            return;
                        }

                        #region 释放数据
                        Clear_M_CtrlListText(true);
                        // Unlike request 1, the detail clears here are called with false.
                        Clear_D_CtrlListText_Value(false, 0);
                        Clear_D_CtrlListText_UI(false, 0);
                        #endregion

                        #region 赋值单据开始前，检查表格数据
                        try
                        {
                            Source_BillName = data.GetStringExtra("Source_BillName");
                        }
                        catch { }
                        #endregion

                        // This path marks the form as a new bill with the PDA flag off.
                        IsCheck_IsPDA = false;
                        IsNewBill = true;

                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == true) { this.Title = "确定" + this.BillName + "(移动端、返回)"; } else { this.Title = "确定" + this.BillName + "(PC端、返回)"; }

                        if (GroupState2 == true)
                        {
                            ToggleGroupLayout(null, null);
                        }

                        // The master and detail SQL come from the caller. In debug mode, a missing
                        // statement throws, and the catch of this branch reports it.
                        string Server_Check_MasterSQL = data.GetStringExtra("Internal_MasterSQL");
                        string Server_Check_SlaveSQL = data.GetStringExtra("Internal_SlaveSQL");

                        if (FentaRix.Global_Variables.IsDebugState == true)
                        {
                            if (string.IsNullOrWhiteSpace(Server_Check_MasterSQL) == true)
                            {
                                throw new Exception("参数 Internal_MasterSQL 不存在。Bill_FZ_Activity.OnActivityResult");
                            }

                            if (string.IsNullOrWhiteSpace(Server_Check_SlaveSQL) == true)
                            {
                                throw new Exception("参数 Internal_SlaveSQL 不存在。Bill_FZ_Activity.OnActivityResult");
                            }
                        }


                        // Edit_Land_Mun holds a third SQL statement whose result feeds the size
                        // and color conversion; null is normalized to empty.
                        string Edit_Land_Mun = "";

                        try
                        {
                            Edit_Land_Mun = data.GetStringExtra("Edit_Land_Mun");
                        }
                        catch
                        {

                        }

                        if (Edit_Land_Mun == null)
                        {
                            Edit_Land_Mun = "";
                        }


                        // Both queries run before the Edit_Land_Mun check, so an empty third
                        // statement still costs two server round trips.
                        DataTable Server_Check_Master_Table = FunctionSet.SqlServer_ExecuteFill(this, null, Server_Check_MasterSQL, true, "", 60, false);
                        DataTable Server_Check_Slave_Table = FunctionSet.SqlServer_ExecuteFill(this, null, Server_Check_SlaveSQL, true, "", 60, false);

                        if (Edit_Land_Mun == "")
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "参数 Edit_Land_Mun 不存在。", "", "", true);
                            return;
                        }

                        DataTable Server_Check_Slave_Table_CE = FunctionSet.SqlServer_ExecuteFill(this, null, Edit_Land_Mun, true, "", 60, false);

                        // Only the first master row is used later; an empty master or detail
                        // result stops with a message.
                        if (Server_Check_Master_Table.Rows.Count == 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "参数 Server_Check_Master_Table 数据行为 0。", "", "", true);
                            return;
                        }

                        if (Server_Check_Slave_Table.Rows.Count == 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "参数 Server_Check_Slave_Table 数据行为 0。", "", "", true);
                            return;
                        }

                        // Columns listed in M_GuidColumns or D_GuidColumns, split on M_DelimitStr,
                        // are converted from Int32 to string. A DataColumn's type can only change
                        // while its table has no rows, so the schema is cloned and retyped and the
                        // rows are copied in. For example, an Int32 value 42 becomes the string
                        // "42".
                        if (string.IsNullOrWhiteSpace(M_GuidColumns) == false || string.IsNullOrWhiteSpace(D_GuidColumns) == false)
                        {
                            if (string.IsNullOrWhiteSpace(M_GuidColumns) == false)
                            {
                                string[] m_guid_columns = M_GuidColumns.Split(new string[] { M_DelimitStr }, StringSplitOptions.None);
                                DataTable m_dt_guid = Server_Check_Master_Table.Clone();
                                // The copy happens only when at least one listed column really was
                                // Int32; names not found in the table are ignored.
                                bool need_convert_guid = false;

                                foreach (string i_item_gcolumn in m_guid_columns)
                                {
                                    if (m_dt_guid.Columns.Contains(i_item_gcolumn))
                                    {
                                        DataColumn m_guid_col = m_dt_guid.Columns[i_item_gcolumn];
                                        if (m_guid_col.DataType.Name.ToUpper() == "INT32".ToUpper())
                                        {
                                            need_convert_guid = true;
                                            m_guid_col.DataType = typeof(string);
                                        }
                                    }
                                }

                                if (need_convert_guid == true)
                                {
                                    foreach (DataRow i__guid in Server_Check_Master_Table.Rows)
                                    {
                                        // ItemArray hands each row's values to the retyped table,
                                        // which converts the Int32 values when the row is added.
                                        m_dt_guid.Rows.Add(i__guid.ItemArray);
                                    }

                                    Server_Check_Master_Table = m_dt_guid;
                                }
                            }

                            if (string.IsNullOrWhiteSpace(D_GuidColumns) == false)
                            {
                                string[] d_guid_columns = D_GuidColumns.Split(new string[] { M_DelimitStr }, StringSplitOptions.None);
                                DataTable d_dt_guid = Server_Check_Slave_Table.Clone();
                                bool need_convert_guid2 = false;

                                foreach (string i_item_gcolumn2 in d_guid_columns)
                                {
                                    if (d_dt_guid.Columns.Contains(i_item_gcolumn2))
                                    {
                                        DataColumn d_guid_col = d_dt_guid.Columns[i_item_gcolumn2];
                                        if (d_guid_col.DataType.Name.ToUpper() == "INT32".ToUpper())
                                        {
                                            need_convert_guid2 = true;
                                            d_guid_col.DataType = typeof(string);
                                        }
                                    }
                                }

                                if (need_convert_guid2 == true)
                                {
                                    foreach (DataRow i__guid in Server_Check_Slave_Table.Rows)
                                    {
                                        d_dt_guid.Rows.Add(i__guid.ItemArray);
                                    }

                                    Server_Check_Slave_Table = d_dt_guid;
                                }
                            }
                        }

                        // The mapping rows are those of this bill definition whose
                        // YTD_MainSqlServerTable equals the selected ID. Each maps a server column
                        // (YTD_SQLServerColumn) to a form column (YTD_ColumnName), and rows with a
                        // blank server column are skipped.
                        DataRow[] xml_master = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XML_Master"].Select("XH_DefinedID = " + this.Bill_XMLID + " and YTD_MainSqlServerTable = '" + new_hvm_dh + "'");
                        DataRow M_DataRow = this.M_DataTable.NewRow();

                        //精确逻辑
                        for (int i_xml_master = 0; i_xml_master < xml_master.Length; i_xml_master++)
                        {
                            if (xml_master[i_xml_master]["YTD_SQLServerColumn"].ToString().Trim() != "")
                            {
                                try
                                {
                                    // Only the first server row is mapped; a column missing on
                                    // either side is left unset without any message.
                                    M_DataRow[xml_master[i_xml_master]["YTD_ColumnName"].ToString().Trim()] = Server_Check_Master_Table.Rows[0][xml_master[i_xml_master]["YTD_SQLServerColumn"].ToString().Trim()];
                                }
                                catch { }
                            }
                        }

                        // FillControls later reads the master values from M_DataTable.Rows[0].
                        this.M_DataTable.Rows.Add(M_DataRow);

                        DataRow[] xml_slave = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XML_Slave"].Select("XH_DefinedID = " + this.Bill_XMLID + " and YTD_MainSqlServerTable = '" + new_hvm_dh + "'");

                        // Each server detail row becomes one D_DataTable_Source row, mapped
                        // through the XML_Slave rows in the same way.
                        for (int i_rows = 0; i_rows < Server_Check_Slave_Table.Rows.Count; i_rows++)
                        {
                            // NewRow gives the full schema of D_DataTable_Source; unmapped columns
                            // keep their defaults.
                            DataRow slaverow = this.D_DataTable_Source.NewRow();

                            for (int i_xml_master = 0; i_xml_master < xml_slave.Length; i_xml_master++)
                            {
                                if (xml_slave[i_xml_master]["YTD_SQLServerColumn"].ToString().Trim() != "")
                                {
                                    try
                                    {
                                        slaverow[xml_slave[i_xml_master]["YTD_ColumnName"].ToString().Trim()] = Server_Check_Slave_Table.Rows[i_rows][xml_slave[i_xml_master]["YTD_SQLServerColumn"].ToString().Trim()];
                                    }
                                    catch { }
                                }
                            }

                            this.D_DataTable_Source.Rows.Add(slaverow);
                        }

                        // The row-key, submitted-quantity and PDA row-number columns are added
                        // only if the mapping did not already create them.
                        if (!D_DataTable_Source.Columns.Contains(FentaRix.Global_Variables.CommonVariable.OpenID)) { D_DataTable_Source.Columns.Add(FentaRix.Global_Variables.CommonVariable.OpenID, typeof(int)); }
                        if (!D_DataTable_Source.Columns.Contains("交单数量")) { D_DataTable_Source.Columns.Add("交单数量", typeof(double)); }
                        if (!D_DataTable_Source.Columns.Contains(FentaRix.Global_Variables.CommonVariable.PDA_RowNum)) { D_DataTable_Source.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int)); }



                        // The server quantity moves into 交单数量, the working quantity starts at
                        // zero, and OpenID and PDA_RowNum get the row index. For example, row 2
                        // with quantity 5 ends with 交单数量 5, quantity 0, and both keys set to 2.
                        for (int i_i = 0; i_i < D_DataTable_Source.Rows.Count; i_i++)
                        {
                            this.D_DataTable_Source.Rows[i_i]["交单数量"] = this.D_DataTable_Source.Rows[i_i][this.D_Qty_ColumnName];
                            this.D_DataTable_Source.Rows[i_i][this.D_Qty_ColumnName] = 0; //表格数量 赋值为 0
                            this.D_DataTable_Source.Rows[i_i][FentaRix.Global_Variables.CommonVariable.OpenID] = i_i;
                            this.D_DataTable_Source.Rows[i_i][FentaRix.Global_Variables.CommonVariable.PDA_RowNum] = i_i;
                        }
                        // D_DataTable gets the schema only, so the checked lines start empty while
                        // D_DataTable_Source keeps the lines being checked against.
                        this.D_DataTable = this.D_DataTable_Source.Clone();
                        #region 释放数据
                        try
                        {
                            // The size and color tables are emptied before
                            // Check_Bill_Call_SizeColor receives SizeColor_DataTable_Source by
                            // reference; a failure to clear is ignored.
                            SizeColor_Privilege.GoodsSize_Table.Rows.Clear();
                        }
                        catch { }
                        try
                        {
                            SizeColor_DataTable_Source.Rows.Clear();
                        }
                        catch { }
                        #endregion

                        //更改SizeColor 数据
                        MelriVia.SizeColor_ChangeClass.Check_Bill_Call_SizeColor(this, Source_BillName, BillName, ref Server_Check_Slave_Table_CE, ref this.SizeColor_DataTable_Source);

                        // GoodsSize_Table takes the resulting schema without rows, and then the
                        // master controls are filled from the mapped row.
                        SizeColor_Privilege.GoodsSize_Table = SizeColor_DataTable_Source.Clone();
                        FillControls(M_DataTable.Rows[0]);

                        // The bill number gets a fresh value from NewOrderNo, shown in the
                        // EditText and copied to ShowText.
                        if (this.Ctrl_Bill_Number != null)
                        {
                            ((EditText)this.Ctrl_Bill_Number.CtrlName).Text = XH_Bill.User_ChangeClass.NewOrderNo(this, this.BillName, Bill_TypeID, M_BillNo_ColumnName, (M_TableName), (M_TableName_CE));
                            this.Ctrl_Bill_Number.ShowText = ((EditText)this.Ctrl_Bill_Number.CtrlName).Text;
                            // Selected is set on the number view after its text is written.
                            this.Ctrl_Bill_Number.CtrlName.Selected = true;
                        }

                        if (this.Ctrl_Bill_DateTime != null)
                        {
                            // The stored ShowText depends on YTD_ControlMode: DATETIME keeps the
                            // full timestamp, DATETIMEHIS keeps only the time, and any other mode
                            // keeps the date. The box itself always shows today's date.
                            if (Ctrl_Bill_DateTime.Ctrl_DataRow["YTD_ControlMode"].ToString().ToUpper() == "DATETIME".ToUpper())
                            {
                                this.Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                if (((EditText)this.Ctrl_Bill_DateTime.CtrlName).Text != System.DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    ((EditText)this.Ctrl_Bill_DateTime.CtrlName).Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                            else if (Ctrl_Bill_DateTime.Ctrl_DataRow["YTD_ControlMode"].ToString().ToUpper() == "DATETIMEHIS".ToUpper())
                            {
                                this.Ctrl_Bill_DateTime.ShowText = System.DateTime.Now.ToString("HH:mm:ss");
                                if (((EditText)this.Ctrl_Bill_DateTime.CtrlName).Text != System.DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    ((EditText)this.Ctrl_Bill_DateTime.CtrlName).Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }
                            else
                            {
                                this.Ctrl_Bill_DateTime.ShowText = System.DateTime.Today.ToString("yyyy-MM-dd");
                                if (((EditText)this.Ctrl_Bill_DateTime.CtrlName).Text != System.DateTime.Today.ToString("yyyy-MM-dd"))
                                {
                                    ((EditText)this.Ctrl_Bill_DateTime.CtrlName).Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                                }
                            }

                        }

                        if (this.Ctrl_Bill_Creater != null)
                        {
                            // The creator control shows CommonVariable.OpenName, and its EditText
                            // is written only when the text differs.
                            this.Ctrl_Bill_Creater.ShowText = FentaRix.Global_Variables.CommonVariable.OpenName;
                            if (((EditText)this.Ctrl_Bill_Creater.CtrlName).Text != this.Ctrl_Bill_Creater.ShowText)
                            {
                                ((EditText)this.Ctrl_Bill_Creater.CtrlName).Text = this.Ctrl_Bill_Creater.ShowText;
                            }
                        }

                        #region 调用更改 Ctrl_Bill_Number
                        try
                        {
                            // NewOrderNo is called again here and its result replaces ShowText;
                            // the EditText is updated only when it differs, and a failure in this
                            // block is ignored.
                            if (this.Ctrl_Bill_Number != null)
                            {
                                this.Ctrl_Bill_Number.ShowText = XH_Bill.User_ChangeClass.NewOrderNo(this, this.BillName, Bill_TypeID, M_BillNo_ColumnName, (M_TableName), (M_TableName_CE));

                                this.Ctrl_Bill_Number.CtrlName.Selected = true;
                                if (((EditText)this.Ctrl_Bill_Number.CtrlName).Text != this.Ctrl_Bill_Number.ShowText)
                                {
                                    ((EditText)this.Ctrl_Bill_Number.CtrlName).Text = this.Ctrl_Bill_Number.ShowText;
                                }
                            }
                        }
                        catch
                        {
                        }
                        #endregion

                        #region 底部界面的 值更改
                        // With the grid view, GridView1 shows the empty D_DataTable and
                        // GridView1_Old shows the source lines. Otherwise, the source adapter is
                        // rebuilt with one unchecked GridViewType per source row and then
                        // notified.
                        if (FentaRix.Global_Variables.Is_DataGridView == true)
                        {
                            this.GridView1.Set_SourceDataTable(this.D_DataTable, false, "", 0, 0, 0, "", "");
                            this.GridView1_Old.Set_SourceDataTable(this.D_DataTable_Source, false, "", 0, 0, 0, "", "");
                        }
                        else
                        {
                            // Both the adapter's GoodsList and GoodsListView_Source are emptied
                            // first, so rows from an earlier bill do not remain.
                            NewAdapter_Source.GoodsList.Clear();
                            GoodsListView_Source.Clear();

                            for (int i_rowcount = 0; i_rowcount < D_DataTable_Source.Rows.Count; i_rowcount++)
                            {
                                FentaRix.GridViewType nd = new FentaRix.GridViewType();
                                nd.SourceRow = D_DataTable_Source.Rows[i_rowcount];
                                nd.CheckedValue = false;

                                NewAdapter_Source.AddItem(nd);
                            }

                            NewAdapter_Source.NotifyDataSetChanged();
                        }
                        #endregion

                        #region 调用更改按钮Ctrl值
                        try
                        {
                            // Chnage_Bill_SelecAfter receives both control lists by reference. Its
                            // exception is wrapped with the method name and reported by the catch
                            // of this branch.
                            if (checkHandler != null)
                            {
                                checkHandler.Chnage_Bill_SelecAfter(this, (this.BillName), ref this.M_CtrlList, ref this.D_CtrlList, M_DataTable.Rows[0], true);
                            }
                        }
                        catch (Exception IM_Func15_Galaxy_message)
                        {
                            throw new Exception("调用自定义方法『Chnage_Bill_SelecAfter』。" + IM_Func15_Galaxy_message.Message, IM_Func15_Galaxy_message);
                        }
                        #endregion

                        #region 验单完成后,调用方法保存数据
                        try
                        {
                            // When Temporary_Check_BackUp is on, the cached master, detail and
                            // size rows for this Bill_XMLID are deleted. The current master row,
                            // size rows and detail rows are then saved with SourceType = 1, and
                            // any error in this block is ignored.
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_Check_BackUp == true)
                            {
                                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.DataBaseFile_BillCache, "DELETE FROM " + M_TableName_CE + " where SourceType = 1 and Bill_XML = " + this.Bill_XMLID, false, 60, false, true);
                                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.DataBaseFile_BillCache, "DELETE FROM " + D_TableName_CE + " where Bill_XML = " + this.Bill_XMLID, false, 60, false, true);
                                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.DataBaseFile_BillCache, "DELETE FROM " + D_TableName_CE + " where SourceType = 1 and Bill_XML = " + this.Bill_XMLID, false, 60, false, true);

                                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.DataBaseFile_BillCache, "DELETE FROM " + SizeColor_Privilege.SizeTableName_CE + " where Bill_XML = " + this.Bill_XMLID, false, 60, false, true);
                                FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.DataBaseFile_BillCache, "DELETE FROM " + SizeColor_Privilege.SizeTableName_CE + " where SourceType = 1 and Bill_XML = " + this.Bill_XMLID, false, 60, false, true);

                                // The master row is saved under M_Main_ID, then the size rows
                                // before the detail rows.
                                FunctionSet.Temporary_Sqlite_Check_Save_M(this, M_TableName_CE, M_DataTable.Rows[0], M_Main_ID);
                                FunctionSet.Temporary_Sqlite_Check_ALLSave(this, SizeColor_Privilege.SizeTableName_CE, SizeColor_DataTable_Source, "SourceType = 1");
                                FunctionSet.Temporary_Sqlite_Check_ALLSave(this, D_TableName_CE, D_DataTable_Source, "SourceType = 1");
                            }
                        }
                        catch { }
                        #endregion

                        #region 调用新单据显示后方法 Bill_New_After_Judge
                        try
                        {
                            // Bill_New_After_Judge runs last, after the data, UI and cache are in
                            // place; its exception is wrapped and reported by the catch below.
                            XH_Bill.User_ChangeClass.Bill_New_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, true);
                        }
                        catch (Exception yr_1)
                        {
                            throw new Exception("调用自定义方法『Bill_New_After_Judge』。" + yr_1.Message, yr_1);
                        }
                        #endregion

                    }
                    catch (Exception ex)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "确定引用数据错误", "确定" + BillName, true);
                    }
                }
                #endregion

                else if (requestCode == 11)
                {
                    try
                    {
                        // Request 11 stores the returned SelectID in YTD_RowDifferent of D_SqlRow;
                        // an empty string leaves everything as it is.
                        string new_hvm_dh = data.GetStringExtra("SelectID");

                        if (new_hvm_dh == "")
                        {
                            return;
                        }

                        // BeginEdit and EndEdit wrap the single field change on the definition
                        // row.
                        this.D_SqlRow.BeginEdit();
                        this.D_SqlRow["YTD_RowDifferent"] = new_hvm_dh;
                        this.D_SqlRow.EndEdit();

                        // A field-by-field copy of the row is encrypted and written, so D_SqlRow
                        // itself keeps the unencrypted value used below.
                        DataRow d_Sql_Row_1 = this.D_SqlRow.Table.NewRow();


                        for (int i_du = 0; i_du < this.D_SqlRow.Table.Columns.Count; i_du++)
                        {
                            d_Sql_Row_1[i_du] = this.D_SqlRow[i_du];
                        }

                        //数据加密 操作
                        FentaRix.FDataEncrypt.Encrypt(d_Sql_Row_1, FentaRix.FDataEncrypt.IsNewSqlite_PWType, "");

                        // The update targets XML_Definition where YTD_ID equals Bill_XMLID.
                        FunctionSet.Sqlite_UpdateDataRow(this, DataBaseConnection.SqliteConnXML, d_Sql_Row_1, "XML_Definition", "YTD_ID = " + Bill_XMLID);

                        #region 条码判断
                        try
                        {
                            // When the price control has YTD_IsNotShowPrice set, the string is
                            // passed through Bill_IsNotShowPrice_Format for the settle-price and
                            // source-price column names before use.
                            if (Ctrl_D_Price != null)
                            {
                                if (Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow["YTD_IsNotShowPrice"]) == true)
                                {
                                    new_hvm_dh = FentaRix.Global_Variables.FunctionSet.Bill_IsNotShowPrice_Format(new_hvm_dh, FentaRix.Global_Variables.Bill_Dictionary.ColumnName_SettlePrice);
                                    new_hvm_dh = FentaRix.Global_Variables.FunctionSet.Bill_IsNotShowPrice_Format(new_hvm_dh, FentaRix.Global_Variables.Bill_Dictionary.ColumnName_SourcePrice);
                                }
                            }
                        }
                        catch { }
                        #endregion
                        // The column list built from the string becomes the adapter's
                        // ShowColumnCSS, and the adapter is refreshed before the success message;
                        // any error in this branch is ignored.
                        GoodsShowCSS = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, new_hvm_dh, false);
                        NewAdapter.ShowColumnCSS = GoodsShowCSS;
                        NewAdapter.NotifyDataSetChanged();

                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "底部关键字段更改成功！", "", "", true);
                    }
                    catch { }
                }

            }
            catch (Exception ex)
            {
                // Exceptions not handled by a branch end here, including those rethrown from the
                // selection hooks in request 0.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "活动单回调用函数出现错误。", "确定" + BillName, true);
            }
        }
    }
}
