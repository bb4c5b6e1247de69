/*
 * Holds the bill screen's state fields and the handlers for fast barcode entry, multi-goods
 * loading, the options menu's preview printing, the side-menu toggles, saving grid layout settings
 * and reloading detail rows. Fast entry runs in two parts. FastBarcode_Open_Dialog builds the
 * dialog and starts a background task. FastBarcode_Add loops on a worker thread and hands every UI
 * change back through RunOnUiThread. The shared flags Is_FastBarcode and IsThreadGO tell these
 * loops when to keep going, and a cancel button can clear IsThreadGO. OnCreateOptionsMenu adds
 * items with ids 1 and 2, which OnOptionsItemSelected handles by showing a progress dialog and
 * starting print work on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill.Preset_Goods;
using Android.Text.Format;

namespace XH_Bill
{
    public partial class Bill_Activity : Android.App.Activity
    {
        //IsPC_BillPrint是否允许PC端打印 PC_Print_BtnText按钮文本==职务维护窗口引用
        protected bool IsPC_BillPrint = true;
        /// <summary>
        /// Button caption paired with IsPC_BillPrint; nothing in these methods reads either field.
        /// </summary>
        protected string PC_Print_BtnText = "PC端打印单据";

        //档口配置的折扣值是否允许为0
        protected bool IsGifi_Discount_Zore = true;

        /// <summary>
        /// Column lists for the master (M_) and detail (D_) tables; they start empty and are not
        /// filled by these methods.
        /// </summary>
        protected string M_GuidColumns = "";
        protected string D_GuidColumns = "";

        //primarykey字符列表
        List<string> M_PkList = new List<string>();

        /// <summary>
        /// Three bill edit buffers that start empty; these methods never read or write them.
        /// </summary>
        string Bill_Edit_Data1 = "";
        string Bill_Edit_Data2 = "";
        string Bill_Edit_Data3 = "";

        //单据保存的自动单号
        protected string AutoBillNumber = "";
        //是否新单
        protected bool IsNewBill = true;

        /// <summary>
        /// Barcodes already entered on this bill. When User_Privilege.IsBarCodeOnly is set,
        /// FastBarcode_Add rejects any barcode found here with a duplicate error instead of looking
        /// it up.
        /// </summary>
        protected List<string> Add_BarCodeList = new List<string>();

        //控件字体大小
        public short Ctrl_TextSize = 16;
        //控件高度
        public short Ctrl_Hight = 52;

        //--单据控件属性集合！
        protected List<Struct_Class.CtrlMessage> M_CtrlList = new List<Struct_Class.CtrlMessage>();
        /// <summary>
        /// Control descriptions for the detail area, kept apart from M_CtrlList for the master
        /// area.
        /// </summary>
        protected List<Struct_Class.CtrlMessage> D_CtrlList = new List<Struct_Class.CtrlMessage>();

        /// <summary>
        /// BillName is used to build setting keys such as BillName + ":档口单", is passed to
        /// Preset_Goods_Activity, and is placed in error messages.
        /// </summary>
        protected string BillName = "";
        /// <summary>
        /// Row_ID of this bill's row in table_Bill_Doc_Table_Group; GridView_SaveDefSet_Click uses
        /// it to pick which SQLite row to update.
        /// </summary>
        protected string Bill_XMLID = "";
        protected string BillData_Column = "";
        protected string M_TableName = "";
        protected string D_TableName = "";
        protected string M_TableName_CE = "";
        /// <summary>
        /// D_TableName_CE is the local SQLite detail table that Reload_DetailData_Click selects
        /// from.
        /// </summary>
        protected string D_TableName_CE = "";
        protected string Bill_TypeID = ""; //防止单据被反审核
        protected string Bill_TypeID_Type = "1";//防止单据被反审核
        protected string Bill_TypeColumnName = ""; //防止单据被反审核

        //--代码变化的代码--
        protected string M_ID_ColumnName = "";
        /// <summary>
        /// Configured column names, so that queries and sums do not hard-code the schema. For
        /// example, D_Qty_ColumnName names the quantity column that Reload_DetailData_Click totals
        /// for the goods counter.
        /// </summary>
        protected string M_ID_ColumnType = "";
        protected string D_M_ID_ColumnName = "";
        protected string D_ID_ColumnName = "";
        protected string D_Index_ColumnName = "";
        protected string D_Qty_ColumnName = "";
        protected string D_Price_ColumnName = "";
        protected string M_Creater_ColumnName = "";
        protected string M_Checker_ColumnName = "";
        protected string M_BillNo_ColumnName = "";
        /// <summary>
        /// Sent to Preset_Goods_Activity in the intent bundle under the key "D_GoodsID_ColumnName".
        /// </summary>
        protected string D_GoodsID_ColumnName = "";

        /// <summary>
        /// SQL column lists for insert and update; they start empty and are not filled by these
        /// methods.
        /// </summary>
        protected string M_Insert_ColumnList = "";
        protected string M_Update_ColumnList = "";
        protected string D_Insert_ColumnList = "";
        protected string ShowGoodsList = "";
        /// <summary>
        /// D_DataTable holds the detail rows on screen. Reload_DetailData_Click replaces the whole
        /// object, so any references taken earlier still point to the old table.
        /// </summary>
        public DataTable M_DataTable = new DataTable();
        public DataTable D_DataTable = new DataTable();
        public DataTable D_DataTable_old = new DataTable();

        /// <summary>
        /// Main bill id and the parent id of a second-level detail; both start empty.
        /// </summary>
        protected string M_Main_ID = "";
        string D2_Parent_ID = "";

        /// <summary>
        /// Column names for the selected unit's rate, id and name. Select_DoubleGoods_Add reads the
        /// rate from the column literally named "SelectUnitRate", the same name as this default.
        /// </summary>
        protected string URate_ColumnName = "SelectUnitRate";
        protected string URate_UnitID = "SelectUnitID";
        protected string URate_UnitName = "SelectUnitName";

        //调价变动分组后的状态，因为调出和调入的变动很大，所以需要状态变量来判断
        public bool GroupState2 = true;
        //转换成C#之后 ==begin
        protected List<GridViewType> GoodsListView = new List<GridViewType>();
        /// <summary>
        /// Style entries for the goods list; these methods do not use them.
        /// </summary>
        protected List<string> GoodsShowCSS = new List<string>();

        //是否显示头表的信息
        protected bool IsShowMasterMessage = true;
        //是否明细的信息
        protected bool IsShowDetailMessage = true;

        //==转换成C#之后 ==end
        //-----------Bill_Activity单据操作个性化容器==end

        public int Right_Menu_Ctrl_Height = 60;

        //----右键Menu使用变量=begin=
        public List<Object> Right_Menu_CtrlList = new List<Object>();
        //----右键Menu使用变量=end=
        //使用自定义Dialog按钮用的容器，防止按钮担任事件控件
        DataSet Ds_Dail_ButtonEvent = new DataSet();

        /// <summary>
        /// label的一个显示宽度==begin==
        /// </summary>
        public int SetLabel_Width = 130;
        /// <summary>
        /// Layout choice and hint colour for generated labels; the colour is mid grey
        /// (155,155,155).
        /// </summary>
        bool IsWrap_Content = true;
        public Color HintTextColor = new Color(155, 155, 155);
        /// <summary>
        /// label的一个显示宽度==end==
        /// </summary>

        string SelectText = "";
        /// <summary>
        /// Last text sent to a goods lookup. FastBarcode_Add sets it to the scanned barcode;
        /// Select_DoubleGoods_Add sets it to the goods value of the selected row.
        /// </summary>
        protected DataSet Goods_Select_DataSet = new DataSet();
        //===绑定新品扫描代码==线程==begin==
        public bool IsThreadGO = true;

        /// <summary>
        /// Formula definitions, one string array each; these methods do not use them.
        /// </summary>
        public List<string[]> FormulaList = new List<string[]>();
        bool Is_Add = true;

        /// <summary>
        /// Index of a combo-box control, with -1 meaning none is selected.
        /// </summary>
        protected int ComBox_CtrlIndex = -1;

        //==档口单--出库单需要的函数和变量==begin=========
        protected Double _FUnitRate = 1;
        //==档口单--出库单需要的函数和变量==end=========

        //---预设档口款号的跳转==begin
        public void Goto_Preset_Goods_Activity(Context context, bool IsAdd, User_ProgressBarDialog PBar)
        {
            // Every early exit closes PBar on the UI thread before it returns. The normal path and
            // the exception path both reach the final PBar.Close after the try. So the progress
            // dialog is closed on every route out of this method.
            try
            {
                //判断档口货号分区表
                if (!FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false))
                {
                    // With no reachable SQL server, the user sees an error and the preset goods
                    // screen is never opened.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "网络错误或SQL服务器无法在线,请检查网络设置!", "", "", true);
                    try { ((Android.App.Activity)context).RunOnUiThread(() => { PBar.Close(); }); }
                    catch { }
                    return;
                }

                // Add mode checks for the two named database objects and runs a CREATE statement
                // for each one the count query finds missing. A null result from either query is
                // left alone.
                if (IsAdd)
                {
                    // Resets the shared connection before the first scalar query in add mode.
                    FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                    object ob = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteScalar(this, null, "SELECT count(*) FROM sysobjects T WHERE T.name ='DW_Product_AF_Partitioned' AND T.[type]= 'U'", true, 60, false);//档口为单据中唯一一个使用
                    // CREATE runs only when the query returns a value and that value is 0. A null
                    // result (failed query) means nothing is created.
                    if (ob != null && Convert.ToInt32(ob) == 0)
                    {
                        FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, null, "CREATE PARTITION FUNCTION [DW_Product_AF_Partitioned] (int)  AS RANGE left FOR VALUES('20211231')", true, 60, false);
                    }
                    object ob2 = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteScalar(this, null, "SELECT count(*) FROM sysobjects T WHERE T.name ='DW_Product_AF_Barcode_Partitioned' AND T.[type]= 'U'", true, 60, false);//档口为单据中唯一一个使用
                    if (ob2 != null && Convert.ToInt32(ob2) == 0)
                    {
                        FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, null, "CREATE PARTITION FUNCTION [DW_Product_AF_Barcode_Partitioned] (nvarchar(20))  AS RANGE left FOR VALUES( N'z' )", true, 60, false);
                    }
                }
                else
                {//编辑模式

                    // Edit mode checks only on devices other than PDAs. A count of 0 shows a toast
                    // and stops; a null result closes the dialog silently and stops. A PDA goes
                    // straight on to open the screen.
                    if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        object ob = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteScalar(this, null, "SELECT count(*) FROM sysobjects T WHERE T.name ='DW_Product_AF_Partitioned' AND T.[type]= 'U'", true, 60, false);//档口为单据中唯一一个使用
                        if (ob != null)
                        {
                            if (Convert.ToInt32(ob) == 0)
                            {
                                Toast.MakeText(Android.App.Application.Context, "新SQL版本不支持访问,请配置SQL服务器!", ToastLength.Short).Show();
                                try { ((Android.App.Activity)context).RunOnUiThread(() => { PBar.Close(); }); }
                                catch { }
                                return;
                            }
                        }
                        else
                        {
                            try { ((Android.App.Activity)context).RunOnUiThread(() => { PBar.Close(); }); }
                            catch { }
                            return;
                        }
                    }

                }

                Bundle bundle = new Bundle();
                bundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);
                bundle.PutString("BillName", BillName);
                // The key really is "IsArrd"; the receiving activity has to read this exact
                // string.
                bundle.PutBoolean("IsArrd", IsAdd);

                Intent in1 = new Intent(this, typeof(Preset_Goods_Activity));
                in1.PutExtras(bundle);

                // Request code 88 lets the activity's result handler tell this return apart from
                // other child screens.
                StartActivityForResult(in1, 88);
            }
            catch
            {

            }

            try { ((Android.App.Activity)context).RunOnUiThread(() => { PBar.Close(); }); }
            catch { }
        }

        //----快接条码录入扫描--== begin ==
        /// <summary>
        /// 快速条码录入-功能列表[窗口已经打开]
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        void FastBarcode_Open_Dialog(object e, EventArgs i)
        {
            // Fast entry runs only when the barcode checkbox is ticked.
            if (!Check_Barcode.Checked)
            {
                return;
            }

            try
            {
                // Any value other than "0" for the BillName + ":档口单" login setting ends the method
                // here, so fast entry is skipped for those bills.
                if (FunctionSet.ReadLoginSetValue(this, BillName + ":档口单", "").ToString() != "0")
                {
                    return;
                }
                User_Dialog Dialog_Fast_Barcode; EditText Edit_Barcode; Button Btn_Enter; ComboxItemAdapter Barcode_Adapter;

                // Clears the detail controls' values and then their UI before scanning, so fields
                // from a previous item are not mixed into the new lookups.
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);

                // Both flags must be true before the background task starts; loops such as
                // FastBarcode_Add keep running only while Is_FastBarcode stays true.
                Is_FastBarcode = true;
                IsThreadGO = true;

                LinearLayout horizontal = new LinearLayout(this);
                View view = this.LayoutInflater.Inflate(Resource.Layout.Fast_Barcode, horizontal, false);

                LinearLayout Fast_Barcode_LinearLayout11 = view.FindViewById<LinearLayout>(Resource.Id.Fast_Barcode_LinearLayout11);
                Edit_Barcode = view.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
                // List_Barcode and List_Error are fields, not locals. The worker loop reads the
                // first barcode queued in List_Barcode's adapter and writes failures into
                // List_Error's adapter.
                List_Barcode = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewBarcode);
                List_Error = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewError);
                Btn_Enter = view.FindViewById<Button>(Resource.Id.Fast_Barcode_ButtonEnter);

                Edit_Barcode.SetSingleLine(false);
                Edit_Barcode.SetTextIsSelectable(true);

                List_Barcode.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                List_Error.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                List<ComBoxItemData> ComB_Error_List = new List<ComBoxItemData>();
                ComboxItemAdapter hotel5 = new ComboxItemAdapter(this, ComB_Error_List);
                hotel5.Text_Size = 16;
                this.List_Error.Adapter = hotel5;

                List<ComBoxItemData> ComB_Success_List = new List<ComBoxItemData>();
                Barcode_Adapter = new ComboxItemAdapter(this, ComB_Success_List);
                Barcode_Adapter.Text_Size = 16;
                List_Barcode.Adapter = Barcode_Adapter;

                // Barcodes can be submitted either with the Enter button or through key-up events
                // on the edit box.
                Btn_Enter.Click += Enter_Barcode_Click;

                EditTextKeyListener Listener_Barcode = new EditTextKeyListener();
                Listener_Barcode.KeyUpEvent += Barcode_KeyUpEvent;

                Edit_Barcode.SetOnKeyListener(Listener_Barcode);


                IsDoubleClick_FastBarcodeClose = 0;
                Dialog_Fast_Barcode = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog_Fast_Barcode.SetMessageView(view);
                Dialog_Fast_Barcode.SetTitle("快速条码录入");
                Dialog_Fast_Barcode.SetButton1("录入完毕", (s, o) =>
                {
                });

                // The dialog cannot be dismissed with back or an outside touch; it closes through
                // its own buttons.
                Dialog_Fast_Barcode.SetCancelable(false);
                Dialog_Fast_Barcode.Show();

                // Runs on a thread-pool thread, so this method returns at once while the dialog
                // stays open.
                Task.Factory.StartNew(Add_BarCode_And_GoodsList);
            }
            catch
            {
            }
        }

        //---开启线程扫描----------
        public void FastBarcode_Add(Context context)
        {
            try
            {
                // A polling loop on a worker thread. Each pass looks only at the first queued
                // barcode and then sleeps 300 ms, so barcodes are handled one at a time in queue
                // order until Is_FastBarcode turns false.
                while (Is_FastBarcode)
                {
                    if (!Is_FastBarcode)
                    {
                        break;
                    }

                    // The adapter list is read straight from this worker thread, while removals
                    // happen on the UI thread.
                    if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                    {
                        string _Barcode = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0].ItemText.ToString();
                        string ErrorBarcode = "";

                        SelectText = _Barcode;

                        // A duplicate error is set here but the loop carries on, so the barcode
                        // still goes through the error branch below. Example: scanning "A1" twice
                        // with uniqueness on sends the second "A1" to the error list and no lookup
                        // is run.
                        if (XH_Bill.Bill_Activity.User_Privilege.IsBarCodeOnly)
                        {
                            if (Add_BarCodeList.Contains(_Barcode))
                            {
                                ErrorBarcode = "条码[" + _Barcode + "]已经存在不允许重复录入!";
                            }
                        }

                        ((Android.App.Activity)context).RunOnUiThread(() =>
                        {
                            // The text is set on the UI thread asynchronously, so the code below
                            // uses _Barcode instead of reading EText_Barcode.Text.
                            // _Barcode is the value this pass actually works on.
                            EText_Barcode.Text = _Barcode;
                        });


                        if (ErrorBarcode == "")
                        {
                            // When a User_Change hook exists, Select_BarCode_Before can veto the
                            // lookup by returning false, and it can fill ErrorBarcode through ref.
                            // The goods lookup runs only if it returns true.
                            if (User_Change != null)
                            {
                                if (User_Change.Select_BarCode_Before(context, true, _Barcode, ref ErrorBarcode))
                                {
                                    ErrorBarcode = Goods_SelectMessage(context, true, _Barcode, "", "0", null);
                                }
                            }
                            else
                            {
                                ErrorBarcode = Goods_SelectMessage(context, true, _Barcode, "", "0", null);
                            }
                        }

                        // A non-empty error moves the head barcode out of the queue into the error
                        // list on the UI thread, so the next pass sees the next barcode.
                        if (ErrorBarcode != "")
                        {
                            //-----否则跳过记录,操作下一项
                            ((Android.App.Activity)context).RunOnUiThread(() =>
                            {
                                //record错误消息
                                ((ComboxItemAdapter)List_Error.Adapter).ErrorText(0, ErrorBarcode, 0);
                                //删除已加载条码
                                ((ComboxItemAdapter)List_Barcode.Adapter).Delete_Barcode(0);
                                //滚动到最后
                                MyThread.GOTO_End();
                            });

                        }
                    }
                    // Sleeps on the worker thread every pass, including passes with an empty
                    // queue, so an idle loop wakes about three times a second.
                    Java.Lang.Thread.Sleep(300);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 这一函数实际上是重载快速条码录入操作的，因为所有窗口调用时需要用到当前控件，否则用到的所有菼控件都会闪退现象
        /// 导致当前控件与布局连接中断
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BarDialog"></param>
        public void Select_DoubleGoods_Add(Context context, User_ProgressBarDialog BarDialog)
        {
            try
            {
                // With more than one selected row, the fast flag is raised for the whole loop; it
                // is lowered again after the try/catch on every path.
                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 1)
                {
                    Is_FastBarcode = true;
                }

                // RunOnUiThread runs the lambda later, so the goods number is read here and
                // captured instead of the loop variable i.
                for (int i = 0; i < FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count; i++)
                {
                    // Read into a local before the lambda so each progress message shows its own
                    // row's goods number.
                    string _GoodsNo = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i]["款号"].ToString();
                    ((Android.App.Activity)context).RunOnUiThread(() =>
                    {
                        BarDialog.SetMessage("正在加载款号:" + _GoodsNo);
                    });

                    // The column name comes from the first comma-separated entry of the goods-name
                    // control's Ctrl_Column setting. For a setting of "GoodsNo,GoodsName", the
                    // value is read from column "GoodsNo".
                    SelectText = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][Ctrl_D_GoodsName.Ctrl_DataRow["Ctrl_Column"].ToString().Split(new char[] { ',' })[0].ToString()].ToString();
                    string SelectUnitRate = "0";
                    // If the table has no SelectUnitRate column, the exception is swallowed and
                    // the rate stays "0"; an empty value is also turned into "0".
                    try { SelectUnitRate = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i]["SelectUnitRate"].ToString(); } catch { }
                    
                    if (SelectUnitRate == null) { SelectUnitRate = ""; }
                    if (SelectUnitRate == "") { SelectUnitRate = "0"; }

                    // Runs a lookup by goods text (not barcode) and passes in the whole selected
                    // row.
                    string ErrorBarcode = Goods_SelectMessage(context, false, "", SelectText, SelectUnitRate, FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows[i]);

                    Java.Lang.Thread.Sleep(300);
                    if (ErrorBarcode != "")
                    {
                        // The first failing row throws and jumps to the catch. Later rows are not
                        // loaded, and rows already added stay added.
                        throw new Exception(ErrorBarcode);
                    }

                    // The check comes after each row is processed, so a cancel takes effect only
                    // after the current row is done.
                    if (!IsThreadGO)
                    {
                        break;
                    }
                }

                bool IsMessage = false; try { if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 1) { IsMessage = true; } } catch { }
                // The shared selection table is cleared, disposed and set to null only on the
                // success path. Any later code must assign a new table before it reads Rows.
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Clear();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                IsThreadGO = false;

                ((Android.App.Activity)context).RunOnUiThread(() =>
                {
                    BarDialog.Close();
                }
                );
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "多款添加,线程错误!", true);
                ((Android.App.Activity)context).RunOnUiThread(() =>
                {
                    BarDialog.Close();
                });
            }

            // Runs on both the success and error paths: it turns off selection checkboxes, lowers
            // the fast flag and recalculates totals, with any SumValue error ignored.
            FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;
            Is_FastBarcode = false;
            //--------
            try { SumValue(); } catch { }
        }
        //----快接条码录入扫描--== end ==

        //=============================================OnCreateOptionsMenu=========点击右键菜单时触发此方法
        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            bool Is_Open = false;
            // Preset_IsShow decides through its ref argument whether print items are offered at
            // all for this bill.
            User_ChangeClass.Preset_IsShow(this, BillName, ref Is_Open);

            if (Is_Open)
            {
                bool IsShow_Button1 = false;
                bool IsShow_Button2 = false;
                try
                {
                    //是否可以预览:control_X_SIETID这个字段内容
                    DataRow Sql_Row1 = FentaRix.Global_Variables.FunctionSet.Open_Bill("control_X_SIET1");
                    // Each print width is enabled by its own settings row ("control_X_SIET1" or
                    // "control_X_SIET2") having control_X_SIETID equal to "1". A missing row or a
                    // read error leaves that option hidden.
                    if (Sql_Row1 != null)
                    {
                        if (Sql_Row1["control_X_SIETID"].ToString() == "1")
                        {
                            IsShow_Button1 = true;
                        }
                    }
                }
                catch { }

                try
                {
                    //是否可以预览:control_X_SIETID这个字段内容
                    DataRow Sql_Row1 = FentaRix.Global_Variables.FunctionSet.Open_Bill("control_X_SIET2");
                    if (Sql_Row1 != null)
                    {
                        if (Sql_Row1["control_X_SIETID"].ToString() == "1")
                        {
                            IsShow_Button2 = true;
                        }
                    }
                }
                catch { }

                if (IsShow_Button1 && !FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    // Item ids 1 and 2 here must match the cases in OnOptionsItemSelected.
                    menu.AddSubMenu(1, 1, 0, "预览并打印(宽度80mm)");
                }
                if (IsShow_Button2 && !FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    menu.AddSubMenu(2, 2, 0, "预览并打印(宽度58mm)");
                }
            }
            // Returns true even when no items were added, which lets the menu be shown.
            return true;
        }

        //=============================================点击右键菜单事件=
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case 1:
                    #region 预览
                    {
                        try
                        {
                            // Checks the PDA again inside the handler, in addition to the filter
                            // at menu creation.
                            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "移动机PDA不允许打印!", "", "", true);
                                return true;
                            }
                            //----标签打印-
                            User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);

                            // IsThreadGO is set before the dialog opens so that its Cancel button,
                            // by clearing the shared flag, can signal the background print work to
                            // stop.
                            this.IsThreadGO = true;
                            NewShowDialog.SetTitle("打印");
                            NewShowDialog.SetMessage("正在导出数据...");
                            NewShowDialog.SetButton("取消", (s, o) =>
                            {
                                this.IsThreadGO = false;
                            });
                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();

                            Task.Factory.StartNew(() =>
                            {
                                // The print routine runs off the UI thread and receives the
                                // progress dialog. This branch does not pass a width; case 2
                                // passes 58.
                                Preview_Print_FromPC_With_Shop(this, NewShowDialog);
                            });
                        }
                        catch { }

                        // Returns true even if setup threw, marking the item as handled.
                        return true;
                    }
                #endregion
                case 2:
                    #region 预览
                    {
                        try
                        {
                            //----标签打印-
                            User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);

                            this.IsThreadGO = true;
                            NewShowDialog.SetTitle("打印");
                            NewShowDialog.SetMessage("正在导出数据...");
                            NewShowDialog.SetButton("取消", (s, o) =>
                            {
                                this.IsThreadGO = false;
                            });
                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();

                            Task.Factory.StartNew(() =>
                            {
                                Preview_Print_FromPC_With_Shop(this, NewShowDialog, 58);
                            });
                        }
                        catch { }

                        return true;
                    }
                #endregion
            }

            // Returning false for unknown ids lets Android carry on with its normal menu handling.
            return false;
        }

        /// <summary>
        /// Hides the soft keyboard, makes the container's open flags agree with where the content
        /// actually is on screen, then flips the left drawer's animated state.
        /// </summary>
        void LeftMenu_Click(object e, EventArgs i)
        {
            try
            {
                InputMethodManager vv = (InputMethodManager)GetSystemService(Context.InputMethodService);
                vv.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, 0);
            }
            catch { }

            //--隐藏右键菜单
            try
            {
                int[] xy = new int[2];
                Bill_Container.MainContentView.GetLocationOnScreen(xy);
                // An x of 0 means the content is not shifted. Both open flags and the offset are
                // reset, so the toggle below starts from a closed state even if the flags had
                // drifted.
                if (xy[0] == 0)
                {
                    Bill_Container.rightOpened = false;
                    Bill_Container.leftOpened = false;
                    Bill_Container.contentX = 0;
                }
            }
            catch { }
            Bill_Container.AnimatedLeftOpened = !Bill_Container.AnimatedLeftOpened;
        }

        /// <summary>
        /// Same steps as LeftMenu_Click, but the last one toggles the right drawer.
        /// </summary>
        void RightMenu_Click(object e, EventArgs i)
        {
            try
            {
                InputMethodManager vv = (InputMethodManager)GetSystemService(Context.InputMethodService);
                vv.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, 0);
            }
            catch { }

            //--隐藏右键菜单
            try
            {
                int[] xy = new int[2];
                Bill_Container.MainContentView.GetLocationOnScreen(xy);
                if (xy[0] == 0)
                {
                    Bill_Container.rightOpened = false;
                    Bill_Container.leftOpened = false;
                    Bill_Container.contentX = 0;
                }
            }
            catch { }
            Bill_Container.AnimatedRightOpened = !Bill_Container.AnimatedRightOpened;
        }

        //=============Sqlite==Sqlite==Sqlite==Sqlite==Sqlite=========

        void GridView_SaveDefSet_Click(object e, EventArgs i)
        {
            // Saves the grid's current default layout string into this bill's settings row in
            // SQLite. An empty layout string is not saved.
            try
            {
                string strA = GridView1.Def_Set_String;
                if (strA == "")
                {
                    return;
                }

                // The new layout goes into D_SqlRow in memory first, so this session sees it right
                // away.
                D_SqlRow.BeginEdit();

                D_SqlRow["_Right_Mouse"] = strA;

                D_SqlRow.EndEdit();

                // Copies the values into a new detached row, so encryption is applied to the copy
                // that is written to SQLite. D_SqlRow keeps its plain values.
                DataRow Sql_RowNew = D_SqlRow.Table.NewRow();
                for (int j = 0; j < D_SqlRow.Table.Columns.Count; j++)
                {
                    Sql_RowNew[j] = D_SqlRow[j];
                }

                FDataEncrypt.Encrypt(Sql_RowNew, FDataEncrypt.IsNewSqlite_PWType, "");

                // Updates the row whose Row_ID equals Bill_XMLID; Bill_XMLID is inserted into the
                // condition text as is.
                FentaRix.Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, Sql_RowNew, "table_Bill_Doc_Table_Group", "Row_ID = " + Bill_XMLID);
            }
            catch
            {
            }
        }
        //=============Sqlite==Sqlite==Sqlite==Sqlite==Sqlite=========
        void Reload_DetailData_Click(object e, EventArgs i)
        {
            // Resets the screen for a new order bill, then reloads detail rows from the local
            // SQLite table.
            try
            {
                Enter_NewOrderBill();
                // SQLite's "limit 0,n" means offset 0 with at most n rows. With PDA_RowNum of 200,
                // the first 200 detail rows are loaded.
                D_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.BillDownload, "select * from " + D_TableName_CE + " where 1=1 limit 0," + FentaRix.Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true);

                // Fills whichever view is in use: the data grid takes the table directly, while
                // the list adapter is rebuilt with one unchecked item per row.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable);
                }
                else
                {
                    NewAdapter.GoodsList.Clear();
                    for (int i2 = 0; i2 < D_DataTable.Rows.Count; i2++)
                    {
                        GridViewType GTypeT = new GridViewType();
                        GTypeT.SourceRow = D_DataTable.Rows[i2];
                        GTypeT.CheckedValue = false;
                        NewAdapter.AddItem(GTypeT);
                    }

                    NewAdapter.NotifyDataSetChanged();
                }
                // The counter shows the row count, then the quantity total from the quantity
                // column, then a second total based on the master row's "当前数量" value, separated by
                // spaces.
                GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "    " + GoodsSumValue(D_Qty_ColumnName, "QtyTitle") + "    " + GoodsSumValue(M_SqlRow["当前数量"].ToString(), "QtyValue");


                //--预留位置信息------------
                //--预留位置信息------------
                if (User_Change != null)
                {
                    User_Change.Bill_TemporaryFill_Last(this, BillName, true);
                }
                //--预留位置信息------------
                //--预留位置信息------------
            }
            catch (Exception eee)
            {
                // An error in any step shows a single message for this bill; steps that already
                // ran are not undone.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, eee, "", "", BillName + ":读取服务器数据错误!", true);
            }
        }
    }
}
