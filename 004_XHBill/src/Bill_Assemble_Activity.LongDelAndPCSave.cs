using Android.Widget;
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using System.Data;
using System.Data;
using static FentaRix.Global_Variables;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Assemble_Activity.cs
    [Activity(
      Label = "单据管理",
      Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Assemble_Activity : Activity
    {
        #region===长按删除行数据三个方法,还是包装性质的
        /// <summary>
        /// 长按某一行,删除改行数据,是列表模式
        /// </summary>
        public void Long_Del_GoodsOneRow()
        {
            GridView1.DataGrid_ListView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>((i, e) =>
            {
                try
                {
                    // A non-empty main ID marks an existing bill being changed; an empty one marks
                    // a new bill, so the backup row is removed from the matching local store.
                    if (M_Main_ID != "")//修改单据
                    {    //修改单据保存,新增现改删改,以免现有数据误删
                        if (CommonVariable.Temporary_Change_BackUp)
                            FunctionSet.Temporary_Sqlite_Change_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]));
                    }
                    else
                     {    //新单临时保存,更新或者删除
                         if (CommonVariable.Temporary_NewBill_BackUp)
                            FunctionSet.Temporary_Sqlite_New_Delete(this, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[e.Position][CommonVariable.PDA_RowNum]));
                     }
                }
                catch { }
                // The backup delete above runs in its own try so a failure there never stops the
                // row leaving the screen.
                try
                {
                    // The row is held before RemoveAt so the custom handler below still gets the
                    // removed row; the table and the adapter list must lose the same position or
                    // later positions no longer match.
                    DataRow setr = D_DataTable.Copy().Rows[e.Position];
                    //清空数据
                    D_DataTable.Rows.RemoveAt(e.Position);
                    ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).ListItem.RemoveAt(e.Position);
                    ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();

                    //自定义操作
                    if (UserClass != null)
                    {
                        UserClass.Del_GoodsRow_Last(this, BillName, setr);
                    }
                }
                catch (Exception ex)
                {
                    FunctionSet.MessgeError(this, ex, "", "", BillName + "删除报错！");
                }
            });
        }

        //删除一行明细,准备取消的
        void Long_Del_GoodsDoubleRow()
        {
            GridView2.DataGrid_ListView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>((i, e) =>
            {
                try
                {
                    string ErrStr = "";
                    // If the check fails, the row is left untouched and the loading dialog and the
                    // row-change flag are reset so the next action is not blocked.
                    if (!User_ChangeClass.Add_Goods_Before_Judge(this, BillName, Bill_TypeID, D_DataTable, D_DataTable2, null, SelectRow, ref M_CtrlList, ref D_CtrlList, false, true, ref ErrStr))
                    {
                        FunctionSet.MessgeError(this, null, ErrStr, "", "");
                        CloseLoadDialog();
                        IsChangeGoodsRowIng = false;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    CloseLoadDialog();
                    IsChangeGoodsRowIng = false;
                    FunctionSet.MessgeError(this, ex, "", "校验录入数据错误！", "");
                    return;
                }

                // The backup delete only runs once the check above has passed, so a rejected
                // delete never removes the local backup.
                try
                {
                    if (M_Main_ID != "")//修改单据
                    {    //修改单据保存,新增现改删改,以免现有数据误删
                        if (CommonVariable.Temporary_Change_BackUp)
                            FunctionSet.Temporary_Sqlite_Change_Delete(this, D_TableName2_CE, Convert.ToInt32(D_DataTable2.Rows[e.Position][CommonVariable.PDA_RowNum]));
                    }
                    else
                    {    //新单临时保存,更新或者删除
                        if (CommonVariable.Temporary_NewBill_BackUp)
                            FunctionSet.Temporary_Sqlite_New_Delete(this, D_TableName2_CE, Convert.ToInt32(D_DataTable2.Rows[e.Position][CommonVariable.PDA_RowNum]));
                    }
                }
                catch { }
                try
                {
                    // The row must be read before RemoveAt, because it is written back into the
                    // entry table by AddGoodsList below.
                    DataRow dr_Bef = D_DataTable2.Copy().Rows[e.Position];  //先获取ERP导进来的进货单行值
                    try
                    {
                        D_DataTable.Rows[e.Position].EndEdit();
                    }
                    catch { };

                    //清空数据
                    D_DataTable2.Rows.RemoveAt(e.Position);
                    ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter).Grid_DataTable = D_DataTable;
                    ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter).ListItem.RemoveAt(e.Position);
                    // The removed row is written back into the entry table at the same position
                    // instead of being discarded.
                    AddGoodsList(this, dr_Bef, e.Position, true); //将录入数据赋值回录入表
                    CloseLoadDialog();
                }
                catch (Exception ex)
                {
                    FunctionSet.MessgeError(this, ex, "", "", BillName + "保存录入数据报错！");
                }
            });

        }
        #endregion

        #region===长按删除DataTable数据,包装模式下直接删除==========
        /// <summary>
        /// Datatable窗口长按删除报表(主从表型界面,包装用)
        /// </summary>
        void Long_Del_GoodsDoubleRow_Packing()
        {
            GridView2.DataGrid_ListView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>((i, e) =>
            {
                User_Dialog dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle(Resource.String.dialog_title);
                dialog.SetMessage("是否删除改行数据！");
                // Deletion runs from the second button, labelled as cancel; the first button,
                // labelled OK, only closes the dialog.
                dialog.SetButton2(Resource.String.dialog_cancel, (v, dt) =>
                {
                    try
                    {
                        if (M_Main_ID != "")//修改单据
                        {   //修改单据保存,新增现改删改,以免现有数据误删
                            if (CommonVariable.Temporary_Change_BackUp)
                                FunctionSet.Temporary_Sqlite_Change_Delete(this, D_TableName2_CE, Convert.ToInt32(D_DataTable2.Rows[e.Position][CommonVariable.PDA_RowNum]));
                        }
                        else
                        {   //新单临时保存,更新或者删除
                            if (CommonVariable.Temporary_NewBill_BackUp)
                                FunctionSet.Temporary_Sqlite_New_Delete(this, D_TableName2_CE, Convert.ToInt32(D_DataTable2.Rows[e.Position][CommonVariable.PDA_RowNum]));
                        }
                    }
                    catch { }
                    try
                    {
                        //清空数据
                        DataRow dr = D_DataTable2.Copy().Rows[e.Position];
                        // Removing the row shifts every later row down by one, so the list
                        // adapter's item at the same position is removed next to keep the two
                        // lists aligned for later long-presses.
                        D_DataTable2.Rows.RemoveAt(e.Position);
                        ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter).ListItem.RemoveAt(e.Position);
                        ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                        if (UserClass != null)
                        {
                            UserClass.Del_GoodsRow_Last(this, BillName, dr);
                        }
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "", BillName + "删除报错！");
                    }
                });
                dialog.SetButton1(Resource.String.dialog_OK, (e1, dt) =>
                {
                    return;
                });
                // The dialog cannot be dismissed with Back, so one of the two buttons must be
                // chosen.
                dialog.SetCancelable(false);
                dialog.Show();
                // The loading dialog is closed as soon as the confirmation is shown, without
                // waiting for the answer.
                CloseLoadDialog();
            });
        }

        /// <summary>
        /// Datatable窗口长按删除报表(单个DataTable型界面,包装用) 
        /// </summary>
        void Long_Del_GoodsDoubleRow_SinglePacking()
        {
            // Same as the packing version but without confirmation: the backup row and the
            // on-screen row are removed at once.
            GridView2.DataGrid_ListView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>((i, e) =>
            {
                try
                {
                    if (M_Main_ID != "")//修改单据
                    {   //修改单据保存,新增现改删改,以免现有数据误删
                        if (CommonVariable.Temporary_Change_BackUp)
                            FunctionSet.Temporary_Sqlite_Change_Delete(this, D_TableName2_CE, Convert.ToInt32(D_DataTable2.Rows[e.Position][CommonVariable.PDA_RowNum]));
                    }
                    else
                    {   //新单临时保存,更新或者删除
                        if (CommonVariable.Temporary_NewBill_BackUp)
                            FunctionSet.Temporary_Sqlite_New_Delete(this, D_TableName2_CE, Convert.ToInt32(D_DataTable2.Rows[e.Position][CommonVariable.PDA_RowNum]));
                    }
                }
                catch { }
                try
                {
                    //清空数据
                    DataRow dr = D_DataTable2.Copy().Rows[e.Position];
                    D_DataTable2.Rows.RemoveAt(e.Position);
                    ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter).ListItem.RemoveAt(e.Position);
                    ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                    if (UserClass != null)
                    {
                        UserClass.Del_GoodsRow_Last(this, BillName, dr);
                    }
                }
                catch (Exception ex)
                {
                    FunctionSet.MessgeError(this, ex, "", "", BillName + "删除报错！");
                }
            });

        }
        #endregion

        #region===主控件的控件事件,3种事件模式
