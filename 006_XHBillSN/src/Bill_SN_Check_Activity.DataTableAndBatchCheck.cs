/*
 * Builds empty-schema DataTables for the bill header, the detail lines and, when serial numbers
 * are on, the serial-number lists. It also handles the scan and Back hardware keys, holds or frees
 * Wi-Fi and CPU wake locks, and runs batch checking and fast barcode scanning. Create_DataTable
 * must run first, because RunAutoCheck walks the rows of D_DataTable_Source, which is cloned from
 * the detail schema. In fast-scan mode, the dialog sets Is_FastBarcode and starts AddFastBarcode
 * on a worker task. FastBarcode_Add polls the List_Barcode adapter while that flag holds. The
 * shared flags Is_FastBarcode, IsGridReady and barcodeStarted are how dialogs and button handlers
 * stop these loops.
 */
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using XH_Bill;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
namespace XH_Bill_SN
{
    /// <summary>
    /// 验单引用
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region ===================公共自定义事件===================

        #region -----（01）创建单据数据源数据集》Create_DataTable（单据主档数据集/单据明细数据集/查询条件数据源数据集）-----


        /// <summary>
        /// 创建单据数据源数据集（单据主档数据集/单据明细数据集/查询条件数据源数据集）
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Create_DataTable()
        {
            // Every step sits in one try, so a failure goes to MessgeError. Tables built before
            // the failing step keep their new empty schema, and tables after it are left as they
            // were.
            try
            {

                #region 获取主档数据源数据集

                M_DataTable = new DataTable();

                // The condition 1=2 matches no row, so ExecuteFill returns only the column layout.
                // On a PDA the local table named by M_TableName_CE is read with the SQL Server
                // NOLOCK hint. Otherwise the header's configured query in M_SqlRow is wrapped as a
                // derived table named Head.
                string SQL_Str = "";
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    SQL_Str = "SELECT * FROM " + M_TableName_CE + " WITH(NOLOCK) WHERE 1=2 ";
                }
                else
                {
                     SQL_Str = "SELECT * FROM (" + M_SqlRow["SQL_Str"].ToString() + ") AS Head WHERE 1=2 ";
                }
                M_DataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SQL_Str, null, true, false);

                #endregion

                #region 获取单据子档数据源数据集

                // The detail schema is built the same way, from D_TableName_CE on a PDA or from
                // the query in D_SqlRow wrapped as Detail.
                D_DataTable = new DataTable();

