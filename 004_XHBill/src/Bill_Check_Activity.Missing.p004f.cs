using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    // Members of Bill_Check_Activity that its halves call and no file declares (helper p004f), worked out from
    // their callers; most join a member that another half declares under another name.
    public partial class Bill_Check_Activity : Activity
    {
        // The screen's customer hook object (IBill_Check_Activity, kept in m_bill_check_activity) under the names
        // the halves use for it: the generic control events, the detail image, the custom function order and the
        // extended function interface all call IBill_Check_Activity members.
        private IBill_Check_Activity Generic_Ctrl_Event { get { return m_bill_check_activity; } }
        private IBill_Check_Activity DCtrl_ShowImage { get { return m_bill_check_activity; } }
        private IBill_Check_Activity m_CustomFunctionOrder_111 { get { return m_bill_check_activity; } }
        private IBill_Check_Activity Extended_Function_Interface_Check { get { return m_bill_check_activity; } }

        /// <summary>只填充控件 (Fill_D_CtrlValue): set when only the fields are filled and the line is not added.</summary>
        private bool Is_Fill_Only = false;

        /// <summary>删除的明细行 (a copy of each row before it leaves D_DataTable)</summary>
        private System.Collections.Generic.List<DataRow> OldDataTableRow = new System.Collections.Generic.List<DataRow>();

        /// <summary>网络连接不正常 (OnCreate): the screen cannot work without the server, so OK closes it.</summary>
        private void MyDialog_Click_PCloudLock(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>连续扫描 check box: opens the fast-barcode entry when it is ticked (Btn_FastBarcodeShow_OnClick).</summary>
        private void Check_Barcode_Click(object sender, EventArgs e)
        {
            Btn_FastBarcodeShow_OnClick(sender, e);
        }

        /// <summary>
        /// 初始化单据布局 (OnCreate, once): loads the bill settings (M_SqlRow, D_SqlRow, column names) and builds the
        /// header and detail controls and tables, the screen's Fill_Ctrl_Table.
        /// </summary>
        private void Init_Bill_Layout()
        {
            Fill_Ctrl_Table();
        }

        /// <summary>明细列表 columns changed by the user: the new column list is kept in the bill settings
        /// (D_SqlRow["ShowColumnList0"], read when the grid is built).</summary>
        private void GridView1_ChangedColumnList_Event(object sender, EventArgs e)
        {
            try
            {
                string ShowColumnString = GridView1.Def_Set_String;
                if (ShowColumnString == "")
                {
                    return;
                }
                D_SqlRow["ShowColumnList0"] = ShowColumnString;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName, true);
            }
        }

        /// <summary>单据明细 dialog OK (Bill_Check_Activity.3.cs): the edited quantity and price go back into the line
        /// at that position, which is then redrawn and highlighted.</summary>
        private void Update_D_DataTable(int Position)
        {
            try
            {
                DataRow UpdateRow = D_DataTable.Rows[Position];
                if (Ctrl_D_GoodsNumber != null && D_Qty_ColumnName != "" && Ctrl_D_GoodsNumber.CtrlName.Text.Trim() != "")
                {
                    UpdateRow[D_Qty_ColumnName] = Ctrl_D_GoodsNumber.CtrlName.Text.Trim();
                }
                if (Ctrl_D_Price != null && D_Price_ColumnName != "" && Ctrl_D_Price.CtrlName.Text.Trim() != "")
                {
                    UpdateRow[D_Price_ColumnName] = Ctrl_D_Price.CtrlName.Text.Trim();
                }
                Bill_Except_UpdateRow(UpdateRow, true, false, "0");
                SumValue();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName, true);
            }
            finally
            {
                CommonVariable.System_IsDialogState = false;
            }
        }

        /// <summary>显示选中的单据行: fills the detail fields from the goods row (Change_Fill_D_Ctrl).</summary>
        private void Goto_D_DataTable_Set_CtrlListValue(DataRow GoodsRow)
        {
            Change_Fill_D_Ctrl(GoodsRow);
        }

        /// <summary>查看上一次保存的单据数据 (是): loads the data kept in the cache tables (Restore_Data_Confirm).</summary>
        private void Look_PrevDatas(object sender, EventArgs e)
        {
            Restore_Data_Confirm(sender, e);
        }

        /// <summary>缓存数据 read (Btn_ReadCache_Click, off the UI thread): imports the cached lines and closes the
        /// wait dialog.</summary>
        private void Read_Cache_Data(Context context)
        {
            try
            {
                Import_incomplete_data(context);
            }
            finally
            {
                RunOnUiThread(CloseShowDialog);
            }
        }

        /// <summary>全部条码 (right menu): checks all goods against the scanned codes (CheckAllGoods_Click).</summary>
        private void Btn_Scan_A_Click(object sender, EventArgs e)
        {
            CheckAllGoods_Click(sender, e);
        }

        /// <summary>打印 (right menu, caption PC_Print_BtnText): the print choice dialog (PClick_Btn_Print).</summary>
        private void Btn_Print_Label_Click(object sender, EventArgs e)
        {
            PClick_Btn_Print(sender, e);
        }

        /// <summary>验单 (right menu, shown with the check right): Check_Bill.</summary>
        private void Btn_Check_Pro_Click(object sender, EventArgs e)
        {
            Check_Bill(sender, e);
        }

        /// <summary>条码选检 (right menu): the fast barcode entry (Btn_FastBarcodeShow_OnClick).</summary>
        private void Btn_Check_Single_Click(object sender, EventArgs e)
        {
            Btn_FastBarcodeShow_OnClick(sender, e);
        }

        /// <summary>收款 (right menu, shown when IsShow_Pay allows it): totals the lines and asks the payment type
        /// (btnOnClickSum).</summary>
        private void Btn_Approve_Print_Click(object sender, EventArgs e)
        {
            btnOnClickSum(sender, e);
        }

        /// <summary>导入单据: shows the imported header row in the header fields (ShowValue).</summary>
        private void LabelChange(DataRow dr)
        {
            ShowValue(dr);
        }

        /// <summary>支付成功: the paid bill is saved (Save_Btn_Click).</summary>
        private void Pay_Result_Save(object sender, EventArgs e)
        {
            Save_Btn_Click(sender, e);
        }

        /// <summary>Closes the save's wait dialog (UI thread).</summary>
        private void CloseShowDialog()
        {
            if (UShowDialog != null)
            {
                UShowDialog.CloseDialog();
            }
        }

        /// <summary>在线单保存 committed (UI thread): the wait dialog closes and the save is confirmed.</summary>
        private void ShowDialog()
        {
            CloseShowDialog();
            Toast.MakeText(this, "保存成功！", ToastLength.Short).Show();
        }

        /// <summary>在线单保存 failed before its transaction began (UI thread).</summary>
        private void ErMsg()
        {
            CloseShowDialog();
            FunctionSet.MessgeError(this, null, "保存失败！", "", BillName, true);
        }

        /// <summary>总数 line (SumValue, UI thread): line count, quantity total and amount total.</summary>
        private void yNj9s9PYW7()
        {
            try
            {
                GoodsNumTextView.Text = D_DataTable.Rows.Count + "行," + GoodsSumValue(D_Qty_ColumnName) + "," +
                                        GoodsSumValue(M_SqlRow["mon"].ToString(), "总金额:");
            }
            catch { }
        }

        /// <summary>列表获得焦点: the goods rows lose their highlight.</summary>
        private void Restore_GoodsRow_Color()
        {
            try
            {
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.Highlight_List.Clear();
                    if (GridView1.DataGrid_ListView != null && GridView1.DataGrid_ListView.Adapter != null)
                    {
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                    }
                }
                else if (NewAdapter != null)
                {
                    NewAdapter.Highlight_List.Clear();
                    NewAdapter.NotifyDataSetChanged();
                }
            }
            catch { }
        }

        /// <summary>颜色不存在 (UI thread, Fill_D_CtrlValue).</summary>
        private void Color_NotFound_UI()
        {
            FunctionSet.MessgeError(this, null, "颜色不存在！", "", BillName, true);
        }

        /// <summary>尺码不存在 (UI thread, Fill_D_CtrlValue).</summary>
        private void Size_NotFound_UI()
        {
            FunctionSet.MessgeError(this, null, "尺码不存在！", "", BillName, true);
        }

        /// <summary>快速扫码 quantity error (UI thread, Fill_D_CtrlValue).</summary>
        private void ShowErr_Fast_GoodsNumber()
        {
            FunctionSet.MessgeError(this, null, "数量错误！", "", BillName, true);
        }

        /// <summary>商品图片 tapped (detail layout): the enlarged image (ShowGoodsImage_Click).</summary>
        private void Image_ImageView_Click(object sender, EventArgs e)
        {
            ShowGoodsImage_Click(sender, e);
        }

        /// <summary>引用 (reference mode): the entered goods line is added (AddGoods_Click).</summary>
        private void btn_check_Click(object sender, EventArgs e)
        {
            AddGoods_Click(sender, e);
        }

        /// <summary>返回 (reference mode): the goods entry is reset (Reset_Goods_Input).</summary>
        private void btn_CheckRemove_Click(object sender, EventArgs e)
        {
            Reset_Goods_Input();
        }

        /// <summary>删除 confirmed (btnMDelete_Click2): the bill's cached data is deleted (Ctrl_Bill_Temporary_Click).</summary>
        private void btnMDelete_Click2_Confirm(object sender, EventArgs e)
        {
            Ctrl_Bill_Temporary_Click(sender, e);
        }

        /// <summary>全部验完, each line (UI thread): the unit rate of the selected unit in the detail fields
        /// (the unit control's selected row, column URate_ColumnName), 1 when none is chosen.</summary>
        private void GetUrate()
        {
            _FUnitRate = 1d;
            try
            {
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    if (D_CtrlList[i].ColumnType != null && D_CtrlList[i].ColumnType.Trim() == "COMPANYCODE" && D_CtrlList[i].Ctrl_SelectDataRow != null
                        && D_CtrlList[i].Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName))
                    {
                        _FUnitRate = Convert.ToDouble(D_CtrlList[i].Ctrl_SelectDataRow[URate_ColumnName]);
                        break;
                    }
                }
            }
            catch
            {
                _FUnitRate = 1d;
            }
        }

        /// <summary>全部验完 finished (UI thread): the list of goods not yet checked is refreshed (Update_UnCheckGridData).</summary>
        private void DataShowNotGoods()
        {
            Update_UnCheckGridData();
        }

        /// <summary>快速扫码 dialog shown: the scanned codes are worked off in the background (FastBarcode_Add).</summary>
        private void Task_Show_Item()
        {
            FastBarcode_Add(this);
        }

        /// <summary>快速扫码 code refused (UI thread): it moves from the scan list to the error list with its reason.</summary>
        private void AddErrorBarcode(string ErrorBarcode)
        {
            try
            {
                ComboxItemAdapter ErrorAdapter = (ComboxItemAdapter)List_Error.Adapter;
                ErrorAdapter.ListItem.Insert(0, new ComBoxItemData(ErrorBarcode));
                ErrorAdapter.NotifyDataSetChanged();
                if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                {
                    RemoveFirstBarcodeItem();
                }
                FunctionSet.Start_Vibration(this);
            }
            catch { }
        }

        /// <summary>同步单据 (off the UI thread): the bills waiting on the phone are sent (Auto_Bill_Class.Auto_Update_Android_Order),
        /// then the wait dialog closes.</summary>
        private void Sync_Bill_Data(Context context)
        {
            try
            {
                int Count = Auto_Bill_Class.Auto_Update_Android_Order(BillName);
                RunOnUiThread(() => { Toast.MakeText(context, "同步完成：" + Count, ToastLength.Short).Show(); });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() => { FunctionSet.MessgeError(context, ex, "", "同步单据", BillName, true); });
            }
            finally
            {
                RunOnUiThread(CloseShowDialog);
            }
        }

        /// <summary>新建 button: the screen starts an empty bill (header and detail fields cleared, lines dropped).</summary>
        private void New_Btn_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_M_CtrlListText();
                Clear_D_CtrlListText_UI();
                if (D_DataTable != null) { D_DataTable.Rows.Clear(); }
                if (D_DataTable_Source != null) { D_DataTable_Source.Rows.Clear(); }
                M_Main_ID = "";
                IsNewBill = true;
                IsChange = false;
                SumValue();
                Update_UnCheckGridData();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName, true);
            }
        }

        /// <summary>PDA客户端压缩数据库 (OnCreate, when Temporary_Check_BackUp is set): the phone's user database is compacted.</summary>
        private void Firm_BackUp_DataBase()
        {
            try
            {
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DB_UserData, "VACUUM", false, 60, false, true);
            }
            catch { }
        }

        /// <summary>保存后自动提交 on the handheld (UI thread): the saved bill is finished as after an upload (SaveComplete).</summary>
        private void 新增自动保存后提交动作(bool IsShowMessage)
        {
            SaveComplete(this, M_Main_ID);
        }

        /// <summary>保存后自动提交 before the upload (UI thread): the wait dialog says the bill is being sent.</summary>
        private void 新增自动保存后提交动作1()
        {
            if (UShowDialog != null)
            {
                UShowDialog.SetMessage("正在提交单据...");
            }
        }

        /// <summary>表头 label tapped (Fill_Ctrl_M): the field of that type takes the focus for input.</summary>
        private void Startpy(string ColumnType)
        {
            try
            {
                for (int i = 0; i < M_CtrlList.Count; i++)
                {
                    if (M_CtrlList[i].ColumnType == ColumnType && M_CtrlList[i].CtrlName != null)
                    {
                        M_CtrlList[i].CtrlName.RequestFocus();
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>超出源单最大数量 split (Bill_Check_Activity.20.cs): while the lines are added one by one the screen
        /// is marked as in a dialog step (CommonVariable.System_IsDialogState), and released afterwards.</summary>
        private void path_safety_check(bool IsBegin = true)
        {
            CommonVariable.System_IsDialogState = IsBegin;
        }

        /// <summary>生成单据 task state (BuildBill): the screen the task reports its progress on.</summary>
        private sealed class JMY92windretP_h
        {
            public Context jMy95SkUppK;
        }

        /// <summary>引用单据 loaded (Bill_Check_Activity.24.cs): the header fields take the referenced bill's header row (ShowValue).</summary>
        private void Btn_Select_After_Tag(DataRow MRow)
        {
            ShowValue(MRow);
        }

        /// <summary>批量验单 on the handheld: the header and detail table settings of the bill (M_SqlRow, D_SqlRow).</summary>
        private DataRow M_T_SqlRow { get { return M_SqlRow; } }
        private DataRow D_T_SqlRow { get { return D_SqlRow; } }

        /// <summary>批量验单 progress (off the UI thread): the wait dialog of Progress_Sqlite / Progress_SqlServer
        /// (CommonVariable.Show_WaitDialog) shows the step text.</summary>
        private void delay(int Percent, string Message)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (CommonVariable.Show_WaitDialog != null)
                    {
                        CommonVariable.Show_WaitDialog.SetMessage(Message);
                    }
                }
                catch { }
            });
        }

        /// <summary>验单后打印 (PrintBill_Thread): the checked bill (PrintID) is printed as the 打印 button does
        /// (PrintPDA_Click), on the UI thread.</summary>
        private void Bill_Print(Context context)
        {
            ((Activity)context).RunOnUiThread(() => PrintPDA_Click(null, EventArgs.Empty));
        }

        public partial class SelectGoods_Int_Task
        {
            /// <summary>The goods query with its wait dialog flag; the task cannot be cancelled.</summary>
            public SelectGoods_Int_Task(Context _context, bool IsWait_Ctrl) : this(_context, IsWait_Ctrl, false)
            {
            }
        }
    }
}
