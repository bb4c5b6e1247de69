/*
 * Runs the check screen for one bill: it builds empty header and detail schemas, routes the
 * scanner and Back keys, and runs the batch ways of filling in the detail lines. Create_DataTable
 * fills M_DataTable and D_DataTable with columns but no rows, either from local CE tables on a PDA
 * or from server tables named in M_SqlRow and D_SqlRow. It then copies the detail schema into
 * D_DataTable_Source, which ALL_Check_Goods walks. The "check all", fast-barcode and multi-select
 * paths each run on a background Task. Each loops with a 300 ms pause, sends UI work through
 * RunOnUiThread, and uses the shared flags IsThreadGO and Is_FastBarcode to stop or to mark that a
 * batch is running. A partial wake lock and a Wi-Fi lock keep the device awake and are released in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Threading.Tasks;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.Graphics;
using Android.Net.Wifi;
using Android.Media;
using Android.Content;
using static Android.Views.View;
namespace XH_Bill
{
    public partial class Bill_Check_Activity : Android.App.Activity
    {
        #region M_DataTable D_DataTable 主数据表
        /// <summary>
        /// 创建一个新的DataTable
        /// </summary>
        public void Create_DataTable()
        {
            try
            {
                M_DataTable = new DataTable();
                String Sql = "";
                // On a PDA the local CE table is queried with an always-false condition; otherwise
                // the server table from the config row is queried with TOP 0. Both return the
                // column layout with zero rows, which is all this method needs.
                if (CommonVariable.System_IsPDA)
                {
                    Sql = "select * from " + M_TableName_CE + " where 1=2";
                }
                else
                {
                    Sql = "select top 0 * from " + M_SqlRow["表头表名"].ToString() + " with (nolock)";
                }
                // The DataTable created just above is replaced by the one ExecuteFill returns, so
                // only the returned schema matters.
                M_DataTable = FunctionSet.ExecuteFill(this, Sql, null, true, false);
                D_DataTable = new DataTable();
                if (CommonVariable.System_IsPDA)
                {
                    Sql = "select * from " + D_TableName_CE + " where 1=2";
                }
                else
                {
                    Sql = "select top 0 * from " + D_SqlRow["表明细表名"].ToString() + " with (nolock)";
                }
                D_DataTable = FunctionSet.ExecuteFill(this, Sql, null, true, false);
                D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                // D_Num and D_Num_Check are added only when the query did not already return them,
                // because DataColumnCollection.Add throws on a duplicate name. D_Num_Check is a
                // double because ALL_Check_Goods subtracts the quantity column from it.
                if (!D_DataTable.Columns.Contains(CommonVariable.D_Num))
                {
                    D_DataTable.Columns.Add(CommonVariable.D_Num, typeof(int));
                }
                if (!D_DataTable.Columns.Contains(CommonVariable.D_Num_Check)) {
                    D_DataTable.Columns.Add(CommonVariable.D_Num_Check,typeof(double));
                }
                if (!D_DataTable.Columns.Contains(CommonVariable.PDA_RowNum))
                {
                    D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                }
                #region ////////////////////////自定义GUID字符，转化为String型
                // M_GuidColumns and D_GuidColumns are comma-separated column names. For example,
                // "ID,Main_ID" yields two names. A name not found in the table is skipped, and
                // names are not trimmed, so " Main_ID" with a leading space would not match. A
                // matching column is retyped only if its type is Guid. DataType can still be
                // changed here because the tables have no rows yet.
                if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                {
                    if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                    {
                        foreach (var item in M_GuidColumns.Split(','))
                        {
                            if (M_DataTable.Columns.Contains(item))
                            {
                                DataColumn Col = M_DataTable.Columns[item];
                                // Type.Name of System.Guid is "Guid", so the upper-cased
                                // comparison matches it.
                                if (Col.DataType.Name.ToUpper() == "GUID")
                                {
                                    Col.DataType = typeof(string);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                    {
                        foreach (var item in D_GuidColumns.Split(','))
                        {
                            if (D_DataTable.Columns.Contains(item))
                            {
                                DataColumn Col = D_DataTable.Columns[item];
                                if (Col.DataType.Name.ToUpper() == "GUID")
                                {
                                    Col.DataType = typeof(string);
                                }
                            }
                        }
                    }
                }
                #endregion 
                // Clone copies columns and constraints but no rows. The source table therefore
                // gets the added count columns and the string-typed GUID columns, and it starts
                // empty until rows are loaded into it.
                D_DataTable_Source = D_DataTable.Clone();
            }
            catch (Exception Err)
            {
                // After an error the method returns with whatever tables were built so far, so a
                // later step may see a partly set-up schema.
                FunctionSet.MessgeError(this, Err, "", "创建DataTable", "创建Data表" + BillName, true);
                return;
            }
        }

        #endregion;
        #region 事件： 捕获自定义KeyCode
        /// <summary>
        /// keyDown最先捕捉按下的事件
        /// </summary>
        /// <param name="keyCode">按键类型</param>
        /// <param name="e">事件描述</param>
        /// <returns>返回false则不执行下一步  Return = Base.OnKeyDown(keyCode, e);</returns>
        public override bool OnKeyDown([Android.Runtime.GeneratedEnum] Keycode keyCode, KeyEvent e)
        {

            // The scanner key jumps focus to the detail barcode box. If that box already has
            // focus, its text is selected so the next scan replaces it. If focus is on a plain
            // EditText with a hidden cursor, focus moves to the barcode box. The type-name check
            // matches only the exact EditText class, not subclasses.
            if (keyCode == CommonVariable.KeyCode_Scanning)
            {
                try
                {
                    View CView = Window.DecorView.FindFocus();
                    if (CView != null)
                    {
                        if (CView.Equals(Ctrl_D_BarCode.CtrlName))
                        {
                            //判断是否为明细条码框
                            ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                        }
                        else if (CView.GetType().Name == "EditText" && !((EditText)CView).IsCursorVisible)
                        {
                            ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                            ((EditText)Ctrl_D_BarCode.CtrlName).Focusable = true;
                            ((EditText)Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                            ((EditText)Ctrl_D_BarCode.CtrlName).RequestFocus();
                        }
                    }
                }
                catch { }
                // The scanner key is always consumed, even when the focus handling above threw and
                // the error was swallowed.
                return true;
            }//捕捉警告Back事件
            else if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                // Back is intercepted so that leaving without saving needs a second choice.
                // Button1 only closes the dialog, and Button2 finishes the activity. Returning
                // true stops the default Back behaviour.
                FentaRix.User_Dialog MsgDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                MsgDialog.SetTitle(FunctionSet.GetStringXML(this, Resource.String.MainActivity_Text_Warning));
                MsgDialog.SetMessage(@"由于该功能，未保存不应当返回，
可在扫描和录入结束后，完成保存，
可在列表中右键菜单“删除记录”。
");
                MsgDialog.SetButton1(FunctionSet.GetStringXML(this, Resource.String.Bill_Check_Text_KnowIt), delegate { return; });
                MsgDialog.SetButton2(FunctionSet.GetStringXML(this, Resource.String.Text_Exit), delegate { Finish(); });
                MsgDialog.Show();
                return true;
            }
            // All other keys go to the default Activity handling.
            return base.OnKeyDown(keyCode, e);
        }
        #endregion;

        #region 扫条码功能;
        /// <summary>
        /// 打开Wifi
        /// </summary>
        void OpenWifiLock()
        {
            try
            {
                // The Wi-Fi lock is created once and reused. With reference counting off, one
                // Release cancels any number of Acquire calls, so calling OpenWifiLock repeatedly
                // does not stack.
                if (mWifiLock == null)
                {
                    //使用wifi就不会休眠
                    WifiManager mWifiManager = (WifiManager)GetSystemService("wifi");
                    // "wifi" is the system service name that Context.WifiService also holds.
                    mWifiLock = mWifiManager.CreateWifiLock("Hello");
                    mWifiLock.SetReferenceCounted(false);
                }
                mWifiLock.Acquire();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 打开PDA
        /// </summary>
        void OpenLock()
        {
            try
            {
                // A partial wake lock keeps the CPU running while the screen may turn off. As with
                // the Wi-Fi lock, it is made once and is not reference counted.
                if (mWakeLock == null)
                //申请电源锁  
                {
                    PowerManager mPowerManager = (PowerManager)GetSystemService(PowerService);
                    //使用电源锁就不会休眠
                    mWakeLock = mPowerManager.NewWakeLock(WakeLockFlags.Partial, "Hello");
                    mWakeLock.SetReferenceCounted(false);
                }
                if (mWakeLock != null)
                {
                    //打开电源锁
                    mWakeLock.Acquire();
                }
            }
            catch { }
        }
        /// <summary>
        /// 从PDA关锁
        /// </summary>
        void ReleseLock()
        {
            try
            {
                // Each lock is set to null after release, so the next OpenLock or OpenWifiLock
                // call builds a new one.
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
            catch { }
        }
        /// <summary>
        /// Locks are released before base.OnDestroy. Any exception, including one from the base
        /// call, is swallowed.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                ReleseLock();
                base.OnDestroy();
            }
            catch { }
        }
        #endregion

        #region 按钮1.全部验完  按钮事件
        /// <summary>
        /// 全部验完规则
        /// </summary>
        public void Btn_All_Check_OnClick(Object sender, EventArgs e)
        {
            try
            {
                // The flags are reset before confirming, so a fast-barcode loop still running sees
                // Is_FastBarcode false and exits.
                IsThreadGO = true;
                Is_FastBarcode = false;
                Is_CheckAllGoods = false;
                // With no source rows there is nothing to check against, and the user is asked to
                // pull in the related bill first.
                if (D_DataTable_Source.Rows.Count == 0)
                {
                    FunctionSet.MessgeError(this, null, "这是一张空单，请先下游引用一次相应单据", "", "", true);
                    return;
                }
                FentaRix.User_Dialog ErrorDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                ErrorDialog.SetMessage(FunctionSet.GetStringXML(this, Resource.String.Bill_Check_Text_IsCheckAll));
                // Only the Yes button (Button2) starts the batch. It runs ALL_Check_Goods on a
                // thread-pool task so the UI thread stays free while the method sleeps between
                // rows.
                ErrorDialog.SetButton2(FunctionSet.GetStringXML(this, Resource.String.Text_Yes), delegate
                {
                    Task.Factory.StartNew(() => ALL_Check_Goods(this));
                });
                ErrorDialog.SetButton1(FunctionSet.GetStringXML(this, Resource.String.Text_No), delegate { return; });
                ErrorDialog.Show();
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", FunctionSet.GetStringXML(this, Resource.String.Bill_Check_Text_ErrorIs), BillName + "", true);
            }
        }
        /// <summary>
        /// 按钮1.全部验完 查看规则
        /// </summary>
        /// <param name="context"></param>
        public void ALL_Check_Goods(Android.Content.Context context)
        {
            try
            {
                // The source rows are walked in order. GetUrate is queued on the UI thread at the
                // start of each pass, including passes for rows that are then skipped.
                for (int Index1 = 0; Index1 < D_DataTable_Source.Rows.Count; Index1++)
                {
                    ((Activity)context).RunOnUiThread(() => GetUrate());
                    DataRow SelectRow = D_DataTable_Source.Rows[Index1];
                    string BusinessQty = "0";
                    try
                    {
                        // The remaining amount is D_Num_Check minus the quantity column. For
                        // example, a checked count of 10 and a quantity of 4 give "6". If either
                        // value fails to parse, the amount stays "0" and the row is skipped.
                        BusinessQty = (Convert.ToDouble(SelectRow[CommonVariable.D_Num_Check].ToString()) - Convert.ToDouble(SelectRow[D_Qty_ColumnName].ToString())).ToString();
                    }
                    catch { }
                    // Only rows with a positive remaining amount are processed. Zero or negative
                    // results leave the row untouched.
                    if (Convert.ToDouble(BusinessQty) > 0)
                    {
                        // The goods ID and remaining amount are passed to Goods_SelectMessage by
                        // ID, not by barcode, so the unit rate is looked up for that goods item.
                        string GoodsID = SelectRow[D_GoodsID_ColumnName].ToString();
                        //----------查看对应条件下的单位换算率
                        Goods_SelectMessage(context, false, "", GoodsID, BusinessQty, "", "", "", null);
                        //---------将验完填到Text文本中
                        if (Ctrl_Bill_Client != null)
                        {
                            // The client control is used when it exists, and the supplier control
                            // otherwise. The local SelectRow hides the field of the same name, so
                            // the field is passed explicitly as this.SelectRow.
                            User_ChangeClass.Check_All_CheckTable(context, BillName, Ctrl_Bill_Client, Ctrl_Bill_Stock, ref M_CtrlList, ref D_CtrlList, ref this.SelectRow, ref SelectRow);
                        }
                        else
                        {
                            User_ChangeClass.Check_All_CheckTable(context, BillName, Ctrl_Bill_Supplier, Ctrl_Bill_Stock, ref M_CtrlList, ref D_CtrlList, ref this.SelectRow, ref SelectRow);
                        }
                        // AddGoodsList records the filled-in line before the next row is read.
                        AddGoodsList(context, false, true);
                        // The 300 ms pause paces each processed row. IsThreadGO is checked only
                        // after a row is processed, so clearing it stops the loop at the next
                        // positive row.
                        Java.Lang.Thread.Sleep(300);//每一次循环，休眠0.3秒
                        if (!IsThreadGO)
                            break;
                    }
                }
                ((Activity)context).RunOnUiThread(() => DataShowNotGoods());
            }
            catch (Exception Err)
            {
                ((Activity)context).RunOnUiThread(() => FunctionSet.MessgeError(context, Err, "", "", FunctionSet.GetStringXML(context, Resource.String.Bill_Check_Text_ErrorIs) + BillName + "", true));
            }
            // Both flags are cleared whether the loop finished, broke or failed.
            Is_FastBarcode = false;
            Is_CheckAllGoods = false;
        }
        /// <summary>
        /// 全部勾选之前清空控件的显示
        /// </summary>
        public void ALL_Check_Clear_D_CtrlListText()
        {
            try
            {
                // The unit rate goes back to 1 before the controls are cleared.
                _FUnitRate = 1;
                // Only controls whose edit flag in the control config row is false are cleared.
                // Editable controls keep what the user entered. Convert.ToBoolean throws if that
                // flag cannot be read as a boolean, which the outer catch reports.
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    FentaRix.Struct_Class.CtrlMessage Ctrl = D_CtrlList[i];
                    //不可编辑的状态的情况
                    if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow[XH_Bill.Drix_38_ColumnName.修改]))
                    {
                        Ctrl.ReturnID = "";
                        Ctrl.ShowText = "";
                        Ctrl.ComBoxItem_Index = -1;
                        // Each Dispose is wrapped on its own, so a failure on one table does not
                        // stop the references from being set to null below.
                        try
                        {
                            if (Ctrl.ComBoxDataTable != null)
                            {
                                Ctrl.ComBoxDataTable.Dispose();
                            }
                        }
                        catch { }
                        try
                        {
                            if (Ctrl.Ctrl_SelectDataRow != null)
                            {
                                Ctrl.Ctrl_SelectDataRow.Table.Dispose();
                            }
                        }
                        catch { }
                        Ctrl.Ctrl_SelectDataRow = null;
                        Ctrl.ComBoxDataTable = null;
                        Ctrl.ComBox_Items = null;
                    }
                }
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", "勾单之前清空数据", "打开" + BillName, true);
            }
        }
        #endregion

        #region 按钮3.启动条码枪 按钮事件
        /// <summary>
        /// 启用(启动)条码枪表功能填入的行数据
        /// </summary>
        void Btn_FastBarcodeShow_OnClick(Object sender, EventArgs e)
        {
            //------------是否打开手持的条码枪（平板哪里来那么多横流，没条码枪）
            if (!Check_Barcode.Checked) return;
            // The fast-barcode dialog opens only when the check box is ticked and the login
            // setting "<BillName>.Check_FastBarcode" reads exactly "1".
            try
            {
                //-------------未开启快速扫码设置时直接返回
                if (FunctionSet.ReadLoginSetValue(this, BillName + ".Check_FastBarcode", "").ToString() != "1")
                {
                    return;
                }
                //---------------清除选择框的标记
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);

                // Is_FastBarcode keeps the background loop alive for as long as the dialog is
                // open. IsThreadGO is set to true again here.
                Is_FastBarcode = true;
                IsThreadGO = true;//select_doubleiitem函数会自动最后把Thread_GO 赋值false;而这里擅自赋值TRUE
                //添加验单 加载界面
                LinearLayout LL_A = new LinearLayout(this);
                View Popuna = LayoutInflater.Inflate(Resource.Layout.Fast_Barcode, LL_A, false);
                //-------------获取到条码框的控件 
                LinearLayout LL_title = Popuna.FindViewById<LinearLayout>(Resource.Id.Fast_Barcode_LinearLayout11);
                EditText Edit_Barcode = Popuna.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
                List_Barcode = Popuna.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewBarcode);
                List_Error = Popuna.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewError);
                Button Btn_Enter = Popuna.FindViewById<Button>(Resource.Id.Fast_Barcode_ButtonEnter);
                //------------------控件的基础设定
                Edit_Barcode.SetSingleLine(true);
                List_Barcode.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                List_Error.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                //查看列表无效货品
                List<ComBoxItemData> ErrorView = new List<ComBoxItemData>();
                ComboxItemAdapter ErrorViewAdapter = new ComboxItemAdapter(this, ErrorView);
                ErrorViewAdapter.Text_Size = 16;
                List_Error.Adapter = ErrorViewAdapter;
                ////----------------查看列表货品
                List<ComBoxItemData> BarCodeView = new List<ComBoxItemData>();
                ComboxItemAdapter Barcode_Adapter = new ComboxItemAdapter(this, BarCodeView);
                Barcode_Adapter.Text_Size = 16;
                List_Barcode.Adapter = Barcode_Adapter;
                //-----------------确定按钮事件(退出)
                FentaRix.User_Dialog Dialog_Fast_Barcode = null;
                // Dialog_Fast_Barcode is captured by this closure while still null. It is assigned
                // further down before Show, so it is set by the time the button can be clicked.
                Btn_Enter.Click += delegate { Dialog_Fast_Barcode.Dismiss(); Is_FastBarcode = false; };
                EditTextKeyListener Edit_Key = new EditTextKeyListener();
                // On key up, a non-empty box is turned into a list entry inserted at the top. Its
                // key is FastBarcode_ID plus the current count, so with two entries already listed
                // the new key ends in 2 and sits at index 0. The box is then emptied for the next
                // scan. Returning false leaves the key event to the default handling.
                Edit_Key.KeyUpEvent += delegate
                {
                    if (Edit_Barcode.Text != "")
                    {
                        int NewIndex = Barcode_Adapter.ListItem.Count;
                        string NewKey = CommonVariable.FastBarcode_ID + NewIndex;
                        Barcode_Adapter.ListItem.Insert(0, new ComBoxItemData(NewKey, Edit_Barcode.Text.Trim(), "0.000", Edit_Barcode.Text.Trim()));
                        Barcode_Adapter.NotifyDataSetChanged();
                        Edit_Barcode.Text = "";
                    }
                    return false;
                };
                Edit_Barcode.SetOnKeyListener(Edit_Key);
                Dialog_Fast_Barcode = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                Dialog_Fast_Barcode.SetMessageView(Popuna);
                Dialog_Fast_Barcode.SetTitle(FunctionSet.GetStringXML(this, Resource.String.Bill_Check_Text_FastBarcode_Title));
                Dialog_Fast_Barcode.SetButton1(FunctionSet.GetStringXML(this, Resource.String.Bill_Check_Text_FastBarcode_OK), delegate
                {
                    Dialog_Fast_Barcode.Dismiss();
                    Is_FastBarcode = false;
                });
                // The dialog cannot be cancelled, so only the two OK buttons close it, and both
                // clear Is_FastBarcode.
                Dialog_Fast_Barcode.SetCancelable(false);
                Dialog_Fast_Barcode.Show();
                // The processing loop runs on a separate task while the dialog stays open.
                Task.Factory.StartNew(() => Task_Show_Item());
                //剩下的交给条码枪了
            }
            catch
            {

            }
        }
        /// <summary>
        /// 循环验完列表中订单的明细
        /// </summary>
        /// <param name="context"></param>
        public void FastBarcode_Add(Android.Content.Context context)
        {
            try
            {
                //被调用之前关掉open标记
                while (Is_FastBarcode)
                {
                    if (!Is_FastBarcode)
                        break;
                    // The barcode at index 0 is the most recently inserted one, since new scans
                    // are inserted at the top.
                    if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                    {
                        //将没验完的明细赋值
                        string NowBarcode = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0].ItemText.ToString();
                        ((Activity)context).RunOnUiThread(() => EText_Barcode.Text = NowBarcode);
                        string ErrorBarcode = "";//下一次赋值为空的时候，就是验完了
                        NowText = NowBarcode;
                        // When barcodes must be unique and this one is already in Add_BarCodeList,
                        // it is rejected with the unique-code message followed by the barcode, and
                        // no lookup is done.
                        if (User_Privilege.IsBarCodeOnly && Add_BarCodeList.Contains(NowBarcode))
                        {
                            ErrorBarcode =   CommonVariable.Struct_55_CtrlMessageList_ColumnName_Value.UniqueCode + NowBarcode + "";//此条码已经存在了，不能重复录入
                        }
                        //自定义函数运行
                        if (ErrorBarcode == "")
                        {
                            // If a custom event handler is set, Select_BarCode_Before decides
                            // whether the lookup runs. It returns true to continue and can set an
                            // error through the ref argument. Without a handler the lookup always
                            // runs with quantity "1".
                            if (Bill_Check_Event != null)
                            {
                                //自定义业务条码扫入
                                if (Bill_Check_Event.Select_BarCode_Before(context, true, NowBarcode, ref ErrorBarcode))
                                    ErrorBarcode =  Goods_SelectMessage(context, true, NowBarcode, "", "1", "", "", "", null);
                            }
                            else
                            {
                                ErrorBarcode =  Goods_SelectMessage(context, true, NowBarcode, "", "1", "", "", "", null);

                            }
                        }
                        //是否添加成功
                        if (ErrorBarcode != "")
                        {
                            ((Activity)context).RunOnUiThread(() => AddErrorBarcode(ErrorBarcode));
                        }
                    }
                    // Each pass sleeps 300 ms, including passes where the list is empty.
                    Java.Lang.Thread.Sleep(300);
                }
            }
            catch { }
        }
        #endregion

        #region 选择多个货品的时候的全部赋值按钮
        /// <summary>
        /// 开始一个新窗口框输入规格
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BarDialog"></param>
        public void Select_DoubleGoods_Add(Android.Content.Context context, User_ProgressBarDialog BarDialog)
        {
            try
            {
                // When several rows are selected, Is_FastBarcode is set for the length of this
                // batch and cleared after it.
                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 1)
                {
                    Is_FastBarcode = true;
                }
                for (int i = 0; i < FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count; i++)
                {
                    // The goods column is the first entry in the comma-separated bound-column
                    // setting of the goods-name control. For example, a setting of "A,B" reads
                    // column A. The same column provides both the progress text and the goods ID.
                    string ShowGoodsText = "正在录入'" + FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][Ctrl_D_GoodsName.Ctrl_DataRow[CommonVariable.Struct_38_ControlList_ColumnName.绑定列].ToString().Split(',')[0]].ToString() + "'.....";
                    ((Activity)context).RunOnUiThread(() => { BarDialog.Message.Text = ShowGoodsText; });
                    string GoodsID = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][Ctrl_D_GoodsName.Ctrl_DataRow[CommonVariable.Struct_38_ControlList_ColumnName.绑定列].ToString().Split(',')[0]].ToString();
                    string BusinessQty = "1";
                    try
                    {
                        // The quantity comes from the row's D_Num column. If reading it throws,
                        // the default of "1" is used.
                        BusinessQty = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][CommonVariable.D_Num].ToString();
                    }
                    catch { }
                    // The selected row is passed along so Goods_SelectMessage can take more values
                    // from it.
                    string Error = Goods_SelectMessage(context, false, "", GoodsID, BusinessQty, "", "", "", FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i]);
                    Java.Lang.Thread.Sleep(300);//每一次循环，休眠0.3秒
                    if (Error != "")
                    {
                        // The first non-empty error stops the whole batch. Rows already added stay
                        // added, and the catch closes the progress dialog.
                        throw new Exception(Error);
                    }
                    if (!IsThreadGO)
                        break;
                }
                // The global selection table is cleared, disposed and set to null only after a run
                // that did not throw. After an error it stays in place.
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Clear();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                IsThreadGO = false;
                ((Activity)context).RunOnUiThread(() => { BarDialog.Dismiss(); BarDialog.Cancel(); });
            }
            catch (Exception Err)
            {
                // This error message is called directly on the background thread, unlike the UI
                // updates in this method, which are posted through RunOnUiThread.
                FentaRix.Global_Variables.FunctionSet.MessgeError(context, Err, "", "", "选择多条生成时的错误", true);
                ((Activity)context).RunOnUiThread(() => { BarDialog.Dismiss(); BarDialog.Cancel(); });
            }
            // The check-box mode and the batch flag are reset after both success and failure, and
            // totals are then recalculated with any error ignored.
            FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;
            Is_FastBarcode = false;
            try
            {
                SumValue();
            }
            catch { }
        }

        #endregion


        #region /// 类成员
        #region /// 打印库存
        /// <summary>
        /// 是否ＰＣ打印单据
        /// </summary>
        protected bool IsPC_BillPrint = true;
        /// <summary>
        /// ＰＣ打印单据按钮Ｔｅｘｔ
        /// </summary>
        protected string PC_Print_BtnText = "打印条码";
        #endregion
        /// <summary>
        /// Ｍ表全局唯一ＧＵＩＤ列
        /// </summary>
        protected String M_GuidColumns = "";
        /// <summary>
        /// Ｄ表全局唯一ＧＵＩＤ列
        /// </summary>
        protected String D_GuidColumns = "";
        /// <summary>
        /// 原单据名
        /// </summary>
        protected string Source_BillName = "";
        /// <summary>
        /// 原表关联主表名
        /// </summary>
        private string Source_M_TableName = "", Source_D_TableName = "";
        /// <summary>
        /// 关联的列表集合（主表）
        /// </summary>
        protected String Relation_Column_List = "";
        /// <summary>
        /// Header relation column list. It starts with a single column name and keeps a trailing
        /// comma.
        /// </summary>
        protected String Relation_Column_List_M = @"单据编号,";
        /// <summary>
        /// 保存关联的列表ID
        /// </summary>
        protected List<string> Relation_Arr = new List<string>();
        /// <summary>
        /// 是否新单
        /// </summary>
        public bool IsNewBill = true;
        /// <summary>
        /// 已录入的条码
        /// </summary>
        protected List<string> Add_BarCodeList = new List<string>();
        /// <summary>
        /// 保存输入框字体大小
        /// </summary>
        public Int16 Ctrl_TextSize = 16;
        /// <summary>
        /// 保存输入框高度
        /// </summary>
        public Int16 Ctrl_Hight = 52;
        /// <summary>
        /// 保存主表明细表显示自定义Ｃｔｒｌ
        /// </summary>
        public List<FentaRix.Struct_Class.CtrlMessage> M_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>(), D_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
        /// <summary>
        /// 保存单据ID
        /// </summary>
        public string BillName = "", Bill_XMLID = "";
        /// <summary>
        /// 数据结构
        /// </summary>
        protected string BillData_Column = "";
        /// <summary>
        /// 表名
        /// </summary>
        protected string M_TableName = "", D_TableName = "", M_TableName_CE = "", D_TableName_CE = "";
        /// <summary>
        /// 单据类型 例如／ 机打发票－销售-扣单  ／正， 
        /// </summary>
        protected string Bill_TypeID = "";
        /// <summary>
        /// Bill_TypeID是数值还是文本内容
        /// </summary>
        protected string Bill_TypeID_Type = "数值";
        /// <summary>
        /// 类型字段
        /// </summary>
        protected string Bill_TypeColumnName = "";
        /// <summary>
        /// 单据编号
        /// </summary>
        protected string M_ID_ColumnName = "";
        /// <summary>
        /// 单据编号类型
        /// </summary>
        protected string M_ID_ColumnType = "";
        /// <summary>
        /// 明细表对应表头键值 eg:穿通PDA的表头和明细表数据填上它
        /// </summary>
        protected string D_M_ID_ColumnName = "";
        /// <summary>
        /// 明细表对应主键
        /// </summary>
        protected string D_ID_ColumnName = "";
        /// <summary>
        /// 明细表对应索引
        /// </summary>
        protected string D_Index_ColumnName = "";
        /// <summary>
        /// 明细表数量字段
        /// </summary>
        protected string D_Qty_ColumnName = "";
        /// <summary>
        /// 明细表单价列
        /// </summary>
        protected string D_Price_ColumnName = "";
        /// <summary>
        /// 制单人
        /// </summary>
        protected string M_Creater_ColumnName = "";
        /// <summary>
        /// 制单人
        /// </summary>
        protected string M_Checker_ColumnName = "";
        /// <summary>
        /// 制单日期
        /// </summary>
        protected string M_BillNo_ColumnName = "";
        /// <summary>
        /// 明细表货品列名
        /// </summary>
        protected string D_GoodsID_ColumnName = "";
        /// <summary>
        /// 主表插入表列名
        /// </summary>
        protected string M_Insert_ColumnList = "";
        /// <summary>
        /// 主表更新列名
        /// </summary>
        protected string M_Update_ColumnList = "";
        /// <summary>
        /// 明细表更新列名
        /// </summary>
        protected string D_Insert_ColumnList = "";
        /// <summary>
        /// 在明细表中下游引用引到保存到数据库中字段
        /// </summary>
        protected string ShowGoodsList = "";
        /// <summary>
        /// 关联单结构
        /// </summary>
        public DataTable D_DataTable_Source = new DataTable();
        /// <summary>
        /// 主表结构
        /// </summary>
        public DataTable M_DataTable = new DataTable();
        /// <summary>
        /// 明细表结构
        /// </summary>
        public DataTable D_DataTable = new DataTable();
        /// <summary>
        /// 绑定的Main_ID 的值
        /// </summary>
        protected string M_Main_ID = "";
        /// <summary>
        /// 审核人列名
        /// </summary>
        protected string CheckerColumnName = "";
        /// <summary>
        /// 当前明细表对应的UO字段名称
        /// </summary>
        protected string URate_ColumnName = "单位换算率";
        /// <summary>
        /// 当前明细表对应的货品ID
        /// </summary>
        protected string URate_UnitID = "货品单位ID";
        /// <summary>
        /// 当前明细表对应货品单位名称
        /// </summary>
        protected string URate_UnitName = "单位换算率名称";
        /// <summary>
        /// 是否改变选择字体
        /// </summary>
        public bool GroupState2 = true;

        #region//DBhelo 公共变量
        /// <summary>
        /// 下游单据明细引用已验货品类型
        /// </summary>
        protected List<GridViewType> GoodsListView = new List<GridViewType>();
        /// <summary>
        /// 原单已验货品类型
        /// </summary>
        protected List<GridViewType> GoodsListView_Source = new List<GridViewType>();
        /// <summary>
        /// 原单验单时：双中货品询是勾单的货品
        /// </summary>
        protected List<GridViewType> GoodsListView_Source2 = new List<GridViewType>();

        /// <summary>
        /// Style entries for the goods list display, held alongside the goods list views above.
        /// </summary>
        protected List<string> GoodsShowCSS = new List<string>();

        #endregion



        /// <summary>
        /// 当前表格中所有Data
        /// </summary>
        List<object> M_DataList = new List<object>();
        /// <summary>
        /// 双中操作号 
        /// </summary>
        protected System.Data.DataSet Goods_Select_DataSet = new System.Data.DataSet();
        /// <summary>
        /// 标签宽度设置
        /// </summary>
        public int SetLabel_Width = 130;

        /// <summary>
        /// Height used for each control in the right-side menu.
        /// </summary>
        public int Right_Menu_Ctrl_Height = 60;

        /// <summary>
        /// Controls shown in the right-side menu, held as untyped objects.
        /// </summary>
        public List<object> Right_Menu_CtrlList = new List<object>();
        /// <summary>
        /// 现在判断下游商引用使用的变量 
        /// </summary>
        System.Data.DataSet Need_DataSet_DownStream = new System.Data.DataSet();
        /// <summary>
        /// 正在处理，不可以页面关闭
        /// </summary>
        protected bool IsThreadGO = true;

        /// <summary>
        /// Formula list. Each entry is a string array.
        /// </summary>
        public List<string[]> FormulaList = new List<string[]>();
        /// <summary>
        /// hint颜色字体颜色 
        /// </summary>
        public Android.Graphics.Color HintTextColor = new Android.Graphics.Color(155, 155, 155);
        /// <summary>
        /// 单位Rate计算完的标记
        /// </summary>
        bool IsUratequit = true;
        /// <summary>
        /// FastBarcode 条码表的条码记录
        /// </summary>
        string NowText="";
        /// <summary>
        /// 下拉框控件索引
        /// </summary>
        protected int ComBox_CtrlIndex = -1;
        /// <summary>
        /// 单位换算率
        /// </summary>
        protected double _FUnitRate = 1d;
        #endregion
    }
}
