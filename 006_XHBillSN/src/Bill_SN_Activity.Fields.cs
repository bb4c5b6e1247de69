/*
 * Holds the settings and runtime state of a bill-entry activity: table and column names, control
 * lists, data tables and flags. It also drives three flows. In fast scanning, a dialog queues
 * barcodes in List_Barcode, a worker loop (FastBarcode_Add) takes them one by one through the
 * goods lookup, and failures go to List_Error. In bulk adding, multi-selected goods rows are fed
 * to the same lookup while a progress dialog runs. The temporary bill tables can be reloaded,
 * backed up and cleared. Both loops run while Is_FastBarcode is true, and they touch the list
 * adapters and dialogs only through RunOnUiThread.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using FentaRix;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;



namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 关于需要实现的变量
        //单据编号
        protected string AutoBillNumber = "";
        //可单据编号生成
        protected bool IsGifi_Discount_Zore = true;

        //自定义序列号类
        public FentaRix.SN_Class SN_Privilege = new FentaRix.SN_Class();

        /// <summary>
        /// 主表GUID字段
        /// </summary>
        protected string M_GuidColumns = "";

        /// <summary>
        /// 明细表GUID字段
        /// </summary>
        protected string D_GuidColumns = "";

        private System.Collections.Generic.List<string> UpperItemNames = new System.Collections.Generic.List<string>();
        private string ItemList = "";
        private string ExtraInfo = "";
        private string ExtraValue = "";

        //是否新单据
        protected bool IsNewBill = true;

        /// <summary>
        /// 已扫描添加的条码列表
        /// </summary>
        protected System.Collections.Generic.List<string> Add_BarCodeList = new System.Collections.Generic.List<string>();

        #endregion

        #region *************关于数据内容的变量*************
        //自定义控件类要显示的文字大小
        public short Ctrl_TextSize = 16;
        //控件的高度默认为52
        public short Ctrl_Hight = 52;
        //单据头默认的自定义控件列表
        protected List<FentaRix.Struct_Class.CtrlMessage> M_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
        //单据体默认的自定义控件列表
        protected List<FentaRix.Struct_Class.CtrlMessage> D_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();

        //单据名称
        protected string BillName = "";
        //单据在xml配置文件中的ID号..如 [ADF2164D-BE5B-4BE3-B6BE-A4774D6CC6E7]
        protected string Bill_XMLID = "";
        //单据内容字段前缀
        protected string BillData_Column = "";

        //单据主表表名
        protected string M_TableName = "";
        //单据明细表
        protected string D_TableName = "";
        //临时单据主表
        protected string M_TableName_CE = "";
        //临时单据副表
        protected string D_TableName_CE = "";

        //关于单据类型权限
        protected string Bill_TypeID = "";
        //取消为必录
        protected string Bill_TypeID_Type = "Like";
        //单据类型字段
        protected string Bill_TypeColumnName = "";

        //主表主键名ID
        protected string M_ID_ColumnName = "";
        //主表主键类型
        protected string M_ID_ColumnType = "";
        //从表主表名(指向主表ID)
        protected string D_M_ID_ColumnName = "";
        //从表主键名ID
        protected string D_ID_ColumnName = "";
        //从表序号名称
        protected string D_Index_ColumnName = "";
        //从表数量
        protected string D_Qty_ColumnName = "";

        //从表单价
        protected string D_Price_ColumnName = "";

        //创建人员名称
        protected string M_Creater_ColumnName = "";
        //审核人员名称
        protected string M_Checker_ColumnName = "";
        //单据编号名称
        protected string M_BillNo_ColumnName = "";

        //根据商品ID查询
        protected string D_GoodsID_ColumnName = "";
        //单据主表字段插入顺序
        protected string M_Insert_ColumnList = "";

        //单据主表更新顺序
        protected string M_Update_ColumnList = "";

        //单据副表字段插入顺序
        protected string D_Insert_ColumnList = "";

        //选择货品时，要显示的数据及顺序
        protected string ShowGoodsList = "";

        //主表DataTable,用于下推数据
        protected DataTable M_DataTable = new DataTable();
        ////明细表表数据
        protected DataTable D_DataTable = new DataTable();

        ////判断初始数据，用于比较
        protected DataTable D_DataTable_old = new DataTable();

        //单据主表关系ID
        protected string M_Main_ID = "";

        private string MasterExtraColumn = "";

        //汇率换算的单位字段名,形式如： 主单位ID  数量  主单位辅单位的汇率  基数   辅单位ID  辅单位名称  辅单位数量
        protected string URate_ColumnName = "T_UnitRate";

        //汇率换算的单位字段名,形式如： 主单位ID  数量  主单位辅单位的汇率  基数   辅单位ID  辅单位名称  辅单位数量
        protected string URate_UnitID = "UnitID";

        //汇率换算的单位字段名,形式如： 主单位ID  数量  主单位辅单位的汇率  基数   辅单位ID  辅单位名称  辅单位数量
        protected string URate_UnitName = "OtherUnitName";


        //分组状态
        public bool GroupState2 = true;

        //选取的单据信息
        protected List<FentaRix.GridViewType> GoodsListView = new List<FentaRix.GridViewType>();
        //显示的字段列表
        protected List<string> GoodsShowCSS = new List<string>();

        //判断是否需要PC_Print按钮
        protected bool IsPC_BillPrint = true;
        //判断是否需要PC_Print按钮
        protected string PC_Print_BtnText = "本地打印";

        //判断是否显示表头信息
        protected bool IsShowMasterMessage = true;

        //右边按钮的高度
        public int Right_Menu_Ctrl_Height = 60;
        //右边按钮列表
        public List<object> Right_Menu_CtrlList = new List<object>();

        /// <summary>
        /// 临时多选货品列数据集
        /// </summary>
        private DataSet dataSetCache = new DataSet();


        /// <summary>
        /// 标签宽度，设计时可以根据需求进行宽度调整
        /// </summary>
        public int SetLabel_Width = 150;

        /// <summary>
        /// Hint text colour, mid grey (155, 155, 155).
        /// </summary>
        public Android.Graphics.Color HintTextColor = new Android.Graphics.Color(155, 155, 155);

        /// <summary>
        /// The barcode the fast-scan worker is processing now, written on the worker thread before
        /// each lookup.
        /// </summary>
        private string barCodeText = "";

        /// <summary>
        /// 快速扫描
        /// </summary>
        private void Check_Barcode_CheckedChange(object sender, EventArgs e)
        {
            // Only the change to checked starts fast scanning; unchecking, including the uncheck
            // that Btn_Enter does itself, returns here.
            if (!Check_Barcode.Checked) return;
            //显示表格数据
            try
            {
                // Fast mode runs only when the per-bill login setting "<BillName>FastBarcode" is
                // exactly "1"; with any other value, checking the box does nothing in this
                // handler.
                if (FunctionSet.ReadLoginSetValue(this, BillName + "FastBarcode", "").ToString() == "1")
                {
                    // Empties the detail controls' values and their display, so each queued
                    // barcode starts from a blank goods input.
                    Clear_D_CtrlListText_Value();
                    Clear_D_CtrlListText_UI();

                    // Is_FastBarcode must be true before the worker task starts; otherwise
                    // FastBarcode_Add's while loop exits at once.
                    Is_FastBarcode = true;
                    IsThreadGO = true;
                    LinearLayout linear1 = new LinearLayout(this);
                    View view = LayoutInflater.Inflate(Resource.Layout.Fast_Barcode, linear1, false);
                    List_Barcode = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewBarcode);
                    List_Error = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewError);

                    LinearLayout Fast_Barcode_LinearLayout11 = view.FindViewById<LinearLayout>(Resource.Id.Fast_Barcode_LinearLayout11);
                    EditText Fast_Barcode_EditText1 = view.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
                    Button Btn_Enter = view.FindViewById<Button>(Resource.Id.Fast_Barcode_ButtonEnter);

                    //设置EditText中的光标停留在已有文字的后边.SetSingleLine(true)
                    Fast_Barcode_EditText1.SetSingleLine(true);
                    List_Barcode.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    List_Error.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                    // Two separate adapters: the worker reads and removes the barcode queue
                    // through List_Barcode's adapter, and failed lookups are appended to
                    // List_Error's adapter.
                    List<ComBoxItemData> ErrorList = new List<ComBoxItemData>();
                    ComboxItemAdapter ErrorAdapter = new ComboxItemAdapter(this, ErrorList);
                    ErrorAdapter.Text_Size = 16;
                    List_Error.Adapter = ErrorAdapter;

                    List<ComBoxItemData> BarcodeList = new List<ComBoxItemData>();
                    ComboxItemAdapter Barcode_Adapter = new ComboxItemAdapter(this, BarcodeList);
                    Barcode_Adapter.Text_Size = 16;
                    List_Barcode.Adapter = Barcode_Adapter;

                    Btn_Enter.Click += (object sender_F, EventArgs ef) =>
                    {
                        //当点击确定后,返回到单据并处理表格
                        Check_Barcode.Checked = false;
                        Fast_Barcode_EditText1.ClearFocus();
                        // Clearing the flag stops the worker at its next loop check, which can
                        // come after one more lookup and a 300 ms sleep.
                        Is_FastBarcode = false;

                        string TempStr = "";
                        try
                        {
                            // Joins the error texts from last to first with "/", so items [E1, E2]
                            // give "E2/E1"; any failure only leaves the string shorter.
                            for (int rLoop = List_Error.Count; rLoop > 0; rLoop--)
                            {
                                TempStr += (TempStr == "" ? "" : "/").ToString() + ((ComboxItemAdapter)List_Error.Adapter).ListItem[rLoop - 1].ItemText.ToString();
                            }
                        }
                        catch { }

                        // Barcodes the worker has not taken yet are sent through the goods control
                        // by hand, from the last one queued to the first.
                        for (int rLoop = List_Barcode.Count; rLoop > 0; rLoop--)
                        {
                            string ReadValue = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[rLoop - 1].ItemText.ToString();
                            //如果包含在错误列表，不能添加
                            Regex receBarCodeReg = new Regex(@"(\D[^\t]+((?<!(\[))\t{1}(?!(\]))))*" + Regex.Escape(ReadValue));
                            if (!receBarCodeReg.Match(TempStr).Success)
                            {
                                // Puts the barcode in the goods input and clicks its button, the
                                // same path as typing and confirming by hand.
                                Ctrl_D_GoodsName.Ctrl_Edittext.Text = ReadValue;
                                Ctrl_D_GoodsName.Ctrl_Button.PerformClick();
                            }
                        }

                    };

                    //KeyUp建立事件
                    EditTextKeyListener mEditTextKeyListener = new EditTextKeyListener();
                    // Enter released in the input acts as the confirm button; returning false
                    // leaves the key event unconsumed.
                    mEditTextKeyListener.KeyUpEvent += (View sendKeyListener, KeyEvent eNewErrorBarcode) =>
                    {
                        if (eNewErrorBarcode.Action == KeyEventActions.Up)
                        {
                            //点击回车
                            if (eNewErrorBarcode.KeyCode == Keycode.Enter)
                            {
                                //确定
                                Btn_Enter.PerformClick();
                            }
                        }
                        return false;
                    };
                    Fast_Barcode_EditText1.SetOnKeyListener(mEditTextKeyListener);

                    User_Dialog Dialog_Fast_Barcode = new User_Dialog(this, Resource.Style.MyDialog);
                    Dialog_Fast_Barcode.SetMessageView(view);
                    Dialog_Fast_Barcode.SetTitle("快速输入或扫描");
                    Dialog_Fast_Barcode.SetButton1("完成", (object sender_Dialog, EventArgs e_Dialog) =>
                    {
                        Dialog_Fast_Barcode.Dismiss();
                    });

                    // With cancel off, the dialog closes only through the "完成" button.
                    Dialog_Fast_Barcode.SetCancelable(false);
                    Dialog_Fast_Barcode.Show();

                    //开启快扫线程
                    Task.Factory.StartNew(() =>
                    {
                        // Runs on a thread-pool thread and keeps polling until Is_FastBarcode is
                        // cleared or an exception ends it.
                        FastBarcode_Add(this);
                    });
                }
            }
            catch { }
        }


        /// <summary>
        /// 循环判断添加扫描的条码
        /// </summary>
        public void FastBarcode_Add(Android.Content.Context context)
        {
            // Any exception silently ends the loop and leaves Is_FastBarcode as it was.
            try
            {
                while (Is_FastBarcode)
                {
                    if (!Is_FastBarcode) break;
                    // Each pass takes only the head of the queue, so barcodes are looked up in the
                    // order they were queued, at most one per pass.
                    if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                    {
                        // The value is read on the worker thread, while the removal is posted to
                        // the UI thread that owns the adapter.
                        string ReadValue = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0].ItemText.ToString();
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            try { RemoveFirstBarcodeItem(); }
                            catch { }
                        });

                        string ErrorBarcode = "";

                        this.barCodeText = ReadValue;

                        // The duplicate check runs only when the privilege requires unique
                        // barcodes, and it compares exact strings against Add_BarCodeList.
                        if (User_Privilege.IsBarCodeOnly)
                        {
                            if (Add_BarCodeList.Contains(ReadValue))
                            {
                                ErrorBarcode = "条码：" + ReadValue + "重复扫描过!";
                            }
                        }

                        if (ErrorBarcode == "")
                        {
                            // With a handler, the lookup runs only if Select_BarCode_Before
                            // returns true. If it returns false without writing an error, the
                            // barcode is dropped and nothing is reported.
                            if (billHandler != null)
                            {
                                // The pre-check receives the scanned value; only when it returns
                                // true does the lookup run, and it may put its own error into
                                // ErrorBarcode.
                                if (billHandler.Select_BarCode_Before(context, true, ReadValue, ref ErrorBarcode))
                                {
                                    ErrorBarcode = Goods_SelectMessage(context, true, ReadValue, "", "1", null);//**********
                                }
                            }
                            else
                            {
                                ErrorBarcode = Goods_SelectMessage(context, true, ReadValue, "", "1", null);//**********
                            }
                        }

                        // Each failure is added to the error list on the UI thread, the
                        // newest last.
                        if (ErrorBarcode != "")
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                try
                                {
                                    new BarcodeValidation { ErrorBarcode = ErrorBarcode, Activity = this }.AddErrorBarcodeItem();
                                }
                                catch { }
                            });
                        }
                    }

                    // The 300 ms pause also applies when the queue is empty, which makes this a
                    // polling loop.
                    Java.Lang.Thread.Sleep(300);
                }
            }
            catch { }
        }


        /// <summary>
        /// 当单据明细子表为空，弹出商品多选数据框，自动添加商品录入
        /// </summary>
        public void Select_DoubleGoods_Add(Android.Content.Context context, User_ProgressBarDialog BarDialog)
        {
            try
            {
                // With more than one selected row, Is_FastBarcode is set for the length of the
                // batch and reset to false after it.
                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 1)
                {
                    Is_FastBarcode = true;
                }

                // Progress text and bar go through RunOnUiThread because this method reports to a
                // dialog from off the UI thread.
                for (int rLoop = 0; rLoop < FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count; rLoop++)
                {
                    ((Activity)context).RunOnUiThread(() =>
                                {
                                    BarDialog.SetMessage("正在添加(" + (rLoop + 1) + "/" + FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count + ")，请稍候...");
                                    BarDialog.SetProgress(rLoop + 1);
                                });

                    // The goods key is read from the column named first in the goods control's
                    // comma-separated SelectCSSValue, e.g. "GoodsID,Name" reads "GoodsID".
                    string ReadValue = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[rLoop][Ctrl_D_GoodsName.Ctrl_DataRow["SelectCSSValue"].ToString().Split(',')[0]].ToString();
                    string tbSNValue = "1";
                    try
                    {
                        // A missing SN_Value column throws and keeps the default; null or empty
                        // values also fall back to "1", the same value the fast-scan lookup
                        // passes.
                        tbSNValue = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[rLoop]["SN_Value"].ToString();
                    }
                    catch { }
                    if (tbSNValue == null) tbSNValue = "";
                    if (tbSNValue == "") tbSNValue = "1";

                    // Unlike fast scan, this call passes false and the value in the fourth
                    // argument instead of the third.
                    string ErrorBarcode = Goods_SelectMessage(context, false, "", ReadValue, tbSNValue, null);

                    Java.Lang.Thread.Sleep(300);

                    if (ErrorBarcode != "")
                    {
                        // The first failed row stops the batch; later rows are not added, and
                        // control jumps to the error handler.
                        throw new Exception(ErrorBarcode);
                    }

                    // Clearing IsThreadGO from elsewhere stops the batch after the current row.
                    if (!IsThreadGO)
                    {
                        break;
                    }
                }

                // The shared selection table is cleared, disposed and nulled only on success. On
                // the error path it is left as it is.
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Clear();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;

                IsThreadGO = false;

                ((Activity)context).RunOnUiThread(() =>
                {
                    BarDialog.Dismiss();
                });

            }
            catch (Exception er)
            {
                // On failure the error is shown and the progress dialog is hidden rather than
                // dismissed.
                FunctionSet.MessgeError(context, er, "", "", "添加商品数据出错!", true);

                ((Activity)context).RunOnUiThread(() =>
                {
                    BarDialog.Hide();
                });
            }

            //关键操作....***********
            FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;

            // These resets run on both paths, after success and after failure.
            Is_FastBarcode = false;

            //表格数据
            try
            {
                // Totals are recalculated after the batch, whether it finished or not.
                SumValue();
            }
            catch { }
        }

        #endregion

        #region *************SN管理监听事件**************
        protected DataSet Goods_Select_DataSet = new DataSet();

        //线程管理
        public bool IsThreadGO = true;

        protected string Select_SN_Value = "";

        private bool isActive = true;

        //选择
        public System.Collections.Generic.List<string[]> FormulaList = new System.Collections.Generic.List<string[]>();

        private bool isComboTextPending = true;

        private int LastKeyControlTag = -1;

        protected double _FUnitRate = 1d;
        #endregion


        #region ************启动***********

        void ToggleLeftMenu(object sender, EventArgs e)
        {
            //先清除界面数据
            try
            {
                // Hides the soft keyboard before the menu slides.
                InputMethodManager imManager = (InputMethodManager)GetSystemService(InputMethodService);
                imManager.HideSoftInputFromWindow(Window.DecorView.WindowToken, 0);
            }
            catch { }

            try
            {
                int[] location = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(location);
                // When the content view's left edge is at screen x 0, it is not shifted. The open
                // flags and offset are reset to match, so the toggle below starts from a closed
                // state.
                if (location[0] == 0)
                {
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch { }

            // Flips the animated left-menu state: open if it was closed, closed if it was open.
            billContainer.AnimatedLeftOpened = !billContainer.AnimatedLeftOpened;
        }

        void ToggleRightMenu(object sender, EventArgs e)
        {
            //先清除界面数据
            try
            {
                InputMethodManager imManager = (InputMethodManager)GetSystemService(InputMethodService);
                imManager.HideSoftInputFromWindow(Window.DecorView.WindowToken, 0);
            }
            catch { }

            try
            {
                int[] location = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(location);
                if (location[0] == 0)
                {
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch { }

            // Same as ToggleLeftMenu, but it flips the right menu.
            billContainer.AnimatedRightOpened = !billContainer.AnimatedRightOpened;
        }

        void CloseActivity2(object sender, EventArgs e)
        {
            Finish();
        }

        void SaveSqlRowEncrypted(object sender, EventArgs e)
        {
            try
            {
                // An empty setting string saves nothing.
                string SetValue = GridView1.Def_Set_String;
                if (SetValue == "") return;
                D_SqlRow.BeginEdit();
                D_SqlRow["tbSet"] = SetValue;
                D_SqlRow.EndEdit();

                // Copies every column of D_SqlRow into a new row of the same table. The copy is
                // what is encrypted and written, so D_SqlRow is never handed to the encryptor.
                var DataRow_New = D_SqlRow.Table.NewRow();
                for (int rLoop = 0; rLoop < D_SqlRow.Table.Columns.Count; rLoop++)
                {
                    DataRow_New[rLoop] = D_SqlRow[rLoop];
                }

                FDataEncrypt.Encrypt(DataRow_New, FDataEncrypt.IsNewSqlite_PWType);

                // Writes the encrypted row to the temporary bill table, selecting it by this
                // bill's Bill_XMLID.
                FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, DataRow_New, XHD_BillTemporaryTable_Name, "Select Value from XHD_BillConfig Where XMLID=" + Bill_XMLID);
            }
            catch { }
        }

        void ReloadBillData(object sender, EventArgs e)
        {
            try
            {
                // The bill is reset first. The temporary tables are then loaded on top of the
                // fresh state.
                Enter_NewOrderBill();

                // SQLite "limit 0,N" means offset 0 and count N. Only the newest PDA_RowNum rows
                // by RowNum are loaded, newest first.
                D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.BillTemporaryType, "Select * from " + D_TableName_CE + "  order by RowNum desc limit 0," + FentaRix.Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true);

                // Serial-number rows are reloaded only when a serial-number type is configured.
                if (this.SN_Privilege != null && this.SN_Privilege.SN_Type != FentaRix.SN_Type.None)
                {
                    this.SN_Privilege.SN_Table = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.BillTemporaryType, "Select * from " + this.SN_Privilege.SN_TableName_CE + "  order by RowNum desc limit 0," + FentaRix.Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true);
                }

                //处理表格.根据状态选择合适的内容
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable);
                }
                else
                {
                    // In list mode the adapter is rebuilt from D_DataTable, with every row
                    // unchecked.
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    for (int rLoop = 0; rLoop < D_DataTable.Rows.Count; rLoop++)
                    {
                        FentaRix.GridViewType mGridViewTypeTemp = new FentaRix.GridViewType();
                        mGridViewTypeTemp.SourceRow = D_DataTable.Rows[rLoop];
                        mGridViewTypeTemp.CheckedValue = false;

                        NewAdapter.AddItem(mGridViewTypeTemp);
                    }

                    NewAdapter.NotifyDataSetChanged();
                }

                // Shows row count, quantity total and amount total separated by "/", e.g.
                // "3/12/450".
                GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "/" + GoodsSumValue(D_Qty_ColumnName, "个") + "/" + GoodsSumValue(M_SqlRow[Bill_Constant._MasterAmount].ToString(), "金额");

                // The handler hook runs only after a successful reload.
                if (billHandler != null) { billHandler.Bill_TemporaryFill_Last(this, this.BillName, true); }

            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", "", BillName + "暂存数据,单击载入:选取数据时出错!", true);
            }
        }

        void SaveXmlAndClearTemp(object sender, EventArgs e)
        {

            //用于保存到固定目录..并备份xml文件
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.BillTemporaryType, "Select * from " + D_TableName_CE + "  order by RowNum desc limit 0," + FentaRix.Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true), this.D_TableName_CE + "-暂存清除数据", "");
            // Each backup holds at most the newest PDA_RowNum rows, while the deletes below remove
            // every row. This line also uses SN_Privilege without checking SN_Type.
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.BillTemporaryType, "Select * from " + this.SN_Privilege.SN_TableName_CE + "  order by RowNum desc limit 0," + FentaRix.Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true), this.SN_Privilege.SN_TableName_CE + "-暂存清除数据", "");


            // The detail and serial-number temporary tables are emptied only after both backups
            // are written; an exception from a backup skips the deletes.
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.BillTemporaryType, "Delete from " + D_TableName_CE + ";", false, 60, false, true);
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.BillTemporaryType, "Delete from " + this.SN_Privilege.SN_TableName_CE + ";", false, 60, false, true);

            if (billHandler != null) { billHandler.Bill_TemporaryDel_Last(this, this.BillName, true); }
        }
        #endregion

    }
}
