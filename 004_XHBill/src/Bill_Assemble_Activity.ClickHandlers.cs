/*
 * Click and helper handlers for the bill assembly screen. Most actions first check the global
 * System_IsPDA flag, the user's privileges and whether a bill is loaded. They then open dialogs,
 * start other activities, or pass work to Auto_Bill_Class, User_ChangeClass and FunctionSet. Long
 * work (collecting, sorting, printing/uploading) runs on Task.Factory.StartNew while the shared
 * UShowDialog progress dialog is shown. The parameterless Dismiss_ and Run_ helpers close that
 * dialog, reload a new bill, or both. The clearing paths empty D_TableName_CE and its _2, _3 and
 * _4 companion tables through Sqlite_ExecuteNonQuery.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Android.App.Activity
    {
        /// <summary>
        /// 打印上传按钮
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnPrint_Click(object e, EventArgs i)
        {
            // The guards run in order: offline/PDA mode, then no loaded bill, then missing print
            // privilege. The first one that matches shows its message and returns before any
            // dialog is built.
            try
            {
                //------------------仅判断客户端是否是PDA端-------------------------
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.Bill_PrintNotClient), "", "", true);//"本单据在PDA端不允许打印或上传！"
                    return;
                }
                // An empty M_Main_ID means no bill is loaded; IsCheck_IsPDA blocks printing in the
                // same way.
                if (M_Main_ID == "" || IsCheck_IsPDA)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.Bill_PrintNotData), "", "", true);//"暂无单据数据，不允许测试打印！"
                    return;
                }
                if (!User_Privilege.IsPrint)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.Bill_PrintCount), "", "", true);//"对不起，您没有打印或上传的权限！"
                    return;
                }
                //--------------同步把主表ID传到打印类Print_ListDialog中------------------
                string seedID = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                string pc_Number_List = "";
                // Gives the initial checked state of each entry in the printer picker.
                bool[] listSelect = FentaRix.Global_Variables.FunctionSet.Get_Printer_Select();
                bool isRowCountNull = false;
                // Reads the first row of A_Head. Any exception here is swallowed, which leaves
                // isRowCountNull false, so the printer picker is shown.
                try
                {
                    DataRow TableID_Status = FentaRix.Global_Variables.FunctionSet.Open_Bill("select * from A_Head");
                    // A Status of "4" sends the user to the warning dialog instead of the printer
                    // picker.
                    if (TableID_Status != null && TableID_Status["Status"].ToString() == "4")//是禁止上传的单据吗
                        isRowCountNull = true;
                }
                catch
                {
                }
                if (isRowCountNull)
                {
                    // This is a local dialog and does not replace the UShowDialog field used by
                    // the Dismiss_ helpers. Both of its buttons only close it.
                    FentaRix.User_Dialog UShowDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    UShowDialog.SetTitle(GetString(Resource.String.Function_PromptMessage));//提示
                    UShowDialog.SetMessage(GetString(Resource.String.Bill_Prompt_1));//! 当前单据只允许用手机端[单据继续编辑]功能进行修改并上传到服务器！
                    UShowDialog.SetButton1(FentaRix.Global_Variables.CommonVariable.BtnQueDing, (object s, EventArgs ev) =>
                    {//确定按钮 -- 返回到上一个窗口
                        UShowDialog.Dismiss();
                    });
                    UShowDialog.SetButton2(FentaRix.Global_Variables.CommonVariable.BtnQuXiao, (object s, EventArgs ev) =>
                    {
                        UShowDialog.Dismiss();   //取消按钮
                    });
                    UShowDialog.Show(); 
                }
                else 
                {
                    //2.上传单据弹出窗口开始
                    FentaRix.User_Dialog PClass_112 = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    PClass_112.SetTitle(GetString(Resource.String.Record_PrintTitle));//选择打印机
                    // The callback receives the selected indices as an int[] in its sender
                    // argument. It is async, so every copy is awaited before the next one starts.
                    PClass_112.SetListView_Multiselect(FentaRix.Global_Variables.CommonVariable.PrintNumberList, listSelect, async (object pc_S, EventArgs pc_E) => {
                        int[] pC_SelectNumberText = pc_S as int[];
                        // Runs once per copy, counting from 1 to PrintAmount; the copy number i1
                        // is passed on to the print/upload call.
                        for (int i1 = 1; i1 <= FentaRix.Global_Variables.CommonVariable.PrintAmount; i1++)
                        {
                            // The list is rebuilt on each pass, so every copy gets the same
                            // string. For example, a selection {1, 3} produces "1,3,", which is
                            // trimmed to "1,3".
                            pc_Number_List = "";
                            for (int j = 0; j < pC_SelectNumberText.Length; j++)
                            {
                                pc_Number_List += pC_SelectNumberText[j] + ",";
                            }
                            // Drops the trailing comma added by the loop above; this assumes at
                            // least one index was selected.
                            pc_Number_List = pc_Number_List.Substring(0, pc_Number_List.Length - 1);
                            // The print/upload runs on a worker task so the UI thread is not
                            // blocked. Awaiting it keeps copy 2 from starting until copy 1 has
                            // finished.
                            await Task.Factory.StartNew(() =>
                            {
                                Auto_Bill_Class.Auto_PrintBill_UploadBill(this, BillName, seedID, i1, pc_Number_List);
                            });
                        }
                    });

                    // Both buttons only close the picker; printing is started by the multiselect
                    // callback, not by these buttons.
                    PClass_112.SetButton1(FentaRix.Global_Variables.CommonVariable.BtnQueDing, (object s, EventArgs ev) => {
                        PClass_112.Dismiss();
                    });
                    PClass_112.SetButton2(FentaRix.Global_Variables.CommonVariable.BtnQuXiao, (object s, EventArgs ev) => {
                        PClass_112.Dismiss();   //取消按钮
                    });
                    PClass_112.Show();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks or the dialog setup is reported with BillName plus
                // the method name as its location label.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + ".btnPrint_Click", true);
            }
            return;
        }

        /// <summary>
        /// 单据检查按钮
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCheck_Click(object e, EventArgs i)
        {
            // Unlike btnPrint_Click, the privilege check comes first here, before the PDA and
            // loaded-bill checks.
            try
            {
                if (!User_Privilege.IsBill_Check)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.BillCheck_Message1), "", "", true);//"您暂无检查单据数据权限！"
                    return;
                }
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.BillCheck_Message2), "", "", true);//"请通过选单单据功能进入 -&gt; 编辑状态！"
                    return;
                }
                else if (M_Main_ID == "" || IsCheck_IsPDA)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.Bill_PrintNotData), "", "", true);//"暂无单据数据，不允许测试打印！"
                    return;
                }
                // tr_QR is passed by ref as Bill_Check requires; its result is not used
                // afterwards.
                string tr_QR = "";
                // Runs the bill check on the current main ID and on the main and detail table
                // names; the false argument is passed as shown.
                User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, M_Main_ID, false, ref tr_QR);
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + ".btnCheck_Click",true);
            }
            return;
        }

        /// <summary>
        /// 设置输入法（显示/隐藏软键盘）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void labView_LongClick(object e, EventArgs i)
        {
            // Switches the soft keyboard between shown and hidden using the Forced flag. Any
            // failure is ignored.
            try
            {
                var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, 0);
            }
            catch { }
        }

        /// <summary>
        /// 订单明细(带图片)主界面
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void class_ShowList_Click(object e, EventArgs i)
        {
            // Opens the detail list with pictures. It passes the bill name and its XML ID under
            // the same keys as tv_acc_SM_ShowList_Click.
            Intent intent = new Intent(this, typeof(FentaRix.OrderEdit_Bill_ListActivity));
            Bundle bundle = new Bundle();
            bundle.PutString("BillName", BillName);
            bundle.PutString("BillXMLID", Bill_XMLID);
            intent.PutExtras(bundle);
            // Both detail-list launches use request code 88, so a returned result carries the same
            // code whichever screen produced it.
            StartActivityForResult(intent, 88);
        }
        /// <summary>
        /// 订单明细(卖家版)主界面
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void tv_acc_SM_ShowList_Click(object e, EventArgs i)
        {
            Intent intent = new Intent(this, typeof(FentaRix.OrderEditActivity));

            Bundle bundle = new Bundle();
            bundle.PutString("BillName", BillName);
            bundle.PutString("BillXMLID", Bill_XMLID);
            intent.PutExtras(bundle);
            StartActivityForResult(intent, 88);
        }

        /// <summary>
        /// 客户端状态转换 转换按钮
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void txtStatus_Click(object e, EventArgs i)
        {
            // Going offline needs no checks: it sets the flag and swaps the online label in the
            // title for the offline one.
            if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
            {
                FentaRix.Global_Variables.CommonVariable.System_IsPDA = true;
                Title = Title.Replace(GetString(FentaRix.Resource.String.Bill_OnLine), GetString(FentaRix.Resource.String.Bill_OffLine));//共享库内容
                Bill_Title.Text = Title;
            }
            else
            {
                bool isError = false;
                // The flag is cleared before the connection test. The code below then sets it to
                // its final value depending on the result.
                FentaRix.Global_Variables.CommonVariable.System_IsPDA = false; //先设为：正常连接状态
                // Going online requires a ping to the configured SQL IP and port, then closing and
                // reopening the shared SqlConn. Failure at either step sets isError.
                if (FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false))
                {   // 是否Ping接IP：Sql_Port成功
                    try
                    {
                        try
                        {
                            // Close errors are ignored so that an already closed or broken
                            // connection can still be reopened.
                            FentaRix.Global_Variables.DataBaseConnection.SqlConn.Close();
                        }
                        catch { }
                        FentaRix.Global_Variables.DataBaseConnection.SqlConn.Open();
                    }
                    catch
                    {
                        isError = true;
                    }
                }
                else
                    isError = true;
                if (!isError)
                {
                    FentaRix.Global_Variables.CommonVariable.System_IsPDA = false;  //设为：正常连接状态
                    Title = Title.Replace(GetString(FentaRix.Resource.String.Bill_OffLine), GetString(FentaRix.Resource.String.Bill_OnLine));//共享库内容  
                }
                else
                {
                    // When the reconnect fails, the app stays offline and an error is shown. The
                    // title is not changed in that case.
                    FentaRix.Global_Variables.CommonVariable.System_IsPDA = true;  //设为：离线状态
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.Bill_SwitchExIP), GetString(FentaRix.Resource.String.Function_SwitchError), "", true);
                }
                // Runs on both outcomes, so the title bar always shows the current Title value.
                Bill_Title.Text = Title;
            }
        }
        
        /// <summary>
        /// 重新获取数据 标签TextView
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Refresh_Click(object e, EventArgs i)
        {
            // Refresh_Click and labRefresh_Click share this call, so both controls behave the
            // same.
            _w_UpDataTv_Connet();
        }

        /// <summary>
        /// 重新获取数据 标签
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void labRefresh_Click(object e, EventArgs i)
        {
            _w_UpDataTv_Connet();
        }
        

        /// <summary>
        /// 收集数据（单据） 本机-标签TextView
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateLocally_Click(object e, EventArgs i)
        {
            // While the auto-update thread is running, this first asks it to stop by setting
            // AutoThread_IsStop and calling Auto_UpdateBill with false.
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                Auto_Bill_Class.AutoThread_IsStop = true;
                Auto_Bill_Class.Auto_UpdateBill(this, false);    //强制停止（自定义自动线程的函数）
            }
            // Checked again after the stop request: if the thread still reports running, the user
            // is asked what to do instead of starting a collection.
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        FentaRix.User_Dialog PClass_21 = new FentaRix.User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                        PClass_21.SetMessage(GetString(FentaRix.Resource.String.Thread_Abort2));
                        PClass_21.SetButton1(GetString(FentaRix.Resource.String.Thread_Yes), (object s2, EventArgs ev2) => {
                            // "Yes" increments ISLocked, while "No" clears the stop request so the
                            // thread can carry on.
                            Auto_Bill_Class.ISLocked++;
                        });
                        PClass_21.SetButton2(GetString(FentaRix.Resource.String.Thread_No), (object s1, EventArgs ev1) => {
                            Auto_Bill_Class.AutoThread_IsStop = false;
                        });
                        PClass_21.Show();
                    }
                    catch { }
                });
            }
            else
            {
                // Assigns the shared UShowDialog field, without a button. The Dismiss_ helpers in
                // this file close it after the background work ends.
                UShowDialog = new FentaRix.User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog, GetString(FentaRix.Resource.String.Function_Wait), GetString(FentaRix.Resource.String.System_Message_9));  //等待：收集单据数据中……
                UShowDialog.IsShowBtn = false;
                UShowDialog.Show();

                // The collection runs on a worker task so the progress dialog stays responsive.
                Task.Factory.StartNew(() =>
                {
                    Get_DateList_ToCollectBill_Locally(this); //调用收集数据
                });
            }
        }

        

        /// <summary>
        /// 中间行的Debug Click
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void labView_Sorting_Debug_Click(object e, EventArgs i)
        {
            // Same pattern as the local collection: show the shared progress dialog, then do the
            // sorting/grouping on a worker task.
            UShowDialog = new FentaRix.User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog, GetString(FentaRix.Resource.String.Function_Wait), GetString(FentaRix.Resource.String.System_Message_10));//等待：正在处理单据数据……
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();

            Task.Factory.StartNew(() =>
            {
                Order_Sorting_List_Group(this);
            });
        }

        /// <summary>
        /// 清除离线单据扫描记录 按钮
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnClearBill_Click(object e, EventArgs i)
        {
            // Empties the base table and its _2, _3 and _4 companions. Unlike Clear_TemporaryBill,
            // this runs with no condition and a null context.
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE, false, 60, false, true); //清除表数据
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE + "_2", false, 60, false, true);
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE + "_3", false, 60, false, true);
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE + "_4", false, 60, false, true);
            if (User_Change != null)
            {
                // The true flag here differs from the false used by the two conditional clearing
                // paths.
                User_Change.Bill_TemporaryDel_Last(this, BillName, true);
            }
            // A new bill is loaded only after the tables have been emptied; Clear_TemporaryBill
            // does these steps the other way round.
            Enter_NewOrderBill();
        }

        /// <summary>
        /// 检查客户端单据数据，清除离线单据的临时数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Clear_TemporaryBill()
        {
            // Starts as true, so an exception from the check below is treated as "clear". Only an
            // explicit false from the check keeps the data.
            bool isStart = true;
            try
            {
                User_ChangeClass.ChangeOnline_Last_IsClear(this, BillName, ref isStart);// true回到菜单主界面；false继续检查单据
            }
            catch { }
            if (isStart)
            {
                // Loads a new bill before the offline tables are emptied.
                Enter_NewOrderBill();
                //当客户端没有任何数据时，要删除TemporarySQLite文件所有表的数据
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE + "", false, 60, false, true); //清除表数据
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE + "_2", false, 60, false, true);
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE + "_3", false, 60, false, true);
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + D_TableName_CE + "_4", false, 60, false, true);
                if (User_Change != null)
                {
                    User_Change.Bill_TemporaryDel_Last(this, BillName, false);
                }
            }
        }

        /// <summary>
        /// 单据编号输入框点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void EText_Num_Click(object sender, EventArgs e)
        {
            try
            {
                EditText text = Ctrl_Bill_Number.CtrlName as EditText;
                // Only acts while input is disabled (InputTypes.Null, which is 0). Null |
                // ClassText therefore equals ClassText and turns on plain text input.
                if (text.InputType == InputTypes.Null)
                {
                    text.SetCursorVisible(true); //设置输入框中的光标可见   
                    text.InputType = InputTypes.Null | InputTypes.ClassText;
                }
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dismiss_UShowDialog()
        {
            try
            {
                // Any exception is swallowed, including when the field is null.
                UShowDialog.Dismiss();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 暂停主界面的功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MessageBox_Prompt(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Clearing IsThreadGO is the only effect. MessageBox_Prompt2 is identical, and
                    // the outer try adds nothing to the inner one.
                    IsThreadGO = false;//暂停主界面的功能
                }
                catch { }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 暂停主界面的功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MessageBox_Prompt2(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    IsThreadGO = false;//暂停主界面的功能
                }
                catch { }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dismiss_UShowDialog_Checked()
        {
            try
            {
                // The null check plus the catch-all lets this be called whether or not a progress
                // dialog was ever created.
                if (this.UShowDialog != null)
                    this.UShowDialog.Dismiss();
            }
            catch
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dismiss_ClearTemporaryBill()
        {
            try
            {
                if (this.UShowDialog != null)
                    this.UShowDialog.Dismiss();
            }
            catch
            {
            }
            // Shows the message first, then uses the same ChangeOnline_Last_IsClear decision as
            // Clear_TemporaryBill. A false result ends the method here.
            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, GetString(FentaRix.Resource.String.BillMessage_8), "", "", true);
            bool isStart = true;
            try
            {
                // If this throws, isStart stays true and the tables are cleared.
                User_ChangeClass.ChangeOnline_Last_IsClear(this, BillName, ref isStart);
            }
            catch
            {
            }
            if (!isStart)
                return;
            // Same order as Clear_TemporaryBill: load a new bill, empty the four offline tables,
            // then delete the temporary bill with the false flag.
            this.Enter_NewOrderBill();
            //当客户端没有任何数据时，要删除TemporarySQLite文件所有表的数据
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + this.D_TableName_CE, false, 60, false, true); //清除表数据
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + this.D_TableName_CE + "_2", false, 60, false, true);
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + this.D_TableName_CE + "_3", false, 60, false, true);
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.NULL, "Delete from " + this.D_TableName_CE + "_4", false, 60, false, true);
            if (this.User_Change == null)
                return;
            this.User_Change.Bill_TemporaryDel_Last(this, this.BillName, false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Set_LoadingMessage()
        {
            try
            {
                // Only changes the message of the progress dialog already shown; it does nothing
                // if the dialog is missing.
                this.UShowDialog.SetMessage(GetString(FentaRix.Resource.String.BillMessage_9));//正在加载单据数据，请稍等...
            }
            catch
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dismiss_EnterNewOrderBill()
        {
            try
            {
                if (this.UShowDialog != null)
                    this.UShowDialog.Dismiss();
            }
            catch
            {
            }
            // A new bill is loaded even if closing the dialog failed.
            this.Enter_NewOrderBill();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Auto_UpdateBill_Start()
        {
            // Passing true starts the auto-update; UpdateLocally_Click passes false to stop it.
            // Auto_UpdateBill_Restart below makes the same call.
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Auto_UpdateBill_Restart()
        {
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Run_EnterNewOrderBill()
        {
            this.Enter_NewOrderBill();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void class_MyOperationShow_Click(object e, System.EventArgs i)
        {
            // Shows the list of scanned barcodes. The null and -1 arguments are passed as shown,
            // and the final flag is true.
            AddGoodsList(this, null, -1, true);   // 明细：已采集的条码列表展示
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAdd2_Click(object sender, EventArgs e)
        {
            // Clears both the values and the UI of the detail controls, then drops the selected
            // barcode row, so the next scan starts a new entry instead of editing the old row.
            Clear_D_CtrlListText_Value(false, 0);
            Clear_D_CtrlListText_UI(false, 0);
            //清除选择条码被选中的行对象
            if (SelectRow != null)                 
            {
                SelectRow = null; 
            }

            // Makes the barcode field focusable in both touch and non-touch modes before asking
            // for focus, so the next scan goes into it.
            if (Ctrl_D_BarCode != null)
            {
                EditText EText_Bar = Ctrl_D_BarCode.CtrlName as EditText;
                EText_Bar.Focusable = true;
                EText_Bar.FocusableInTouchMode = true;
                EText_Bar.RequestFocus();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dismiss_UShowDialog_Safe()
        {
            try
            {
                if (this.UShowDialog != null)
                    this.UShowDialog.Dismiss();
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dismiss_ShowBillError()
        {
            try
            {
                // Unlike the checked Dismiss_ helpers, this has no null check and relies on the
                // catch-all.
                this.UShowDialog.Dismiss();
            }
            catch
            {
            }
            // Passes BillName, or "" when it is null, in the same argument position the catch
            // blocks use for their location label.
            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "", "", this.BillName ?? "", true);
        }

        /// <summary>
        /// 错误提示：声音和振动
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Play_ErrorPrompt()
        {
            try
            {
                // Plays the error sound with an empty second argument, then vibrates; any failure
                // is ignored.
                FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, "");
                FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 错误提示：声音和振动，非快速扫描模式时清空条码输入框
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Play_ErrorPrompt_ClearBarcode()
        {
            try
            {
                FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(this, "");
                FentaRix.Global_Variables.FunctionSet.Start_Vibration(this);
                // In fast-barcode mode the field keeps its text. Otherwise it is emptied and set
                // to select all on focus, so new input replaces whatever is there.
                if (!Is_FastBarcode)
                {
                    EText_Barcode.Text = "";
                    EText_Barcode.SetSelectAllOnFocus(true);
                }
            }
            catch (Exception ex)
            {
                // Unlike Play_ErrorPrompt, an exception here is reported, with the last argument
                // false instead of the true used elsewhere in this file.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "", false);
            }
        }
    }
}
