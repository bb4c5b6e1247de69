/*
 * Sets up and drives the bill-checking screen. It builds empty schema tables for the master,
 * detail and size/color data, and handles the scan and back keys. It holds wake and Wi-Fi locks,
 * and runs three background jobs: checking every outstanding detail row, consuming barcodes queued
 * in a fast-barcode dialog, and adding goods picked in a selection table. The UI thread and these
 * worker threads coordinate through the shared flags Is_FastBarcode and IsThreadGO. Worker threads
 * post all view changes back through RunOnUiThread. D_DataTable_Source starts as an empty clone of
 * the detail schema and must hold rows before ConfirmStartCheck will start a check.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using System.Threading;
using System.Threading.Tasks;
using Android.Views.InputMethods;
using static FentaRix.ComboxItemAdapter;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {

        /// <summary>
        /// Builds column layouts only: every query uses WHERE 1 &lt;&gt; 1, which is never true, so
        /// ExecuteFill returns the table's columns with zero rows. On a PDA the table names come
        /// from the _CE fields; otherwise they come from the "表名" column of M_SqlRow and D_SqlRow.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Create_DataTable()
        {
            try
            {
                M_DataTable = new DataTable();
                string sql = "";
                if (CommonVariable.System_IsPDA)
                {
                    sql = "SELECT * FROM " + M_TableName_CE + " WHERE 1 <> 1 LIMIT 1";
                }
                else
                {
                    sql = "SELECT * FROM " + M_SqlRow["表名"].ToString() + " WHERE 1 <> 1 LIMIT 1";
                }
                M_DataTable = FunctionSet.ExecuteFill(this, sql, null, true, false);
                D_DataTable = new DataTable();
                if (CommonVariable.System_IsPDA)
                {
                    sql = "SELECT * FROM " + D_TableName_CE + " WHERE 1 <> 1 LIMIT 1";
                }
                else
                {
                    sql = "SELECT * FROM " + D_SqlRow["表名"].ToString() + " WHERE 1 <> 1 LIMIT 1";
                }
                // The result replaces the empty DataTable created just above, so only the
                // ExecuteFill schema is kept.
                D_DataTable = FunctionSet.ExecuteFill(this, sql, null, true, false); 


                // Guarantees that the detail schema has "序号" (int), "数量" (double) and the
                // row-number column even when the source table lacks them. RunAutoCheck and
                // Select_DoubleGoods_Add later read "数量" from rows of this layout.
                if (!D_DataTable.Columns.Contains("序号"))
                {
                    D_DataTable.Columns.Add("序号", typeof(int));
                }
                if (!D_DataTable.Columns.Contains("数量"))
                {
                    D_DataTable.Columns.Add("数量", typeof(double));
                }
                if (!D_DataTable.Columns.Contains(CommonVariable.PDA_RowNum))
                {
                    D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                }

                #region 尺码颜色初始化

                if (CommonVariable.System_IsPDA)
                {
                    SizeColor_Privilege.GoodsSize_Table = FunctionSet.ExecuteFill(this, "SELECT * FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE 1 <> 1 LIMIT 1", null, true, false);
                }
                else
                {
                    // On non-PDA devices GoodsSize_SelectSql is placed directly after FROM, so it
                    // must be something a FROM clause accepts; this branch adds no LIMIT.
                    SizeColor_Privilege.GoodsSize_Table = FunctionSet.ExecuteFill(this, "SELECT * FROM " + SizeColor_Privilege.GoodsSize_SelectSql + " WHERE 1 <> 1", null, true, false);
                }


                // The row-number column is dropped from the size table before cloning, so
                // SizeColor_DataTable_Source never carries it.
                if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains(CommonVariable.PDA_RowNum))
                {
                    SizeColor_Privilege.GoodsSize_Table.Columns.Remove(CommonVariable.PDA_RowNum);
                }




                // Clone copies only the columns and constraints, not the rows, so the size/color
                // source starts empty.
                SizeColor_DataTable_Source = SizeColor_Privilege.GoodsSize_Table.Clone();

                #endregion

                #region 获取Guid的列名
                // Each GUID column list is split on "|-|"; for example, "A|-|B" yields A and B.
                // Names missing from the table are skipped. A matching Guid column is switched to
                // string, which DataColumn allows only while the column holds no data. That holds
                // here because the schema queries returned no rows. The detail source is cloned
                // afterwards, so it inherits the string type.
                if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                {
                    if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                    {
                        foreach (string Item in M_GuidColumns.Split(new string[] { "|-|" }, StringSplitOptions.None))
                        {
                            if (M_DataTable.Columns.Contains(Item))
                            {
                                DataColumn column = M_DataTable.Columns[Item];
                                // The comparison ignores case, and System.Guid's type Name is
                                // "Guid", so only Guid-typed columns are changed.
                                if (column.DataType.Name.ToUpper() == "Guid".ToUpper())
                                {
                                    column.DataType = typeof(string);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                    {
                        foreach (string Item in D_GuidColumns.Split(new string[] { "|-|" }, StringSplitOptions.None))
                        {
                            if (D_DataTable.Columns.Contains(Item))
                            {
                                DataColumn column = D_DataTable.Columns[Item];
                                if (column.DataType.Name.ToUpper() == "Guid".ToUpper())
                                {
                                    column.DataType = typeof(string);
                                }
                            }
                        }
                    }
                }

                #endregion

                //验单的数据源
                D_DataTable_Source = D_DataTable.Clone();
            }
            catch (Exception error)
            {
                // Any failure is reported with the bill name. Tables assigned before the exception
                // keep their new values, and later ones keep whatever they held before.
                FunctionSet.MessgeError(this, error, "", "错误:检查数据来源!", "初始化:检查数据来源发生异常:" + BillName, true);
            }
        }

        /// <summary>
        /// The scan key is always consumed. If the barcode box has focus, its text is selected so
        /// the next scan overwrites it. If a view whose runtime type name is exactly "EditText" has
        /// focus with its cursor hidden, focus is moved to the barcode box instead. Subclasses have
        /// other type names and do not match.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == CommonVariable.KeyCode_Scanning)
            {
                try
                {
                    // FindFocus returns null when no view has focus, and then the scan key is
                    // consumed without any change.
                    View v = this.Window.DecorView.FindFocus();
                    if (v != null)
                    {
                        if (v.Equals(Ctrl_D_BarCode.CtrlName))
                        {
                            ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                        }
                        else if (v.GetType().Name == "EditText" && !((EditText)v).IsCursorVisible)
                        {
                            ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                            ((EditText)Ctrl_D_BarCode.CtrlName).Focusable = true;
                            ((EditText)Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                            ((EditText)Ctrl_D_BarCode.CtrlName).RequestFocus();
                        }
                    }
                }
                catch
                {

                }

                // Returning true stops the base activity from handling the scan key, even when the
                // focus handling above threw and was swallowed.
                return true;
            }
            else if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                // Back shows a confirmation instead of closing. "取消" does nothing. "退出" opens
                // Bill_Client_Activity with the bill name and header control texts, sending "" for
                // each control that is null.
                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("提示");
                dialog.SetMessage("是否要退出单据?");
                dialog.SetButton1("取消", (s1, e1) =>
                {

                });
                dialog.SetButton2("退出", (s1, e1) =>
                {
                    try
                    {

                        Intent intent = new Intent();
                        intent.SetClass(this, typeof(Bill_Client_Activity));
                        intent.PutExtra("SelectBillText", BillName);
                        intent.PutExtra("Ctrl_Bill_Client_Value", Ctrl_Bill_Client == null ? "" : ((EditText)Ctrl_Bill_Client.CtrlName).Text);
                        intent.PutExtra("Ctrl_Bill_Supplier_Value", Ctrl_Bill_Supplier == null ? "" : ((EditText)Ctrl_Bill_Supplier.CtrlName).Text);
                        intent.PutExtra("Ctrl_Bill_Stock_Value", Ctrl_Bill_Stock == null ? "" : ((EditText)Ctrl_Bill_Stock.CtrlName).Text);
                        intent.PutExtra("Ctrl_Bill_M_Remark_Value", Ctrl_Bill_Client == null ? "" : ((EditText)Ctrl_Bill_Client.CtrlName).Text);
                        intent.PutExtra("Ctrl_Bill_D_Remark_Value", Ctrl_Bill_Client == null ? "" : ((EditText)Ctrl_Bill_Client.CtrlName).Text);
                        intent.PutExtra("Ctrl_Bill_SourceBillNo_Value", Ctrl_Bill_Client == null ? "" : ((EditText)Ctrl_Bill_Client.CtrlName).Text);
                        intent.PutExtra("Ctrl_Bill_Operator_Value", Ctrl_Bill_Client == null ? "" : ((EditText)Ctrl_Bill_Client.CtrlName).Text);
                        intent.PutExtra("Ctrl_Bill_Maker_Value", Ctrl_Bill_Client == null ? "" : ((EditText)Ctrl_Bill_Client.CtrlName).Text);
                        StartActivity(intent);
                        // The locks are released right after the next activity starts. OnDestroy
                        // calls ReleaseLocks again, which is harmless because each lock is nulled
                        // after release.
                        ReleaseLocks();
                        OverridePendingTransition(Resource.Animation.MM_out_in_alpha_scale, Resource.Animation.MM_in_out_alpha_scale);

                    }
                    catch (Exception error)
                    {
                        FunctionSet.MessgeError(this, error, "与数据库建立连接状态发生异常:", "", "已连接服务器", true);
                    }
                });
                dialog.Show();
                // Back is consumed even when the user later cancels, so the screen stays open
                // until "退出" is chosen.
                return true;

            }
            // Any key other than scan and back goes to the default Activity handling.
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// 打开无线感知锁
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AcquireWifiLock()
        {
            // The Wi-Fi lock is created once and reused. Because it is not reference counted,
            // repeated Acquire calls are undone by a single Release. Any error is swallowed, so
            // the screen keeps running without the lock.
            try
            {
                if (mWifiLock == null)
                {
                    var wm = (Android.Net.Wifi.WifiManager)GetSystemService(WifiService);
                    mWifiLock = wm.CreateWifiLock("DoNotSleep");
                    mWifiLock.SetReferenceCounted(false);
                }
                mWifiLock.Acquire();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 打开屏幕唤醒使能
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddScreenLock()
        {
            // A partial wake lock keeps the CPU running while the screen may turn off. Like the
            // Wi-Fi lock it is not reference counted and is created only once, with errors
            // swallowed.
            try
            {
                if (mWakeLock == null)
                {
                    var pm = (Android.OS.PowerManager)GetSystemService(PowerService);
                    mWakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "DoNotSleep");
                    mWakeLock.SetReferenceCounted(false);
                }
                if (mWakeLock != null)
                {
                    mWakeLock.Acquire();//没有释放，系统一直保持唤醒状态（耗电异常）、
                }
            }
            catch
            {

            }
        }




        /// <summary>
        /// 取消唤醒屏幕和双向锁
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReleaseLocks()
        {
            // Both locks are released and nulled so the next Acquire call creates fresh ones. Both
            // releases share one try block, so an exception on the wake lock skips the Wi-Fi
            // release.
            try
            {
                if (mWakeLock != null)
                {
                    mWakeLock.Release();
                    mWakeLock = null;
                }
                if (mWifiLock != null)
                {
                    mWifiLock.Release();
                    mWifiLock = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Locks are released before base teardown. ReleaseLocks swallows its own errors, so
        /// base.OnDestroy still runs.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                ReleaseLocks();
                base.OnDestroy();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 检验所有明细-按下事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConfirmStartCheck(object sender, EventArgs e)
        {
            // Entry point for checking every detail row. It resets the fast-barcode flags and sets
            // IsThreadGO, which lets RunAutoCheck keep looping until something clears it. With no
            // source rows it only shows a message.
            try
            {
                IsThreadGO = true;
                Is_FastBarcode = false;
                Is_FastBarcodeRun = false;
                if (D_DataTable_Source.Rows.Count == 0)
                {
                    FunctionSet.MessgeError(this, null, "没有需要检验的明细数据!\r\n请检查对应的明细页面.", "", "", true);
                    return;
                }
                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetMessage("是否要检验所有的明细?");
                dialog.SetButton2("确定", (s1, e1) =>
                {

                    // The value clear and the UI clear get the same arguments, so the stored
                    // control values and the on-screen texts stay in step before the run starts.
                    Clear_D_CtrlListText_Value(false, 6);
                    Clear_D_CtrlListText_UI(false, 6);
                    // RunAutoCheck runs on its own thread so the UI stays responsive, which is why
                    // it posts every view change through RunOnUiThread.
                    new Thread(() => RunAutoCheck(this)).Start();

                });
                dialog.SetButton1("取消", (s1, e1) =>
                {
                });
                dialog.Show();


            }
            catch (Exception error)
            {
                FunctionSet.MessgeError(this, error, "", "自动填充明细数据发生异常图011:", BillName ?? "", true);
            }
        }

        /// <summary>
        /// 自动检验所有明细
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunAutoCheck(Context context)
        {
            // For each source row, the remaining quantity is "数量" minus the already-checked column
            // named by D_Qty_ColumnName. For example, 5 and 3 gives "2", so the row is checked
            // with quantity 2, while 3 and 3 gives 0 and the row is skipped.
            try
            {

                for (int i = 0; i < D_DataTable_Source.Rows.Count; i++)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {

                        // From a worker thread, RunOnUiThread only queues this clear, so it can
                        // run after the goods lookup below has already started.
                        Clear_D_CtrlListText_Value(true, 6);
                        Clear_D_CtrlListText_UI(true, 6);

                    });

                    System.Data.DataRow Item = D_DataTable_Source.Rows[i];
                    string Qty = "0";
                    try
                    {
                        // If either value cannot be converted, for example when it is DBNull, Qty
                        // stays "0" and the row is skipped by the next test.
                        Qty = (Convert.ToDouble(Item["数量"].ToString()) - Convert.ToDouble(Item[D_Qty_ColumnName])).ToString();
                    }
                    catch
                    {
                    }
                    if (Convert.ToDouble(Qty) <= 0)
                        continue;

                    // The goods ID fills the detail controls through Goods_SelectMessage.
                    // Check_All_CheckTable is then given the client control, or the supplier
                    // control when there is no client, together with the control lists, SelectRow
                    // and the row by reference. AddGoodsList then adds the line.
                    string GoodsID = Item[D_GoodsID_ColumnName].ToString();
                    Goods_SelectMessage(context, false, "", GoodsID, Qty);
                    if (Ctrl_Bill_Client != null)
                    {
                        XH_Bill.User_ChangeClass.Check_All_CheckTable(context, BillName, Ctrl_Bill_Client, Ctrl_Bill_Stock, ref M_CtrlList, ref D_CtrlList, ref SelectRow, ref Item);
                    }
                    else
                    {
                        XH_Bill.User_ChangeClass.Check_All_CheckTable(context, BillName, Ctrl_Bill_Supplier, Ctrl_Bill_Stock, ref M_CtrlList, ref D_CtrlList, ref SelectRow, ref Item);
                    }
                    AddGoodsList(context, new DataTable(), null, -1);
                    // Rows are processed with a 300 ms pause between them. IsThreadGO is tested
                    // after each row, so clearing it stops the run after the current row finishes.
                    Java.Lang.Thread.Sleep(300);
                    if (!IsThreadGO)
                        break;
                }

                ((Activity)context).RunOnUiThread(() =>
                {
                    // After the loop the controls are cleared with the default arguments, unlike
                    // the per-row clears.
                    Clear_D_CtrlListText_Value();
                    Clear_D_CtrlListText_UI();

                });
            }
            catch (Exception error)
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    // Errors are shown on the UI thread because this method runs on a worker
                    // thread.
                    FunctionSet.MessgeError(this, error, "自动填充明细数据发生异常图051:", "", BillName);
                });

            }
            // The fast-barcode flags are reset whether the run finished, stopped early or failed.
            Is_FastBarcode = false;
            Is_FastBarcodeRun = false;
        }

        /// <summary>
        /// 清空明细文本框的内容
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ALL_Check_Clear_D_CtrlListText()
        {
            // Resets the unit rate to 1 and clears the stored state of every detail control whose
            // "锁定输入" value is false: return ID, shown text, combo index, combo table and selected
            // row. Only the state objects change here, not the views. A "锁定输入" value that cannot
            // convert to bool jumps to the outer catch, leaving later controls untouched.
            try
            {
                _FUnitRate = 1;
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage Item = D_CtrlList[i];
                    if (!Convert.ToBoolean(Item.Ctrl_DataRow["锁定输入"]))
                    {
                        Item.ReturnID = "";
                        Item.ShowText = "";
                        Item.ComBoxItem_Index = -1;

                        try
                        {
                            if (Item.ComBoxDataTable != null)
                                Item.ComBoxDataTable.Dispose();
                        }
                        catch
                        {

                        }
                        try
                        {
                            // Disposing the table that owns the selected row releases the whole
                            // lookup result, not just the one row.
                            if (Item.Ctrl_SelectDataRow != null)
                                Item.Ctrl_SelectDataRow.Table.Dispose();
                        }
                        catch
                        {

                        }

                        Item.Ctrl_SelectDataRow = null;
                        Item.ComBoxDataTable = null;
                        Item.ComBox_Items = null;

                    }
                }


            }
            catch (Exception error)
            {
                FunctionSet.MessgeError(this, error, "", "", "初始化:清空明细文本框发生异常" + BillName, true);
            }
        }

        /// <summary>
        /// 快速条码
        /// </summary>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowFastBarcodeDialog(object sender, EventArgs e)
        {
            // Runs only when the barcode check box is ticked and the login setting BillName +
            // "-msgAddGoodsOne" equals "1". The dialog's barcode list serves as a queue: the Enter
            // button appends to it, and FastBarcode_Add drains it on a background task. Lookup
            // errors are shown in the second list.
            if (!Check_Barcode.Checked)
                return;
            try
            {
                if (FunctionSet.ReadLoginSetValue(this, BillName + "-msgAddGoodsOne", "").ToString() != "1")
                    return;

                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);
                Is_FastBarcode = true;
                IsThreadGO = true;

                //将界面的控件引用到程序
                LinearLayout Main = new LinearLayout(this);
                // Main only supplies layout parameters. With attachToRoot false, the inflated view
                // is returned unattached so the dialog can host it.
                View view = LayoutInflater.Inflate(Resource.Layout.Fast_Barcode, Main, false);

                LinearLayout LineLayout_Main = view.FindViewById<LinearLayout>(Resource.Id.Fast_Barcode_LinearLayout11);

                EditText Edit_Barcode = view.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
                List_Barcode = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewBarcode);
                List_Error = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewError);
                Button Btn_Enter = view.FindViewById<Button>(Resource.Id.Fast_Barcode_ButtonEnter);
                Edit_Barcode.SetSingleLine(true);
                List_Barcode.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                List_Error.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                List<ComBoxItemData> Items = new List<ComBoxItemData>();
                /// 错误列表的适配器
                ComboxItemAdapter error_Adapter = new ComboxItemAdapter(this, Items);
                error_Adapter.Text_Size = 16;
                List_Error.Adapter = error_Adapter;


                List<ComBoxItemData> TemItems = new List<ComBoxItemData>();

                ComboxItemAdapter Barcode_Adapter = new ComboxItemAdapter(this, TemItems);

                Barcode_Adapter.Text_Size = 16;
                List_Barcode.Adapter = Barcode_Adapter;

                Btn_Enter.Click += (s1, e1) =>
                {
                    // Blank input is ignored. The text box is not cleared after queuing, so
                    // pressing Enter again queues the same barcode again.
                    if (string.IsNullOrWhiteSpace(Edit_Barcode.Text))
                        return;
                    ComBoxItemData barcode_Item = new ComBoxItemData();
                    barcode_Item.ItemText = Edit_Barcode.Text;
                    barcode_Item.ItemValue = Edit_Barcode.Text;
                    Barcode_Adapter.ListItem.Add(barcode_Item);
                    Barcode_Adapter.NotifyDataSetChanged();
                };
                //添加按键监听
                EditTextKeyListener edOnKeyListener = new EditTextKeyListener();
                edOnKeyListener.KeyUpEvent += (s1, e1) =>
                {
                    // After a scan key on a non-PDA device, the whole text is selected so the next
                    // scan replaces it rather than appending to it.
                    if (e1.KeyCode == CommonVariable.KeyCode_Scanning)
                    {
                        if (!CommonVariable.System_IsPDA)
                            Edit_Barcode.SetSelection(0, Edit_Barcode.Text.Length);
                    }
                    // Returning false lets the EditText continue its normal handling of the key.
                    return false;
                };
                Edit_Barcode.SetOnKeyListener(edOnKeyListener);

                User_Dialog Money_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Money_Dialog.SetMessageView(view);

                Money_Dialog.SetTitle("快速条码检验器");
                // "完成" clears Is_FastBarcode, which ends the FastBarcode_Add loop on its next
                // pass, and it empties the list of already-added barcodes used for duplicate
                // checks.
                Money_Dialog.SetButton1("完成", (s1, e1) =>
                {

                    Is_FastBarcode = false;
                    Add_BarCodeList.Clear();
                    Clear_D_CtrlListText_Value(false, 0);
                    Clear_D_CtrlListText_UI(false, 0);
                });

                // With cancel disabled, "完成" is the only way to close the dialog, and so the only
                // way to stop the consumer loop.
                Money_Dialog.SetCancelable(false);
                Money_Dialog.Show();

                Task.Factory.StartNew(() => FastBarcode_Add(this));

            }
            catch { }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FastBarcode_Add(Context context)
        {
            try
            {
                // Polls the barcode queue every 300 ms while Is_FastBarcode is set. The head
                // item's text is read on this thread, and its removal is posted to the UI thread.
                // Each barcode goes through a duplicate check, then the optional checkHandler
                // gate, then a goods lookup with quantity "1". Any uncaught exception silently
                // ends the loop.
                while (Is_FastBarcode)
                {
                    if (!Is_FastBarcode)
                        break;

                    if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                    {
                        string Item = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0].ItemText.ToString();

                        ((Activity)context).RunOnUiThread(() =>
                        {
                            ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Remove(((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0]);
                            ((ComboxItemAdapter)List_Barcode.Adapter).NotifyDataSetChanged();

                        });
                        string ErrorBarcode = "";
                        lastBarCode = Item;
                        // Duplicates are rejected only when User_Privilege.IsBarCodeOnly is set.
                        // The check looks the barcode up in Add_BarCodeList.
                        if (User_Privilege.IsBarCodeOnly && Add_BarCodeList.Contains(Item))
                        {
                            ErrorBarcode = "条码:[" + Item + "]在已添加列表中已存在,请勿重复添加.";
                        }



                        if (ErrorBarcode == "")
                        {

                            if (checkHandler != null)
                            {
                                // When the handler returns false, the barcode is not looked up.
                                // ErrorBarcode keeps whatever the handler wrote into it, and an
                                // empty value means no error is listed.
                                if (checkHandler.Select_BarCode_Before(context, true, Item, ref ErrorBarcode))
                                {
                                    ErrorBarcode = Goods_SelectMessage(context, true, Item, "", "1");
                                }
                            }
                            else
                            {
                                ErrorBarcode = Goods_SelectMessage(context, true, Item, "", "1");
                            }


                        }
                        // A non-empty message adds an error row whose text is the message and
                        // whose value is lastBarCode.
                        if (ErrorBarcode != "")
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                ComBoxItemData error_Item = new ComBoxItemData();
                                error_Item.ItemText = ErrorBarcode;
                                error_Item.ItemValue = lastBarCode;
                                ((ComboxItemAdapter)List_Error.Adapter).ListItem.Add(error_Item);

                                ((ComboxItemAdapter)List_Error.Adapter).NotifyDataSetChanged();
                            });
                        }
                    }
                    // The 300 ms pause also runs when the queue is empty, so an idle dialog costs
                    // one wake-up per interval.
                    Java.Lang.Thread.Sleep(300);

                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// 选中商品后添加
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BarDialog">进度对话框</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Select_DoubleGoods_Add(Context context, User_ProgressBarDialog BarDialog)
        {

            // Adds each row of the shared selection table as a goods line, clearing the detail
            // controls first. While more than one row is being added, Is_FastBarcode is set. At
            // the end the selection table is cleared, disposed and nulled, and the progress dialog
            // is cancelled. The check-box mode, Is_FastBarcode and the totals are reset whether or
            // not an error occurred.
            try
            {
                if (Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 1)
                {
                    Is_FastBarcode = true;
                }

                for (int i = 0; i < Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count; i++)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {

                        ((EditText)Ctrl_D_BarCode.CtrlName).Text = "";
                        ((EditText)Ctrl_D_GoodsName.CtrlName).Text = "";

                        // Only controls whose "锁定输入" value is false get their view reset. A combo
                        // box with items is reset through CallOnclick(1) instead of blanked, and
                        // buttons go back to the "选择" caption.
                        for (int n = 0; n < D_CtrlList.Count; n++)
                        {
                            if (D_CtrlList[n].CtrlName is User_TextBox)
                            {
                                if (!Convert.ToBoolean(D_CtrlList[n].Ctrl_DataRow["锁定输入"]))
                                {
                                    ((EditText)D_CtrlList[n].CtrlName).Text = "";
                                }
                            }
                            else if (D_CtrlList[n].CtrlName is User_EditSpin)
                            {
                                if (!Convert.ToBoolean(D_CtrlList[n].Ctrl_DataRow["锁定输入"]))
                                {
                                    ((EditText)D_CtrlList[n].CtrlName).Text = "";
                                }
                            }
                            else if (D_CtrlList[n].CtrlName is User_AutoTextView)
                            {
                                if (!Convert.ToBoolean(D_CtrlList[n].Ctrl_DataRow["锁定输入"]))
                                {
                                    ((EditText)D_CtrlList[n].CtrlName).Text = "";
                                }
                            }
                            else if (D_CtrlList[n].CtrlName is User_ComBox)
                            {
                                if (!Convert.ToBoolean(D_CtrlList[n].Ctrl_DataRow["锁定输入"]))
                                {
                                    if (((User_ComBox)D_CtrlList[n].CtrlName).ItemsCount == 0)
                                        ((EditText)D_CtrlList[n].CtrlName).Text = "";
                                    else
                                        ((User_ComBox)D_CtrlList[n].CtrlName).CallOnclick(1);
                                }
                            }
                            else if (D_CtrlList[n].CtrlName is Button)
                            {
                                if (!Convert.ToBoolean(D_CtrlList[n].Ctrl_DataRow["锁定输入"]))
                                {

                                    ((Button)D_CtrlList[n].CtrlName).Text = "选择";

                                }
                            }
                            // These two lines sit outside the lock test, so ReturnID and ShowText
                            // are cleared for locked controls too.
                            D_CtrlList[n].ReturnID = "";
                            D_CtrlList[n].ShowText = "";
                        }
                    });


                    // The ID column is the first comma-separated entry of the goods-name control's
                    // "返回列" value. For example, "GoodsID,Name" reads the "GoodsID" column of the
                    // selected row.
                    string GoodsID = Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][Ctrl_D_GoodsName.Ctrl_DataRow["返回列"].ToString().Split(',')[0]].ToString();
                    string Qty = "1";
                    try
                    {
                        // If the selection table has no "数量" column, the lookup throws and is
                        // caught, and Qty stays "1".
                        Qty = Global_Variables.Struct_SelectData.SelectDataTable.Rows[i]["数量"].ToString();
                    }
                    catch
                    {
                    }

                    string ErrorBarcode = Goods_SelectMessage(context, false, "", GoodsID, Qty);
                    Java.Lang.Thread.Sleep(300);
                    if (ErrorBarcode != "")
                    {
                        // The throw lands in the outer catch, so the remaining rows are not added
                        // and the selection table is not cleared or released.
                        throw new Exception(ErrorBarcode);
                    }
                    // Cancelling through IsThreadGO stops after the current row. The cleanup below
                    // still runs because the loop exits with break.
                    if (!IsThreadGO)
                        break;

                }
                Global_Variables.Struct_SelectData.SelectDataTable.Clear();
                Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                Global_Variables.Struct_SelectData.SelectDataTable = null;
                this.IsThreadGO = false;
                ((Activity)context).RunOnUiThread(() =>
                {

                    BarDialog.Cancel();

                });


            }
            catch (Exception error)
            {

                FunctionSet.MessgeError(context, error, "", "", "错误:选中商品后添加方法!", true);
                ((Activity)context).RunOnUiThread(() =>
                {

                    BarDialog.Cancel();

                });
            }
            // These resets and SumValue run after both the normal path and the error path.
            // SumValue's own errors are swallowed.
            Global_Variables.Struct_SelectData.IsShowCheckBox = false;
            Is_FastBarcode = false;
            try
            {
                SumValue();
            }
            catch { }

        }

        /// <summary>
        /// 库存按钮
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StockNumber_OnClick(object sender, System.EventArgs e)
        {
            // Opens the stock view only when a detail row is selected. System_IsDialogState works
            // as a toggle: a click while it is set only clears it and returns. The stock ID comes
            // from the header stock control, otherwise from the detail stock control, and an empty
            // ID shows a message and clears the flag. The progress dialog's cancel button clears
            // IsThreadGO for the worker.
            try
            {
                if (SelectRow == null)
                {
                    return;
                }
                if (CommonVariable.System_IsDialogState)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }

                CommonVariable.System_IsDialogState = true;


                string StockID = "";


                if (Ctrl_Bill_Stock != null)
                {
                    StockID = Ctrl_Bill_Stock.ReturnID;
                }
                else if (Ctrl_D_Stock != null)
                {
                    StockID = Ctrl_D_Stock.ReturnID;
                }

                if (StockID == "")
                {
                    FunctionSet.MessgeError(this, null, "查看库存失败,请先选中货名.", "", "", true);
                    CommonVariable.System_IsDialogState = false;
                    return;
                }
                progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                IsThreadGO = true;
                progressDialog.SetTitle("提示");
                progressDialog.SetMessage("请稍后,正在加载数据...");
                progressDialog.SetButton("取消", (s1, e1) =>
                {
                    progressDialog.Cancel();
                    IsThreadGO = false;
                });
                progressDialog.SetCancelable(false);
                progressDialog.Show();
                // A new stock thread starts only when none exists or the previous one's
                // ThreadState is not exactly Running. A sleeping or waiting thread does not count
                // as Running, while a Running one leaves the progress dialog showing with no new
                // thread started.
                if (stockThread != null)
                {
                    if (stockThread.ThreadState != System.Threading.ThreadState.Running)
                    {
                        stockThread = new Thread(SelectSizeColor_StockNumber);
                        stockThread.Start();
                    }
                }
                else
                {
                    stockThread = new Thread(SelectSizeColor_StockNumber);
                    stockThread.Start();
                }
            }
            catch
            { }
        }


    }
}
