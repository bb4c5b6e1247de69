/*
 * Runs an on-screen stock count for one warehouse: existing count lines are loaded from
 * OnLine_Inventory_Slave with the caller's filter into DataSet_2 and shown in a list through
 * GoodsAdapter. An entry panel is built from the "acLotNum" config table into D_CtrlList. Scanning
 * a barcode or choosing a product sets Bill_Row, Set_D_Control_Data fills the panel, and
 * AddGoodsList either adds a new line or adds the quantity to an existing line with the same goods
 * code and unit. A load action reads the warehouse's counts from the local SQLite database on a
 * worker thread and merges them the same way, and a long press edits or deletes a line.
 * DataSet_2.Rows and the adapter's items must stay index-aligned, and Diff_Qty is recomputed as
 * Inv_Qty minus Book_Qty after every quantity change.
 */
using System;
using Android.Widget;
using Android.OS;
using FentaRix;
using System.Data.SqlClient;
using System.Data;
using Android.Views;
using Android.Content;
using System.Collections.Generic;
using Android.Text;
using Android.App;
using Android.Views.InputMethods;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using System.Threading;

namespace XH_Bill
{
    /// <summary>
    /// 手机库存在线盘点订单录入界面
    /// </summary>      
    [Activity(Label = "在线盘点")]
    public class OnLine_Inventory_Goods_Activity : Activity
    {
        /// <summary>
        /// Base text size and row height for the entry-panel controls.
        /// CommonVariable.System_TextSize is added on top wherever they are used, so users with a
        /// larger system text setting get larger controls.
        /// </summary>
        public short Ctrl_TextSize = 16;
        public short Ctrl_Hight = 52;

        /// <summary>
        /// Text size and row height for the controls inside the long-press quantity dialog, kept
        /// apart from the entry-panel values so the dialog rows can be taller.
        /// </summary>
        public short DialogCtrl_TextSize = 17;
        public short DialogCtrl_Hight = 70;

        private string TypeGuid = "";
        /// <summary>
        /// Value of the "TF2" intent extra. It is used as the warehouse code when counting and
        /// reading SQLite rows, as the fallback warehouse for batch lookups and as the warehouse
        /// for stock-number queries. It may be null when the extra is absent.
        /// </summary>
        private string Tf2Value = "";
        private string ItemName = "";
        /// <summary>
        /// Where-clause text from the "CallBack_Filter" extra, appended unchanged after "where" in
        /// the query that loads the starting count lines.
        /// </summary>
        private string InventoryFilter = "";
        private bool IsMinal;

        /// <summary>
        /// 盘点单明细
        /// </summary>
        private DataTable DataSet_2 = new DataTable();

        /// <summary>
        /// Descriptors of every entry-panel control in creation order. Each control's Tag holds its
        /// index in this list, so ComBox_OnClick, Btn_SelectClick and OnActivityResult find their
        /// descriptor by that index. The order must match the Tag values assigned in
        /// ReSetView_D_Controls.
        /// </summary>
        public List<Struct_Class.CtrlMessage> D_CtrlList = new List<Struct_Class.CtrlMessage>();
        /// <summary>
        /// Database name copied once when the activity object is created. It is passed to every
        /// goods, unit, batch and stock lookup and shown in several error messages.
        /// </summary>
        private string ERP_DataBaseName = CommonVariable.ERP_SqlServerDataBase;
        /// <summary>
        /// True while the entry panel D_Layout is attached to Main_Layout. baySlave_ImageBtn1_click
        /// flips it on each press.
        /// </summary>
        public bool GroupState2 = true;

        /// <summary>
        /// Column names in Bill_Row that hold the goods id and the unit id. Both are read from the
        /// XML message config and stay empty if that read fails.
        /// </summary>
        public string D_GoodsID_ColumnName = "";
        public string D_UnitID_ColumnName = "";

        /// <summary>
        /// SQLite table that LoadInventoryData_Click reads the counted rows from. It falls back to
        /// "acLotNum" when the config gives no name.
        /// </summary>
        private string OrderTable_Slave_SqliteTableName = "";
        /// <summary>
        /// Read from the config and used in LoadInventoryData_Click as an SQLite table name, both
        /// for the sqlite_master existence check and for the per-warehouse row count.
        /// </summary>
        private string BarCode_ColumnName = "";
        /// <summary>
        /// In OnCreate these three are fixed to "YDPD", "Inv_Qty" and "Book_Qty" unless the config
        /// read throws first. OrderTable_Slave_ColumnName is the counted-quantity column that is
        /// summed, edited and increased by merges.
        /// </summary>
        private string OrderTable_Slave_Visible = "";
        private string OrderTable_Slave_ColumnName = "";
        private string StockNum_ColumnName = "";
        private List<string> OrderTable_Slave_ShowColumnList = new List<string>();

        private string CallBack_Activity = "";
        private string CallBack_Action = "";
        private string CallBack_OrderID = "";
        private string CallBack_IsNew = "";
        private string CallBack_OrderNumber = "";
        private string CallBack_CustomerID = "";
        private string CallBack_BillDefine = "";

        /// <summary>
        /// Index in D_CtrlList of the control that last opened a list dialog. The list-dialog item
        /// callbacks receive only a position, so they read this field to know which control to
        /// update. It is -1 until the first click.
        /// </summary>
        private int userLastClickCtrlIndex = -1;

        /// <summary>
        /// Shared by the load and save paths. The worker started by each path dismisses it at its
        /// end, whether the work succeeded or not.
        /// </summary>
        private User_ProgressBarDialog myProgress;
        private Button SaveBtn;
        private Button InputBtn;
        private Button RefreshBtn;
        private Button baySlave_btnOver1;
        private Button baySlaves_btnClean1;
        private Button baySlaves_btnSelect1;
        /// <summary>
        /// Set to true after a completed SQLite load. LoadInventoryData_Click refuses to run again
        /// once it is set, so the same counts cannot be added twice.
        /// </summary>
        private bool BillData_Refresh;
        /// <summary>
        /// Goods row that currently feeds the entry panel, set by a barcode scan or a goods
        /// selection. It is reset to null before each lookup, and AddGoodsList does nothing while
        /// it is null.
        /// </summary>
        private DataRow Bill_Row;

        /// <summary>
        /// Builds the screen in a fixed order: intent extras, button wiring, view lookups, column
        /// config and its defaults, the starting count lines, then the entry panel.
        /// ReSetView_D_Controls depends on EText_Barcode and D_Layout being found first. Any
        /// failure inside the main try block shows an error and leaves a partly built screen open.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.OnLine_Inventory_Goods);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            // Each extra is read in its own try block so a failure on one still lets the others be
            // read. A missing string extra leaves the field null.
            try
            {
                TypeGuid = Intent.GetStringExtra("Type_GUID");
            }
            catch
            {
            }
            try
            {
                Tf2Value = Intent.GetStringExtra("TF2");
            }
            catch
            {
            }
            try
            {
                ItemName = Intent.GetStringExtra("ItemName");
            }
            catch
            {
            }
            try
            {
                IsMinal = Intent.GetBooleanExtra("IsMinal", false);
            }
            catch
            {
            }

            // C# string concatenation treats a null ItemName as empty, so a missing extra gives
            // just the prefix in the title.
            this.Title = "在线盘点—" + ItemName;

            //回调参数
            CallBack_Activity = Intent.GetStringExtra("CallBack_Activity"); //回调Activity
            CallBack_Action = Intent.GetStringExtra("CallBack_Action"); //回调Action
            CallBack_OrderID = Intent.GetStringExtra("CallBack_OrderID"); //回调OrderID
            CallBack_IsNew = Intent.GetStringExtra("CallBack_IsNew"); //回调IsNew
            CallBack_OrderNumber = Intent.GetStringExtra("CallBack_OrderNumber"); //回调OrderNumber
            CallBack_CustomerID = Intent.GetStringExtra("CallBack_CustomerID");
            // Stored in InventoryFilter, which becomes the where clause of the starting query.
            InventoryFilter = Intent.GetStringExtra("CallBack_Filter");
            CallBack_BillDefine = Intent.GetStringExtra("CallBack_BillDefine");

            SaveBtn = FindViewById<Button>(Resource.Id.OnLine_Goods_BtnSave);
            InputBtn = FindViewById<Button>(Resource.Id.OnLine_Goods_BtnInput);
            RefreshBtn = FindViewById<Button>(Resource.Id.OnLine_Goods_BtnRefresh);
            // The Save button runs the save path, the Input button asks whether to load SQLite
            // counts, and the Refresh button is hidden just below.
            SaveBtn.Click += btnBack_Click;
            InputBtn.Click += BtnBillInput_Click;
            RefreshBtn.Click += btnRefresh_Click;
            RefreshBtn.Visibility = ViewStates.Gone;
            // These widths are raw pixels and are not scaled by the device density helpers used
            // elsewhere.
            SaveBtn.LayoutParameters.Width = 250;
            InputBtn.LayoutParameters.Width = 150;
            try
            {
                Check_Barcode = FindViewById<CheckBox>(Resource.Id.OnLine_Goods_D_CheckBox);
                Main_ScrollView = FindViewById<ScrollView>(Resource.Id.OnLine_Goods_Main_ScrollView);
                EText_Barcode = FindViewById<EditText>(Resource.Id.OnLine_Goods_D_BarCode);
                D_ImageBtn1 = FindViewById<ImageButton>(Resource.Id.OnLine_Goods_D_Btn);
                G_ImageBtn1 = FindViewById<ImageButton>(Resource.Id.OnLine_Goods_G_Btn);
                GoodsNumTextView = FindViewById<TextView>(Resource.Id.OnLine_Goods_TxtNum);
                TextView D_TextLable1 = FindViewById<TextView>(Resource.Id.OnLine_Goods_D_Text1);
                TextView G_TextLable1 = FindViewById<TextView>(Resource.Id.OnLine_Goods_G_Text1);
                TextView G_TextLable2 = FindViewById<TextView>(Resource.Id.OnLine_Goods_G_Text2);
                Main_Layout = FindViewById<LinearLayout>(Resource.Id.OnLine_Goods_Main_Layout);
                D_Layout = FindViewById<LinearLayout>(Resource.Id.OnLine_Goods_D_Layout);
                G_Layout = FindViewById<LinearLayout>(Resource.Id.OnLine_Goods_G_Layout);

                // The list gets the outer scroll view it sits inside. The -1 values are
                // MATCH_PARENT, so it fills G_Layout.
                GoodsListView = new User_ListView(this, Main_ScrollView);
                G_Layout.AddView(GoodsListView);
                GoodsListView.LayoutParameters.Height = -1;
                GoodsListView.LayoutParameters.Width = -1;

                // Both the arrow image and its label toggle the entry panel.
                D_ImageBtn1.Click += baySlave_ImageBtn1_click;
                D_TextLable1.Click += baySlave_ImageBtn1_click;

                // If any read here throws, the fields assigned after it keep their empty values
                // and the defaults below apply. For example, if the "Message" table is missing,
                // BarCode_ColumnName stays "" and OrderTable_Slave_ColumnName becomes
                // "acEffectiveQty".
                try
                {
                    BarCode_ColumnName = CommonVariable.DataSet_XML_Message.Tables["Message"].Rows[0]["BarCode_ColumnName"].ToString();
                    // These three are fixed values and not read from the config, so they are only
                    // empty when the line above throws.
                    OrderTable_Slave_Visible = "YDPD";
                    OrderTable_Slave_ColumnName = "Inv_Qty";
                    StockNum_ColumnName = "Book_Qty";
                    OrderTable_Slave_SqliteTableName = CommonVariable.DataSet_XML_Message.Tables["Message"].Rows[0]["OrderTable_Slave_TableName"].ToString();
                    D_GoodsID_ColumnName = CommonVariable.DataSet_XML_Message.Tables["Message"].Rows[0]["D_GoodsID_ColumnName"].ToString();
                    D_UnitID_ColumnName = CommonVariable.DataSet_XML_Message.Tables["Message"].Rows[0]["D_UnitID_ColumnName"].ToString();
                }
                catch
                {
                }

                // Fallbacks for whatever the config read left empty.
                if (OrderTable_Slave_SqliteTableName == "")
                {
                    OrderTable_Slave_SqliteTableName = "acLotNum";
                }
                if (OrderTable_Slave_ColumnName == "")
                {
                    OrderTable_Slave_ColumnName = "acEffectiveQty";
                }
                if (StockNum_ColumnName == "")
                {
                    StockNum_ColumnName = "acStockCode,Inv_Code,Inv_Name,isnull(Auxiliary_Unit_Code,'') as Unit_Code,c_Unit_Name as Ctrl_Title_Inv_unit_c_Unit_Name,acEffectiveQty";
                }

                // With no config key the list shows three fixed column captions. Otherwise the
                // captions come from the config entry named by OrderTable_Slave_Visible.
                if (OrderTable_Slave_Visible == "")
                { OrderTable_Slave_ShowColumnList.Add("承运公司"); OrderTable_Slave_ShowColumnList.Add("物料代码"); OrderTable_Slave_ShowColumnList.Add("应发数"); }
                else
                {
                    OrderTable_Slave_ShowColumnList = FunctionSet.Get_ShowColumnList(this, OrderTable_Slave_Visible, false);
                }

                //设计器的中文字体大小
                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<RelativeLayout>(Resource.Id.OnLine_Inventory_Goods_frameLayout10), -100);