#if REPEATED_MEMBER // kept: Bill_Assemble_Activity.FocusChangeAndClear.cs (the one the FocusChange registrations in .Fill_Ctrl_M/.Set_D_Ctrl_Edit compile against; this copy reads a row's locals)
        /// <summary>
        /// Only the focused field shows its buttons; its width shrinks by the widths of the visible
        /// buttons so the row still fits the screen width.
        /// </summary>
        void SelectText_FocusChange(object tabsender, View.FocusChangeEventArgs e)
        {
            try
            {
                EditText N_Edit = (EditText)tabsender;
                int Tag = (int)N_Edit.Tag;
                if (N_Edit.IsFocused == true)
                {
                    tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    // Read-only fields get the focused background but no buttons.
                    if (Convert.ToBoolean(NewCtrl.Ctrl_DataRow["IsReadOnly"]) == false)
                    {
                        if (NewCtrl.CtrlType.ToUpper() == CommonStr.LabEdit.ToUpper())
                        {
                            N_btn_Enter.Visibility = ViewStates.Visible;
                            N_btn_Select.Visibility = ViewStates.Visible;
                            N_btn_del.Visibility = ViewStates.Visible;
                            // For example, on a 720-wide screen with w1 = 200 and both buttons 80
                            // wide, the field is 720 - 200 - 80 - 80 - 5 = 355.
                            N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - w1
                                   - N_btn_Enter_Width - N_btn_Select_Width - 5;
                        }
                        else///下拉选项,只有删除
                        {
                            // A drop-down field only shows the clear button, so it keeps the full
                            // width less w1.
                            N_btn_del.Visibility = ViewStates.Visible;
                            N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - w1;
                        }
                    }
                }
                else
                {
                    // On focus loss all three buttons are hidden and the width is restored,
                    // whatever the field type.
                    tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                    N_btn_Enter.Visibility = ViewStates.Gone;
                    N_btn_Select.Visibility = ViewStates.Gone;
                    N_btn_del.Visibility = ViewStates.Gone;
                    N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - w1;
                }
            }
            catch { }
        }
