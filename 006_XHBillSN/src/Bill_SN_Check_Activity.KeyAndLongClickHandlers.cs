/*
 * Handles serial-number entry and goods-row removal for a bill-checking screen.
 * CheckContext.OnScanEntered rejects a scanned serial that is already in the serial table, missing
 * from the source list, or (under one setting) over the source row's quantity; otherwise it checks
 * the serial against stock and ticks or appends it in the serial list. OnDeleteSelected then
 * rewrites the goods row's serials from the ticked items and pushes that count into the goods list
 * and the temporary backup. KeyEnterHandler turns Enter into a click on the add button.
 * ItemLongClickHandler and DeleteConfirmHandler take a long-pressed goods row out of the detail
 * table and its adapter, subtract its quantity from the matching source row, and clear the host's
 * IsChangeGoodsRowIng flag when done.
 */
using System;
using System.Data;
using Android.App;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        private sealed partial class CheckContext
        {
            /// <summary>
            /// Runs one scan through a fixed order of gates: blank input, duplicate in the serial
            /// table, source-list membership, source quantity limit, then stock validation. Only
            /// after all of these does it touch the list view.
            /// </summary>
            internal void OnScanEntered(object s2, System.EventArgs e2)
            {
                try
                {
                    // Blank or whitespace-only input is ignored silently and the box is not
                    // cleared.
                    if (Edit_Sn_BarCode.Text.Trim() == "")
                    {
                        return;
                    }

                    // Builds a DataTable filter of the form Column='value' and appends the extra
                    // condition in SNSelectstr. Single quotes are doubled so that a scan such as
                    // A'B becomes 'A''B' and does not break the expression. Any match means the
                    // serial is already recorded.
                    DataRow[] Sn_Gooddrs = Activity.SN_Privilege.SN_Table.Select(Activity.SN_Privilege.Sn_SerialNumberColumn + "='" + Edit_Sn_BarCode.Text.Trim().Replace("'", "''") + "'" + SNSelectstr);
                    if (Sn_Gooddrs.Length > 0)
                    {
                        // The delegate to ShowDuplicateError is created on first use, cached in
                        // ClearInput, and reused on later duplicates.
                        System.Action showDuplicate = ClearInput;
                        if (showDuplicate == null)
                        {
                            ClearInput = showDuplicate = new System.Action(ShowDuplicateError);
                        }
                        // The message is posted to the UI thread and the method returns without
                        // clearing the box. ShowDuplicateError reads Edit_Sn_BarCode.Text when it
                        // runs, so the text is still available to it.
                        Activity.RunOnUiThread(showDuplicate);
                        return;
                    }

                    // The source-list check runs only when AccurateCheck is anything other than
                    // the exact string "true". An empty SouceList skips the check entirely.
                    if (AccurateCheck != "true")
                    {
                        if (SouceList.Count > 0)
                        {
                            if (!SouceList.Contains(Edit_Sn_BarCode.Text.Trim()))
                            {
                                try
                                {
                                    // Same lazy caching as for duplicates: ResetList holds the
                                    // delegate to ShowUnlistedError once it has been built.
                                    System.Action showUnlisted = ResetList;
                                    if (showUnlisted == null)
                                    {
                                        ResetList = showUnlisted = new System.Action(ShowUnlistedError);
                                    }
                                    // Any failure while posting the message is swallowed, and the
                                    // method still returns, leaving the text in the box.
                                    Activity.RunOnUiThread(showUnlisted);
                                }
                                catch
                                {

                                }
                                return;
                            }
                        }
                    }

                    // The quantity limit applies only when a source row exists and the user-change
                    // hook sets ByFlag to false through its ref argument.
                    if (SourecRow != null)
                    {
                        Boolean ByFlag = true;
                        User_ChangeClass.SN_CheckBill_GoodsToSourceNum_IsTrue(Activity, Activity.BillName, Activity.Source_BillName, ref ByFlag);
                        if (!ByFlag)
                        {
                            // Counts serials already ticked in the list, so that the new scan is
                            // compared as CheckNum + 1.
                            int CheckNum = 0;
                            SN_ItemAdapter Snlist = (SN_ItemAdapter)LView_SN.Adapter;
                            for (int SN = 0; SN < Snlist.ListItem.Count; SN++)
                            {
                                if (Convert.ToBoolean(Snlist.ListItem[SN].TagObj1))
                                {
                                    CheckNum++;
                                }
                            }

                            double Qty = Convert.ToDouble(SourecRow[Activity.D_Qty_ColumnName]);
                            double IngQty = Convert.ToDouble(SourecRow["IngQty"]);
                            // For example, with IngQty 3: if 2 serials are ticked, 3 < 3 is false
                            // and the scan is allowed; if 3 are ticked, 3 < 4 throws. The throw is
                            // caught at the bottom of this method and shown as an error.
                            if (IngQty < 1 + CheckNum)
                            {
                                throw (new Exception("验数量大于来源单，不允许操作！"));
                            }
                        }
                    }

                    // The stock ID is resolved first from the detail stock control. If that
                    // control's ReturnID is empty, the ID is read from the GoodsRow field named in
                    // the control's DefaultValue. If there is no detail stock control, the
                    // bill-level stock control is used. Any lookup failure leaves an empty string.
                    String Stock_ID = "";

                    if (Activity.Ctrl_D_Stock != null)
                    {
                        Stock_ID = Activity.Ctrl_D_Stock.ReturnID;
                        try
                        {
                            if (Stock_ID == "")
                            {
                                string ShowFiledName = Activity.Ctrl_D_Stock.Ctrl_DataRow["DefaultValue"].ToString();
                                Stock_ID = GoodsRow[ShowFiledName].ToString();
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        if (Activity.Ctrl_Bill_Stock != null)
                        {
                            Stock_ID = Activity.Ctrl_Bill_Stock.ReturnID;
                        }
                    }

                    // A nonzero Is_Out is passed as true, meaning an outgoing check. A true result
                    // means the serial is usable for this goods row and stock.
                    if (SN_ChangeClass.Get_GoodsSN_IsAdd(Activity, Activity.BillName, Activity.SN_Privilege.Is_Out == 0 ? false : true, GoodsRow[Activity.D_GoodsID_ColumnName].ToString(), Stock_ID, Edit_Sn_BarCode.Text.Trim(), GoodsRow, Activity.D_CtrlList))
                    {
                        SN_ItemAdapter LView_SN_Adapter = (SN_ItemAdapter)LView_SN.Adapter;

                        // IsCz records whether the serial is already in the list, ticked or not.
                        // Only the first matching item is handled because of the break.
                        Boolean IsCz = false;
                        for (int i = 0; i < LView_SN_Adapter.ListItem.Count; i++)
                        {
                            if (Edit_Sn_BarCode.Text.Trim() == LView_SN_Adapter.ListItem[i].ItemText)
                            {
                                IsCz = true;
                                // An item that is already ticked is reported as a repeat. An
                                // unticked one is ticked in place rather than added a second time.
                                if (Convert.ToBoolean(LView_SN_Adapter.ListItem[i].TagObj1))
                                {
                                    Global_Variables.FunctionSet.MessgeError(Activity, null, "序列号：" + Edit_Sn_BarCode.Text + "重复！", "", "", true);
                                }
                                else
                                {
                                    LView_SN_Adapter.SetCheckValue(i, true);

                                    ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                                }

                                break;
                            }
                        }
                        // A serial that is valid but not yet listed is appended as a new,
                        // already-ticked item.
                        if (!IsCz)
                        {
                            ComBoxItemData Item = new ComBoxItemData();

                            Item.ItemText = Edit_Sn_BarCode.Text.Trim();
                            Item.TagObj1 = true;
                            ((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(Item);
                            ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                        }
                    }
                    else
                    {
                        // The wording of the rejection depends on direction: for incoming checks
                        // (Is_Out 0) the serial is unknown or unusable, and for outgoing checks it
                        // has no remaining quantity. Both play the same sound and vibrate.
                        if (Activity.SN_Privilege.Is_Out == 0)
                        {
                            Global_Variables.FunctionSet.Play_Error_Sound(Activity, "20.m4a");
                            Global_Variables.FunctionSet.Start_Vibration(Activity);
                            Global_Variables.FunctionSet.MessgeError(Activity, null, "序列号：" + Edit_Sn_BarCode.Text.Trim() + "不存在或者不可用！", "", "", true);
                        }
                        else
                        {
                            Global_Variables.FunctionSet.Play_Error_Sound(Activity, "20.m4a");
                            Global_Variables.FunctionSet.Start_Vibration(Activity);
                            Global_Variables.FunctionSet.MessgeError(Activity, null, "序列号：" + Edit_Sn_BarCode.Text.Trim() + "无结余数量！", "", "", true);
                        }
                    }

                    // Reached after accepting the serial or reporting a rejection, so the box is
                    // ready for the next scan. The early returns above and any exception skip this
                    // step.
                    Edit_Sn_BarCode.Text = "";
                }
                catch (Exception em)
                {
                    // Catches the quantity-limit exception and any data or conversion failure,
                    // tagging the message with the bill name.
                    Global_Variables.FunctionSet.MessgeError(Activity, em, "", "序列号明细错误！", Activity.BillName + "->Btn_Sn_BarCodeAdd_Onclick:", true);
                }
            }

            /// <summary>
            /// Runs on the UI thread through RunOnUiThread and reads the scan text at the moment it
            /// runs.
            /// </summary>
            internal void ShowDuplicateError()
            {
                Global_Variables.FunctionSet.Play_Error_Sound(Activity, "20.m4a");
                Global_Variables.FunctionSet.Start_Vibration(Activity);
                Global_Variables.FunctionSet.MessgeError(Activity, null, "序列号：" + Edit_Sn_BarCode.Text.Trim() + "重复！", "", "", true);
            }

            /// <summary>
            /// Counterpart of ShowDuplicateError for a serial that is not in SouceList.
            /// </summary>
            internal void ShowUnlistedError()
            {
                Global_Variables.FunctionSet.Play_Error_Sound(Activity, "20.m4a");
                Global_Variables.FunctionSet.Start_Vibration(Activity);
                Global_Variables.FunctionSet.MessgeError(Activity, null, "序列号" + Edit_Sn_BarCode.Text.Trim() + "不存在！", "", "", true);
            }

            /// <summary>
            /// Despite the name, this commits the ticked serials. It first deletes every serial for
            /// GoodsRow, then re-adds one row per ticked item, then sets the goods quantity to the
            /// ticked count.
            /// </summary>
            internal void OnDeleteSelected(object s2, System.EventArgs e2)
            {
                try
                {
                    // An empty list and a list with nothing ticked both end with the same message
                    // and make no change.
                    if (Sn_Item.Count == 0)
                    {
                        Global_Variables.FunctionSet.MessgeError(Activity, null, "没有记录可保存！", "", "", true);

                        return;
                    }
                    int CheckNum = 0;

                    for (int i = 0; i < Sn_Item.Count; i++)
                    {
                        if (Convert.ToBoolean(Sn_Item[i].TagObj1))
                        {
                            CheckNum++;
                        }
                    }

                    if (CheckNum == 0)
                    {
                        Global_Variables.FunctionSet.MessgeError(Activity, null, "没有记录可保存！", "", "", true);
                        return;
                    }
                    // Existing serials for the goods row are cleared before re-adding, so unticked
                    // items drop out and ticked ones are not written twice.
                    SN_ChangeClass.Del_Goods_SN(Activity, Activity.BillName, ref Activity.SN_Privilege.SN_Table, ref GoodsRow, Activity.SN_Privilege.SN_TableName_CE, true);
                    if (Sn_Item.Count > 0)
                    {
                        // Stock ID is resolved the same way as in OnScanEntered, so added rows
                        // carry the same stock as the one used for validation.
                        String Stock_ID = "";

                        if (Activity.Ctrl_D_Stock != null)
                        {
                            Stock_ID = Activity.Ctrl_D_Stock.ReturnID;
                            try
                            {
                                if (Stock_ID == "")
                                {
                                    string ShowFiledName = Activity.Ctrl_D_Stock.Ctrl_DataRow["DefaultValue"].ToString();
                                    Stock_ID = GoodsRow[ShowFiledName].ToString();
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            if (Activity.Ctrl_Bill_Stock != null)
                            {
                                Stock_ID = Activity.Ctrl_Bill_Stock.ReturnID;
                            }
                        }
                        for (int sn = 0; sn < Sn_Item.Count; sn++)
                        {
                            if (Convert.ToBoolean(Sn_Item[sn].TagObj1))
                            {
                                SN_ChangeClass.GoodsSN_AddRow(Activity, Activity.BillName, Activity.Bill_TypeID, Activity.SN_Privilege.Is_Out == 0 ? false : true, ref Activity.SN_Privilege.SN_Table, ref GoodsRow,
                                    Stock_ID, Sn_Item[sn].ItemText,
                                    Activity.SN_Privilege.SN_TableName_CE, true);
                            }
                        }
                    }
                    // CheckNum is passed as the new count together with the goods row's current
                    // quantity. The returned row is what gets backed up next. The Is_DataGridView
                    // setting chooses which list-update variant runs.
                    DataRow Updata_SourceRow;
                    if (Global_Variables.Is_DataGridView)
                    {
                        Updata_SourceRow = Activity.GoodsList_Updata_Change2(Activity, CheckNum, Convert.ToDouble(GoodsRow[Activity.D_Qty_ColumnName]), GoodsRow, SourecRow);
                    }
                    else
                    {
                        Updata_SourceRow = Activity.GoodsList_Updata_Change(Activity, CheckNum, Convert.ToDouble(GoodsRow[Activity.D_Qty_ColumnName]), GoodsRow, SourecRow);
                    }

                    if (Activity.M_Main_ID != "")
                    {
                        // With temporary backup on, each affected row is deleted and then saved
                        // again in the temporary SQLite store, keyed by its PDA_RowNum. The source
                        // row is included only when there is one.
                        if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(Activity, Activity.D_TableName_CE, Convert.ToInt32(Updata_SourceRow[Global_Variables.CommonVariable.PDA_RowNum]), "商品转存");
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(Activity, Activity.D_TableName_CE, Convert.ToInt32(Updata_SourceRow[Global_Variables.CommonVariable.PDA_RowNum]), Updata_SourceRow, "商品转存");
                            if (SourecRow != null)
                            {
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(Activity, Activity.D_TableName_CE, Convert.ToInt32(SourecRow[Global_Variables.CommonVariable.PDA_RowNum]), "来源转存");
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(Activity, Activity.D_TableName_CE, Convert.ToInt32(SourecRow[Global_Variables.CommonVariable.PDA_RowNum]), SourecRow, "来源转存");
                            }
                        }
                    }
                    else
                    {
                        if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(Activity, Activity.D_TableName_CE, Convert.ToInt32(Updata_SourceRow[Global_Variables.CommonVariable.PDA_RowNum]), "商品转存");
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(Activity, Activity.D_TableName_CE, Convert.ToInt32(Updata_SourceRow[Global_Variables.CommonVariable.PDA_RowNum]), Updata_SourceRow, "商品转存");
                            if (SourecRow != null)
                            {
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(Activity, Activity.D_TableName_CE, Convert.ToInt32(SourecRow[Global_Variables.CommonVariable.PDA_RowNum]), "来源转存");
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(Activity, Activity.D_TableName_CE, Convert.ToInt32(SourecRow[Global_Variables.CommonVariable.PDA_RowNum]), SourecRow, "来源转存");
                            }
                        }
                    }

                    // Refreshes the summary line with the detail row count followed by two
                    // GoodsSumValue totals.
                    Activity.GoodsNumTextView.Text = Activity.D_DataTable.Rows.Count + "，" + Activity.GoodsSumValue(Activity.D_Qty_ColumnName, "数量")
                        + "，" + Activity.GoodsSumValue(Activity.M_SqlRow["F_StockQuantityDecimals"].ToString(), "金额");
                }
                catch (Exception em)
                {
                    // Any failure during the commit is reported here. Steps that had already run,
                    // such as the serial deletion, are not rolled back.
                    Global_Variables.FunctionSet.MessgeError(Activity, em, "", "序列号明细错误！", Activity.BillName, true);
                }
            }
        }

        private sealed partial class KeyEnterHandler
        {
            /// <summary>
            /// The button to click when Enter is pressed. It must be assigned before the key
            /// listener can fire.
            /// </summary>
            public Button Btn_Sn_BarCodeAdd;

            /// <summary>
            /// Returning true consumes Enter so that the click replaces the default handling. Every
            /// other key returns false and passes through.
            /// </summary>
            internal bool OnKeyPressed(View s2, KeyEvent e2)
            {
                if (e2.KeyCode == Keycode.Enter)
                {
                    Btn_Sn_BarCodeAdd.CallOnClick();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Holds the long-click event arguments and the host activity for a goods row. OnRowMoved
        /// and DeleteConfirmHandler both read the row position from LongClickArgs.
        /// </summary>
        private sealed class ItemLongClickHandler
        {
            /// <summary>
            /// Position is used as the index into D_DataTable and into the list adapter, so the two
            /// must stay aligned.
            /// </summary>
            public AdapterView.ItemLongClickEventArgs LongClickArgs;
            public Bill_SN_Check_Activity Host;

            /// <summary>
            /// Runs the pre-add check first. On refusal or error it resets the detail editor and
            /// clears IsChangeGoodsRowIng before returning.
            /// </summary>
            internal void OnRowMoved(object sender, System.EventArgs args)
            {
                try
                {
                    String StrMsg = "";
                    if (!User_ChangeClass.Add_Goods_Before_Judge(Host, Host.BillName, Host.Bill_TypeID, Host.D_DataTable, Host.SN_Privilege.SN_Table, null, Host.SelectRow, ref Host.M_CtrlList, ref Host.D_CtrlList, false, true, ref StrMsg))
                    {
                        Global_Variables.FunctionSet.MessgeError(Host, null, StrMsg, "", "", true);
                        Host.ResetDetailEditor();
                        Host.IsChangeGoodsRowIng = false;

                        return;
                    }
                }
                catch (Exception em)
                {
                    Global_Variables.FunctionSet.MessgeError(Host, em, "", "移除操作错误！", "", true);
                    Host.ResetDetailEditor();
                    Host.IsChangeGoodsRowIng = false;

                    return;
                }

                // The row's IngQty value is used as the RowNum key for finding its source row.
                try
                {
                    int RowNum = Convert.ToInt32(Host.D_DataTable.Rows[LongClickArgs.Position]["IngQty"]);
                    DataRow[] Sourcedrs = Host.D_DataTable_Source.Select("RowNum=" + RowNum);

                    if (!Global_Variables.Is_DataGridView)
                    {
                        if (Sourcedrs.Length > 0)
                        {
                            // The moved quantity is taken off the matching source row;
                            // any fractional part is kept in the subtraction.
                            double Qty = Convert.ToDouble(Host.D_DataTable.Rows[LongClickArgs.Position][Host.D_Qty_ColumnName]);
                            // For example, a source quantity of 5 with a moved row of 2 leaves 3.
                            Sourcedrs[0][Host.D_Qty_ColumnName] = Convert.ToDouble(Sourcedrs[0][Host.D_Qty_ColumnName]) - Qty;
                        }

                        // The row is taken from a copy of the table so that it remains readable
                        // after RemoveAt, and it is then passed to AddGoodsList.
                        DataRow DataRow_Del = Host.D_DataTable.Copy().Rows[LongClickArgs.Position];
                        // The table row and the adapter item are removed at the same position so
                        // the list and the table stay in step.
                        Host.D_DataTable.Rows.RemoveAt(LongClickArgs.Position);
                        Host.NewAdapter.GoodsList.RemoveAt(LongClickArgs.Position);
                        Host.AddGoodsList(Host, null, true, DataRow_Del);
                    }
                    else
                    {
                        if (Sourcedrs.Length > 0)
                        {
                            // In grid mode the source quantity is reduced on the old grid
                            // adapter's row at the source table's index, then copied back into the
                            // DataRow, and the grid is refreshed.
                            int Pos = Host.D_DataTable_Source.Rows.IndexOf(Sourcedrs[0]);
                            double Qty = Convert.ToDouble(Host.D_DataTable.Rows[LongClickArgs.Position][Host.D_Qty_ColumnName]);
                            DataGridView_MultiLine_ItemAdapter SourceAdapter = (DataGridView_MultiLine_ItemAdapter)Host.GridView1_Old.DataGrid_ListView.Adapter;
                            SourceAdapter[Pos].SourceRow[Host.D_Qty_ColumnName] = Convert.ToDouble(SourceAdapter[Pos].SourceRow[Host.D_Qty_ColumnName]) - Qty;
                            Sourcedrs[0][Host.D_Qty_ColumnName] = SourceAdapter[Pos].SourceRow[Host.D_Qty_ColumnName];

                            SourceAdapter.NotifyDataSetChanged();
                        }

                        DataRow DataRow_Del = Host.D_DataTable.Copy().Rows[LongClickArgs.Position];
                        Host.D_DataTable.Rows.RemoveAt(LongClickArgs.Position);
                        ((DataGridView_MultiLine_ItemAdapter)Host.GridView1.DataGrid_ListView.Adapter).ListItem.RemoveAt(LongClickArgs.Position);
                        Host.AddGoodsList(Host, null, true, DataRow_Del);
                    }
                }
                catch (Exception em)
                {
                    Global_Variables.FunctionSet.MessgeError(Host, em, "", "移除操作错误！", "移除操作商品信息" + Host.BillName, true);
                }
                // The flag is cleared after both success and a caught error in the second block.
                Host.IsChangeGoodsRowIng = false;
            }
        }

        private sealed class DeleteConfirmHandler
        {
            /// <summary>
            /// When true, the row's serials are deleted from the serial table before the row is
            /// removed.
            /// </summary>
            public bool IsSN;
            /// <summary>
            /// Supplies the host activity and the long-pressed position.
            /// </summary>
            public Bill_SN_Check_Activity.ItemLongClickHandler ParentHandler;

            /// <summary>
            /// Show does not wait for the user's answer, so the editor reset and the flag clear
            /// below run as soon as the dialog appears. The dialog cannot be dismissed by tapping
            /// outside it; only its two buttons close it.
            /// </summary>
            internal void ShowConfirmDialog(object sender, System.EventArgs args)
            {
                User_Dialog a = new User_Dialog(ParentHandler.Host, Resource.Style.MyDialog);
                a.SetTitle("提示");
                a.SetMessage("是否从单据中移出该商品？");
                a.SetButton2("确定", new EventHandler(OnDeleteConfirmed));
                a.SetButton1("取消", delegate
                {
                });
                a.SetCancelable(false);
                a.Show();

                ParentHandler.Host.ResetDetailEditor();
                ParentHandler.Host.IsChangeGoodsRowIng = false;
            }

            internal void OnDeleteConfirmed(object sender, System.EventArgs args)
            {
                Bill_SN_Check_Activity Host = ParentHandler.Host;
                // Position is read when the user confirms, from the same long-click arguments the
                // dialog was opened for.
                int Position = ParentHandler.LongClickArgs.Position;
                try
                {
                    // As in OnRowMoved, the IngQty value is used as the source RowNum key.
                    int RowNum = Convert.ToInt32(Host.D_DataTable.Rows[Position]["IngQty"]);
                    DataRow[] Sourcedrs = Host.D_DataTable_Source.Select("RowNum=" + RowNum);

                    if (Sourcedrs.Length > 0)
                    {
                        int Pos = Host.D_DataTable_Source.Rows.IndexOf(Sourcedrs[0]);
                        double Qty = Convert.ToDouble(Host.D_DataTable.Rows[Position][Host.D_Qty_ColumnName]);
                        // The removed row's quantity, with any fractional part, is subtracted
                        // from the matching source row.
                        Host.D_DataTable_Source.Rows[Pos][Host.D_Qty_ColumnName] = Convert.ToDouble(Host.D_DataTable_Source.Rows[Pos][Host.D_Qty_ColumnName]) - Qty;
                        // In grid mode the whole source table is pushed to the old grid. Otherwise
                        // the source DataRow takes the quantity from the source adapter's row, and
                        // the adapter is refreshed.
                        if (Global_Variables.Is_DataGridView)
                        {
                            Host.GridView1_Old.Set_SourceDataTable(Host.D_DataTable_Source);
                        }
                        else
                        {
                            Sourcedrs[0][Host.D_Qty_ColumnName] = Host.NewAdapter_Source[Pos].SourceRow[Host.D_Qty_ColumnName];
                            Host.NewAdapter_Source.NotifyDataSetChanged();
                        }
                    }
                    // Serial deletion must happen before RemoveAt, while the row is still in
                    // D_DataTable.
                    if (IsSN)
                    {
                        DataRow Sn_goodsrow = Host.D_DataTable.Rows[Position];
                        SN_ChangeClass.Del_Goods_SN(Host, Host.BillName, ref Host.SN_Privilege.SN_Table, ref Sn_goodsrow, Host.SN_Privilege.SN_TableName_CE, true);
                    }

                    // The copied row is kept for Del_GoodsRow_Last after the original has been
                    // removed.
                    DataRow DataRow_Del = Host.D_DataTable.Copy().Rows[Position];
                    Host.D_DataTable.Rows.RemoveAt(Position);
                    // The adapter item is removed at the same position as the table row and the
                    // view is refreshed, keeping the indexes aligned.
                    if (Global_Variables.Is_DataGridView)
                    {
                        ((DataGridView_MultiLine_ItemAdapter)Host.GridView1.DataGrid_ListView.Adapter).ListItem.RemoveAt(Position);
                        ((DataGridView_MultiLine_ItemAdapter)Host.GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                    }
                    else
                    {
                        Host.NewAdapter.GoodsList.RemoveAt(Position);

                        Host.NewAdapter.NotifyDataSetChanged();
                    }

                    // The bill-check hook is called only when one is attached, and it receives the
                    // removed row.
                    if (Host.billCheckHandler != null)
                    {
                        Host.billCheckHandler.Del_GoodsRow_Last(Host, Host.BillName, DataRow_Del);
                    }
                    // Recomputes the count and totals after removal, in the same form as
                    // OnDeleteSelected.
                    Host.GoodsNumTextView.Text = Host.D_DataTable.Rows.Count + "，" + Host.GoodsSumValue(Host.D_Qty_ColumnName, "数量")
                        + "，" + Host.GoodsSumValue(Host.M_SqlRow["F_StockQuantityDecimals"].ToString(), "金额");
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(Host, ex, "", "移除操作错误！", "移除操作商品信息" + Host.BillName, true);
                }
            }
        }

        private sealed partial class ControlRow
        {
            /// <summary>
            /// Input box that OnInputReset empties.
            /// </summary>
            public EditText N_Edit;
            /// <summary>
            /// Control data whose ShowText and ReturnID are cleared together with the box.
            /// </summary>
            public FentaRix.Struct_Class.CtrlMessage NewCtrl;
            public TableRow tableRow1;
            public Button N_btn_Enter;
            public Button N_btn_Select;
            public Button N_btn_del;
            public int LabelWidth;
            public int N_btn_Enter_Width;
            public int N_btn_Select_Width;
            public TextView N_Lab;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// Clears the visible text, the display text and the returned ID as one step,
            /// swallowing any exception, for example when a field was never assigned.
            /// </summary>
            internal void OnInputReset(object sender, System.EventArgs args)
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
            }
        }
    }
}