                // Rows matching the caller's filter become the starting count lines. Every later
                // edit, merge and delete works on this table.
                DataSet_2 = Global_Variables.FunctionSet.ExecuteFill(this, "select * from OnLine_Inventory_Slave where " + InventoryFilter, false, true, false);

                // Each row is wrapped in a GridViewType that refers to the same DataRow object.
                // Adapter item i therefore matches DataSet_2.Rows[i], and the long-press, merge
                // and delete code all depend on that alignment.
                List<GridViewType> CollectionList1 = new List<GridViewType>();
                for (int i = 0; i < DataSet_2.Rows.Count; i++)
                {
                    GridViewType NewGridViewType1 = new GridViewType();
                    NewGridViewType1.SourceRow = DataSet_2.Rows[i];
                    NewGridViewType1.CheckedValue = false;
                    CollectionList1.Add(NewGridViewType1);
                }
                // The adapter receives the counted-quantity and book-quantity column names
                // together with the caption list.
                GoodsAdapter = new GridViewAdapter(this, OrderTable_Slave_ColumnName, StockNum_ColumnName, CollectionList1, OrderTable_Slave_ShowColumnList, false, false, false);
                // The label size is raised by the user's system text offset, the same offset
                // applied to every other control.
                GoodsAdapter.Lab_TextSize = GoodsAdapter.Lab_TextSize + CommonVariable.System_TextSize;
                GoodsListView.Adapter = GoodsAdapter;

                // The summary label shows the row count and the rounded sum of the counted column.
                // For example, three rows with 2, 1.5 and 4 give "3 盘点数:7.5".
                GoodsNumTextView.Text = DataSet_2.Rows.Count.ToString() + " " + GoodsSumValue(OrderTable_Slave_ColumnName, "盘点数:");

                GoodsListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                //创建记录列表
                ReSetView_D_Controls();

                // TextSize reads back in pixels, so it is converted to the density-independent
                // unit before the system offset is added, keeping the value in the unit the setter
                // expects.
                D_TextLable1.TextSize = global::FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(D_TextLable1.TextSize) + CommonVariable.System_TextSize;
                G_TextLable1.TextSize = global::FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(G_TextLable1.TextSize) + CommonVariable.System_TextSize;
                G_TextLable2.TextSize = global::FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(G_TextLable2.TextSize) + CommonVariable.System_TextSize;
                GoodsNumTextView.TextSize = global::FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(GoodsNumTextView.TextSize) + CommonVariable.System_TextSize;
                EText_Barcode.TextSize = global::FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(EText_Barcode.TextSize) + CommonVariable.System_TextSize;
                Check_Barcode.TextSize = global::FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(Check_Barcode.TextSize) + CommonVariable.System_TextSize;

                // The scan field gets the same edit-box background as the generated controls.
                EText_Barcode.SetBackgroundResource(FentaRix.Resource.Drawable.EditText_CSS);