#endif

        void SelectText_chick(object sender, EventArgs e)
        {
            // Tapping the select button runs the same lookup as a key-up in the field, with no key
            // event.
            SelectText_KeyUpEvent(N_Edit, null);
        }

        /// <summary>
        /// 清空ctrl的内容
        /// </summary>
        void SelectText_del(object sender, EventArgs e)
        {
            try
            {
                N_Edit.Text = "";
                // The shown text and the returned ID are both cleared so no stale ID is saved
                // behind an empty field.
                NewCtrl.ShowText = "";
                NewCtrl.ReturnID = "";
            }
            catch { }
        }

        /// <summary>
        /// 隐藏软键盘
        /// </summary>
        void SelectText_HideKeyboard(object sender, EventArgs e)
        {
            InputMethodManager inputuManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
            inputuManager.HideSoftInputFromWindow(N_Lab.WindowToken, HideSoftInputFlags.None);
            // The manager is disposed right away because it is fetched again on each call.
            inputuManager.Dispose();
        }
        #endregion

        #region  ============主控件事件实际逻辑，需保留旧的兼容==============
#if REPEATED_MEMBER // SaveComplete(params object[]) in Bill_Assemble_Activity.SaveCompleteAndPrint.cs is the fuller version
        /// <summary>
        /// 对话型窗口，单据保存完成后的回报，如果自由发挥可以屏蔽，替代类里面有处理，这样做就是为了兼容旧程序版本
        /// 保存完成后直接切换到主控件行，弹出打印选项框，关闭页面！
        /// </summary>
        /// <param name="e"></param>
        public void SaveComplete(object[] e)
        {
            // Messages are always shown during printing from this path.
            bool IsShowMessage = true;

            try
            {
                // Focus goes back to the main control row before the print prompt appears.
                SelectText_KeyDown(((EditText)CtrlClass.Get_ListView.FindViewWithTag(Temporary_ID)), CommonEvent.コードEdit_Event(this, (EditText)CtrlClass.Get_ListView.FindViewWithTag(Temporary_ID), null));
                gridView1_Select(Temporary_ID);
            }
            catch { }
            ///启动打印机
            if (Control_PrintDialog)
            {
                // The array holds the sender, the print ID and the new bill number, in that order.
                string NewOrder = e[2].ToString();
                string PrintID = e[1].ToString();
                try
                {
                    // If no print ID came back, it is looked up by bill number with the union
                    // query; any failure leaves it empty.
                    if (PrintID == "" && Union_Select_Command != "")
                    {
                        DataTable datause = Server_SocketHelper.Select(Union_Select_Command + FunctionSet.SetWhere_Like(NewOrder));
                        PrintID = datause.Rows[0][datause.Columns[0]].ToString();
                    }
                }
                catch { }
                string SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                User_Dialog Mydialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                Mydialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                Mydialog.SetMessage("是否打印本次单据！");
                Mydialog.SetButton2(Resource.String.dialog_cancel, (v, dt) =>
                {
                    string ErrStr = "";
                    // The check can return a replacement ID in ErrStr, which then is used both for
                    // the PC print seed and for the PDA print.
                    User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, PrintID, true, ref ErrStr);
                    if (ErrStr != "")
                    {
                        PrintID = ErrStr;
                        SeedID = SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }
                    Print_Bill_PC(this, IsShowMessage, SeedID, NewOrder);
                    Print_Bill_PDA(this, IsShowMessage, PrintID, NewOrder);
                });
                // OK prints directly, skipping the bill check that the other button runs.
                Mydialog.SetButton1(Resource.String.dialog_OK, (v, dt) =>
                {
                    Print_Bill_PC(this, IsShowMessage, SeedID, NewOrder);
                    Print_Bill_PDA(this, IsShowMessage, PrintID, NewOrder);
                });
                // The prompt cannot be dismissed without choosing, so printing is always decided.
                Mydialog.SetCancelable(false);
                Mydialog.Show();
            }
        }