                SQL_Str = "";
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    SQL_Str = "SELECT * FROM " + D_TableName_CE + " WITH(NOLOCK) WHERE 1=2 ";
                }
                else
                {
                    SQL_Str = "SELECT * FROM (" + D_SqlRow["SQL_Str"].ToString() + ") AS Detail WHERE 1=2 ";
                }
                D_DataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SQL_Str, null, true, false);

                #region 添加行号列和验单列

                // Adds the row-number column and the two checked-quantity columns only when the
                // query did not already return them. QtyChkYanDan is int and QtyChkQI is double,
                // so only QtyChkQI can hold a fractional checked quantity; RunAutoCheck reads
                // QtyChkQI.
                if (!D_DataTable.Columns.Contains(FentaRix.Global_Variables.CommonVariable.PDA_RowNum))
                {
                    D_DataTable.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));    //行号列
                }
                if (!D_DataTable.Columns.Contains("QtyChkYanDan"))
                {
                    D_DataTable.Columns.Add("QtyChkYanDan", typeof(int));   //已验数量
                }
                if (!D_DataTable.Columns.Contains("QtyChkQI"))
                {
                    D_DataTable.Columns.Add("QtyChkQI", typeof(double));    //已验数量2
                }
                if (!D_DataTable.Columns.Contains(FentaRix.Global_Variables.CommonVariable.PDA_RowNum))
                {
                    D_DataTable.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));    //行号列
                }

                #endregion

                #region 设置表字段

                #region 子档

                ////设置条码内容（由于sql的子查询为uniqueidentifier，PDA表内的GuidID为string,所以在此处将此类列转为string）
                if (!(string.IsNullOrWhiteSpace(M_GuidColumns) && string.IsNullOrWhiteSpace(D_GuidColumns)))
                {
                    #region 转换

                    // M_GuidColumns is a semicolon-separated list of names, so "GuidID;BillGuid"
                    // yields two names. Names that are not in the table are skipped, and only
                    // columns typed Guid are changed. ADO.NET allows a column's DataType to change
                    // only while the table holds no data, which is true here because of the 1=2
                    // queries.
                    if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                    {
                        foreach (string colum in M_GuidColumns.Split(';'))
                        {
                            if (M_DataTable.Columns.Contains(colum))
                            {
                                DataColumn dc = M_DataTable.Columns[colum];
                                if (dc.DataType.Name.ToUpper() == "Guid".ToUpper()) //如果原本是Guid类型的则转为string类型
                                {
                                    dc.DataType = typeof(string);
                                }
                            }
                        }
                    }


                    // The same conversion for the detail table. D_DataTable_Source is cloned after
                    // this step, so it inherits the string-typed GUID columns.
                    if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                    {
                        foreach (string colum in D_GuidColumns.Split(';'))
                        {
                            if (D_DataTable.Columns.Contains(colum))
                            {
                                DataColumn dc = D_DataTable.Columns[colum];
                                if (dc.DataType.Name.ToUpper() == "Guid".ToUpper()) //如果原本是Guid类型的则转为string类型
                                {
                                    dc.DataType = typeof(string);
                                }
                            }
                        }
                    }
                    #endregion
                }

                //克隆明细表结构给D_DataTable_Source
                D_DataTable_Source = D_DataTable.Clone();


                #endregion

                #endregion


                #endregion

                #region 获取序列号列表
                // Serial-number tables are built only when SN_Type is 1, again as empty schemas.
                // SN_Table_Check comes from Clone, which copies columns and no rows.
                if (SN_Privilege.SN_Type == 1)
                {
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        SN_Privilege.SN_Table = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM " + SN_Privilege.SN_TableName_CE + " WITH(NOLOCK) WHERE 1=2 ", null, true, false);
                    }
                    else
                    {
                        SN_Privilege.SN_Table = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM ( " + SN_Privilege.SN_SelectSql + " ) AS SN WHERE 1=2 ", null, true, false);
                    }
                    SN_Privilege.SN_Table_Check = SN_Privilege.SN_Table.Clone();
                }
                #endregion
            }
            catch (Exception Err)
            {
                // The caption names the method and the bill, and the last argument is true,
                // matching every other MessgeError call here.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, "", "创建单据数据源数据集(Create_DataTable)函数出错:", "批量收货[" + BillName + "]", true);
            }
        }
        #endregion

        #region -----（02）监控PDA按键Key_Down事件-----
        /// <summary>  
        /// 监控PDA实体按键  
        /// </summary>  
        /// <param name="keyCode">按键序号（上键为19，按键键为20）</param>  
        /// <param name="e">事件</param>  
        /// <returns>false为可用 true为忽略其它按键时间，从而只能用自定义的</returns>  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {

            //扫描按钮
            if (keyCode == FentaRix.Global_Variables.CommonVariable.KeyCode_Scanning)
            {
                // When the scan key is pressed and the barcode box has focus, its text is selected
                // so the next scan replaces it. When a CEditText with a hidden cursor has focus
                // instead, focus is moved to the barcode box after making it focusable.
                try
                {
                    //如果焦点的焦点位于Barcode中的时候，自动全选内容
                    View v = this.Window.DecorView.FindFocus();
                    if (v != null)
                    {
                        // The focused view is compared with the control object held in
                        // Ctrl_D_BarCode.CtrlName.
                        if (v.Equals(Ctrl_D_BarCode.CtrlName))
                        {
                            ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();

                        }
                        else if (v.GetType().Name == ("XPower.Utils.CEditText") && !((EditText)v).IsCursorVisible)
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



                // The scan key is always consumed, even when the focus lookup throws, because the
                // empty catch swallows the error.
                return true;
            }
            //退出按钮
            else if (e.Action == KeyEventActions.Down && keyCode == Keycode.Back)
            {
                // Only the down action of Back opens the save prompt. Returning true stops the
                // default Back handling, so the activity closes only through the dialog, where "否"
                // calls CloseActivity.
                User_Dialog Dialog_message = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog_message.SetTitle("关闭保存");
                Dialog_message.SetMessage("是否保存并退出?");
                Dialog_message.SetButton1("是", (e1, e2) =>
                {
                });

                Dialog_message.SetButton2("否", CloseActivity);

                Dialog_message.Show();
                return true;
            }
            // Every other key falls through to the default Activity handling.
            return base.OnKeyDown(keyCode, e);
        }


        #region 在应用中加入如下2个方法，防止按home键后方法暂停

        //--获取锁屏
        /// <summary>
        /// 代码段中设置保持唤醒使用  examiner: 可以锁屏 不休眠
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OpenWakeLock()
        {
            // Any failure while creating or acquiring the lock is swallowed, so the caller gets no
            // sign of it.
            try
            {
                // The Wi-Fi lock is created once and reused. Reference counting is off, so several
                // Acquire calls need only one Release. ReleaseLocks sets the field to null, so the
                // next call builds a new lock.
                if (mWifiLock == null)
                {
                    WifiManager manager = (WifiManager)GetSystemService(Context.WifiService);
                    mWifiLock = manager.CreateWifiLock("SayHelloActivity");
                    mWifiLock.SetReferenceCounted(false);//不进行引用计数
                }
                mWifiLock.Acquire();//申请WifiLock

            }
            catch
            {
            }

        }

        //--获取锁屏
        /// <summary>
        /// 代码段中设置保持唤醒使用  examiner: 可以锁屏 不休眠
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AcquireWakeLock()
        {
            // A partial wake lock keeps the CPU running after the screen turns off, so worker
            // loops that sleep 300 ms between steps keep going. Like the Wi-Fi lock, it is built
            // once, is not reference-counted, and any error is swallowed.
            try
            {
                if (mWakeLock == null)
                {
                    PowerManager power = (PowerManager)GetSystemService(Context.PowerService);
                    mWakeLock = power.NewWakeLock(WakeLockFlags.Partial, "SayHelloActivity");
                    mWakeLock.SetReferenceCounted(false);
                }
                if (mWakeLock != null)
                {
                    mWakeLock.Acquire();
                }
            }
            catch
            {
            }

        }

        //--取消锁屏
        /// <summary>
        /// 代码段中设置保持唤醒使用时 释放对象
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReleaseLocks()
        {
            // The wake lock is released first, then the Wi-Fi lock, both inside one try. An
            // exception from the first release skips the second. Each released field is set to
            // null so the acquire methods can build it again.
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
        /// The locks are released before base.OnDestroy, so nothing keeps the device awake after
        /// the activity is gone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
        #endregion





        #endregion

        #region -----（03）批量验货》ShowStartConfirm（ 批量验货点击事件 ）----- 


        /// <summary>
        /// 批量验货
        /// </summary>
        /// <param name="sender">控件本身</param>
        /// <param name="e">事件</param> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowStartConfirm(object sender, EventArgs e)
        {
            // The flags are reset first. IsGridReady true keeps RunAutoCheck's cancel check from
            // stopping the walk at once, and fast-scan mode is turned off.
            try
            {
                IsGridReady = true;
                Is_FastBarcode = false;
                barcodeStarted = false;

                //如果明细集为空则不进行验货处理
                if (D_DataTable_Source.Rows.Count == 0)
                {
                    // With no detail rows, an error message is shown and the method returns before
                    // the confirm dialog.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "至少要有一行物料记录才可以进行验单，不允许的操作。", "", "", true);
                    return;
                }

                User_Dialog Dialog_message = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog_message.SetMessage("将对以下数据进行验货操作,是否确定?");
                // The cancel button is wired to StartFastBarcodeScan rather than only closing the
                // dialog.
                Dialog_message.SetButton2("取消", StartFastBarcodeScan);

                Dialog_message.SetButton1("是", (sender2, e2) =>
                {
                });

                Dialog_message.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "批量验货(Check_All_Click)函数出错!", BillName + "", true);
            }
        }
        #endregion

        #region -----（03-1）自动验货》RunAutoCheck（按未验数量逐行验货）-----
        /// <summary>
        /// 按明细中未验的数量逐行验货
        /// </summary>
        /// <param name="context">上下文</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunAutoCheck(Context context)
        {
            // The method sleeps 300 ms after each checked row and posts UI work through
            // RunOnUiThread, so running it on the UI thread would freeze the screen.
            try
            {
                for (int i = 0; i < D_DataTable_Source.Rows.Count; i++)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                    });

                    DataRow row = D_DataTable_Source.Rows[i];
                    string qty = "0";
                    try
                    {
                        qty = (Convert.ToDouble(row["QtyChkQI"].ToString()) - Convert.ToDouble(row[D_Qty_ColumnName])).ToString();
                    }
                    catch
                    {
                    }

                    // Only rows with a positive open quantity are checked. The goods id and
                    // quantity go to Goods_SelectMessage in non-barcode mode, then to
                    // Check_All_CheckTable, then AddGoodsList adds the result.
                    if (!(Convert.ToDouble(qty) <= 0d))
                    {
                        string goodsId = row[D_GoodsID_ColumnName].ToString();
                        Goods_SelectMessage(context, false, "", goodsId, qty);
                        // Check_All_CheckTable gets the client control when one exists and the
                        // supplier control otherwise; the stock control and control lists are
                        // passed by ref in both cases.
                        if (Ctrl_Bill_Client != null)
                        {
                            XH_Bill.User_ChangeClass.Check_All_CheckTable(context, BillName, Ctrl_Bill_Client, Ctrl_Bill_Stock, ref M_CtrlList, ref D_CtrlList, ref SelectRow, ref row);
                        }
                        else
                        {
                            XH_Bill.User_ChangeClass.Check_All_CheckTable(context, BillName, Ctrl_Bill_Supplier, Ctrl_Bill_Stock, ref M_CtrlList, ref D_CtrlList, ref SelectRow, ref row);
                        }
                        AddGoodsList(context, null, false, null);
                        // After each checked row, the pause lets a cancel that set IsGridReady to
                        // false take effect before the next row. The break skips FinishAutoCheck's
                        // normal path only in the sense that no later rows are checked;
                        // FinishAutoCheck still runs after the loop.
                        Java.Lang.Thread.Sleep(300);

                        //取消了
                        if (!IsGridReady)
                        {
                            break;
                        }
                    }
                }
                ((Activity)context).RunOnUiThread(FinishAutoCheck);
            }
            catch (Exception ex)
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    // Errors are shown on the UI thread because this method runs off it, and a
                    // null BillName is replaced by an empty string.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
                });
            }
            // These flags are reset after both normal completion and an error, since the reset
            // follows the try/catch.
            Is_FastBarcode = false;
            barcodeStarted = false;
        }
        #endregion

        #region -----（04）遍历D_CtrlList的值汇总到D_CtrlList》ALL_Check_Clear_D_CtrlListText（遍历验货D_CtrlList的控件值并添加到D_DataTable_Source）-----
        /// <summary>
        ///  遍历验货D_CtrlList的控件值并添加到明细子表中
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ALL_Check_Clear_D_CtrlListText()
        {
            // Resets the unit conversion rate to 1. Then, for each detail control whose config row
            // has NO_CLEAR false, it clears the ID, text and selection. NO_CLEAR must convert to
            // bool; otherwise the outer catch ends the loop.
            try
            {
                //--复位单位转换率
                _FUnitRate = 1f;

                //--遍历并清空列
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage CtrlMessage_Info = D_CtrlList[i];

                    if (!Convert.ToBoolean(CtrlMessage_Info.Ctrl_DataRow["NO_CLEAR"]))
                    {
                        CtrlMessage_Info.ReturnID = "";
                        CtrlMessage_Info.ShowText = "";
                        // An index of -1 means no combo item is selected.
                        CtrlMessage_Info.ComBoxItem_Index = -1;

                        // Each disposal has its own try, so a failure on one control does not stop
                        // the clearing of the remaining controls.
                        try
                        {
                            if (CtrlMessage_Info.ComBoxDataTable != null)
                            {
                                CtrlMessage_Info.ComBoxDataTable.Dispose();
                                CtrlMessage_Info.ComBoxDataTable = null;
                            }
                        }
                        catch
                        { }

                        try
                        {
                            if (CtrlMessage_Info.Ctrl_SelectDataRow != null)
                            {
                                // This disposes the whole table that owns the selected row, not
                                // only the row.
                                CtrlMessage_Info.Ctrl_SelectDataRow.Table.Dispose();
                                CtrlMessage_Info.Ctrl_SelectDataRow = null;
                            }
                        }
                        catch
                        { }
                        // The fields are set to null again after the tries, so they end up null
                        // even when a disposal threw before its own reset ran.
                        CtrlMessage_Info.Ctrl_SelectDataRow = null;
                        CtrlMessage_Info.ComBoxDataTable = null;
                        CtrlMessage_Info.ComBox_Items = null;
                    }
                }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "遍历并清空列[Barcode]时", "" + BillName + "", true);
            }
        }
        #endregion

        #region -----A4启动/关闭》ShowFastBarcodeDialog（快捷出货点击事件）-----


        /// <summary>
        /// 快捷出货点击事件
        /// </summary>
        /// <param name="sender">控件本身</param>
        /// <param name="e">事件</param> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowFastBarcodeDialog(object sender, EventArgs e)
        {
            // Fast scan opens only when the barcode checkbox is ticked and the login setting named
            // BillName plus "_FastBarcode" reads "1". For example, a bill named "X" uses the key
            // "X_FastBarcode".
            if (Check_Barcode.Checked == false)
            {
                return;
            }
            //--显示快捷扫描的对话框
            try
            {
                //未启用快扫时不显示快扫窗口
                if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "_FastBarcode", "").ToString() != "1")
                {
                    return;
                }

                //清空原有的信息
                Clear_D_CtrlListText_Value(false, 0);
                // The detail control values and their on-screen text are both cleared before a new
                // scan session starts.
                Clear_D_CtrlListText_UI(false, 0);
                LinearLayout llRoot = new LinearLayout(this);

                //-----------------复位-------
                Is_FastBarcode = true;
                // Is_FastBarcode must be true before the worker task starts, or its polling loop
                // would end at once.
                IsGridReady = true;



                // llRoot is passed only to supply layout parameters; attachToRoot is false, so the
                // view is attached later by SetMessageView.
                View view = LayoutInflater.Inflate(Resource.Layout.Fast_Barcode, llRoot, false);
                LinearLayout Fast_Barcode_LinearLayout11 = view.FindViewById<LinearLayout>(Resource.Id.Fast_Barcode_LinearLayout11);   //外框
                EditText Edit_Barcode = view.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);                             //条码EditText
                // List_Barcode and List_Error are stored in fields rather than locals because the
                // background scan loop reads and updates their adapters.
                List_Barcode = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewBarcode);                   //快扫列表ListView
                List_Error = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewError);                               //错误列表ListView
                Button Btn_Enter = view.FindViewById<Button>(Resource.Id.Fast_Barcode_ButtonEnter);

                //关闭内容的换行
                Edit_Barcode.SetSingleLine(true);

                //--设置ListView的选择背景色
                List_Barcode.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                List_Error.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                //--创建Error_Adapter
                List<ComBoxItemData> ItemSource01List = new List<ComBoxItemData>();
                // Both adapters start empty. List_Barcode acts as the queue of pending barcodes,
                // and List_Error collects barcodes paired with their error text.
                ComboxItemAdapter Error_Adapter = new ComboxItemAdapter(this, ItemSource01List);
                Error_Adapter.Text_Size = 16;
                List_Error.Adapter = Error_Adapter;

                //--创建Barcode_Adapter
                List<ComBoxItemData> ItemSource02List = new List<ComBoxItemData>();
                ComboxItemAdapter Barcode_Adapter = new ComboxItemAdapter(this, ItemSource02List);
                Barcode_Adapter.Text_Size = 16;
                List_Barcode.Adapter = Barcode_Adapter;

                //--设置ListBarcode事件（快扫列表）
                Btn_Enter.Click += (sender1, e1) =>
                {
                    // The Enter button sends the typed barcode through Barcode_Component_Send,
                    // passing the shared currentBarcode field by ref.
                    Barcode_Component_Send(this, Edit_Barcode, ref currentBarcode);
                };

                //--对扫描到的条码进行判断
                EditTextKeyListener EKey = new EditTextKeyListener();
                EKey.KeyUpEvent += (objSender, objE) =>
                {
                    // Returning false leaves key events unconsumed, so the EditText still handles
                    // them normally.
                    return false;
                };
                Edit_Barcode.SetOnKeyListener(EKey);

                //--初始化对话框
                User_Dialog Dialog_Fast_Barcode = new User_Dialog(this, Resource.Style.MyDialog);


                Dialog_Fast_Barcode.SetMessageView(view);
                Dialog_Fast_Barcode.SetTitle("快扫窗口(手机)");

                // Closing waits 300 ms on a worker task, then clears Is_FastBarcode, which ends
                // the polling loop at its next check, and clears IsGridReady. SumValue then
                // recalculates totals, and its errors are ignored.
                Dialog_Fast_Barcode.SetButton1("关闭", (sender1, e1) =>
                {//--------复位-------

                    Task.Factory.StartNew(() =>
                    {
                        Java.Lang.Thread.Sleep(300);
                        /**关闭快扫模式**/
                        Is_FastBarcode = false;
                        IsGridReady = false;
                        try
                        {
                            SumValue();
                        }
                        catch
                        { }
                    });
                });
                // Back and taps outside the dialog do not dismiss it, so closing always goes
                // through the handler that resets the flags.
                Dialog_Fast_Barcode.SetCancelable(false);
                Dialog_Fast_Barcode.Show();

                //异步处理快扫
                Task.Factory.StartNew(AddFastBarcode);

            }
            catch
            {
            }
        }
        #endregion

        #region -----（09）快扫时，向快扫列表和主/子档数据集中添加值》FastBarcode_Add-----
        /// <summary>
        /// 快扫时，向快扫列表和主/子档数据集中添加值
        /// </summary>
        /// <param name="context">上下文，可以为Activity也可以为Service</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FastBarcode_Add(Context context)
        {
            try
            {
                // Polls every 300 ms while Is_FastBarcode is true. Each pass handles at most one
                // barcode: the first queued item is read on this thread, and its removal is posted
                // to the UI thread.
                while (Is_FastBarcode)
                {
                    if (Is_FastBarcode == false)
                    {
                        break;
                    }
                    #region 快扫子线程中执行的内容
                    if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                    {
                        string ErrorBarcode = "";

                        string CurBarCode = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0].ItemText.ToString();
                        ((Activity)context).RunOnUiThread(RemoveFirstBarcodeItem);

                        ErrorBarcode = "";
                        // currentBarcode is a shared field that also serves as the barcode shown
                        // beside any error added to List_Error.
                        currentBarcode = CurBarCode;

                        //必须进制存在单据的时候执行----判断
                        if (User_Privilege.IsBarCodeOnly)
                        {
                            // With IsBarCodeOnly on, a barcode already in scannedBarcodes is
                            // rejected before any lookup.
                            if (scannedBarcodes.Contains(CurBarCode))
                            {
                                ErrorBarcode = "条码[" + CurBarCode + "]已存在!";
                            }
                        }

                        if (ErrorBarcode == "")
                        {
                            // With a billCheckHandler set, Select_BarCode_Before must return true
                            // before the lookup runs, and it can set an error by ref. Without one,
                            // the barcode is looked up directly. Either way, one scan counts as
                            // quantity "1".
                            if (billCheckHandler != null)
                            {
                                if (billCheckHandler.Select_BarCode_Before(context, true, CurBarCode, ref ErrorBarcode))
                                {
                                    ErrorBarcode = Goods_SelectMessage(context, true, CurBarCode, "", "1");
                                }
                            }
                            else
                            {
                                ErrorBarcode = Goods_SelectMessage(context, true, CurBarCode, "", "1");
                            }
                        }


                        // A non-empty error is added to List_Error on the UI thread, and the
                        // adapter is then told to redraw.
                        if (ErrorBarcode != "")
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                ((ComboxItemAdapter)List_Error.Adapter).ListItem.Add(new ComBoxItemData(currentBarcode, ErrorBarcode));
                                ((ComboxItemAdapter)List_Error.Adapter).NotifyDataSetChanged();
                            });

                        }

                    }
                    #endregion
                    // The pause runs on every pass, even when the queue is empty, which keeps the
                    // loop from spinning.
                    Java.Lang.Thread.Sleep(300);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region -----（10）根据输入货品条码获得相关的信息(Select_DoubleGoods_Add)----


        /// <summary>
        /// 根据输入的条码，获取满足条件的订单生成快捷出货记录
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BarDialog"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Select_DoubleGoods_Add(Context context, FentaRix.User_ProgressBarDialog BarDialog)
        {
            // Walks the rows of the shared SelectDataTable, checking one goods code per row. With
            // more than one row selected, fast-scan mode is turned on for the duration.
            try
            {

                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 1)
                {
                    Is_FastBarcode = true;
                }

                for (int i = 0; i < FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count; i++)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                    });

                    // The goods code column is the first comma-separated name in the goods
                    // control's SELECT_VIEWNAME setting. For example, "GoodsCode,GoodsName" reads
                    // column "GoodsCode".
                    string code = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][Ctrl_D_GoodsName.Ctrl_DataRow["SELECT_VIEWNAME"].ToString().Split(',')[0]].ToString();

                    // When the table has no NUM column, the indexer throws and the quantity stays
                    // "1".
                    string num = "1";
                    try
                    {
                        num = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i]["NUM"].ToString();

                    }
                    catch
                    {
                    }
                    string strGoods = Goods_SelectMessage(context, false, "", code, num);
                    Java.Lang.Thread.Sleep(300);
                    // Any message from Goods_SelectMessage stops all remaining rows by throwing
                    // into the catch. That path reports the error and closes BarDialog but leaves
                    // SelectDataTable in place.
                    if (strGoods != "")
                    {
                        throw new Exception(strGoods);
                    }

                    //取消了
                    if (IsGridReady == false)
                    {
                        break;
                    }
                }
                //出货完成，清空
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Clear();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                IsGridReady = false;

                ((Activity)context).RunOnUiThread(() =>
                {

                    // The progress dialog is closed on the UI thread because this method runs off
                    // it.
                    BarDialog.Cancel();

                });
            }
            catch (Exception ex)
            {
                // The error is reported with context rather than this, so the caller's activity
                // shows it.
                FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "快扫货品验货记录时出错!", true);

                ((Activity)context).RunOnUiThread(() =>
                {

                    BarDialog.Cancel();

                });
            }

            //关闭列表框的选择复选框
            FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;

            //关闭快扫模式
            Is_FastBarcode = false;
            // Whether the method succeeded or failed, the list checkboxes are hidden and fast-scan
            // mode is turned off. SumValue then recalculates totals, and any error from it is
            // ignored.
            try
            {
                SumValue();
            }
            catch
            { }

        }
        #endregion

        #endregion
    }
}