                // A long press on a line opens the edit/delete dialog.
                GoodsListView.ItemLongClick += GoodsList_ItemLongClick;
            }
            catch (System.Exception Err)
            {
                // A failure while building the screen is reported and the activity stays open.
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "创建盘点订单界面出错！", true);
            }
        }

        /// <summary>
        /// Opens a non-cancelable dialog with the current counted quantity shown read-only and an
        /// editable copy. Cancel closes it, Delete asks for confirmation and removes the line, and
        /// Confirm writes the new quantity. e.Position is used as an index into both DataSet_2.Rows
        /// and the adapter, so the two must still be aligned when a button is pressed.
        /// </summary>
        private void GoodsList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                ScrollView scroll = new ScrollView(this);
                LinearLayout LinearLayout1 = new LinearLayout(this);
                LinearLayout1.Orientation = Android.Widget.Orientation.Vertical;
                Struct_Class.CtrlMessage Ctrl_Message1 = new Struct_Class.CtrlMessage();

                View V1 = new LinearLayout(this);
                TextView NewTextCode1 = new TextView(this);
                ((LinearLayout)V1).AddView(NewTextCode1);
                NewTextCode1.Text = "原数量：";
                NewTextCode1.Gravity = GravityFlags.Center;
                NewTextCode1.LayoutParameters.Height = -1;
                NewTextCode1.SetWidth(120);
                NewTextCode1.SetTextColor(CommonVariable.LabTextColor);

                // This first box only displays the original value. InputType Null and the hidden
                // cursor stop it from being typed into.
                EditText NewNumEText = new EditText(this);
                ((LinearLayout)V1).AddView(NewNumEText);
                NewNumEText.TextSize = DialogCtrl_TextSize + CommonVariable.System_TextSize;
                NewNumEText.LayoutParameters.Height = -1;
                NewNumEText.LayoutParameters.Width = -1;
                NewNumEText.Tag = 1;
                NewNumEText.SetSingleLine(true);
                // The value is captured when the dialog opens, so it still shows the pre-edit
                // quantity while the user types in the second box.
                NewNumEText.Text = DataSet_2.Rows[e.Position][OrderTable_Slave_ColumnName].ToString();
                NewNumEText.Background = null;
                NewNumEText.SetCursorVisible(false);
                NewNumEText.SetTextColor(CommonVariable.EditTextColor);
                // InputType Null means no soft keyboard appears for this box.
                NewNumEText.InputType = InputTypes.Null;
                NewNumEText.SetBackgroundResource(Resource.Drawable.EditText_CSS);

                Ctrl_Message1.CtrlName = NewNumEText;
                Ctrl_Message1.ColumnType = "System.String";

                LinearLayout1.AddView(V1);
                V1.LayoutParameters.Height =DialogCtrl_Hight;

                Struct_Class.CtrlMessage Ctrl_Message2 = new Struct_Class.CtrlMessage();

                View V2 = new LinearLayout(this);
                TextView NewTextCode2 = new TextView(this);
                ((LinearLayout)V2).AddView(NewTextCode2);
                NewTextCode2.Text = "修改为：";
                NewTextCode2.Gravity = GravityFlags.Center;
                NewTextCode2.LayoutParameters.Height = -1;
                NewTextCode2.SetWidth(120);
                NewTextCode2.SetTextColor(CommonVariable.LabTextColor);

                // This second box is the one the Confirm button reads.
                EditText NewNumEText1 = new EditText(this);
                ((LinearLayout)V2).AddView(NewNumEText1);
                NewNumEText1.TextSize = DialogCtrl_TextSize + CommonVariable.System_TextSize;
                NewNumEText1.LayoutParameters.Height = -1;
                NewNumEText1.LayoutParameters.Width = -1;
                NewNumEText1.Tag = 1;
                NewNumEText1.SetSingleLine(true);
                NewNumEText1.Text = DataSet_2.Rows[e.Position][OrderTable_Slave_ColumnName].ToString();
                NewNumEText1.Background = null;
                NewNumEText1.SetCursorVisible(true);
                NewNumEText1.SetTextColor(CommonVariable.EditTextColor);
                // Decimal number input lets the user type fractional counts such as 2.5.
                NewNumEText1.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                NewNumEText1.SetBackgroundResource(Resource.Drawable.EditText_CSS);

                Ctrl_Message2.CtrlName = NewNumEText1;
                Ctrl_Message2.ColumnType = "System.Decimal";

                LinearLayout1.AddView(V2);
                V2.LayoutParameters.Height =DialogCtrl_Hight;

                scroll.AddView(LinearLayout1);

                User_Dialog ShowDialog = new User_Dialog(this,Resource.Style.MyDialog);
                ShowDialog.SetTitle("修改数量");
                // Not cancelable, so the dialog closes only through its buttons.
                ShowDialog.SetCancelable(false);
                ShowDialog.SetButton1("取消", (object se, EventArgs ev) =>
                {
                    ShowDialog.IsColse = true;
                });
                // Delete opens a second confirmation dialog and does nothing until the user
                // confirms there.
                ShowDialog.SetButton2("删除", (object se, EventArgs ev) =>
                {
                    User_Dialog DeleteDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    DeleteDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                    DeleteDialog.SetMessage("请确认是否删除？");
                    DeleteDialog.SetButton2("确定", (object se1, EventArgs ev1) =>
                    {
                        try
                        {
                            // The row is removed from DataSet_2 and from the adapter list at the
                            // same position, keeping the two aligned for later index lookups.
                            DataSet_2.Rows.RemoveAt(e.Position);
                            GoodsAdapter.GoodsList.RemoveAt(e.Position);

                            // Unlike Confirm and AddGoodsList, Delete does not refresh the summary
                            // label, so the count and sum shown there do not change.
                            GoodsAdapter.NotifyDataSetChanged();
                        }
                        catch(System.Exception Err)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, Err, "", "删除盘点日志出错", "无法删除！", true);
                        }
                    });
                    DeleteDialog.SetButton1("取消", (object se1, EventArgs ev1) => { });
                    DeleteDialog.Show();
                });
                ShowDialog.SetButton3("确定", (object se, EventArgs ev) =>
                {
                    // The current value is the starting point, so empty or unparsable text such as
                    // "1.2.3" makes the conversion below fail silently and the quantity stays
                    // unchanged.
                    double NumValue = System.Convert.ToDouble(DataSet_2.Rows[e.Position][OrderTable_Slave_ColumnName]);

                    try
                    {
                        NumValue = System.Convert.ToDouble(NewNumEText1.Text);
                    }
                    catch
                    {
                    }

                    // The value is stored as a double even though it was read from a typed text
                    // box.
                    DataSet_2.Rows[e.Position][OrderTable_Slave_ColumnName] = NumValue;
                    // Diff_Qty follows the new count. For example, Inv_Qty 5 against Book_Qty 8
                    // gives "-3".
                    ReSet_DiffQty(DataSet_2.Rows[e.Position]);
                    // The adapter item's SourceRow is the same DataRow object, so this assignment
                    // writes the value just set. NotifyDataSetChanged then redraws the list.
                    GoodsAdapter[e.Position].SourceRow[OrderTable_Slave_ColumnName] = DataSet_2.Rows[e.Position][OrderTable_Slave_ColumnName];
                    GoodsAdapter.NotifyDataSetChanged();
                });
                ShowDialog.SetMessageView(scroll);
                ShowDialog.Show();
                scroll.LayoutParameters.Height = 140;
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "修改数量出错！", "检查由于界面错误所引发问题后，请重新编辑！", false);
            }
        }

        /// <summary>
        /// 刷新事件
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (DataSet_2 != null)
            {
                int t = DataSet_2.Rows.Count;
            }
        }

        /// <summary>
        /// Asks for confirmation before loading SQLite counts. Only the confirm button runs
        /// LoadInventoryData_Click.
        /// </summary>
        private void BtnBillInput_Click(object sender, EventArgs e)
        {
            try
            {
                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                ShowDialog.SetTitle("重新盘点");
                ShowDialog.SetMessage("是否继续盘点?");
                // The load runs from the dialog's button handler on the UI thread, and the heavy
                // merge is handed to a worker thread from there.
                ShowDialog.SetButton2("确定", LoadInventoryData_Click);
                ShowDialog.SetButton1("取消", (object s1, EventArgs e1) => { });
                ShowDialog.SetCancelable(false);
                ShowDialog.Show();
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "重新盘点", "初始货单明细出错！", true);
            }
        }

        /// <summary>
        /// 载入仓库的盘点数据
        /// </summary>
        private void LoadInventoryData_Click(object sender, EventArgs e)
        {
            // Guards, in order: no second load, the SQLite table named by BarCode_ColumnName
            // exists, it has rows for this warehouse, and the rows read from
            // OrderTable_Slave_SqliteTableName are not empty. Each failed guard shows a message
            // and returns before the progress dialog opens.
            if (BillData_Refresh)
            {
                Global_Variables.FunctionSet.MessgeError(this, null, "盘点数据已载入，不能重复载入！", "", "", true);
                return;
            }

            // Single quotes are doubled so the warehouse code fits inside an SQL string literal.
            // For example, A'B becomes A''B. A null Tf2Value becomes an empty code.
            string StockCode = (Tf2Value ?? "").Replace("'", "''");

            // Checking sqlite_master first means the count query below only runs when the table
            // exists.
            if (System.Convert.ToInt32(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Sqlite,
                "select count(*) from sqlite_master where type='table' and name='" + BarCode_ColumnName + "'", true, 60, false, true)) == 0)
            {
                Global_Variables.FunctionSet.MessgeError(this, null, "没有可载入的盘点数据！", "", "", true);
                return;
            }

            // Counts rows whose Stock_Code matches this warehouse. Zero means there is nothing to
            // load for it.
            if (System.Convert.ToInt32(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Sqlite,
                "select count(*) from " + BarCode_ColumnName + " where Stock_Code='" + StockCode + "'", false, 60, false, true)) < 1)
            {
                Global_Variables.FunctionSet.MessgeError(this, null, "当前仓库没有盘点数据！", "", "", true);
                return;
            }

            // The fetched rows are read here on the UI thread and then handed to the worker as its
            // start argument.
            DataTable t = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Sqlite,
                "select * from " + OrderTable_Slave_SqliteTableName + " where Stock_Code='" + StockCode + "'", true, "", 60, false, true);
            // A null result and an empty result are treated the same.
            if (t == null || t.Rows.Count < 1)
            {
                Global_Variables.FunctionSet.MessgeError(this, null, "没有可载入的盘点数据！", "", "", true);
                return;
            }

            // The progress dialog has no button, so it stays up until Add_OrderMessageData_Handle
            // dismisses it.
            myProgress = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "取消", "正在载入数据，请稍候...");
            myProgress.IsShowBtn = false;
            myProgress.Show();

            // The parameterized start passes t to Add_OrderMessageData_Handle as an object.
            Thread myThread = new Thread(new ParameterizedThreadStart(Add_OrderMessageData_Handle));
            myThread.Start(t);
        }

        /// <summary>
        /// 保存事件
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // An empty list is not saved. The user gets a message and no thread is started.
            try
            {
                if (DataSet_2 == null || DataSet_2.Rows.Count < 1)
                {
                    FunctionSet.MessgeError(this, null, "没有盘点数据，无需保存！", "", "", true);
                    return;
                }
                // The progress dialog is dismissed by SaveData_Thread at its end.
                myProgress = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "取消", "正在保存数据，请稍候...");
                myProgress.IsShowBtn = false;
                myProgress.Show();

                // The save work runs off the UI thread.
                Thread myThread = new Thread(SaveData_Thread);
                myThread.Start();
            }
            catch (System.Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", "保存盘点单出错！", "请检查后重新保存！", true);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It resets the ERP connection, opens a transaction on
        /// DataBaseConnection.SqlConn, shows the success message and closes the activity. On an
        /// exception it shows the error, rolls back the transaction if one was opened and disposes
        /// the command. The progress dialog is dismissed in both cases.
        /// </summary>
        private void SaveData_Thread()
        {
            // The connection is reset before the command is bound to DataBaseConnection.SqlConn,
            // so the command gets the refreshed connection.
            FunctionSet.ReSet_SqlServer_Connection();    //重置ERP账套连接串
            SqlCommand Command1 = new SqlCommand("", DataBaseConnection.SqlConn);
            try
            {
                //开启事务
                Command1.Transaction = DataBaseConnection.SqlConn.BeginTransaction();

                FunctionSet.MessgeError(this, null, "盘点单保存成功！", "", "", true);
                this.Finish();
            }
            catch (System.Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", "保存数据出错", "数据保存出错,所有更改已被回滚!", true);
                // BeginTransaction may itself throw, in which case there is no transaction to roll
                // back.
                if (Command1.Transaction != null)
                {
                    Command1.Transaction.Rollback();
                }
                Command1.Dispose();
            }
            // Reached after both the success and the failure path.
            myProgress.Dismiss();
        }

        /// <summary>
        /// Worker-thread merge of the SQLite rows into DataSet_2. Each row is keyed by goods code
        /// and unit code. A match gets its counted quantity increased, and a non-match becomes a
        /// new line. Adapter changes are posted to the UI thread in row order, RefreshGoodsList is
        /// queued after them, and BillData_Refresh is set so the load cannot repeat.
        /// </summary>
        private void Add_OrderMessageData_Handle(object c)
        {
            try
            {
                // The argument is always the DataTable that LoadInventoryData_Click passed to
                // Thread.Start.
                DataTable t = (DataTable)c;

                string fliter = "";

                // Each SQLite row is merged on its own, so duplicate goods/unit rows in the source
                // add up into one line.
                for (int i = 0; i < t.Rows.Count; i++)
                {
                    // Builds the match key. For example, YDPD "A01" with Inv_Code "PCS" gives
                    // Goods_Code='A01' and Unit_Code='PCS'.
                    fliter = "Goods_Code='" + t.Rows[i]["YDPD"].ToString() +
                        "' and Unit_Code='" + t.Rows[i]["Inv_Code"].ToString() + "'";
                    // Only the first matching line is updated when more than one matches.
                    DataRow[] FilterRows = DataSet_2.Select(fliter);
                    // The index is taken from DataSet_2 so the matching adapter item can be
                    // reached through the alignment rule.
                    if (FilterRows.Length != 0)
                    {
                        //已存在则累加数量
                        int Index = DataSet_2.Rows.IndexOf(FilterRows[0]);
                        // Adds the SQLite Qty to the counted quantity. For example, 3 already
                        // counted plus Qty 2 gives 5.
                        FilterRows[0][OrderTable_Slave_ColumnName] = System.Convert.ToDouble(FilterRows[0][OrderTable_Slave_ColumnName]) + System.Convert.ToDouble(t.Rows[i]["Qty"].ToString());
                        // Diff_Qty is recomputed from the new Inv_Qty and the unchanged Book_Qty.
                        ReSet_DiffQty(FilterRows[0]);
                        // Adapter access is posted to the UI thread. Index and FilterRows are
                        // captured by the delegate for this iteration.
                        this.RunOnUiThread(delegate ()
                        {
                            GoodsAdapter[Index].SourceRow[OrderTable_Slave_ColumnName] = FilterRows[0][OrderTable_Slave_ColumnName];
                        });
                    }
                    else
                    {
                        // Maps SQLite columns to line columns: YDPD to Goods_Code, Inv_Code to
                        // Unit_Code, Qty to Inv_Qty and Stock_Qty to Book_Qty, plus the name, spec
                        // and unit-name columns.
                        DataRow OrderSlaveRow = DataSet_2.NewRow();
                        OrderSlaveRow["Goods_Code"] = t.Rows[i]["YDPD"];
                        OrderSlaveRow["Goods_Name"] = t.Rows[i]["Inv_Name"];
                        OrderSlaveRow["Goods_Std"] = t.Rows[i]["Inv_Std"];
                        OrderSlaveRow["Unit_Code"] = t.Rows[i]["Inv_Code"];
                        OrderSlaveRow["Unit_Name"] = t.Rows[i]["Unit_Name"];
                        OrderSlaveRow["Inv_Qty"] = t.Rows[i]["Qty"];
                        OrderSlaveRow["Book_Qty"] = t.Rows[i]["Stock_Qty"];
                        // Stored as text. For example, Qty 10 against Stock_Qty 12 gives "-2".
                        OrderSlaveRow["Diff_Qty"] = (System.Convert.ToDouble(OrderSlaveRow["Inv_Qty"]) - System.Convert.ToDouble(OrderSlaveRow["Book_Qty"])).ToString();
                        DataSet_2.Rows.Add(OrderSlaveRow);//将货单录入结果，更新到Dataset中
                        // The new adapter item is posted after its row is added, so items are
                        // appended in the same order as the rows.
                        this.RunOnUiThread(delegate ()
                        {
                            GridViewType NewGridViewType1 = new GridViewType();
                            NewGridViewType1.SourceRow = OrderSlaveRow;
                            NewGridViewType1.CheckedValue = false;
                            GoodsAdapter.AddItem(NewGridViewType1);
                        });
                    }
                }

                // Queued after every AddItem delegate, so the list refresh and the summary update
                // run once all items are in the adapter.
                this.RunOnUiThread(RefreshGoodsList);

                try
                {
                    //记录刷新完成
                    BillData_Refresh = true;
                }
                catch
                {
                }
                // The SQLite table is no longer needed once its rows are copied or summed into
                // DataSet_2.
                t.Dispose();
            }
            catch (System.Exception ErrMsg)
            {
                Global_Variables.FunctionSet.MessgeError(this, ErrMsg, "", "将货单明细，添加到视图中出错！", "载入盘点数据失败！", false);
            }
            // Dismissed after both the success and the error path, so the progress dialog never
            // stays up.
            myProgress.Dismiss();
        }

        /// <summary>
        /// Runs on the UI thread. It redraws the list, rebuilds the count and sum label, and
        /// returns focus to the scan field for the next scan.
        /// </summary>
        private void RefreshGoodsList()
        {
            GoodsAdapter.NotifyDataSetChanged();
            GoodsNumTextView.Text = DataSet_2.Rows.Count.ToString() + " " + GoodsSumValue(OrderTable_Slave_ColumnName, "盘点数:");
            EText_Barcode.RequestFocus();
        }

        /// <summary>
        /// Shows or hides the entry panel. Hiding it also checks Check_Barcode, which makes every
        /// completed product fill add its line at once without pressing confirm. Showing it
        /// unchecks the box again.
        /// </summary>
        private void baySlave_ImageBtn1_click(object sender, EventArgs e)
        {
            if (GroupState2)
            {
                // With the panel hidden the confirm button cannot be reached, so auto-add through
                // Check_Barcode keeps scanning usable.
                Check_Barcode.Checked = true;
                D_ImageBtn1.SetImageResource(Resource.Drawable.Group1);
                Main_Layout.RemoveView(D_Layout);
            }
            else
            {
                Check_Barcode.Checked = false;
                D_ImageBtn1.SetImageResource(Resource.Drawable.Group2);
                // The panel is reinserted at index 1 of Main_Layout with height -2 (WRAP_CONTENT),
                // restoring its place in the layout.
                Main_Layout.AddView(D_Layout, 1);
                D_Layout.LayoutParameters.Height = -2;
            }
            // The flag flips after the branch, so the next press takes the other path.
            GroupState2 = !GroupState2;
        }

        /// <summary>
        /// The confirm button adds the panel's values to the list.
        /// </summary>
        private void baySlaves_btnOver1_click(object sender, EventArgs e)
        {
            AddGoodsList();
        }

        /// <summary>
        /// The cancel button clears every control that is not marked Keep_Value, including the
        /// barcode field.
        /// </summary>
        private void baySlaves_btnClean1_click(object sender, EventArgs e)
        {
            Clear_D_CtrlListText(false, 0);
        }

        /// <summary>
        /// Copies the typed text into the ShowText of the descriptor found through the control's
        /// Tag. Any failure, such as a bad tag, is ignored.
        /// </summary>
        public void ComBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                EditText E1 = (EditText)sender;
                // The Tag is the D_CtrlList index assigned in ReSetView_D_Controls.
                int Index1 = System.Convert.ToInt16(E1.Tag);
                D_CtrlList[Index1].ShowText = E1.Text;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gaining focus opens the same chooser as a click, so moving into a choice field with the
        /// keyboard also shows its list.
        /// </summary>
        public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            // Losing focus does nothing here.
            if (e.HasFocus)
            {
                ComBox_OnClick(sender, e);
            }
        }

        /// <summary>
        /// 下拉框及日期时间选择
        /// </summary>
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            // For ComBox controls this opens the item list, and for Select controls it opens a
            // date or time picker depending on Edit_Rule. The index is remembered first so
            // ComBox_ItemSelected knows which control to update.
            try
            {
                // Only EditText controls are wired to this handler, so the cast matches the
                // senders used here.
                EditText ET1 = (EditText)sender;
                int Index1 = System.Convert.ToInt16(ET1.Tag);
                // Recorded before the read-only check, so it is updated even when no dialog opens.
                userLastClickCtrlIndex = Index1;
                //隐藏键盘
                InputMethodManager IMM = (InputMethodManager)GetSystemService(Context.InputMethodService);
                // The keyboard is hidden because these fields are filled through dialogs and not
                // by typing.
                IMM.HideSoftInputFromWindow(ET1.WindowToken, 0);
                IMM.Dispose();

                // Looked up by the same index recorded above.
                Struct_Class.CtrlMessage _Ctrl = D_CtrlList[Index1];

                // Read-only controls open no dialog.
                if (_Ctrl.IsReadOnly) { return; }

                // ComBox lists come from ComBox_Items, which Set_ComBoxItems or the batch branch
                // fill. A control that has not been filled yet has null items.
                if (_Ctrl.CtrlType.ToUpper() == "ComBox".ToUpper())
                {
                    User_Dialog dialog1 = new User_Dialog(this,Resource.Style.MyDialog);
                    dialog1.SetTitle("选择" + _Ctrl.Ctrl_DataRow["Ctrl_Title"].ToString().Trim().Replace("：", "").Replace("*", "") + "...");
                    // ComBox_ItemSelected receives the chosen position.
                    dialog1.SetListView_CheckBox(_Ctrl.ComBox_Items, ComBox_ItemSelected, false, false, true);
                    dialog1.Show();
                }

                // Select controls pick a date or a time. Edit_Rule decides which picker opens.
                if (_Ctrl.CtrlType.ToUpper() == "Select".ToUpper())
                {
                    EditText EditText1 = (EditText)_Ctrl.CtrlName;
                    DateTime NowTime;
                    // Text already in the field seeds the picker. Otherwise the bill start date is
                    // used.
                    if (EditText1.Text != "")
                    {
                        NowTime = Convert.ToDateTime(EditText1.Text);
                    }
                    else
                    {
                        // CommonVariable.Bill_StartDate seeds the date picker when the field is
                        // empty.
                        NowTime = CommonVariable.Bill_StartDate;
                    }

                    // An empty rule and both date rules open the date picker.
                    if (_Ctrl.Ctrl_DataRow["Edit_Rule"].ToString() == "" || _Ctrl.Ctrl_DataRow["Edit_Rule"].ToString().ToUpper() == "DataRule_yyyyMMdd".ToUpper() || _Ctrl.Ctrl_DataRow["Edit_Rule"].ToString().ToUpper() == "DataRule_yyyy-MM-dd".ToUpper())
                    {
                        var NewDataPicker = new DatePicker(this);
                        NewDataPicker.CalendarViewShown = false;
                        NewDataPicker.DateTime = NowTime;
                        User_Dialog ShowDialog = new User_Dialog(this,Resource.Style.MyDialog);
                        ShowDialog.SetTitle("选择" + _Ctrl.Ctrl_DataRow["Ctrl_Title"].ToString().Trim().Replace("：", "").Replace("*", "") + "...");
                        ShowDialog.SetMessageView(NewDataPicker);

                        ShowDialog.SetButton1("取消", (object s1, EventArgs e1) => { });
                        ShowDialog.SetButton2("今天", (object s1, EventArgs e1) =>
                        {
                            EditText1.Text = DateTime.Today.ToString("yyyy-MM-dd");
                            _Ctrl.ShowText = EditText1.Text;
                        });
                        ShowDialog.SetButton3("确定", (object s1, EventArgs e1) =>
                        {
                            // The yyyyMMdd rule adds the current time of day after the picked
                            // date, giving "yyyy-MM-dd HH:mm:ss". The other rules store the date
                            // only.
                            if (_Ctrl.Ctrl_DataRow["Edit_Rule"].ToString().ToUpper() == "DataRule_yyyyMMdd".ToUpper())
                            {
                                EditText1.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                                _Ctrl.ShowText = EditText1.Text;
                            }
                            else
                            {
                                EditText1.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                                _Ctrl.ShowText = EditText1.Text;
                            }
                        });
                        ShowDialog.Show();
                    }

                    // The HH:mm rule opens a 24-hour time picker seeded from the field or from the
                    // current time.
                    if (_Ctrl.Ctrl_DataRow["Edit_Rule"].ToString().ToUpper() == "DataRule_HH:mm".ToUpper())
                    {
                        DateTime NowTime1;

                        // Existing text must parse as a time. If it does not, the exception
                        // reaches the outer catch and no picker opens.
                        if (EditText1.Text != "")
                        {
                            NowTime1 = Convert.ToDateTime(EditText1.Text);
                        }
                        else
                        {
                            NowTime1 = DateTime.Now;
                        }

                        var NewTimePicker = new TimePicker(this);
                        // The 24-hour view keeps the picked hour in the 0 to 23 range written
                        // below.
                        NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);

                        NewTimePicker.CurrentHour = new Java.Lang.Integer(NowTime1.Hour);
                        NewTimePicker.CurrentMinute = new Java.Lang.Integer(NowTime1.Minute);

                        User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowDialog.SetTitle("选择" + _Ctrl.Ctrl_DataRow["Ctrl_Title"].ToString().Trim().Replace("：", "").Replace("*", "") + "...");
                        ShowDialog.SetMessageView(NewTimePicker);
                        ShowDialog.SetButton1("取消", (object s1, EventArgs e1) => { });
                        // "Now" fills the field with the current time as two-digit hours and
                        // minutes.
                        ShowDialog.SetButton2("此刻", (object s1, EventArgs e1) =>
                        {
                            EditText1.Text = "";
                            // Zero padding gives two digits. For example, 9 hours and 5 minutes
                            // becomes "09:05".
                            if (DateTime.Now.Hour < 10)
                            {
                                EditText1.Text = EditText1.Text + "0" + DateTime.Now.Hour.ToString();
                            }
                            else
                            {
                                EditText1.Text = DateTime.Now.Hour.ToString();
                            }

                            EditText1.Text = EditText1.Text + ":";

                            if (DateTime.Now.Minute < 10)
                            {
                                EditText1.Text = EditText1.Text + "0" + DateTime.Now.Minute.ToString();
                            }
                            else
                            {
                                EditText1.Text = EditText1.Text + DateTime.Now.Minute.ToString();
                            }

                            _Ctrl.ShowText = EditText1.Text;
                        });
                        ShowDialog.SetButton3("确定", (object s1, EventArgs e1) =>
                        {
                            EditText1.Text = "";
                            // The picker's hour and minute are padded the same way as the "Now"
                            // button, so both give HH:mm.
                            if (System.Convert.ToInt32(NewTimePicker.CurrentHour) < 10)
                            {
                                EditText1.Text = EditText1.Text + "0" + NewTimePicker.CurrentHour.ToString();
                            }
                            else
                            {
                                EditText1.Text = NewTimePicker.CurrentHour.ToString();
                            }

                            EditText1.Text = EditText1.Text + ":";

                            if (System.Convert.ToInt32(NewTimePicker.CurrentMinute) < 10)
                            {
                                EditText1.Text = EditText1.Text + "0" + NewTimePicker.CurrentMinute.ToString();
                            }
                            else
                            {
                                EditText1.Text = EditText1.Text + NewTimePicker.CurrentMinute.ToString();
                            }

                            _Ctrl.ShowText = EditText1.Text;
                        });
                        ShowDialog.Show();
                    }
                }
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "下单员程序界面，显示用户对话框时出错！", true);
            }
        }

        /// <summary>
        /// ComBBox项选择后的事件
        /// </summary>
        public void ComBox_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A null event is ignored.
            if (e == null) { return; }
            try
            {
                // The dialog event carries no control, so the index recorded when the dialog
                // opened is used.
                int Index1 = userLastClickCtrlIndex;

                Struct_Class.CtrlMessage _Ctrl = D_CtrlList[Index1];
                // A position past the last data row is the blank entry that Set_ComBoxItems
                // appends. Choosing it clears the control and sets the item index to -1.
                if (e.Position >= _Ctrl.ComBoxDataTable.Rows.Count)
                {
                    EditText EditText1 = (EditText)_Ctrl.CtrlName;
                    _Ctrl.Ctrl_SelectDataRow = null;
                    EditText1.Text = "";
                    _Ctrl.ReturnID = "";
                    _Ctrl.ShowText = EditText1.Text;
                    _Ctrl.ComBoxItem_Index = -1;
                }
                else
                {
                    // ComBox_ValueMemberPath is "first,second". Despite the local names, the
                    // second column supplies the shown text and the first supplies ReturnID,
                    // matching Set_ComBoxSelectRow.
                    string Valuemember1 = _Ctrl.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',')[1].ToString();
                    string Displaymember1 = _Ctrl.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',')[0].ToString();

                    EditText EditText2 = (EditText)_Ctrl.CtrlName;
                    _Ctrl.Ctrl_SelectDataRow = _Ctrl.ComBoxDataTable.Rows[e.Position];
                    // The field shows the text from the second column.
                    EditText2.Text = _Ctrl.Ctrl_SelectDataRow[Valuemember1].ToString();
                    // ReturnID is the first column, the id kept for building lines.
                    _Ctrl.ReturnID = _Ctrl.Ctrl_SelectDataRow[Displaymember1].ToString();
                    _Ctrl.ShowText = EditText2.Text;
                    _Ctrl.ComBoxItem_Index = e.Position;
                }
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "读取资料为控件赋值时出错！", true);
            }
        }

        /// <summary>
        /// 扫码事件
        /// </summary>
        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            // Only Enter is handled. It is consumed even when the field is empty, and every other
            // key returns false so normal typing continues.
            var keycode = e.KeyCode;
            // Scanners that end the code with Enter trigger the lookup here.
            if (keycode == Keycode.Enter)
            {
                // Blank input is ignored but still consumes the Enter key.
                if (EText_Barcode.Text.Trim() != "")
                {
                    //隐藏软键盘
                    InputMethodManager IMM = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    // The keyboard is hidden because the scan is complete.
                    IMM.HideSoftInputFromWindow(EText_Barcode.WindowToken, 0);
                    IMM.Dispose();

                    //用扫描器获得的条码，赋值给变量
                    string BarCode_String = EText_Barcode.Text.Trim();

                    // The barcode rule may rewrite the scanned text. A null result or an empty
                    // BarCodeValue keeps the raw scan.
                    BarCodeMessage BarCodeMessage1 = FunctionSet.Bill_BarCodeRule(this, BarCode_String);
                    // BarCodeMessage1 is also passed by ref to the goods lookup below.
                    if (BarCodeMessage1 != null && BarCodeMessage1.BarCodeValue != "")
                    {
                        BarCode_String = BarCodeMessage1.BarCodeValue;
                    }

                    // The event already runs on the UI thread, so this runs at once. The whole
                    // scan is selected so the next scan replaces it.
                    this.RunOnUiThread(delegate ()
                    {
                        EText_Barcode.Text = BarCode_String;
                        EText_Barcode.SetSelectAllOnFocus(true);
                        EText_Barcode.SelectAll();
                    });

                    //根据扫描到的条码获得产品信息数据表
                    DataTable BarCode_Table = User_ChangeClass.Select_GoodsMessage(this, ERP_DataBaseName, null, false, true,
                        BarCodeCtrl.Ctrl_DataRow["Goods_ColumnName"].ToString(), BarCodeCtrl.DataType, BarCode_String, "Goods_Info", ref BarCodeMessage1, "", null);

                    // Reset before the lookup so a failed scan cannot leave the previous product
                    // in place.
                    Bill_Row = null;
                    // Only the first row is used when exactly one product matches.
                    if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                    {
                        Bill_Row = BarCode_Table.Rows[0];
                    }

                    // No match shows a message and leaves the scan text selected for the next
                    // attempt.
                    if (Bill_Row == null)
                    {
                        FunctionSet.MessgeError(this, null, "未识别品类,此条码可能不被识别！\n请取消扫描频道，使用自定义规则，修改后再扫码。", "", "", true);
                        EText_Barcode.SetSelectAllOnFocus(true);
                    }
                    else if (BarCode_Table.Rows.Count > 1)
                    {
                        // The chooser reuses GridViewAdapter with the goods control's display
                        // columns.
                        List<GridViewType> CollectionList1 = new List<GridViewType>();
                        for (int i = 0; i < BarCode_Table.Rows.Count; i++)
                        {
                            GridViewType NewGridViewType1 = new GridViewType();
                            NewGridViewType1.SourceRow = BarCode_Table.Rows[i];
                            CollectionList1.Add(NewGridViewType1);
                        }
                        // GoodsCtrl must exist here. If it is null, the exception escapes this
                        // handler.
                        List<string> ShowColumnList = FunctionSet.Get_ShowColumnList(this, GoodsCtrl.Ctrl_DataRow["Show_ColumnName"].ToString(), false);
                        GridViewAdapter SelectAdapter = new GridViewAdapter(this, "", "", CollectionList1, ShowColumnList, false, false, false);

                        // A platform AlertDialog is used here instead of User_Dialog.
                        AlertDialog.Builder alert = new AlertDialog.Builder(this);
                        alert.SetTitle("选择一个产品名称.");
                        alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        // e1.Which is the picked position in BarCode_Table.
                        alert.SetAdapter(SelectAdapter, (object se, DialogClickEventArgs e1) =>
                        {
                            // The chosen product replaces Bill_Row before the panel is cleared
                            // (keeping the barcode) and refilled.
                            Bill_Row = BarCode_Table.Rows[e1.Which];
                            Clear_D_CtrlListText(false, 1);//清除项目的非只读内容
                            Set_D_Control_Data();
                        });
                        alert.SetNegativeButton("取消", (object se, DialogClickEventArgs e1) => { });
                        alert.SetCancelable(false);
                        alert.Show();
                    }
                    else
                    {
                        Clear_D_CtrlListText(false, 1);//清除项目的非只读内容
                        Set_D_Control_Data();
                    }
                }
                // Enter is always consumed once it reaches this point.
                return true;
            }

            // Non-Enter keys are passed on.
            return false;
        }

        /// <summary>
        /// 清空控件显示内容
        /// </summary>
        public void Clear_D_CtrlListText(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            // Clears ReturnID, ShowText, the field text and the choice lists of every control
            // whose Keep_Value is false. IsBarCodeOrName 1 spares the barcode control and 2 spares
            // the goods control, so a fill triggered by that control keeps it. Choice tables are
            // nulled so Set_D_Control_Data reloads them for the next product.
            try
            {
                // Controls marked Keep_Value keep their value and their loaded lists across
                // products.
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    Struct_Class.CtrlMessage _Ctrl = D_CtrlList[i];
                    // Keep_Value must convert to a boolean, otherwise the outer catch stops the
                    // clearing part-way.
                    if (!System.Convert.ToBoolean(_Ctrl.Ctrl_DataRow["Keep_Value"]))
                    {
                        // Mode 1 is used after a barcode scan, so the scanned code stays visible.
                        if (IsBarCodeOrName == 1)
                        {
                            if (_Ctrl.Equals(BarCodeCtrl))
                            {
                                continue;
                            }
                        }

                        // Mode 2 is used after a goods selection, so the chosen product stays.
                        if (IsBarCodeOrName == 2)
                        {
                            if (_Ctrl.Equals(GoodsCtrl))
                            {
                                continue;
                            }
                        }
                        // ReturnID, ShowText and the field text are cleared together so the
                        // descriptor matches what is shown.
                        _Ctrl.ReturnID = "";
                        _Ctrl.ShowText = "";
                        ((EditText)_Ctrl.CtrlName).Text = "";

                        _Ctrl.ComBoxItem_Index = -1;

                        // Disposal errors are ignored so the clearing still runs.
                        try
                        {
                            if (_Ctrl.ComBoxDataTable != null)
                            {
                                _Ctrl.ComBoxDataTable.Dispose();
                            }
                        }
                        catch
                        {
                        }

                        // The selected row's table is disposed too. For list choices this is the
                        // same table disposed just above.
                        try
                        {
                            if (_Ctrl.Ctrl_SelectDataRow != null)
                            {
                                _Ctrl.Ctrl_SelectDataRow.Table.Dispose();
                            }
                        }
                        catch
                        {
                        }
                        // Nulling these fields makes the ComBoxDataTable == null checks in
                        // Set_D_Control_Data load fresh lists.
                        _Ctrl.Ctrl_SelectDataRow = null;
                        _Ctrl.ComBoxDataTable = null;
                        _Ctrl.ComBox_Items = null;
                    }
                }
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "清空控件内容出错！", ERP_DataBaseName, true);
            }
        }

        /// <summary>
        /// 根据产品资料为记录项控件赋值
        /// </summary>
        private void Set_D_Control_Data()
        {
            // Walks D_CtrlList in order and fills each control from Bill_Row according to its
            // ColumnType. Batch and stock-number controls read the warehouse, position and batch
            // controls as they stand when the loop reaches them, so a control placed earlier in
            // the config sees the values left from before this fill. If Check_Barcode is checked,
            // the line is added at once.
            try
            {
                // Without a product nothing is filled, but the auto-add check below still runs and
                // AddGoodsList returns for a null Bill_Row.
                if (Bill_Row != null)
                {
                    // Each control is handled once, in list order.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        Struct_Class.CtrlMessage Ctrl_Message1 = D_CtrlList[i];
                        // ColumnType here is the descriptor field set from the config's
                        // "Execl_Type" column.
                        string Type_Class = Ctrl_Message1.ColumnType.ToString().Trim();
                        string[] MemberPath;

                        switch (Type_Class)
                        {
                            // Warehouse controls load their list once and then select the default
                            // "Stock" value, or else Bill_Row's value, and finally the first row
                            // if nothing matched.
                            case "Stock":
                            case "StockCode":
                                MemberPath = Ctrl_Message1.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',');
                                // The list is only fetched when it is missing, so a kept warehouse
                                // list is not queried again.
                                if (Ctrl_Message1.ComBoxDataTable == null)
                                {
                                    Ctrl_Message1.ComBoxDataTable = FunctionSet.ExecuteFill(this, Ctrl_Message1.Ctrl_DataRow["Sql_String"].ToString(), null, true, false);
                                    Set_ComBoxItems(Ctrl_Message1, MemberPath);
                                }
                                // A configured default warehouse takes priority over Bill_Row's
                                // value.
                                string DefValue = FunctionSet.Get_DefValue("Stock");
                                // A Keep_Value warehouse keeps its current choice and skips
                                // matching.
                                if (!System.Convert.ToBoolean(Ctrl_Message1.Ctrl_DataRow["Keep_Value"]))
                                {
                                    try
                                    {
                                        string SelectValue = "";
                                        // An empty default falls back to the column named by the
                                        // config row's ColumnName.
                                        if (DefValue != "")
                                        {
                                            SelectValue = DefValue;
                                        }
                                        else
                                        {
                                            SelectValue = Bill_Row[Ctrl_Message1.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                        }
                                        // The loop does not stop at the first match, so the last
                                        // matching row is the one selected.
                                        for (int j = 0; j < Ctrl_Message1.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // Values are compared against the id column named
                                            // first in ComBox_ValueMemberPath.
                                            if (SelectValue == Ctrl_Message1.ComBoxDataTable.Rows[j][MemberPath[0]].ToString())
                                            {
                                                Set_ComBoxSelectRow(Ctrl_Message1, MemberPath, j);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                try
                                {
                                    // If nothing has been selected, the first row is chosen, so a
                                    // non-empty list always ends with a choice.
                                    if (Ctrl_Message1.ShowText == "" && Ctrl_Message1.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Set_ComBoxSelectRow(Ctrl_Message1, MemberPath, 0);
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            // Positions load only when the list is missing, which after
                            // Clear_D_CtrlListText means only for controls not marked Keep_Value.
                            // The first row is then selected.
                            case "Position":
                                // An already loaded list means the user's earlier choice is kept.
                                if (Ctrl_Message1.ComBoxDataTable != null)
                                {
                                    break;
                                }
                                MemberPath = Ctrl_Message1.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',');
                                // The config row's Sql_String supplies the list query.
                                Ctrl_Message1.ComBoxDataTable = FunctionSet.ExecuteFill(this, Ctrl_Message1.Ctrl_DataRow["Sql_String"].ToString(), null, true, false);
                                Set_ComBoxItems(Ctrl_Message1, MemberPath);
                                // An empty list leaves the control blank.
                                if (Ctrl_Message1.ComBoxDataTable.Rows.Count <= 0)
                                {
                                    break;
                                }
                                Set_ComBoxSelectRow(Ctrl_Message1, MemberPath, 0);
                                break;
                            // Unit controls load the product's unit list, select the unit named by
                            // D_UnitID_ColumnName and fall back to the first unit.
                            case "Unit":
                                MemberPath = Ctrl_Message1.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',');
                                if (Ctrl_Message1.ComBoxDataTable == null)
                                {
                                    // The list comes from the product's goods id.
                                    Ctrl_Message1.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, ERP_DataBaseName, Bill_Row, Bill_Row[D_GoodsID_ColumnName].ToString());
                                    Set_ComBoxItems(Ctrl_Message1, MemberPath);
                                }
                                try
                                {
                                    // No break in the loop, so the last matching unit wins.
                                    string UnitID = Bill_Row[D_UnitID_ColumnName].ToString();
                                    for (int j = 0; j < Ctrl_Message1.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        if (UnitID == Ctrl_Message1.ComBoxDataTable.Rows[j][MemberPath[0]].ToString())
                                        {
                                            Set_ComBoxSelectRow(Ctrl_Message1, MemberPath, j);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                try
                                {
                                    if (Ctrl_Message1.ShowText == "" && Ctrl_Message1.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Set_ComBoxSelectRow(Ctrl_Message1, MemberPath, 0);
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            // Second units reload on every fill and always select the first row.
                            // Any failure leaves the control as it was.
                            case "Unit2":
                                try
                                {
                                    MemberPath = Ctrl_Message1.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',');
                                    // Loaded without the null check used for Unit, so a new
                                    // product always gets its own list.
                                    Ctrl_Message1.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, ERP_DataBaseName, Bill_Row, Bill_Row[D_GoodsID_ColumnName].ToString());
                                    Set_ComBoxItems(Ctrl_Message1, MemberPath);
                                    Set_ComBoxSelectRow(Ctrl_Message1, MemberPath, 0);
                                }
                                catch
                                {
                                }
                                break;
                            // The quantity is set to "1" first, then replaced by Default_Qty when
                            // Bill_Row has that column, so a missing column still leaves 1.
                            case "EffectiveQty":
                                Ctrl_Message1.ShowText = "1";
                                ((EditText)Ctrl_Message1.CtrlName).Text = Ctrl_Message1.ShowText;
                                try
                                {
                                    // If Default_Qty is absent, the exception is ignored and the
                                    // "1" stays.
                                    Ctrl_Message1.ShowText = Bill_Row["Default_Qty"].ToString();
                                    ((EditText)Ctrl_Message1.CtrlName).Text = Ctrl_Message1.ShowText;
                                }
                                catch
                                {
                                }
                                break;
                            // Batch controls load only for batch-managed goods whose list is not
                            // loaded yet. The first batch is selected and its BatchNo_Text values
                            // become the list items.
                            case "Bill_BatchCode":
                                Struct_Class.CtrlMessage BatchCtrl = Ctrl_Message1;
                                // BatchCtrl is passed by ref, and a false result or an existing
                                // list ends this case without a query.
                                if (!User_ChangeClass.IsBatchonType(this, ERP_DataBaseName, Bill_Row, Bill_Row[D_GoodsID_ColumnName].ToString(), ref BatchCtrl) || Ctrl_Message1.ComBoxDataTable != null)
                                {
                                    break;
                                }
                                string OrderID = "";
                                // The warehouse id comes from the warehouse control's ReturnID, or
                                // from Tf2Value when there is no warehouse control.
                                if (StockCtrl != null)
                                {
                                    OrderID = StockCtrl.ReturnID;
                                }
                                else if (Tf2Value != null)
                                {
                                    OrderID = Tf2Value;
                                }
                                string PositionID = "";
                                if (PositionCtrl != null)
                                {
                                    PositionID = PositionCtrl.ReturnID;
                                }
                                // DataSet_2 is passed along with the product, warehouse and
                                // position.
                                Ctrl_Message1.ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, ERP_DataBaseName, Bill_Row, Bill_Row[D_GoodsID_ColumnName].ToString(), OrderID, PositionID, DataSet_2, "", "", "", "", "");
                                // An empty result keeps a one-item array with no text. Unlike
                                // Set_ComBoxItems, no blank entry is added, so
                                // BatchNo_ItemSelected ignores positions past the data rows.
                                Ctrl_Message1.ComBox_Items = new string[1];
                                if (Ctrl_Message1.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Ctrl_Message1.ComBox_Items = new string[Ctrl_Message1.ComBoxDataTable.Rows.Count];
                                    try
                                    {
                                        Ctrl_Message1.Ctrl_SelectDataRow = Ctrl_Message1.ComBoxDataTable.Rows[0];
                                        Ctrl_Message1.ShowText = Ctrl_Message1.ComBoxDataTable.Rows[0]["BatchNo"].ToString();
                                        ((EditText)Ctrl_Message1.CtrlName).Text = Ctrl_Message1.ShowText;
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Item j is the display text of batch row j, so a list position
                                // maps straight to a row.
                                for (int j = 0; j < Ctrl_Message1.ComBoxDataTable.Rows.Count; j++)
                                {
                                    Ctrl_Message1.ComBox_Items[j] = Ctrl_Message1.ComBoxDataTable.Rows[j]["BatchNo_Text"].ToString();
                                }
                                break;
                            // The stock number is queried for the product using the batch
                            // control's text, Tf2Value as the warehouse, and the position
                            // control's id.
                            case "Inv_Num":
                                string BatchNo = "";
                                if (Bill_BatchNoCtrl != null)
                                {
                                    BatchNo = Bill_BatchNoCtrl.ShowText;
                                }
                                string StockPositionID = "";
                                if (PositionCtrl != null)
                                {
                                    StockPositionID = PositionCtrl.ReturnID;
                                }
                                // The result is shown directly and is not checked.
                                Ctrl_Message1.ShowText = User_ChangeClass.SelectStockNum(this, ERP_DataBaseName, Bill_Row, Bill_Row[D_GoodsID_ColumnName].ToString(), BatchNo, Tf2Value, StockPositionID, 1d, "", "", "", "");
                                ((EditText)Ctrl_Message1.CtrlName).Text = Ctrl_Message1.ShowText;
                                break;
                            // Remarks and dates are never filled from the product, so they keep
                            // whatever the user entered until a clear.
                            case "Remark":
                            case "Memo":
                            case "Product_Date":
                            case "Valid_Date":
                                break;
                            // Other controls copy from Bill_Row using Goods_ColumnName. "A,B" sets
                            // ReturnID from column A and the text from column B, while a single
                            // name sets only the text.
                            default:
                                try
                                {
                                    // An empty Goods_ColumnName leaves the control untouched.
                                    string Goods_ColumnName = Ctrl_Message1.Ctrl_DataRow["Goods_ColumnName"].ToString();
                                    if (Goods_ColumnName != "")
                                    {
                                        // With a comma the first name gives the id and the second
                                        // the shown text.
                                        if (Goods_ColumnName.Contains(","))
                                        {
                                            string[] Columns = Goods_ColumnName.Split(',');
                                            Ctrl_Message1.ShowText = Bill_Row[Columns[1]].ToString();
                                            ((EditText)Ctrl_Message1.CtrlName).Text = Ctrl_Message1.ShowText;
                                            Ctrl_Message1.ReturnID = Bill_Row[Columns[0]].ToString();
                                        }
                                        else
                                        {
                                            Ctrl_Message1.ShowText = Bill_Row[Goods_ColumnName].ToString();
                                            ((EditText)Ctrl_Message1.CtrlName).Text = Ctrl_Message1.ShowText;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;
                        }
                    }
                }
                // With auto-add on, every completed fill becomes a list line without pressing
                // confirm.
                if (Check_Barcode.Checked)
                {
                    AddGoodsList();
                }
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "读取产品资料出错！", ERP_DataBaseName, true);
            }
        }

        /// <summary>
        /// 按下拉表生成下拉项
        /// </summary>
        private void Set_ComBoxItems(Struct_Class.CtrlMessage Ctrl_Message1, string[] MemberPath)
        {
            // The list has one more entry than the table has rows, and the last entry is "". For
            // example, three rows give four items with item 3 blank. An empty table gives one
            // blank item. ComBox_ItemSelected treats the blank entry as clearing the choice.
            Ctrl_Message1.ComBox_Items = new string[1];
            if (Ctrl_Message1.ComBoxDataTable.Rows.Count > 0)
            {
                // The extra slot holds the trailing blank entry.
                Ctrl_Message1.ComBox_Items = new string[Ctrl_Message1.ComBoxDataTable.Rows.Count + 1];
            }
            for (int j = 0; j < Ctrl_Message1.ComBoxDataTable.Rows.Count; j++)
            {
                Ctrl_Message1.ComBox_Items[j] = Ctrl_Message1.ComBoxDataTable.Rows[j][MemberPath[1]].ToString();
            }
            // Written at index Rows.Count, which is the last slot in both array sizes.
            Ctrl_Message1.ComBox_Items[Ctrl_Message1.ComBoxDataTable.Rows.Count] = "";
        }

        /// <summary>
        /// 选中下拉表的指定行
        /// </summary>
        private void Set_ComBoxSelectRow(Struct_Class.CtrlMessage Ctrl_Message1, string[] MemberPath, int RowIndex)
        {
            // Keeps ReturnID, ShowText, the selected row, the index and the field text in step.
            // The first MemberPath name is the id and the second is the text.
            Ctrl_Message1.ReturnID = Ctrl_Message1.ComBoxDataTable.Rows[RowIndex][MemberPath[0]].ToString();
            Ctrl_Message1.ShowText = Ctrl_Message1.ComBoxDataTable.Rows[RowIndex][MemberPath[1]].ToString();
            Ctrl_Message1.Ctrl_SelectDataRow = Ctrl_Message1.ComBoxDataTable.Rows[RowIndex];
            Ctrl_Message1.ComBoxItem_Index = RowIndex;
            ((EditText)Ctrl_Message1.CtrlName).Text = Ctrl_Message1.ShowText;
        }

        /// <summary>
        /// 创建记录列表
        /// </summary>
        private void ReSetView_D_Controls()
        {
            // Builds one table row per config row in "acLotNum" with a non-empty CtrlType.
            // temp_index counts the created controls and becomes each control's Tag, matching its
            // D_CtrlList position because each descriptor is added exactly once. Barcode and goods
            // edit fields reuse EText_Barcode and get no table row. The confirm and cancel buttons
            // are placed in the last visible row.
            DataTable dt = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["acLotNum"];
            // recordsTR starts as a detached TableRow. If no config row is visible, the buttons
            // end up in this row and are never shown.
            TableRow recordsTR = new TableRow(this);
            // Incremented once per created control, including hidden ones, so Tags stay equal to
            // list positions.
            int temp_index = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Config rows with an empty CtrlType create nothing and use no index.
                if (dt.Rows[i]["CtrlType"].ToString().Trim() != "")
                {
                    Struct_Class.CtrlMessage Ctrl_Message1 = new Struct_Class.CtrlMessage();
                    Ctrl_Message1.Ctrl_DataRow = dt.Rows[i];
                    Ctrl_Message1.CtrlType = dt.Rows[i]["CtrlType"].ToString();
                    Ctrl_Message1.DataType = "System.String";
                    Ctrl_Message1.ColumnType = dt.Rows[i]["Execl_Type"].ToString();
                    TextView Label1 = new TextView(this);

                    // Edit-type barcode or goods controls are bound to the scan field instead of a
                    // new box.
                    if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "EDIT".ToUpper())
                    {
                        // Both types set BarCodeCtrl, so in this path a goods control is also
                        // treated as the barcode control and GoodsCtrl is not set.
                        if (Ctrl_Message1.ColumnType == "Inv_Goods" || Ctrl_Message1.ColumnType == "Barcode")
                        {
                            EText_Barcode.Tag = temp_index;
                            Ctrl_Message1.CtrlName = EText_Barcode;
                            EText_Barcode.SetSingleLine(true);
                            // Key-up events from the scan field go to BarCode_KeyUpEvent.
                            EditTextKeyListener EL = new EditTextKeyListener();
                            EL.KeyUpEvent += new KeyEventHander(BarCode_KeyUpEvent);
                            EText_Barcode.SetOnKeyListener(EL);

                            BarCodeCtrl = Ctrl_Message1;
                            D_CtrlList.Add(Ctrl_Message1);
                            temp_index = temp_index + 1;
                            // The continue skips the table row, the visibility check and the
                            // ColumnType shortcut switch below.
                            continue;
                        }
                    }

                    // Each control gets its own one-row table layout, so column 1 can stretch to
                    // fill the width.
                    TableLayout TableLayout1 = new TableLayout(this);
                    TableRow TableRow1 = new TableRow(this);
                    TableLayout1.AddView(TableRow1);
                    TableLayout1.SetBackgroundResource(Resource.Drawable.Layout_Center);

                    TableRow1.AddView(Label1);
                    // The label width grows by six times the system text offset, leaving room for
                    // larger captions.
                    Label1.SetWidth(FunctionSet.GetAndroid_Width(120) + CommonVariable.System_TextSize * 6);
                    Label1.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize);
                    Label1.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                    Label1.LayoutParameters.Height = -1;
                    Label1.SetTextColor(CommonVariable.LabTextColor);
                    Label1.Background = null;
                    Label1.Text = dt.Rows[i]["Ctrl_Title"].ToString();

                    // Edit and Num types create a typing box. Read-only ones get no cursor and no
                    // keyboard.
                    if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "EDIT".ToUpper() || dt.Rows[i]["CtrlType"].ToString().ToUpper() == "Num".ToUpper())
                    {
                        EditText NewEditText1 = new EditText(this);
                        TableRow1.AddView(NewEditText1);
                        NewEditText1.TextSize = (Ctrl_TextSize + global::FentaRix.Global_Variables.CommonVariable.System_TextSize);
                        NewEditText1.LayoutParameters.Height = -1;
                        NewEditText1.LayoutParameters.Width = -1;
                        NewEditText1.Tag = temp_index;
                        NewEditText1.SetSingleLine(true);
                        Ctrl_Message1.CtrlName = NewEditText1;
                        NewEditText1.SetTextColor(CommonVariable.EditTextColor);
                        NewEditText1.SetBackgroundResource(Resource.Drawable.EditText_CSS);

                        // The ReadOnly flag both blocks input and marks the descriptor, which
                        // ComBox_OnClick and Btn_SelectClick check.
                        if (System.Convert.ToBoolean(dt.Rows[i]["ReadOnly"]))
                        {
                            NewEditText1.SetCursorVisible(false);
                            NewEditText1.InputType = InputTypes.Null;
                            Ctrl_Message1.IsReadOnly = true;
                        }
                        else
                        {
                            // Num, Edit with System.Decimal, and Edit with System.Int16 get number
                            // keyboards. Only Int16 drops the decimal flag.
                            if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "Num".ToUpper())
                            {
                                NewEditText1.InputType = InputTypes.NumberFlagDecimal | InputTypes.ClassNumber;
                            }
                            if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "Edit".ToUpper() && dt.Rows[i]["DataType"].ToString().ToUpper() == "System.Decimal".ToUpper())
                            {
                                NewEditText1.InputType = InputTypes.NumberFlagDecimal | InputTypes.ClassNumber;
                            }
                            if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "Edit".ToUpper() && dt.Rows[i]["DataType"].ToString().ToUpper() == "System.Int16".ToUpper())
                            {
                                NewEditText1.InputType = InputTypes.ClassNumber;
                            }
                        }

                        // Column 1 stretches so the box fills what the label leaves.
                        TableLayout1.SetColumnStretchable(1, true);
                        NewEditText1.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);

                        NewEditText1.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                    }

                    //可选
                    if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "ComBox".ToUpper() || dt.Rows[i]["CtrlType"].ToString().ToUpper() == "Select".ToUpper())
                    {
                        // ComBox and Select types create a box that cannot be typed into. Click
                        // and focus both open the chooser through ComBox_OnClick.
                        EditText NewEditText1 = new EditText(this);
                        TableRow1.AddView(NewEditText1);
                        NewEditText1.TextSize = (Ctrl_TextSize + global::FentaRix.Global_Variables.CommonVariable.System_TextSize);
                        NewEditText1.LayoutParameters.Height = -1;
                        NewEditText1.LayoutParameters.Width = -1;
                        NewEditText1.Tag = temp_index;
                        NewEditText1.SetSingleLine(true);
                        NewEditText1.Hint = "＜请选择" + dt.Rows[i]["Ctrl_Title"].ToString().Replace("：", "").Replace(" ", "").Replace("*", "") + "...";
                        Ctrl_Message1.CtrlName = NewEditText1;
                        NewEditText1.SetCursorVisible(false);
                        // InputType Null stops the keyboard, so values only come from the dialogs.
                        NewEditText1.InputType = InputTypes.Null;
                        // Click opens the chooser.
                        NewEditText1.Click += new EventHandler(ComBox_OnClick);
                        NewEditText1.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                        // Focus opens it too, via SelectText_FocusChange.
                        NewEditText1.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);

                        NewEditText1.SetTextColor(CommonVariable.EditTextColor);
                        NewEditText1.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                        TableLayout1.SetColumnStretchable(1, true);

                        if (System.Convert.ToBoolean(dt.Rows[i]["ReadOnly"]))
                        {
                            Ctrl_Message1.IsReadOnly = true;
                        }
                    }

                    //第三种按钮，只能选择
                    if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "Choose".ToUpper() || dt.Rows[i]["CtrlType"].ToString().ToUpper() == "SelfSelect".ToUpper() || dt.Rows[i]["CtrlType"].ToString().ToUpper() == "NumSelect".ToUpper())
                    {
                        // Choose, SelfSelect and NumSelect types create a box plus a "选择" button
                        // that opens Btn_SelectClick.
                        EditText NewEditText1 = new EditText(this);

                        TableRow1.AddView(NewEditText1);
                        NewEditText1.TextSize = (Ctrl_TextSize + global::FentaRix.Global_Variables.CommonVariable.System_TextSize);
                        NewEditText1.LayoutParameters.Height = -1;
                        NewEditText1.LayoutParameters.Width = -1;
                        NewEditText1.Tag = temp_index;
                        NewEditText1.SetSingleLine(true);
                        // Read-only controls block typing. NumSelect otherwise gets a decimal
                        // keyboard.
                        if (System.Convert.ToBoolean(dt.Rows[i]["ReadOnly"]))
                        {
                            NewEditText1.SetCursorVisible(false);
                            NewEditText1.InputType = InputTypes.Null;
                            Ctrl_Message1.IsReadOnly = true;
                        }
                        else if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "NumSelect".ToUpper())
                        {
                            // Only NumSelect gets a decimal keyboard here.
                            NewEditText1.InputType = InputTypes.NumberFlagDecimal | InputTypes.ClassNumber;
                        }

                        Ctrl_Message1.CtrlName = NewEditText1;
                        NewEditText1.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                        NewEditText1.SetTextColor(CommonVariable.EditTextColor);
                        NewEditText1.SetBackgroundResource(Resource.Drawable.EditText_CSS);

                        // Choose boxes are not mirrored into ShowText, so their value changes only
                        // through a selection.
                        if (dt.Rows[i]["CtrlType"].ToString().ToUpper() != "Choose".ToUpper())
                        {
                            NewEditText1.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                        }
                        // The button's Tag is the same index as the box's, so Btn_SelectClick
                        // finds the same descriptor.
                        Button Btn1 = new Button(this);
                        TableRow1.AddView(Btn1);
                        Btn1.LayoutParameters.Width = global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(100);
                        Btn1.LayoutParameters.Height = -1;
                        Btn1.Text = "选择";
                        Btn1.TextSize = 12;
                        // Same index as the box.
                        Btn1.Tag = temp_index;
                        TableLayout1.SetColumnStretchable(1, true);
                        Btn1.SetTextColor(CommonVariable.EditTextColor);
                        Btn1.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                        // Opens the selection screen or the batch list.
                        Btn1.Click += new EventHandler(Btn_SelectClick);
                        // The last Choose button is also kept in baySlaves_btnSelect1.
                        if (dt.Rows[i]["CtrlType"].ToString().ToUpper() == "Choose".ToUpper())
                        {
                            baySlaves_btnSelect1 = Btn1;
                        }

                        (Btn1.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(5, 5, 5, 8);
                    }

                    // Hidden controls are still added to D_CtrlList, so they take part in filling
                    // and in building lines. Only visible ones are added to the panel and become
                    // the row for the action buttons.
                    if (System.Convert.ToBoolean(dt.Rows[i]["Visible"]))
                    {
                        D_Layout.AddView(TableLayout1);
                        TableLayout1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(this.Ctrl_Hight + CommonVariable.System_TextSize * 2);
                        // recordsTR ends as the last visible row.
                        recordsTR = TableRow1;
                    }
                    // Added once per created control, in Tag order.
                    D_CtrlList.Add(Ctrl_Message1);
                    // Shortcut references are set by ColumnType. A type missing from the config
                    // leaves its field null, which later code checks before use.
                    switch (Ctrl_Message1.ColumnType)
                    {
                        case "Barcode":
                            BarCodeCtrl = Ctrl_Message1;
                            break;
                        case "Inv_Goods":
                            GoodsCtrl = Ctrl_Message1;
                            break;
                        case "Unit2":
                            Unit2Ctrl = Ctrl_Message1;
                            break;
                        case "Unit":
                            UnitCtrl = Ctrl_Message1;
                            break;
                        case "EffectiveQty":
                            EffectiveQtyCtrl = Ctrl_Message1;
                            break;
                        case "Bill_BatchCode":
                            Bill_BatchNoCtrl = Ctrl_Message1;
                            break;
                        case "Stock":
                        case "StockCode":
                            StockCtrl = Ctrl_Message1;
                            break;
                        case "Inv_Num":
                            Inv_NumCtrl = Ctrl_Message1;
                            break;
                        case "Product_Date":
                            ProductDateCtrl = Ctrl_Message1;
                            break;
                        case "Valid_Date":
                            ValidDateCtrl = Ctrl_Message1;
                            break;
                        case "Position":
                            PositionCtrl = Ctrl_Message1;
                            break;
                        default:
                            break;
                    }

                    // Tapping a label hides the keyboard.
                    Label1.Click += (object s1, EventArgs e1) =>
                    {
                        InputMethodManager IMM = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        IMM.HideSoftInputFromWindow(Label1.WindowToken, 0);
                        IMM.Dispose();
                    };
                    // Incremented once per created control.
                    temp_index = temp_index + 1;
                }
            }
            // Any failure while adding the buttons is ignored, leaving the panel without them.
            try
            {
                // Confirm and cancel are appended to the last visible row and run AddGoodsList and
                // the full clear.
                baySlave_btnOver1 = new Button(this);
                recordsTR.AddView(baySlave_btnOver1);
                baySlave_btnOver1.LayoutParameters.Width = global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(100);
                baySlave_btnOver1.LayoutParameters.Height = -1;
                baySlave_btnOver1.Text = "确定";
                baySlave_btnOver1.TextSize = 12;
                // The negative Tag keeps these buttons apart from the control indexes.
                baySlave_btnOver1.Tag = -temp_index;
                baySlave_btnOver1.SetTextColor(CommonVariable.EditTextColor);
                baySlave_btnOver1.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                baySlave_btnOver1.Click += new EventHandler(baySlaves_btnOver1_click);

                baySlaves_btnClean1 = new Button(this);
                recordsTR.AddView(baySlaves_btnClean1);
                baySlaves_btnClean1.LayoutParameters.Width = global::FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(100);
                baySlaves_btnClean1.LayoutParameters.Height = -1;
                baySlaves_btnClean1.Text = "取消";
                baySlaves_btnClean1.TextSize = 12;
                baySlaves_btnClean1.Tag = -temp_index;
                baySlaves_btnClean1.SetTextColor(CommonVariable.EditTextColor);
                baySlaves_btnClean1.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                baySlaves_btnClean1.Click += new EventHandler(baySlaves_btnClean1_click);

                (baySlave_btnOver1.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(5, 5, 5, 8);
                (baySlaves_btnClean1.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(5, 5, 5, 8);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 选择按钮事件
        /// </summary>
        public void Btn_SelectClick(object sender, EventArgs e)
        {
            // A null sender is ignored.
            if (sender == null)
            {
                return;
            }
            try
            {
                Button Btn1 = (Button)sender;
                InputMethodManager IMM = (InputMethodManager)GetSystemService(Context.InputMethodService);
                IMM.HideSoftInputFromWindow(Btn1.WindowToken, 0);
                IMM.Dispose();

                // The button's Tag indexes D_CtrlList.
                int Index1 = System.Convert.ToInt16(Btn1.Tag);
                Struct_Class.CtrlMessage _Ctrl = D_CtrlList[Index1];

                // The batch control is checked before the read-only test, so even a read-only
                // batch control opens its list. The chosen batch goes to BatchNo_ItemSelected.
                if (Bill_BatchNoCtrl != null && _Ctrl.Equals(Bill_BatchNoCtrl))
                {
                    // Recorded so BatchNo_ItemSelected knows which control to update.
                    userLastClickCtrlIndex = System.Convert.ToInt32(Btn1.Tag);
                    User_Dialog dialog1 = new User_Dialog(this, Resource.Style.MyDialog);
                    dialog1.SetTitle("选择" + _Ctrl.Ctrl_DataRow["Ctrl_Title"].ToString().Trim().Replace("：", "").Replace("*", "") + "...");
                    dialog1.SetListView_CheckBox(_Ctrl.ComBox_Items, BatchNo_ItemSelected, false, false, true);
                    dialog1.Show();
                    return;
                }

                // Other read-only controls do not open the selection screen.
                if (_Ctrl.IsReadOnly) { return; }

                // Query, filter and display columns are handed to Select_Activity through the
                // static Struct_SelectData before it starts.
                List<string> ShowColumnList = FunctionSet.Get_ShowColumnList(this, _Ctrl.Ctrl_DataRow["Show_ColumnName"].ToString(), false);
                // Filer_List and Sql_String come from the control's config row.
                Struct_SelectData.FilerList = _Ctrl.Ctrl_DataRow["Filer_List"].ToString();
                Struct_SelectData.SqlString = _Ctrl.Ctrl_DataRow["Sql_String"].ToString();
                Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                Struct_SelectData.ShowColumnList = ShowColumnList;
                // The previous selection's table is disposed before a new selection starts.
                if (Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch
                    {
                    }
                }
                Struct_SelectData.IsShowCheckBox = false;
                // Reset here. OnActivityResult returns early unless it is true when control comes
                // back.
                Struct_SelectData.IsSelect = false;

                // The control index, title, current text and select rule are passed in the bundle.
                Intent SelectIntent = new Intent(this, typeof(Select_Activity));
                Bundle SelectBundle = new Bundle();
                // Sent as "lastCtrlIndex" so the result handler can find the control again.
                SelectBundle.PutInt("lastCtrlIndex", System.Convert.ToInt16(Btn1.Tag));
                SelectBundle.PutString("Title", _Ctrl.Ctrl_DataRow["Ctrl_Title"].ToString().Trim().Replace("：", "").Replace("*", ""));
                SelectBundle.PutString("Text", ((EditText)_Ctrl.CtrlName).Text);
                try
                {
                    SelectBundle.PutString("SelectRule", _Ctrl.Ctrl_DataRow["Select_Rule"].ToString().Trim());
                }
                catch
                {
                }
                SelectIntent.PutExtras(SelectBundle);
                // Request code 0 is the only code OnActivityResult handles.
                StartActivityForResult(SelectIntent, 0);
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "打开资料选择界面出错！", true);
            }
        }

        /// <summary>
        /// 批号选择后的事件
        /// </summary>
        public void BatchNo_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A null event is ignored.
            if (e == null) { return; }
            try
            {
                // Taken from the index recorded in Btn_SelectClick.
                int Index1 = userLastClickCtrlIndex;
                Struct_Class.CtrlMessage _Ctrl = D_CtrlList[Index1];
                // Positions past the batch rows are ignored, including the empty item kept for an
                // empty list.
                if (e.Position < _Ctrl.ComBoxDataTable.Rows.Count)
                {
                    EditText EditText1 = (EditText)_Ctrl.CtrlName;
                    _Ctrl.Ctrl_SelectDataRow = _Ctrl.ComBoxDataTable.Rows[e.Position];
                    EditText1.Text = _Ctrl.Ctrl_SelectDataRow["BatchNo"].ToString();
                    _Ctrl.ReturnID = _Ctrl.Ctrl_SelectDataRow["BatchNo"].ToString();
                    _Ctrl.ShowText = EditText1.Text;
                    _Ctrl.ComBoxItem_Index = e.Position;

                    // The chosen batch also fills the stock-number control from its Stock_Num
                    // column.
                    if (Inv_NumCtrl != null)
                    {
                        Inv_NumCtrl.ShowText = _Ctrl.Ctrl_SelectDataRow["Stock_Num"].ToString();
                        Inv_NumCtrl.ReturnID = _Ctrl.Ctrl_SelectDataRow["Stock_Num"].ToString();
                        ((EditText)Inv_NumCtrl.CtrlName).Text = _Ctrl.Ctrl_SelectDataRow["Stock_Num"].ToString();
                    }
                    // Each date is set in its own try block, so a missing or unparsable date
                    // leaves that control unchanged without blocking the other one.
                    try
                    {
                        // Production and expiry dates are written as yyyy-MM-dd.
                        if (ProductDateCtrl != null)
                        {
                            // The date is parsed from text and rewritten in the yyyy-MM-dd format.
                            ProductDateCtrl.ShowText = System.Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                            ProductDateCtrl.ReturnID = System.Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                            ((EditText)ProductDateCtrl.CtrlName).Text = System.Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (ValidDateCtrl != null)
                        {
                            ValidDateCtrl.ShowText = System.Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                            ValidDateCtrl.ReturnID = System.Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                            ((EditText)ValidDateCtrl.CtrlName).Text = System.Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "选择批号出错！", ERP_DataBaseName, true);
            }
        }

        /// <summary>
        /// Hides the keyboard when an edit box loses focus. Gaining focus does nothing.
        /// </summary>
        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            // Only focus loss is handled.
            if (e.HasFocus)
            {
                return;
            }
            try
            {
                EditText ET1 = (EditText)sender;
                InputMethodManager IMM = (InputMethodManager)GetSystemService(Context.InputMethodService);
                IMM.HideSoftInputFromWindow(ET1.WindowToken, 0);
                IMM.Dispose();
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "界面出错！", true);
            }
        }

        /// <summary>
        /// 活动回调方法，用户选择后回调处理
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // Every exception, including a null data intent, is swallowed, so a failed return
            // leaves the panel unchanged.
            try
            {
                // Only the selection screen's request code 0 is handled.
                if (requestCode == 0)
                {
                    // Struct_SelectData.IsSelect must be true, otherwise the return is ignored.
                    if (!Struct_SelectData.IsSelect) { return; }
                    // The control index comes back in the returned intent. A missing value gives
                    // -1, and the lookup then throws into the outer catch.
                    int Index1 = data.GetIntExtra("lastCtrlIndex", -1);
                    Struct_Class.CtrlMessage _Ctrl = D_CtrlList[Index1];

                    // The chosen row is taken from the static Struct_SelectData.
                    if (Struct_SelectData.Select_DataRow != null)
                    {
                        _Ctrl.Ctrl_SelectDataRow = Struct_SelectData.Select_DataRow;
                        // The id and the text columns are read separately, so a missing column
                        // reports its own name while the other value is still set.
                        try
                        {
                            // ReturnID comes from the first name in ComBox_ValueMemberPath.
                            _Ctrl.ReturnID = _Ctrl.Ctrl_SelectDataRow[_Ctrl.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',')[0].ToString()].ToString();
                        }
                        catch
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "列名称为[" + _Ctrl.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',')[0].ToString() + "]的数据在资料表中不存在！", "", "", true);
                        }

                        try
                        {
                            // ShowText comes from the second name.
                            _Ctrl.ShowText = _Ctrl.Ctrl_SelectDataRow[_Ctrl.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',')[1].ToString()].ToString();
                        }
                        catch
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "列名称为[" + _Ctrl.Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',')[1].ToString() + "]的数据在资料表中不存在！", "", "", true);
                        }

                        ((EditText)_Ctrl.CtrlName).Text = _Ctrl.ShowText;

                        // Errors in the goods refill are ignored.
                        try
                        {
                            // Choosing a product clears the panel (keeping the goods control),
                            // looks the product up by its id and refills the panel from it.
                            if (_Ctrl.Equals(GoodsCtrl))
                            {
                                // Mode 2 keeps the product just chosen.
                                Clear_D_CtrlListText(true, 2);
                                BarCodeMessage BarCodeMessage1 = null;
                                // The lookup searches the D_GoodsID_ColumnName column for the
                                // chosen ReturnID.
                                DataTable Goods_Table = User_ChangeClass.Select_GoodsMessage(this, ERP_DataBaseName, null, false, false, D_GoodsID_ColumnName, "System.String", _Ctrl.ReturnID, "Goods_Info", ref BarCodeMessage1, "", null);
                                // Reset so an unknown product cannot leave the previous one in
                                // place.
                                Bill_Row = null;
                                if (Goods_Table != null && Goods_Table.Rows.Count > 0)
                                {
                                    Bill_Row = Goods_Table.Rows[0];
                                }
                                if (Bill_Row == null)
                                {
                                    Global_Variables.FunctionSet.MessgeError(this, null, "无法识别品类！", "", "", true);
                                }
                                else
                                {
                                    Set_D_Control_Data();
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 从控件中获取数据行
        /// </summary>
        /// <returns>控件获取数据行</returns>
        private DataRow Get_ControlsNewDataRow()
        {
            // Builds the merge key from the controls whose config ColumnType is "YDPD" (ReturnID
            // as Goods_Code) or "Inv_Code" (ShowText as Unit_Code). For example, "A01" and "PCS"
            // give Goods_Code='A01' and Unit_Code='PCS'. It returns the first matching line, or
            // null when there is no match or no key control.
            string Fliter = "";
            for (int i = 0; i < D_CtrlList.Count; i++)
            {
                Struct_Class.CtrlMessage Ctrl_Message1 = D_CtrlList[i];
                // This reads the config row's "ColumnType" column, not the Execl_Type value stored
                // on the descriptor.
                if (Ctrl_Message1.Ctrl_DataRow["ColumnType"].ToString() == "YDPD")
                {
                    if (Fliter != "")
                    {
                        Fliter = Fliter + " and Goods_Code='" + Ctrl_Message1.ReturnID + "'";
                    }
                    else
                    {
                        Fliter = "Goods_Code='" + Ctrl_Message1.ReturnID + "'";
                    }
                }
                // The unit key uses the shown text, not ReturnID.
                if (Ctrl_Message1.Ctrl_DataRow["ColumnType"].ToString() == "Inv_Code")
                {
                    if (Fliter != "")
                    {
                        Fliter = Fliter + " and Unit_Code='" + Ctrl_Message1.ShowText + "'";
                    }
                    else
                    {
                        Fliter = "Unit_Code='" + Ctrl_Message1.ShowText + "'";
                    }
                }
            }

            // With no key controls the filter stays empty and null is returned, so every add
            // becomes a new line.
            if (Fliter != "")
            {
                DataRow[] DataRows1 = DataSet_2.Select(Fliter);
                // Only the first match is used.
                if (DataRows1.Length != 0) { return DataRows1[0]; }
            }
            return null;
        }

        /// <summary>
        /// 更新到记录列表
        /// </summary>
        public void AddGoodsList()
        {
            // Requires a product, a goods text and a quantity text when those controls exist. It
            // then merges into a line with the same key or adds a new one, clears the panel,
            // refreshes the summary and returns focus to the scan field.
            try
            {
                // With no product the call does nothing and shows no message.
                if (Bill_Row == null)
                {
                    return;
                }
                // The check is skipped when no goods control exists.
                if (GoodsCtrl != null && GoodsCtrl.ShowText == "")
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "请选择产品！", "", "", true);
                    return;
                }
                // The check is skipped when no quantity control exists.
                if (EffectiveQtyCtrl != null && EffectiveQtyCtrl.ShowText == "")
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "请输入数量！", "", "", true);
                    return;
                }

                //判断KEY是否存在
                DataRow UpdataDataRow = Get_ControlsNewDataRow();
                // A missing key line means a new line, and an existing one has the quantity added
                // to it.
                if (UpdataDataRow == null)
                {
                    //不存在则增加新行
                    GoodsList_Add();
                }
                else
                {
                    //若存在则合并
                    GoodsList_Updata(UpdataDataRow);
                }
                //清空控件
                Clear_D_CtrlListText(false, 0);
                // The summary is rebuilt after every add or merge.
                GoodsNumTextView.Text = DataSet_2.Rows.Count.ToString() + " " + GoodsSumValue(OrderTable_Slave_ColumnName, "盘点数:");
                EText_Barcode.RequestFocus();
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "添加盘点明细出错！", ERP_DataBaseName, true);
            }
        }

        /// <summary>
        /// 更新产品列表
        /// </summary>
        /// <param name="UpdateRow">被更新行</param>
        public DataRow GoodsList_Updata(DataRow UpdateRow)
        {
            try
            {
                // Index of the line in DataSet_2, which is also its adapter position.
                var Index1 = DataSet_2.Rows.IndexOf(UpdateRow);
                // Adds the entered quantity to the counted quantity. For example, 4 and "2.5" give
                // 6.5. A null quantity control or non-numeric text throws, the error is shown and
                // null is returned.
                UpdateRow[OrderTable_Slave_ColumnName] = System.Convert.ToDouble(UpdateRow[OrderTable_Slave_ColumnName]) + System.Convert.ToDouble(EffectiveQtyCtrl.ShowText);
                // Diff_Qty follows the new count.
                ReSet_DiffQty(UpdateRow);
                // The adapter item holds the same DataRow, so this writes the value just set
                // before the list is redrawn.
                GoodsAdapter[Index1].SourceRow[OrderTable_Slave_ColumnName] = UpdateRow[OrderTable_Slave_ColumnName];
                GoodsAdapter.NotifyDataSetChanged();
                return UpdateRow;
            }
            catch (System.Exception Err)
            {
                // The failure is reported and null is returned to the caller.
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "更新仓库出错！", ERP_DataBaseName, true);
                return null;
            }
        }

        /// <summary>
        /// 重新计算差异数
        /// </summary>
        private void ReSet_DiffQty(DataRow Row1)
        {
            // The difference is stored as text, with positive values meaning a surplus. For
            // example, 12 counted against 10 booked gives "2". Empty or null values throw to the
            // caller.
            Row1["Diff_Qty"] = (System.Convert.ToDouble(Row1["Inv_Qty"]) - System.Convert.ToDouble(Row1["Book_Qty"])).ToString();
        }

        /// <summary>
        /// 统计某列合计值
        /// </summary>
        public string GoodsSumValue(string ColumnName, string LabText)
        {
            try
            {
                // Starts at 0, so an empty table gives the label followed by "0".
                double SumValue = 0;
                for (int i = 0; i < DataSet_2.Rows.Count; i++)
                {
                    // Values that cannot convert, such as DBNull or text, are skipped instead of
                    // failing the sum.
                    try
                    {
                        SumValue = SumValue + System.Convert.ToDouble(DataSet_2.Rows[i][ColumnName]);
                    }
                    catch
                    {
                    }
                }
                // Rounded to two places. For example, 7.456 gives "7.46".
                return LabText + System.Math.Round(SumValue, 2).ToString();
            }
            catch
            {
                // Any other failure shows zero.
                return LabText + "0";
            }
        }

        /// <summary>
        /// 添加新产品列表行
        /// </summary>
        public DataRow GoodsList_Add()
        {
            try
            {
                // Builds a new line from the controls by their config ColumnType: YDPD fills the
                // goods code and name, Inv_Std the spec, Inv_Code the unit code and name, Qty the
                // count and Stock_Qty the book quantity. Any other ColumnType is copied into a
                // column of the same name when one exists.
                DataRow NewRow1 = DataSet_2.NewRow();
                // Every control is visited, including hidden ones, in list order.
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    // This reads the config row's "ColumnType" column, the same key used by
                    // Get_ControlsNewDataRow.
                    string Str = D_CtrlList[i].Ctrl_DataRow["ColumnType"].ToString();
                    switch (Str)
                    {
                        // The product's id becomes the goods code and its text the goods name.
                        case "YDPD":
                            NewRow1["Goods_Code"] = D_CtrlList[i].ReturnID;
                            NewRow1["Goods_Name"] = D_CtrlList[i].ShowText;
                            break;
                        case "Inv_Std":
                            NewRow1["Goods_Std"] = D_CtrlList[i].ShowText;
                            break;
                        // The unit code is the shown text. The unit name comes from the selected
                        // row's second ValueMemberPath column.
                        case "Inv_Code":
                            try
                            {
                                NewRow1["Unit_Code"] = D_CtrlList[i].ShowText;
                            }
                            catch
                            { }
                            // A unit typed without a selection leaves Unit_Name empty.
                            if (D_CtrlList[i].Ctrl_SelectDataRow != null)
                            {
                                NewRow1["Unit_Name"] = D_CtrlList[i].Ctrl_SelectDataRow[D_CtrlList[i].Ctrl_DataRow["ComBox_ValueMemberPath"].ToString().Split(',')[1]];
                            }
                            break;
                        case "Qty":
                            NewRow1["Inv_Qty"] = D_CtrlList[i].ShowText;
                            break;
                        case "Stock_Qty":
                            NewRow1["Book_Qty"] = D_CtrlList[i].ShowText;
                            break;
                        // Columns that do not exist are skipped without error.
                        default:
                            try
                            {
                                NewRow1[Str] = D_CtrlList[i].ShowText;
                            }
                            catch
                            { }
                            break;
                    }
                }
                // Inv_Qty and Book_Qty must be numeric. If either is empty, the conversion throws,
                // the error is shown and no line is added.
                NewRow1["Diff_Qty"] = (System.Convert.ToDouble(NewRow1["Inv_Qty"]) - System.Convert.ToDouble(NewRow1["Book_Qty"])).ToString();
                // The row is added before its adapter item, keeping the two in the same order.
                DataSet_2.Rows.Add(NewRow1);

                // The adapter item wraps the same DataRow, unchecked.
                GridViewType NewGridViewType1 = new GridViewType();
                NewGridViewType1.SourceRow = NewRow1;
                NewGridViewType1.CheckedValue = false;
                GoodsAdapter.AddItem(NewGridViewType1);
                GoodsAdapter.NotifyDataSetChanged();

                return NewRow1;
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "添加新货单明细出错！", ERP_DataBaseName, true);
                return null;
            }
        }

        #region 创建界面UI

        /// <summary>
        /// Shortcut references to descriptors in D_CtrlList, set by ColumnType in
        /// ReSetView_D_Controls. Each stays null when the config has no control of that type, and
        /// every use checks for null first.
        /// </summary>
        private Struct_Class.CtrlMessage Inv_NumCtrl;
        private Struct_Class.CtrlMessage ProductDateCtrl;
        private Struct_Class.CtrlMessage ValidDateCtrl;
        /// <summary>
        /// Set for Barcode types and for edit-type goods controls, and used to keep the scanned
        /// code in Clear_D_CtrlListText mode 1.
        /// </summary>
        private Struct_Class.CtrlMessage BarCodeCtrl;
        /// <summary>
        /// 产品
        /// </summary>
        private Struct_Class.CtrlMessage GoodsCtrl;
        /// <summary>
        /// Used by the second-unit case in Set_D_Control_Data.
        /// </summary>
        private Struct_Class.CtrlMessage UnitCtrl;
        private Struct_Class.CtrlMessage Unit2Ctrl;
        /// <summary>
        /// Supplies the quantity added by GoodsList_Updata and checked by AddGoodsList.
        /// </summary>
        private Struct_Class.CtrlMessage EffectiveQtyCtrl;
        /// <summary>
        /// Its text feeds the stock-number query, and Btn_SelectClick routes its button to the
        /// batch list.
        /// </summary>
        private Struct_Class.CtrlMessage Bill_BatchNoCtrl;
        /// <summary>
        /// Its ReturnID gives the warehouse for batch lookups.
        /// </summary>
        private Struct_Class.CtrlMessage StockCtrl;
        /// <summary>
        /// Its ReturnID gives the position for batch and stock-number lookups.
        /// </summary>
        private Struct_Class.CtrlMessage PositionCtrl;

        /// <summary>
        /// 伸展菜单按钮
        /// </summary>
        public ImageButton D_ImageBtn1;
        public ImageButton G_ImageBtn1;

        /// <summary>
        /// D_Layout holds the entry controls and is removed from and re-added to Main_Layout by the
        /// toggle.
        /// </summary>
        public LinearLayout D_Layout;
        public LinearLayout G_Layout;

        /// <summary>
        /// Main_Layout holds D_Layout at index 1 while the entry panel is shown.
        /// </summary>
        public LinearLayout Main_Layout;
        public ScrollView Main_ScrollView;

        /// <summary>
        /// 条码扫描编辑框
        /// </summary>
        public EditText EText_Barcode;
        /// <summary>
        /// When checked, each completed product fill adds its line at once. The panel toggle checks
        /// it while the panel is hidden.
        /// </summary>
        public CheckBox Check_Barcode;

        /// <summary>
        /// Shows the line count and the counted sum.
        /// </summary>
        public TextView GoodsNumTextView;
        /// <summary>
        /// Its items must stay in the same order as DataSet_2.Rows, because every edit, merge and
        /// delete uses one index for both.
        /// </summary>
        private GridViewAdapter GoodsAdapter;
        private ListView GoodsListView;
        #endregion
    }
}
