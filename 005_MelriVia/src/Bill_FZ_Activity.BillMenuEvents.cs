/*
 * Handles the FZ bill activity's menu, button and dialog callbacks. The PDA handler turns
 * CommonVariable.System_IsPDA on at once, but turns it off only after a ping and a reopened SQL
 * connection succeed. The save handlers show a progress dialog in UShowDialog and then run
 * SaveBill on a thread-pool task, and the dismiss helpers tolerate a missing or failed dialog. The
 * delete and recovery handlers run delete statements against the SQLite temporary tables and call
 * Enter_NewOrderBill. Many handlers share state: they clear IsThreadGO, refresh GoodsNumTextView
 * from D_DataTable, or play the error sound with vibration.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Media;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

using XH_Bill;

namespace MelriVia
{
    #region=====================FZ单据
    public partial class Bill_FZ_Activity : Activity
    {
        #region ====================重新方法

        #region   ==========主界面显示

        /// <summary>
        /// 单据菜单事件
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OpenOrderEdit(object e, EventArgs i)
        {
            // Request code 88 marks this launch, so the result from OrderEditActivity can be told
            // apart when it comes back through the activity's result callback.
            Intent intent = new Intent(this, typeof(OrderEditActivity));
            Bundle bundle = new Bundle();
            bundle.PutString(LookupStrings.StringLookup.NG7y7jFGA9(584), BillName);
            bundle.PutString(LookupStrings.StringLookup.NG7y7jFGA9(14774), Bill_XMLID);
            intent.PutExtras(bundle);
            StartActivityForResult(intent, 88);
        }

        /// <summary>
        /// 切换PDA模式或UI
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ToggleOfflineMode(object e, System.EventArgs i)
        {
            // Turning the flag on needs no network check. It sets the flag, swaps the title text
            // and returns early, skipping the connection logic below.
            if (!CommonVariable.System_IsPDA)
            {
                CommonVariable.System_IsPDA = true;

                // Replace swaps every occurrence of the first looked-up text for the second. If
                // the title lacks that text it stays as it is, but the title view is still
                // refreshed.
                base.Title = base.Title.Replace(LookupStrings.StringLookup.NG7y7jFGA9(3746), LookupStrings.StringLookup.NG7y7jFGA9(3754));
                contentTitleText.Text = base.Title;
                return;
            }

            // One flag covers both failure paths: a host that doesn't answer the ping, and an
            // exception while reopening the connection.
            bool connectFailed = false;

            // The flag is cleared before the connection attempt, so anything that reads it during
            // the ping and open already sees non-PDA. It is set back to true below if the attempt
            // fails.
            CommonVariable.System_IsPDA = false;

            // The ping uses the host and port held in Struct_SqlMessage. When it fails, Open is
            // never tried.
            if (FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
            {
                try
                {
                    try
                    {
                        // Close has its own empty catch, so a connection that is already closed or
                        // broken can't stop the Open that follows.
                        DataBaseConnection.SqlConn.Close();
                    }
                    catch { }
                    // Only an exception from Open reaches the outer catch and marks the attempt as
                    // failed.
                    DataBaseConnection.SqlConn.Open();
                }
                catch
                {
                    connectFailed = true;
                }
            }
            else
            {
                connectFailed = true;
            }

            if (!connectFailed)
            {
                CommonVariable.System_IsPDA = false;
                // This mirrors the swap made when turning the flag on, putting the first looked-up
                // text back into the title.
                base.Title = base.Title.Replace(LookupStrings.StringLookup.NG7y7jFGA9(3754), LookupStrings.StringLookup.NG7y7jFGA9(3746));
            }
            else
            {
                CommonVariable.System_IsPDA = true; //调不通还原成PDA
                // Because the flag is restored to true, the next toggle goes through the ping and
                // open path again rather than the early-return branch.
                FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.NG7y7jFGA9(14790), LookupStrings.StringLookup.NG7y7jFGA9(14818), "", true);
            }
            // The title view is refreshed in both outcomes, so it shows the swapped text only if
            // the connection succeeded.
            contentTitleText.Text = base.Title;
        }

        /// <summary>
        /// 监控页面变化方法
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClearThreadGoOnClick(object e, EventArgs i)
        {
            try
            {
                // The handler's only effect is to clear IsThreadGO. The pause, stop, destroy,
                // save, cancel, refresh and barcode-edit handlers below have the same body, so any
                // of those events leaves the flag false, and repeated events change nothing.
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 隐藏等待窗口
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DismissProgressDialog()
        {
            try
            {
                // The null check covers the case where no dialog was ever created. The empty catch
                // also swallows a Dismiss that fails, for example after the window has gone.
                if (UShowDialog != null)
                {
                    UShowDialog.Dismiss();
                }
            }
            catch { }
        }

        /// <summary>
        /// 还原已扫描数量的显示
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ResetGoodsNumberChange(object e, System.EventArgs i)
        {
            // Only the flag is reset here. Any change on screen depends on the code that reads
            // isChangeGoodsShowNumber.
            isChangeGoodsShowNumber = false;
        }

        /// <summary>
        /// 重新设置明细区域
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ReloadBillOnEvent(object e, System.EventArgs i)
        {
            // All the rebuilding of the detail area is left to ResetDetailArea.
            ResetDetailArea();
        }

        /// <summary>
        /// 停止自动更新线程后显示等待窗口并保存单据
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void StopAutoUpdateAndShowDialog(object e, System.EventArgs i)
        {
            // A non-zero AutoThread_IsRun triggers a stop request: AutoThread_IsStop is set and
            // Auto_UpdateBill is called with false, while the update handlers further down pass
            // true.
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                Auto_Bill_Class.AutoThread_IsStop = true;
                Auto_Bill_Class.Auto_UpdateBill(this, false);
            }

            // The counter is checked again after the stop request. If it is still non-zero, the
            // save is not started: a prompt with stop and cancel buttons is posted to the UI
            // thread and the method returns.
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                RunOnUiThread(new Action(ShowAutoUpdatePrompt));
                return;
            }

            // The dialog is created and shown on the UI thread before the task starts, so SaveBill
            // runs behind it. With IsShowBtn false the dialog shows no button.
            UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, LookupStrings.StringLookup.NG7y7jFGA9(1010), LookupStrings.StringLookup.NG7y7jFGA9(14830));
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();
            // StartNew queues RunTemporaryDeleteTask on the thread pool, so SaveBill does not
            // block the UI thread.
            Task.Factory.StartNew(new Action(RunTemporaryDeleteTask));
        }

        /// <summary>
        /// 自动更新线程仍在运行时的提示
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ShowAutoUpdatePrompt()
        {
            try
            {
                // Both buttons are wired to handlers on DialogHandlers.Instance. If building or
                // showing the dialog throws, the exception is swallowed and no prompt appears.
                User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                user_Dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(14848));
                user_Dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(14874), DialogHandlers.Instance.StopAutoBillRows);
                user_Dialog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(14886), DialogHandlers.Instance.OnPlaceholder08);
                user_Dialog.Show();
            }
            catch { }
        }

        /// <summary>
        /// 线程 保存单据
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void RunTemporaryDeleteTask()
        {
            // Despite its name, this task only calls SaveBill with the activity as the context.
            SaveBill(this);
        }

        /// <summary>
        /// 显示等待窗口并保存单据
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ShowProgressAndRunJob(object e, System.EventArgs i)
        {
            // Same pattern as the stop-and-save handler, but with no auto-update check and a
            // different progress message.
            UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, LookupStrings.StringLookup.NG7y7jFGA9(1010), LookupStrings.StringLookup.NG7y7jFGA9(14898));
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();
            Task.Factory.StartNew(new Action(RunJobTask));
        }

        /// <summary>
        /// 线程 保存单据
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void RunJobTask()
        {
            // The cast to Context only selects the parameter type. The call matches the one in
            // RunTemporaryDeleteTask.
            SaveBill((Context)this);
        }
        #endregion   ==========主界面显示

        #region ==========单据菜单 删除此单
        /// <summary>
        /// 删除此单事件
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DeleteTemporaryBillData(object e, System.EventArgs i)
        {
            //删除临时表上次没提交的数据

            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + this.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8944), false, 60, false, true);
            // Each table gets a pair of statements that share the same prefix and differ only in
            // their suffix. The pair runs against the detail table first and then against the size
            // table.
            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + this.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8964), false, 60, false, true);

            // The same two statements are repeated for the size table named by
            // SizeColor_Privilege.SizeTableName_CE.
            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + this.SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8944), false, 60, false, true);
            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + this.SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8964), false, 60, false, true);

            // This handler passes true to Bill_TemporaryDel_Last, while both recovery methods
            // below pass false. When no extension is set, the call is skipped.
            if (billExtension != null) billExtension.Bill_TemporaryDel_Last(this, BillName, true);

            // A new bill is entered only after both tables and the extension have been cleared.
            Enter_NewOrderBill();
        }


        #endregion==========单据菜单 删除此单

        #region   ==============单据编号控件的 点击事件
        /// <summary>
        /// 单据编号控件的 点击事件
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void EnableBillNumberInput(object e, System.EventArgs i)
        {
            try
            {
                // A field whose InputType is Null takes no typing. The first click makes it a text
                // field with a visible cursor, and later clicks do nothing because the type is no
                // longer Null. A failed cast is swallowed.
                if (((EditText)Ctrl_Bill_Number.CtrlName).InputType == InputTypes.Null)
                {
                    ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(true);
                    ((EditText)Ctrl_Bill_Number.CtrlName).InputType = InputTypes.ClassText;
                }
            }
            catch { }
        }
        #endregion   ==============单据编号控件的 点击事件

        #region   ==============关闭等待窗口


        /// <summary>
        ///  自动关闭等待窗口
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DismissDialogSafe()
        {
            try
            {
                // There is no null check here, so a missing dialog raises an exception that the
                // catch swallows.
                UShowDialog.Dismiss();
            }
            catch { }
        }

        #endregion   ==============关闭等待窗口

        #region=============网络连接时，调用不到服务器操作
        /// <summary>
        /// 调用不到服务器时,关闭对话框
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void RecoverOnlineBill()
        {
            //需要判断当前是否是Delete_OK
            bool isClear = true;
            try
            {
                // isClear starts as true. If the call throws, it keeps its last value, which is
                // true if the call never assigned it, so a failure leads to clearing.
                User_ChangeClass.ChangeOnline_Last_IsClear(this, BillName, ref isClear);
            }
            catch { }
            if (isClear)
            {
                // The new bill is entered before the deletes. Unlike the delete-this-bill handler,
                // only the detail table pair is deleted, and the activity is passed as the
                // context.
                Enter_NewOrderBill();

                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8944), false, 60, false, true);
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8964), false, 60, false, true);

                // false is passed here, unlike the true used by the delete-this-bill handler.
                if (billExtension != null) billExtension.Bill_TemporaryDel_Last(this, BillName, false);
            }
        }

        /// <summary>
        /// 调用不到服务器时,关闭对话框  以及线程异常错误提示
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ShowErrorAndRecoverBill()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
            // The error is shown before the clear check, so the user sees it whether or not the
            // bill is then cleared. The clearing steps below repeat RecoverOnlineBill.
            FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.NG7y7jFGA9(14916), "", "", true);

            //需要判断当前是否是Delete_OK
            bool isClear = true;
            try
            {
                User_ChangeClass.ChangeOnline_Last_IsClear(this, BillName, ref isClear);
            }
            catch { }
            if (isClear)
            {
                Enter_NewOrderBill();

                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8944), false, 60, false, true);
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Public, LookupStrings.StringLookup.NG7y7jFGA9(8914) + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8964), false, 60, false, true);

                if (billExtension != null) billExtension.Bill_TemporaryDel_Last(this, BillName, false);
            }

        }
        #endregion=============网络连接时，调用不到服务器操作

        #region =============错误提示相关方法
        /// <summary>
        /// 关闭等待窗口并显示错误
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ShowBillError()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
            // A null BillName is replaced with an empty string before being passed to the error
            // message.
            FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.NG7y7jFGA9(14930), "", BillName == null ? "" : BillName, true);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SetProgressMessage()
        {
            try
            {
                // This changes the text of the current progress dialog. If no dialog exists, the
                // exception is swallowed and nothing changes.
                UShowDialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(14956));
            }
            catch { }
        }
        #endregion=============错误提示相关方法

        #region =========新建单据
        /// <summary>
        /// 新建核算单
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DismissAndEnterNewOrder()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
            // Enter_NewOrderBill runs even when the dismissal failed.
            Enter_NewOrderBill();
        }
        #endregion  =========新建单据

        #region =========自动更新单据
        /// <summary>
        /// 自动更新单据
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void UpdateBillAsync()
        {
            // true is passed to Auto_UpdateBill, unlike the false used when stopping the thread
            // before a save.
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }

        /// <summary>
        /// 自动更新单据
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void UpdateBillInBackground()
        {
            // This has the same body as UpdateBillAsync.
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }
        #endregion  =========自动更新单据


        #region  =========初始化数据用的
        /// <summary>
        /// 关闭等待窗口
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DismissDialogIfShown()
        {
            try
            {
                // Same null-guarded, exception-swallowing dismissal as DismissProgressDialog.
                if (UShowDialog != null)
                {
                    UShowDialog.Dismiss();
                }
            }
            catch { }
        }

        /// <summary>
        /// 新建单据
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnNewOrderRequested()
        {
            // This only forwards to Enter_NewOrderBill.
            Enter_NewOrderBill();
        }

        /// <summary>
        /// 关闭等待窗口
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DismissProgressIfShown()
        {
            try
            {
                // Same body as DismissDialogIfShown.
                if (UShowDialog != null)
                {
                    UShowDialog.Dismiss();
                }
            }
            catch { }
        }
        #endregion  =========初始化数据用的

        #region=============设置按钮事件  处理编号控件时 的一些 方法
        /// <summary>
        /// 显示货号大图
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ShowGoodsImage(object e, System.EventArgs i)
        {
            try
            {
                // Nothing happens until a product bitmap has been loaded into Image_D_Ctrl_Bmp.
                if (Image_D_Ctrl_Bmp != null)
                {
                    ImageView imageView = new ImageView(this);
                    imageView.SetImageBitmap(Image_D_Ctrl_Bmp);

                    User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    user_Dialog.SetMessageView(imageView);
                    user_Dialog.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(14982));
                    // The button's handler does nothing itself.
                    user_Dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), (sender, args) =>
                    {
                    });
                    user_Dialog.Show();
                    // A new view gets LayoutParameters only once it has been added to a parent, so
                    // the height is set after SetMessageView and Show. If they are still null, the
                    // exception is swallowed and the image keeps its default size.
                    imageView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);
                }
            }
            catch { }
        }

        /// <summary>
        /// 清空明细控件并把焦点设回条码
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ResetBarcodeInput(object e, System.EventArgs i)
        {
            // Control values are cleared first and the control UI second, both with the same false
            // and 0 arguments.
            Clear_D_CtrlListText_Value(false, 0);
            Clear_D_CtrlListText_UI(false, 0);

            // Clearing SelectRow drops the reference to the previously selected detail row.
            if (SelectRow != null)
            {
                SelectRow = null;
            }

            // A bill layout may have no barcode control, so focus is only forced when one exists.
            // Both focusable flags are set before RequestFocus so the request can take effect.
            if (Ctrl_D_BarCode != null)
            {
                ((EditText)Ctrl_D_BarCode.CtrlName).Focusable = true;
                ((EditText)Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                ((EditText)Ctrl_D_BarCode.CtrlName).RequestFocus();
            }
        }
        #endregion=================设置按钮事件 处理编号控件时 的一些 方法

        #region=========显示已扫描数量
        /// <summary>
        /// 显示单据已经扫描的件数、款数和金额
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void UpdateGoodsCountText()
        {
            // The quantity total is summed from the detail quantity column named by
            // D_Qty_ColumnName.
            string qtySum = GoodsSumValue(D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520));
            // The text joins the row count, the quantity total and the amount total with the same
            // separator. For example, 3 rows with a total quantity of 7 give "3", separator, "7",
            // separator, then the amount.
            GoodsNumTextView.Text = Convert.ToString(D_DataTable.Rows.Count) + LookupStrings.StringLookup.NG7y7jFGA9(2514) + qtySum + LookupStrings.StringLookup.NG7y7jFGA9(2514) + GoodsSumValue(M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(552)].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(2532));

            // In fast-barcode mode the detail controls are left as they are and focus is not
            // moved.
            if (!Is_FastBarcode)
            {
                //设置控件清除操作
                Clear_D_CtrlListText_UI(false, 0);

                //焦点设回条码
                EText_Barcode.RequestFocus();
                // The isFirstLoad block runs once, because the flag is cleared right after.
                // ToggleSoftInput flips the keyboard's current state rather than setting a fixed
                // one.
                if (isFirstLoad)
                {
                    //设置键盘不弹出
                    ((InputMethodManager)GetSystemService(LookupStrings.StringLookup.NG7y7jFGA9(4752))).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                    isFirstLoad = false;
                }
            }
        }

        /// <summary>
        /// 正反显示编号
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void UpdateGoodsCountWithPrice()
        {
            try
            {
                //正反颜色
                bool IsNegative = true;

                // IsNegative stays true unless a price control exists and its row flag converts to
                // false. A value that can't be converted throws, and the catch leaves the text
                // unchanged.
                if (Ctrl_D_Price != null && !Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7286)]))
                {
                    IsNegative = false;
                }

                // When true, all three parts are shown. When false, the amount part is left off,
                // so 3 rows with quantity 7 show only "3", separator, "7".
                if (IsNegative)
                {
                    GoodsNumTextView.Text = Convert.ToString(D_DataTable.Rows.Count) + LookupStrings.StringLookup.NG7y7jFGA9(2514) + GoodsSumValue(D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520)) + LookupStrings.StringLookup.NG7y7jFGA9(2514) + GoodsSumValue(M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(552)].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(2532));
                }
                else
                {
                    GoodsNumTextView.Text = Convert.ToString(D_DataTable.Rows.Count) + LookupStrings.StringLookup.NG7y7jFGA9(2514) + GoodsSumValue(D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520));
                }
            }
            catch { }
        }
        #endregion=========显示已扫描数量

        #region=========明细操作错误时事件
        /// <summary>
        /// 清除数据时的线程控制，（可以请空对应的数据库单据文件）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClearThreadGoOnPause(object e, System.EventArgs i)
        {
            try
            {
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 编辑明细数据时的线程控制
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void BarcodeEditBarcodeInfo(object e, System.EventArgs i)
        {
            try
            {
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 编辑单身的数据方法
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClearThreadGoOnStop(object e, System.EventArgs i)
        {
            try
            {
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 回调条码单据窗体修改数据
        /// </summary>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string GetSelectedGoodsMessage()
        {
            // The barcode text is trimmed before the lookup. GetGoodsMessageFromBarcode makes the
            // identical call.
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "", LookupStrings.StringLookup.NG7y7jFGA9(1326));
        }

        /// <summary>
        /// 添加额外单据时没有按回车事件，方法
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClearThreadGoOnDestroy(object e, System.EventArgs i)
        {
            try
            {
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 回调条码单据窗体修改数据
        /// </summary>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string GetGoodsMessageFromBarcode()
        {
            // Same call and arguments as GetSelectedGoodsMessage.
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "", LookupStrings.StringLookup.NG7y7jFGA9(1326));
        }

        /// <summary>
        /// 保存时的线程控制
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClearThreadGoOnSave(object e, System.EventArgs i)
        {
            try
            {
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 取消时的线程控制
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClearThreadGoOnCancel(object e, System.EventArgs i)
        {
            try
            {
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 刷新时的线程控制
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClearThreadGoOnRefresh(object e, System.EventArgs i)
        {
            try
            {
                if (IsThreadGO)
                {
                    IsThreadGO = false;
                }
            }
            catch { }
        }
        #endregion=========明细操作错误时事件

        #region=========自动关闭提示消息
        /// <summary>
        /// 错误提示音和振动
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SignalErrorFeedback()
        {
            // This plays the error sound and starts a vibration. The four methods below have the
            // same body.
            FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 异常时清除数据时的自动关闭提示消息方式
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void PlayErrorSoundOne()
        {
            // Same body as SignalErrorFeedback.
            FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 主窗体自动关闭提示消息方式
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void PlayErrorSoundTwo()
        {
            // Same body as SignalErrorFeedback.
            FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 编辑单据时自动关闭提示消息方式
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void PlayErrorSoundThree()
        {
            // Same body as SignalErrorFeedback.
            FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 添加单要时自动关闭提示消息方式
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void PlayErrorSoundFour()
        {
            // Same body as SignalErrorFeedback.
            FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            FunctionSet.Start_Vibration(this);
        }

        #endregion=========自动关闭提示消息

        /// <summary>
        /// 关闭窗口
        /// </summary>
        ///<param name="e"></param>
        ///<param name="i"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnCloseClicked(object e, System.EventArgs i)
        {
            // Finish closes the activity and returns control to whatever started it.
            Finish();
        }
        #endregion ====================重新方法
    }
    #endregion=====================FZ单据
}
