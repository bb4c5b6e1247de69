/*
 * Builds the delegates that Bill_Assemble_Activity hands to buttons, dialogs and background work:
 * Bluetooth bill printing, automatic bill update and its error path, the goods number entry
 * controls, barcode decoding with batch selection, and confirming a selection dialog. Each factory
 * method captures its arguments in a closure and returns a delegate, so nothing runs until that
 * delegate is invoked. Select_BarCode_Action either shows a pick list, whose taps are handled by
 * Select_Array_Click, or calls User_ChangeClass.SelectGoodsCheck directly. Both paths call
 * Goods_SelectMessageComplete when that check returns false. The handlers share activity state
 * such as SelectRow, D_DataTable, UShowDialog, Goods_Select_DataSet and the Ctrl_* controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        #region "单据打印"
        /// <summary>
        /// 蓝牙打印单据
        /// </summary>
        private EventHandler Print_Bill_Click(Context context, string PrintID)
        {
            // PrintID is captured when the handler is built, so each click prints that bill. The
            // master and detail tables are filled first, then both are passed together to the
            // Bluetooth printer.
            return (e, i) =>
            {
                DataTable M_Print_Table = new DataTable();
                DataTable D_Print_Table = new DataTable();

                // On a PDA the bill is read only from the local SQLite store. Otherwise SQL Server
                // is tried first, with SQLite as the fallback.
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    // The local table names are read from a column of the master and detail
                    // configuration rows. That column is selected by a StringTable key.
                    string M_Table_Name = M_SqlRow[StringTable.Get(4452)].ToString();
                    string D_Table_Name = D_SqlRow[StringTable.Get(4452)].ToString();

                    // A blank configured name falls back to a name built from M_TableName_CE (or
                    // D_TableName_CE) between two StringTable fragments.
                    if (string.IsNullOrWhiteSpace(M_Table_Name))
                    {
                        M_Table_Name = StringTable.Get(12252) + M_TableName_CE + StringTable.Get(2556);
                    }
                    if (string.IsNullOrWhiteSpace(D_Table_Name))
                    {
                        D_Table_Name = StringTable.Get(12252) + D_TableName_CE + StringTable.Get(2556);
                    }

                    // The master query filters on M_ID_ColumnName and the detail query on
                    // D_M_ID_ColumnName, both using the same PrintID. The detail result therefore
                    // holds the lines linked to the chosen master row. The value is formatted by
                    // SetSqliteValue according to M_ID_ColumnType.
                    string M_Sql = StringTable.Get(4418) + M_Table_Name + StringTable.Get(4504) + M_ID_ColumnName + StringTable.Get(3036) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    string D_Sql = StringTable.Get(4418) + D_Table_Name + StringTable.Get(4504) + D_M_ID_ColumnName + StringTable.Get(3036) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                    // The query results are loaded as DataTables through the default SQLite
                    // connection, with the numeric argument 60 and the listed flags passed as
                    // given.
                    M_Print_Table = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Default, M_Sql, false, "", 60, false, true);
                    D_Print_Table = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Default, D_Sql, false, "", 60, false, true);
                }
                else
                {
                    // On the server path the table name comes from a different configuration
                    // column, again selected by a StringTable key.
                    string M_Sql = StringTable.Get(4418) + M_SqlRow[StringTable.Get(4574)].ToString() + StringTable.Get(4504) + M_ID_ColumnName + StringTable.Get(3036) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    string D_Sql = StringTable.Get(4418) + D_SqlRow[StringTable.Get(4574)].ToString() + StringTable.Get(4504) + D_M_ID_ColumnName + StringTable.Get(3036) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                    // If either server fill returns null, both tables are re-read locally below.
                    // Master and detail then always come from the same source, never half server
                    // and half local.
                    M_Print_Table = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, M_Sql, false, "", 60, false);
                    D_Print_Table = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, D_Sql, false, "", 60, false);

                    //在线查询失败时 读取本地数据
                    if (M_Print_Table == null || D_Print_Table == null)
                    {
                        // This fallback repeats the PDA logic exactly: the configured local name,
                        // or the composed _CE name when that is blank.
                        string M_Table_Name = M_SqlRow[StringTable.Get(4452)].ToString();
                        string D_Table_Name = D_SqlRow[StringTable.Get(4452)].ToString();

                        if (string.IsNullOrWhiteSpace(M_Table_Name))
                        {
                            M_Table_Name = StringTable.Get(12252) + M_TableName_CE + StringTable.Get(2556);
                        }
                        if (string.IsNullOrWhiteSpace(D_Table_Name))
                        {
                            D_Table_Name = StringTable.Get(12252) + D_TableName_CE + StringTable.Get(2556);
                        }

                        M_Sql = StringTable.Get(4418) + M_Table_Name + StringTable.Get(4504) + M_ID_ColumnName + StringTable.Get(3036) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        D_Sql = StringTable.Get(4418) + D_Table_Name + StringTable.Get(4504) + D_M_ID_ColumnName + StringTable.Get(3036) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                        M_Print_Table = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Default, M_Sql, false, "", 60, false, true);
                        D_Print_Table = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Default, D_Sql, false, "", 60, false, true);
                    }
                }

                // The print call receives BillName, Bill_XMLID and D_GoodsID_ColumnName from
                // activity fields, plus an empty final argument.
                FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_Print_Table, D_Print_Table, D_GoodsID_ColumnName, "");
            };
        }
        #endregion

        #region "单据更新"
        /// <summary>
        /// 自动更新单据
        /// </summary>
        private Action Auto_UpdateBill_Action(Context context)
        {
            // Returns a deferred action so the caller decides when and on which thread the
            // automatic update runs. The true flag is passed through to Auto_UpdateBill.
            return () =>
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            };
        }

        /// <summary>
        /// 更新单据异常提示
        /// </summary>
        private Action Auto_UpdateBill_Error_Action(Context context, Exception ex)
        {
            // The error path for the automatic update. The exception is captured so its message
            // can be shown later, when the action runs.
            return () =>
            {
                // Dismiss is wrapped in an empty catch so that a missing or already closed wait
                // dialog cannot stop the error message from being shown.
                try
                {
                    //处理等待的window
                    UShowDialog.Dismiss();
                }
                catch
                {
                }

                // The error text is a StringTable prefix followed by ex.Message. A null BillName
                // is replaced by an empty string.
                FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, StringTable.Get(83002) + ex.Message, StringTable.Get(3380), BillName ?? "", true);

                // Enter_NewOrderBill is called after the error is reported, in every case.
                Enter_NewOrderBill();
            };
        }
        #endregion

        #region "款号录入页面"
        /// <summary>
        /// 清除款号
        /// </summary>
        private EventHandler N_Clear_Click(EditText N_Edit, CtrlMessage NewCtrl)
        {
            // Clears the entry box and also resets ShowText and ReturnID, so the control no longer
            // holds the previously chosen goods.
            return (e, s) =>
            {
                try
                {
                    N_Edit.Text = "";
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";
                }
                catch
                {
                }
            };
        }

        /// <summary>
        /// 输入框焦点变化时 修改背景
        /// </summary>
        private EventHandler<View.FocusChangeEventArgs> N_Number_FocusChange(EditText N_Edit_Number, TableRow tableRow_Number)
        {
            // The focus state is read from N_Edit_Number.IsFocused rather than from the event
            // arguments. The background changes on the whole table row, not only on the edit box.
            return (tabsender, e) =>
            {
                try
                {
                    if (N_Edit_Number.IsFocused)
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    }
                    else
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                    }
                }
                catch
                {
                }
            };
        }

        /// <summary>
        /// 商品编号查询
        /// </summary>
        private EventHandler GoodsNumber_Click(EditText N_Edit)
        {
            return (e, i) =>
            {
                // The button reuses the key-up handler with null key arguments, so a tap runs the
                // same lookup as a key release.
                GoodsNumber_KeyUpEvent(N_Edit, null);
            };
        }

        /// <summary>
        /// 选择项查询
        /// </summary>
        private EventHandler SelectText_Click(EditText N_Edit)
        {
            // Like GoodsNumber_Click, this forwards to the key-up handler with null arguments.
            return (e, i) =>
            {
                SelectText_KeyUpEvent(N_Edit, null);
            };
        }
        #endregion

        #region "条码扫描解码方法"
        /// <summary>
        /// 条码选择
        /// </summary>
        private Func<string> Goods_SelectBarCode_Func(Context context)
        {
            // Barcode mode: the first argument is true, and the trimmed barcode text is read when
            // the function runs, not when it is built.
            return () => Goods_SelectMessage(context, true, EText_Barcode.Text.Trim(), "", StringTable.Get(6136), null);
        }

        /// <summary>
        /// 解码选择的行
        /// </summary>
        private Func<string> Goods_SelectRow_Func(Context context, string Select_GoodsNumber, DataRow Bill_Select_DataRow)
        {
            // Row mode: the first argument is false and the barcode is empty. The goods number and
            // bill row captured here drive the decode instead.
            return () => Goods_SelectMessage(context, false, "", "", Select_GoodsNumber, Bill_Select_DataRow);
        }

        /// <summary>
        /// 识别出条码后 选择商品
        /// </summary>
        private Action Select_BarCode_Action(DataTable BarCode_Table, DataRow Bill_Select_DataRow, bool IsSelectBarCode, string Select_GoodsNumber)
        {
            // Runs after barcode decoding. BarCode_Table holds the candidate rows, and
            // Bill_Select_DataRow is the bill line whose units may be copied onto the chosen row.
            return () =>
            {
                try
                {
                    //处理等待的window
                    UShowDialog.Dismiss();
                }
                catch
                {
                }

                // With the IsBarCodes_Select privilege, a batch list is offered whenever more than
                // one row matched. Without it, the check runs directly inside a try/catch that
                // uses the same error handling as Select_BarCode_Error_Action.
                if (User_Privilege.IsBarCodes_Select)
                {
                    //需要选择 批次
                    if (BarCode_Table.Rows.Count > 1)
                    {
                        // Example: 3 matching rows give a dialog with 3 entries. With 1 or 0 rows
                        // the list is skipped and the current SelectRow goes straight to the check
                        // below.
                        List<GridViewType> grid = new List<GridViewType>();

                        // Rows are added in table order, so the tapped position (e1.Which in
                        // Select_Array_Click) indexes BarCode_Table directly.
                        for (int i = 0; i < BarCode_Table.Rows.Count; i++)
                        {
                            GridViewType item1 = new GridViewType();
                            item1.SourceRow = BarCode_Table.Rows[i];
                            grid.Add(item1);
                        }

                        List<string> listShow = new List<string>();

                        //标准属性
                        listShow = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, Ctrl_D_GoodsName.Ctrl_DataRow["HeadColumns"].ToString(), false);

                        // The visible columns come from the HeadColumns value of the
                        // Ctrl_D_GoodsName control row.
                        GridViewAdapter adapter = new GridViewAdapter(this, "", "", grid, listShow, false, false, false);

                        AlertDialog.Builder ad = new AlertDialog.Builder(this);
                        ad.SetTitle("请选择条码:");
                        ad.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        // Tapping an entry hands the captured table, bill row, mode and goods
                        // number to Select_Array_Click, which carries on the selection.
                        ad.SetAdapter(adapter, Select_Array_Click(BarCode_Table, Bill_Select_DataRow, IsSelectBarCode, Select_GoodsNumber));
                        ad.SetNegativeButton("返回", (s, i) =>
                        { });
                        // The dialog is not cancelable, so it closes only through a tapped row or
                        // the return button. The return button's handler is empty, so backing out
                        // selects nothing.
                        ad.SetCancelable(false);
                        ad.Show();
                        // Returns here because the goods check runs later, from
                        // Select_Array_Click, once the user has picked a row.
                        return;
                    }

                    // The client control is preferred over the supplier control. If neither
                    // exists, null is passed.
                    CtrlMessage ctrl_D_Dep_Bill = null;
                    if (Ctrl_Bill_Client != null)
                    {
                        ctrl_D_Dep_Bill = Ctrl_Bill_Client;
                    }
                    else if (Ctrl_Bill_Supplier != null)
                    {
                        ctrl_D_Dep_Bill = Ctrl_Bill_Supplier;
                    }

                    // The detail stock control is preferred over the bill stock control.
                    CtrlMessage ctrl_D_Dep_Stock = null;
                    if (Ctrl_D_Stock != null)
                    {
                        ctrl_D_Dep_Stock = Ctrl_D_Stock;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        ctrl_D_Dep_Stock = Ctrl_Bill_Stock;
                    }
                    // A non-null Ctrl_Bill_PD_Number overrides either stock choice. Example: if
                    // both Ctrl_D_Stock and Ctrl_Bill_PD_Number exist, the PD number control is
                    // used.
                    if (Ctrl_Bill_PD_Number != null)
                    {
                        ctrl_D_Dep_Stock = Ctrl_Bill_PD_Number;
                    }

                    // SelectRow is passed by ref, so the check may replace it. When the check
                    // returns false, completion is invoked here with the mode and goods number
                    // packed into an object array. When it returns true, nothing more happens in
                    // this code, and the completion and cancel handlers have been handed to the
                    // call instead.
                    if (!User_ChangeClass.SelectGoodsCheck(
                        this,
                        BillName,
                        "",
                        true,
                        Is_FastBarcode,
                        IsSelectBarCode,
                        ref SelectRow,
                        D_DataTable,
                        null,
                        ctrl_D_Dep_Bill,
                        ctrl_D_Dep_Stock,
                        Select_GoodsNumber,
                         new CompleteHandlers(Goods_SelectMessageComplete), new CancelHandlers(Goods_SelectMessageCancel)))
                    {
                        //执行完成回掉
                        Goods_SelectMessageComplete(new object[] { IsSelectBarCode, Select_GoodsNumber });
                        // This return only ends the lambda early; no code follows in this branch.
                        return;
                    }
                }
                else
                {
                    //执行之前的 对话框 选择 模式
                    try
                    {
                        // The same control precedence as the privilege branch: client over
                        // supplier, and detail stock over bill stock, overridden by the PD number
                        // control.
                        CtrlMessage ctrl_D_Dep_Bill = null;
                        if (Ctrl_Bill_Client != null)
                        {
                            ctrl_D_Dep_Bill = Ctrl_Bill_Client;
                        }
                        else if (Ctrl_Bill_Supplier != null)
                        {
                            ctrl_D_Dep_Bill = Ctrl_Bill_Supplier;
                        }

                        CtrlMessage ctrl_D_Dep_Stock = null;
                        if (Ctrl_D_Stock != null)
                        {
                            ctrl_D_Dep_Stock = Ctrl_D_Stock;
                        }
                        else if (Ctrl_Bill_Stock != null)
                        {
                            ctrl_D_Dep_Stock = Ctrl_Bill_Stock;
                        }
                        if (Ctrl_Bill_PD_Number != null)
                        {
                            ctrl_D_Dep_Stock = Ctrl_Bill_PD_Number;
                        }

                        if (!User_ChangeClass.SelectGoodsCheck(
                            this,
                            BillName,
                            "",
                            true,
                            Is_FastBarcode,
                            IsSelectBarCode,
                            ref SelectRow,
                            D_DataTable,
                            null,
                            ctrl_D_Dep_Bill,
                            ctrl_D_Dep_Stock,
                            Select_GoodsNumber,
                             new CompleteHandlers(Goods_SelectMessageComplete), new CancelHandlers(Goods_SelectMessageCancel)))
                        {
                            //执行完成回掉
                            Goods_SelectMessageComplete(new object[] { IsSelectBarCode, Select_GoodsNumber });
                        }
                    }
                    catch (Exception ee)
                    {
                        // Cleanup sits in its own try, so a failure while disposing the data set
                        // or closing the dialog is reported instead of thrown.
                        try
                        {
                            // Goods_Select_DataSet is disposed on every error in this path.
                            Goods_Select_DataSet.Dispose();

                            if (UShowDialog != null)
                            {
                                //处理等待的window
                                UShowDialog.Dismiss();
                            }

                            // No message is shown in fast barcode mode, or when the exception text
                            // equals the selection-cancel string, so a user cancel stays silent.
                            if (!Is_FastBarcode && ee.Message != "条码选择取消")
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ee, "", "异常提示", BillName ?? "", true);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure during cleanup is shown with a different StringTable title
                            // and with false as the last argument.
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", StringTable.Get(83040), BillName ?? "", false);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// 商品选择异常处理
        /// </summary>
        private Action Select_BarCode_Error_Action(Exception ee)
        {
            // The stand-alone error action for goods selection. It disposes the selection data
            // set, closes the wait dialog and reports the error.
            return () =>
            {
                try
                {
                    Goods_Select_DataSet.Dispose();

                    if (UShowDialog != null)
                    {
                        //处理等待的window
                        UShowDialog.Dismiss();
                    }

                    // Suppression matches the other paths: no message in fast barcode mode, and
                    // none when the message is the cancel text.
                    if (!Is_FastBarcode && ee.Message != "条码选择取消")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ee, "", "异常提示", BillName ?? "", true);
                    }
                }
                catch (Exception e)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, e, "", StringTable.Get(83060), BillName ?? "", false);
                }
            };
        }
        #endregion

        #region "选择对话框"
        /// <summary>
        /// 确认选择对话框的输入
        /// </summary>
        private EventHandler ShowList_Confirm_Click(User_Dialog ShowList, CtrlMessage CurrCtrl, Context context)
        {
            // Confirms the selection dialog. It copies the chosen or typed text into the control,
            // then either adds goods immediately or updates the quantity display and moves focus.
            return (e, i) =>
            {
                // Resets the dialog's list selection index to -1.
                ShowList.ListItemSelectIndex = -1;

                // A control counts as a combo box only when its ComBoxDataTable exists and has at
                // least one row. Then the text comes from SelectText; otherwise it comes from
                // InputEdit. If the relevant view is null, ShowText is left unchanged.
                bool IsComBox = false;
                if (CurrCtrl.ComBoxDataTable != null && CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                {
                    IsComBox = true;
                }

                if (IsComBox)
                {
                    if (ShowList.SelectText != null)
                    {
                        CurrCtrl.ShowText = ShowList.SelectText.Text;
                    }
                }
                else if (ShowList.InputEdit != null)
                {
                    CurrCtrl.ShowText = ShowList.InputEdit.Text;
                }

                // CtrlMessage.CtrlName must hold an EditText here. The cast sits outside any try.
                EditText CurrEdit = (EditText)CurrCtrl.CtrlName;
                // The text is written only when it differs, which avoids raising the EditText's
                // text-changed events for an unchanged value.
                if (CurrEdit.Text != CurrCtrl.ShowText)
                {
                    CurrEdit.Text = CurrCtrl.ShowText;
                }

                // The dialog is dismissed before any goods are added or focus moves.
                ShowList.Dismiss();

                // When the barcode check box is ticked, the goods are added at once with index -1.
                // The return skips the quantity display and the cursor logic below.
                if (Check_Barcode.Checked)
                {
                    AddGoodsList(context, null, -1, true);
                    return;
                }

                try
                {
                    // The quantity display is updated only when a goods row is currently selected
                    // and the quantity label exists.
                    if (SelectRow != null)
                    {
                        try
                        {
                            if (Text_Goods_Qty != null)
                            {
                                // FindGoodsList looks for a bill line matching the selection. The
                                // label shows either that line's quantity or a not-found text.
                                DataRow GoodsRow = FindGoodsList();

                                if (GoodsRow != null)
                                {
                                    // The StringTable prefix is followed by the line's quantity,
                                    // formatted by DecmailToString.
                                    Text_Goods_Qty.Text = StringTable.Get(16130) + FentaRix.Global_Variables.FunctionSet.DecmailToString(GoodsRow[D_Qty_ColumnName].ToString());

                                    try
                                    {
                                        // The row's position in D_DataTable is used both to scroll
                                        // the list and to highlight it, so the list order is taken
                                        // to follow D_DataTable.
                                        int index = D_DataTable.Rows.IndexOf(GoodsRow);
                                        GridView1.DataGrid_ListView.SetSelection(index);
                                        GridView1.Highlight_List.Clear();
                                        GridView1.Highlight_List.Add(index);

                                        // The highlight is set both on GridView1 and on its
                                        // adapter, which is cast to
                                        // DataGridView_MultiLine_ItemAdapter.
                                        DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter;
                                        adapter.Highlight_List.Clear();
                                        adapter.Highlight_List.Add(index);
                                        // Invalidating the data set makes the list redraw so the
                                        // new highlight appears.
                                        adapter.NotifyDataSetInvalidated();
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    Text_Goods_Qty.Text = StringTable.Get(16140);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }

                // Focus moves by default. Cursor_Handler receives the flag by ref and may clear it
                // to stop the move.
                bool IsGoToCurrsor = true;
                if (Cursor_Handler != null)
                {
                    Cursor_Handler.GoToCurrsor(context, ref IsGoToCurrsor);
                }

                if (IsGoToCurrsor)
                {
                    // A default value read through a StringTable key decides where focus goes: the
                    // goods number control for one value, the price control for another, and
                    // nowhere for any other value.
                    string DefValue = FentaRix.Global_Variables.FunctionSet.Get_DefValue(StringTable.Get(31302));

                    if (DefValue == StringTable.Get(12610))
                    {
                        GoToCurrsors(context, ref Ctrl_D_GoodsNumber, true);
                    }
                    else if (DefValue == StringTable.Get(12338))
                    {
                        GoToCurrsors(context, ref Ctrl_D_Price, true);
                    }
                }
            };
        }
        #endregion

        #region "Event"
        public EventHandler<Android.Content.DialogClickEventArgs> Select_Array_Click(DataTable BarCode_Table, DataRow Bill_Select_DataRow, bool IsSelectBarCode, string Select_GoodsNumber)
        {
            // e1.Which is the tapped position, and the rows were added in table order, so it
            // indexes BarCode_Table directly. The chosen row becomes the shared SelectRow.
            return (object sender, DialogClickEventArgs e1) =>
                {
                    try
                    {
                        //选择对话框中选择的行
                        SelectRow = BarCode_Table.Rows[e1.Which];

                        try
                        {
                            // The unit id, rate and unit name are copied from the bill line onto
                            // the chosen barcode row so that it keeps the line's unit. Any failure
                            // here is ignored.
                            if (Bill_Select_DataRow != null)
                            {
                                //设置商品字段计量单位
                                SelectRow[URate_UnitID] = Bill_Select_DataRow[URate_UnitID];
                                SelectRow[URate_ColumnName] = Bill_Select_DataRow[URate_ColumnName];
                                SelectRow[URate_UnitName] = Bill_Select_DataRow[URate_UnitName];

                            }
                        }
                        catch
                        {
                        }
                        // The control precedence is the same as in Select_BarCode_Action: client
                        // over supplier, and detail stock over bill stock, with the PD number
                        // control overriding both.
                        CtrlMessage ctrl_D_Dep_Bill = null;
                        CtrlMessage ctrl_D_Dep_Stock = null;

                        if (Ctrl_Bill_Client != null)
                        {
                            ctrl_D_Dep_Bill = Ctrl_Bill_Client;
                        }
                        else if (Ctrl_Bill_Supplier != null)
                        {
                            ctrl_D_Dep_Bill = Ctrl_Bill_Supplier;
                        }

                        if (Ctrl_D_Stock != null)
                        {
                            ctrl_D_Dep_Stock = Ctrl_D_Stock;
                        }
                        else if (Ctrl_Bill_Stock != null)
                        {
                            ctrl_D_Dep_Stock = Ctrl_Bill_Stock;
                        }
                        if (Ctrl_Bill_PD_Number != null)
                        {
                            ctrl_D_Dep_Stock = Ctrl_Bill_PD_Number;
                        }

                        // As in Select_BarCode_Action, completion is invoked directly only when
                        // SelectGoodsCheck returns false.
                        if (!User_ChangeClass.SelectGoodsCheck(
                            this,
                            BillName,
                            "",
                            true,
                            Is_FastBarcode,
                            IsSelectBarCode,
                            ref SelectRow,
                            D_DataTable,
                            null,
                            ctrl_D_Dep_Bill,
                            ctrl_D_Dep_Stock,
                            Select_GoodsNumber,
                             new CompleteHandlers(Goods_SelectMessageComplete), new CancelHandlers(Goods_SelectMessageCancel)))
                        {
                            //执行完成回掉
                            Goods_SelectMessageComplete(new object[] { IsSelectBarCode, Select_GoodsNumber });
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catch has no inner try: it disposes the data set, closes the wait
                        // dialog, and reports the error unless in fast barcode mode or on a cancel
                        // message.
                        Goods_Select_DataSet.Dispose();

                        if (UShowDialog != null)
                        {
                            //处理等待的window
                            UShowDialog.Dismiss();
                        }

                        if (!Is_FastBarcode && ex.Message != "条码选择取消")
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "异常提示", BillName ?? "", true);
                        }
                    }
                };
        }
        #endregion

    }
}