#endif
        #endregion

        #region==== 事件触发方式,不确定是否后台运行,暂时采用UI触发模式=====

        //线程打印
        void Thread_Print(Context context)
        {
            // The PC-side update runs on a worker thread so the screen does not wait for it.
            HandThread.StartThread(()=> {
                     Auto_Bill_Class.Auto_UpdateBill(context, true);
                 });
        }
#if REPEATED_MEMBER // Print_Bill_PC in Bill_Assemble_Activity.SaveCompleteAndPrint.cs is the fuller version
        /// <summary>
        ///打印事件
        /// </summary>
        /// <param name="IsShowMessage">是否显示提示信息</param>
        void Print_Bill_PC(Context context, bool IsShowMessage, string SeedID, string NewOrder)
        {
            try
            {
                //启动电脑端打印线程
                Thread_Print(context);
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex);
                // Errors while starting the print thread are also written to the device error log.
                FunctionSet.AndroidPDAErrorLog("");
                return;
            }
        }
#endif
        #endregion

        #region  电脑端保存

        /// <summary>
        /// 异步保存明细列表,1.传递临时表table_temporary,供其他功能线程的使用
        /// </summary>
        /// <param name="DataTable"></param>
        public void PC_Save_Thread(DataTable DTable, DataTable DTable2, bool Is_BillNo, string NewNO)
        {
            // The callbacks are, in order: the save work, completion, general error, database
            // error, and progress for each of the two detail tables.
            HandThread.StartThread(() =>
            {
                PC_Save_Thread_Action(DTable, DTable2, Is_BillNo, NewNO);
            }, () =>
            {
                try
                {
                    if (UShowDialog != null)
                    {
                        UShowDialog.Dismiss();
                    }
                }
                catch { }
                // Completion closes the progress dialog first, then hands the bill ID and number
                // to SaveComplete for the print prompt.
                SaveComplete(new object[3] { this, M_Main_ID, NewNO });
            }, (ex) =>
            {
                try
                {
                    UShowDialog.Dismiss();
                }
                catch { }
                FunctionSet.MessgeError(this, ex, "", "保存报错！", BillName ?? "", true);
            }, (ex) =>
            {
                string Message = ex.Message;
                // On a connection error the connection is rebuilt from its own connection string
                // so the next save can reconnect; the user is asked to save again instead of the
                // save being retried.
                if (FunctionSet.Error_RetSetSql(Message))
                {
                    string Inxml = DataBaseConnection.SqlConn.ConnectionString;
                    try
                    {
                        // Close, Dispose and reopen each run in their own try so a failure in one
                        // still lets the next run.
                        DataBaseConnection.SqlConn.Close();
                    }
                    catch { };
                    try
                    {
                        DataBaseConnection.SqlConn.Dispose();
                        DataBaseConnection.SqlConn = null;
                    }
                    catch { };
                    try
                    {
                        DataBaseConnection.SqlConn = new System.Data.SqlClient.SqlConnection(Inxml);
                        DataBaseConnection.SqlConn.Open();
                    }
                    catch { };
                    Message = "请重新保存单据!!";
                }
                try
                {
                    UShowDialog.Dismiss();
                }
                catch { }
                FunctionSet.MessgeError(this, null, Message, "保存报错！", BillName ?? "", true);
            }, (i) =>
            {
                try
                {
                    // The progress text shows the current row against the row count of the first
                    // detail table.
                    UShowDialog.SetMessage("正在处理第" + i.ToString() + "个表身数据，共" + DTable.Rows.Count.ToString() + "个。");
                }
                catch { }
            }, (i) =>
            {
                try
                {
                    // The same text is used for the second detail table, counted against its own
                    // rows.
                    UShowDialog.SetMessage("正在处理第" + i.ToString() + "个表身数据，共" + DTable2.Rows.Count.ToString() + "个。");
                }
                catch { }
            });
        }
        #endregion
    }
}
