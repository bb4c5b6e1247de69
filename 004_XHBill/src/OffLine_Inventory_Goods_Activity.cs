/*
 * Runs the entry screen for one offline stock-count bill: it loads that bill's detail rows from
 * the local SQLite table into GoodsTable, shows them through NewAdapter, and builds input fields
 * from the configuration table in DataSet_XML_Message. A barcode Enter or a picker result sets
 * GoodsRow, Show_GoodsMessage fills the fields from it, and AddGoodsList either adds the quantity
 * to a matching goods-and-batch row or inserts a new one. Long-pressing a row edits or deletes it.
 * Each change writes the detail table and the header totals in M_TableName, and GoodsTable rows
 * and adapter items must stay aligned by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System.Data;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using FentaRix;
using Android.Views.InputMethods;

namespace XH_Bill
{
    /// <summary>
    /// Portrait-only activity. The handlers below index D_CtrlList and read the module fields, so
    /// they depend on OnCreate having run Init_CtrlLayout first.
    /// </summary>
    [Activity(Label = "离线盘点录入")]
    public class OffLine_Inventory_Goods_Activity : Activity
    {
        public short Ctrl_TextSize = 16;    //控件的文字大小
        /// <summary>
        /// Height of each input row; Init_CtrlLayout adds twice the global text-size offset and
        /// then scales the result through FunctionSet.GetAndroid_Height.
        /// </summary>
        public short Ctrl_Hight = 52; //控件高
        public short DialogCtrl_TextSize = 17; //提示框控件的文字大小
        /// <summary>
        /// The quantity-edit dialog assigns this value directly as a row height, without
        /// GetAndroid_Height scaling.
        /// </summary>
        public short DialogCtrl_Hight = 70; //提示框控件高

        /// <summary>
        /// Detail rows of this bill, filtered by client ID. Row i here is the source row of adapter
        /// item i; edit, delete and merge code look rows up by that shared position.
        /// </summary>
        DataTable GoodsTable = new DataTable(); //商品列表

        string VchType = "";    //单据类型 
        string ClientID = "";   //客户端ID
        string BillNo = "";     //编号
        string Operation = "";
        public ScrollView Main_ScrollView;
        /// <summary>
        /// One entry per configured input control. Each entry's index equals the Tag given to its
        /// EditText and its "..." button, so handlers map a view back to its entry with
        /// Convert.ToInt16(Tag).
        /// </summary>
        public List<CtrlMessage> D_CtrlList = new List<CtrlMessage>();
        #region//模块控件
        //模块控件
        CtrlMessage BarCodeCtrl;     //模块_条码
        /// <summary>
        /// Each module field points at the D_CtrlList entry whose 模块名称 matches, and it stays null
        /// when the configuration has no such row. Show_GoodsMessage, BatchNo_ItemSelected and
        /// AddGoodsList test several of them for null before use.
        /// </summary>
        CtrlMessage GoodsCtrl;       //模块_商品
        CtrlMessage UnitCtrl;        //模块_单位
        CtrlMessage AuxUnitCtrl;     //模块_辅单位
        CtrlMessage QtyCtrl;         //模块_数量
        CtrlMessage BatchCtrl;       //模块_批次
        CtrlMessage LocationCtrl;    //模块_库位
        CtrlMessage ProduceDateCtrl; //模块_生产日期
        CtrlMessage ExpireDateCtrl;  //模块_失效日期
        CtrlMessage StoreCtrl;       //模块_仓库
        CtrlMessage StockQtyCtrl;    //模块_库存数量
        #endregion //模块控件
        ImageButton btnHide;
        ImageButton btnShow;
        /// <summary>
        /// T1 hosts the goods list view. T3 holds the input rows, and HideButton_Click removes it
        /// from M1 or puts it back.
        /// </summary>
        LinearLayout T1;
        LinearLayout T3;
        LinearLayout M1;
        Button btnAdd;
        Button btnClear;
        Button btnSelect;

        //条码框
        public EditText EText_Barcode;
        /// <summary>
        /// When checked, Show_GoodsMessage calls AddGoodsList as soon as the fields are filled, so
        /// a scan adds a line without pressing 确定. HideButton_Click sets it together with the
        /// visibility of the input area.
        /// </summary>
        public CheckBox Check_Barcode;

        //商品列表数量
        public TextView GoodsNumTextView;

        /// <summary>
        /// Items are created in the same order as GoodsTable rows, and new rows are appended to
        /// both, so an index into one is valid for the other.
        /// </summary>
        public GridViewAdapter NewAdapter;
        public ListView Goods_ListView;

        /// <summary>
        /// Set only when the "IsReadOnly" extra equals "1"; it blocks the long-press editor and
        /// AddGoodsList.
        /// </summary>
        bool IsReadOnly = false;

        //当前选中的商品
        DataRow GoodsRow;

        /// <summary>
        /// Passed as the query kind to every User_ChangeClass lookup for units, batches and stock.
        /// </summary>
        string QueryType = "单据分录";

        /// <summary>
        /// True while the input area T3 is attached to M1; HideButton_Click flips it on each click.
        /// </summary>
        public bool GroupState2 = true;

        /// <summary>
        /// Column of GoodsRow that holds the goods ID for unit, batch and stock lookups. It is read
        /// from the settings table and has no fallback, so it stays empty if the setting is
        /// missing.
        /// </summary>
        string GoodsIDColumn = "";
        string UnitColumn = "";
        string D_TableName = "";
        /// <summary>
        /// Header table whose 品数 and 总数 columns are kept in step with the detail rows. It has no
        /// fallback value.
        /// </summary>
        public string M_TableName = "";

        /// <summary>
        /// Raw setting text for the list columns; when empty, ShowList falls back to three fixed
        /// columns.
        /// </summary>
        public string D_ShowList = "";
        public string Check_QtyColumn = "";
        public string Store_QtyColumn = "";

        /// <summary>
        /// Column names each list row displays, passed to the adapter in OnCreate.
        /// </summary>
        public List<string> ShowList = new List<string>();

        /// <summary>
        /// Index into D_CtrlList of the control that opened a list dialog. The item-selected
        /// callbacks receive only the clicked position, so they read the target control from here.
        /// It starts at -1 until a dialog sets it.
        /// </summary>
        int SelectIndex = -1;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, for example
        /// a'b becomes a''b. A null value becomes an empty string.
        /// </summary>
        static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.OffLine_Inventory_Goods);
            RequestedOrientation = ScreenOrientation.Portrait;
            // Each extra is read in its own try. GetStringExtra returns null for a missing key, so
            // VchType, ClientID or BillNo can end up null. SqlValue later turns a null ClientID
            // into an empty string in queries.
            try
            {
                VchType = Intent.GetStringExtra("VchType");
            }
            catch { }
            try
            {
                ClientID = Intent.GetStringExtra("客户端ID");
            }
            catch { }
            try
            {
                BillNo = Intent.GetStringExtra("编号");
            }
            catch { }
            // Concatenating a null BillNo gives just the prefix, because C# string concatenation
            // treats null as empty.
            Title = "盘点单：" + BillNo;
            try
            {
                if (Intent.GetStringExtra("IsReadOnly") == "1")
                {
                    IsReadOnly = true;
                }
            }
            catch { }
            try
            {
                Check_Barcode = FindViewById<CheckBox>(Resource.Id.OffLine_Goods_D_CheckBox);
                Main_ScrollView = FindViewById<ScrollView>(Resource.Id.OffLine_Goods_Main_ScrollView);
                EText_Barcode = FindViewById<EditText>(Resource.Id.OffLine_Goods_D_BarCode);
                btnHide = FindViewById<ImageButton>(Resource.Id.OffLine_Goods_D_Btn);
                btnShow = FindViewById<ImageButton>(Resource.Id.OffLine_Goods_G_Btn);
                GoodsNumTextView = FindViewById<TextView>(Resource.Id.OffLine_Goods_TxtNum);
                TextView GoodsLabel = FindViewById<TextView>(Resource.Id.OffLine_Goods_D_Text1);
                TextView ListLabel1 = FindViewById<TextView>(Resource.Id.OffLine_Goods_G_Text1);
                TextView ListLabel2 = FindViewById<TextView>(Resource.Id.OffLine_Goods_G_Text2);
                M1 = FindViewById<LinearLayout>(Resource.Id.OffLine_Goods_Main_Layout);
                T3 = FindViewById<LinearLayout>(Resource.Id.OffLine_Goods_D_Layout);
                T1 = FindViewById<LinearLayout>(Resource.Id.OffLine_Goods_G_Layout);
                // The list view is built in code with the page's scroll view and added to T1. The
                // sizes of -1 are MATCH_PARENT, so it fills T1.
                Goods_ListView = new User_ListView(this, Main_ScrollView);
                T1.AddView(Goods_ListView);
                Goods_ListView.LayoutParameters.Height = -1;
                Goods_ListView.LayoutParameters.Width = -1;
                // The collapse button and the goods label both toggle the input area.
                btnHide.Click += HideButton_Click;
                GoodsLabel.Click += HideButton_Click;
                // Settings come from row 0 of the "离线盘点设置" table. Any failure, such as a missing
                // table, row or column, is swallowed. Fields read before the failure keep their
                // values and the rest stay empty for the defaults below.
                try
                {
                    DataTable SetTable = CommonVariable.DataSet_XML_Message.Tables["离线盘点设置"];
                    M_TableName = SetTable.Rows[0]["M_TableName"].ToString();
                    D_TableName = SetTable.Rows[0]["D_TableName"].ToString();
                    D_ShowList = SetTable.Rows[0]["D_ShowList"].ToString();
                    Check_QtyColumn = SetTable.Rows[0]["Check_QtyColumn"].ToString();
                    Store_QtyColumn = SetTable.Rows[0]["Store_QtyColumn"].ToString();
                    GoodsIDColumn = SetTable.Rows[0]["GoodsIDColumn"].ToString();
                    UnitColumn = SetTable.Rows[0]["UnitColumn"].ToString();
                }
                catch { }
                // Fallback table and column names for when the settings are absent. M_TableName,
                // GoodsIDColumn and UnitColumn have no fallback.
                if (D_TableName == "")
                {
                    D_TableName = "OffLine_Inventory_Goods";
                }
                if (Check_QtyColumn == "")
                {
                    Check_QtyColumn = "数量";
                }
                if (Store_QtyColumn == "")
                {
                    Store_QtyColumn = "库存数量";
                }
                if (D_ShowList == "")
                {
                    ShowList.Add("物料名称");
                    ShowList.Add("批次");
                    ShowList.Add("数量");
                }
                else
                {
                    ShowList = FunctionSet.Get_ShowColumnList(this, D_ShowList, false);
                }
                FunctionSet.ReSetView_TextSize(FindViewById<RelativeLayout>(Resource.Id.OffLine_Inventory_Goods_frameLayout10), -100);
                // Loads only the detail rows whose 客户端ID equals this bill's client ID, so one
                // local table can hold lines for several bills.
                GoodsTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Local, "select * from " + D_TableName + " where 客户端ID='" + SqlValue(ClientID) + "'", true, "", 60, false, true);
                List<GridViewType> GoodsList = new List<GridViewType>();
                // Each row is wrapped unchecked in its original order, which keeps adapter
                // positions equal to GoodsTable positions.
                for (int i = 0; i < GoodsTable.Rows.Count; i++)
                {
                    GridViewType NewGoodsListValue = new GridViewType();
                    NewGoodsListValue.SourceRow = GoodsTable.Rows[i];
                    NewGoodsListValue.CheckedValue = false;
                    GoodsList.Add(NewGoodsListValue);
                }
                NewAdapter = new GridViewAdapter(this, Check_QtyColumn, Store_QtyColumn, GoodsList, ShowList, false, false, false);
                NewAdapter.Lab_TextSize = NewAdapter.Lab_TextSize + CommonVariable.System_TextSize;
                Goods_ListView.Adapter = NewAdapter;
                // Shows the row count and the quantity total. For example, three rows with
                // quantities 2, 5 and 1.5 display "3 总数:8.5".
                GoodsNumTextView.Text = GoodsTable.Rows.Count.ToString() + " " + GoodsSumValue(Check_QtyColumn, "总数:");
                Goods_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                // Must run after T3 and EText_Barcode are found, because it adds rows to T3 and
                // binds the barcode box to a control entry.
                Init_CtrlLayout();
                // Each label's current pixel size is converted through
                // FunctionSet.TextSize_PX_TO_DB, and the global text-size offset is added.
                GoodsLabel.TextSize = FunctionSet.TextSize_PX_TO_DB(GoodsLabel.TextSize) + CommonVariable.System_TextSize;
                ListLabel1.TextSize = FunctionSet.TextSize_PX_TO_DB(ListLabel1.TextSize) + CommonVariable.System_TextSize;
                ListLabel2.TextSize = FunctionSet.TextSize_PX_TO_DB(ListLabel2.TextSize) + CommonVariable.System_TextSize;
                GoodsNumTextView.TextSize = FunctionSet.TextSize_PX_TO_DB(GoodsNumTextView.TextSize) + CommonVariable.System_TextSize;
                EText_Barcode.TextSize = FunctionSet.TextSize_PX_TO_DB(EText_Barcode.TextSize) + CommonVariable.System_TextSize;
                Check_Barcode.TextSize = FunctionSet.TextSize_PX_TO_DB(Check_Barcode.TextSize) + CommonVariable.System_TextSize;
                EText_Barcode.SetBackgroundResource(FentaRix.Resource.Drawable.EditText_CSS);
                Goods_ListView.ItemLongClick += GoodsList_ItemLongClick;
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "", "初始化盘点录入时发生错误。", true);
            }
        }

        //事件_长按选中项
        void GoodsList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                // The check comes first, so a read-only bill never opens the editor.
                if (IsReadOnly)
                {
                    FunctionSet.MessgeError(this, null, "只读状态，不允许修改！", "", "", true);
                    return;
                }
                // The row index at press time. The button delegates capture it and pass it to
                // Save_GoodsQty or Confirm_DeleteGoods, which use it on both GoodsTable and the
                // adapter.
                int Position = e.Position;
                ScrollView NewScrollView = new ScrollView(this);
                LinearLayout NewLayout = new LinearLayout(this);
                NewLayout.Orientation = Orientation.Vertical;

                //原数量
                CtrlMessage OldCtrlMessage = new CtrlMessage();
                LinearLayout OldRow = new LinearLayout(this);
                TextView OldLabel = new TextView(this);
                OldRow.AddView(OldLabel);
                OldLabel.Text = "原数量：";
                OldLabel.Gravity = GravityFlags.Center;
                OldLabel.LayoutParameters.Height = -1;
                OldLabel.SetWidth(120);
                OldLabel.SetTextColor(CommonVariable.LabTextColor);
                EditText OldNumEText = new EditText(this);
                OldRow.AddView(OldNumEText);
                OldNumEText.TextSize = DialogCtrl_TextSize + CommonVariable.System_TextSize;
                OldNumEText.LayoutParameters.Height = -1;
                OldNumEText.LayoutParameters.Width = -1;
                OldNumEText.Tag = 1;
                OldNumEText.SetSingleLine(true);
                OldNumEText.Text = GoodsTable.Rows[Position][Check_QtyColumn].ToString();
                OldNumEText.Background = null;
                OldNumEText.SetCursorVisible(false);
                OldNumEText.SetTextColor(CommonVariable.EditTextColor);
                OldNumEText.InputType = InputTypes.Null;
                OldNumEText.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                OldCtrlMessage.CtrlName = OldNumEText;
                OldCtrlMessage.ColumnType = "原数量";
                NewLayout.AddView(OldRow);
                OldRow.LayoutParameters.Height = DialogCtrl_Hight;

                //新数量
                CtrlMessage NewCtrlMessage = new CtrlMessage();
                LinearLayout NewRow = new LinearLayout(this);
                TextView NewLabel = new TextView(this);
                NewRow.AddView(NewLabel);
                NewLabel.Text = "新数量：";
                NewLabel.Gravity = GravityFlags.Center;
                NewLabel.LayoutParameters.Height = -1;
                NewLabel.SetWidth(120);
                NewLabel.SetTextColor(CommonVariable.LabTextColor);
                EditText NewNumEText = new EditText(this);
                NewRow.AddView(NewNumEText);
                NewNumEText.TextSize = DialogCtrl_TextSize + CommonVariable.System_TextSize;
                NewNumEText.LayoutParameters.Height = -1;
                NewNumEText.LayoutParameters.Width = -1;
                NewNumEText.Tag = 1;
                NewNumEText.SetSingleLine(true);
                NewNumEText.Text = GoodsTable.Rows[Position][Check_QtyColumn].ToString();
                NewNumEText.Background = null;
                NewNumEText.SetCursorVisible(true);
                NewNumEText.SetTextColor(CommonVariable.EditTextColor);
                NewNumEText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                NewNumEText.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                NewCtrlMessage.CtrlName = NewNumEText;
                NewCtrlMessage.ColumnType = "新数量";
                NewLayout.AddView(NewRow);
                NewRow.LayoutParameters.Height = DialogCtrl_Hight;

                NewScrollView.AddView(NewLayout);
                // The dialog cannot be dismissed by back or an outside tap, so the user must pick
                // 取消, 删除 or 保存. 删除 goes through a second confirmation before any data changes.
                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                ShowDialog.SetTitle("修改数量");
                ShowDialog.SetCancelable(false);
                ShowDialog.SetButton1("取消", delegate
                {
                    ShowDialog.IsColse = true;
                });
                ShowDialog.SetButton2("删除", delegate
                {
                    Confirm_DeleteGoods(Position);
                });
                ShowDialog.SetButton3("保存", delegate
                {
                    Save_GoodsQty(Position, NewNumEText);
                });
                ShowDialog.SetMessageView(NewScrollView);
                ShowDialog.Show();
                // A fixed height for the two-row area, assigned after the dialog is shown.
                NewScrollView.LayoutParameters.Height = 140;
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "修改数量时发生错误。", "商品列表", false);
            }
        }

        //保存修改的数量
        void Save_GoodsQty(int Position, EditText NewNumEText)
        {
            // Starts from the stored quantity, so text that does not parse (for example "abc")
            // leaves the quantity unchanged and the header total moves by zero.
            double NewQty = Convert.ToDouble(GoodsTable.Rows[Position][Check_QtyColumn]);
            try
            {
                NewQty = Convert.ToDouble(NewNumEText.Text);
            }
            catch { }
            // The header total is adjusted by difference rather than recomputed. For example, old
            // 5 and new 8 give "总数=总数-5+8". 品数 is not touched, because no row is added or removed.
            string OldQty = GoodsTable.Rows[Position][Check_QtyColumn].ToString();
            string GoodsID = GoodsTable.Rows[Position]["物料ID"].ToString();
            string BatchNo = GoodsTable.Rows[Position]["批次"].ToString();
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Local, "update " + M_TableName + " set 总数=总数-" + OldQty + "+" + NewQty
                + " where 客户端ID='" + SqlValue(ClientID) + "'", true, 60, false, true);
            // Updates every detail row of this bill with the same goods ID and batch. This is the
            // key Find_GoodsRow uses when it merges scans.
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Local, "update " + D_TableName + " set " + Check_QtyColumn + "=" + NewQty
                + " where 客户端ID='" + SqlValue(ClientID) + "' and 物料ID='" + SqlValue(GoodsID) + "' and 批次='" + SqlValue(BatchNo) + "'", true, 60, false, true);
            // Both the table row and the adapter item's source row get the new value before the
            // list is redrawn.
            GoodsTable.Rows[Position][Check_QtyColumn] = NewQty;
            NewAdapter[Position].SourceRow[Check_QtyColumn] = NewQty;
            NewAdapter.NotifyDataSetChanged();
        }

        //确认删除
        void Confirm_DeleteGoods(int Position)
        {
            // A second confirmation. Only 确定 calls Delete_Goods; 取消 closes without changes.
            User_Dialog AlertS = new User_Dialog(this, Resource.Style.MyDialog);
            AlertS.SetTitle(Android.Resource.String.DialogAlertTitle);
            AlertS.SetMessage("确认删除命令！");
            AlertS.SetButton2("确定", delegate
            {
                Delete_Goods(Position);
            });
            AlertS.SetButton1("取消", delegate { });
            AlertS.Show();
        }

        //删除商品
        void Delete_Goods(int Position)
        {
            try
            {
                // Quantity, goods ID and batch are read before the row is removed, because the SQL
                // needs them.
                string OldQty = GoodsTable.Rows[Position][Check_QtyColumn].ToString();
                string GoodsID = GoodsTable.Rows[Position]["物料ID"].ToString();
                string BatchNo = GoodsTable.Rows[Position]["批次"].ToString();
                // The header loses one item and this row's quantity. For example, deleting a row
                // of 4 from a header of 3 items and total 10 leaves 2 items and total 6.
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Local, "update " + M_TableName + " set 品数=品数-1,总数=总数-" + OldQty
                    + " where 客户端ID='" + SqlValue(ClientID) + "'", true, 60, false, true);
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Local, "delete from " + D_TableName
                    + " where 客户端ID='" + SqlValue(ClientID) + "' and 物料ID='" + SqlValue(GoodsID) + "' and 批次='" + SqlValue(BatchNo) + "'", true, 60, false, true);
                // The row is removed from GoodsTable and from the adapter list at the same
                // position, so the two stay aligned.
                GoodsTable.Rows.RemoveAt(Position);
                NewAdapter.GoodsList.RemoveAt(Position);
                NewAdapter.NotifyDataSetChanged();
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "删除时发生错误。", "商品列表", true);
            }
        }

        void HideButton_Click(object sender, EventArgs e)
        {
            // When the area is shown, hiding it also checks Check_Barcode, so scans add lines
            // directly. Showing it again unchecks the box and reinserts T3 at index 1 of M1 with
            // WRAP_CONTENT (-2) height.
            if (GroupState2)
            {
                Check_Barcode.Checked = true;
                btnHide.SetImageResource(Resource.Drawable.Group1);
                M1.RemoveView(T3);
            }
            else
            {
                Check_Barcode.Checked = false;
                btnHide.SetImageResource(Resource.Drawable.Group2);
                M1.AddView(T3, 1);
                T3.LayoutParameters.Height = -2;
            }
            GroupState2 = !GroupState2;
        }

        /// <summary>
        /// Copies typed text into the entry's ShowText, which AddGoodsList and GoodsList_Add read.
        /// Any failure, such as a Tag that is not a number, is ignored.
        /// </summary>
        public void ComBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                EditText NewEgdit = (EditText)sender;
                int index = Convert.ToInt16(NewEgdit.Tag);
                D_CtrlList[index].ShowText = NewEgdit.Text;
            }
            catch { }
        }

        /// <summary>
        /// Gaining focus opens the same picker as a click, so moving into the field with the
        /// keyboard also shows the dialog.
        /// </summary>
        public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus)
            {
                ComBox_OnClick(sender, e);
            }
        }

        /// <summary>
        /// 下拉列表框鼠标单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            try
            {
                EditText NewEgdit = (EditText)sender;
                int index = Convert.ToInt16(NewEgdit.Tag);
                // Recorded before anything else, because ComBox_ItemSelected reads SelectIndex to
                // find which control the chosen item belongs to.
                SelectIndex = index;
                //关闭软键盘
                InputMethodManager imn = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imn.HideSoftInputFromWindow(NewEgdit.WindowToken, HideSoftInputFlags.None);
                imn.Dispose();
                CtrlMessage NewCtrlMessage = D_CtrlList[index];

                if (NewCtrlMessage.IsReadOnly)
                {
                    return;
                }
                // The list dialog shows ComBox_Items, which Load_ComBoxItems builds with a
                // trailing blank entry used for clearing. The title drops the "[必选]" and "[错误]"
                // markers from the display name.
                if (NewCtrlMessage.CtrlType.ToUpper() == "TCheckedListBox".ToUpper())
                {
                    User_Dialog NewDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    NewDialog.SetTitle("请选择" + NewCtrlMessage.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("[必选]", "").Replace("[错误]", "") + "：");

                    NewDialog.SetListView_CheckBox(NewCtrlMessage.ComBox_Items, new EventHandler<AdapterView.ItemClickEventArgs>(ComBox_ItemSelected), false, false, true);
                    NewDialog.Show();
                }
                // A TListBox is a date or time field. Which picker it gets depends on the 列类型
                // setting.
                if (NewCtrlMessage.CtrlType.ToUpper() == "TListBox".ToUpper())
                {
                    DateTime NewDataTime;
                    EditText EditText1 = (EditText)NewCtrlMessage.CtrlName;
                    // Existing text seeds the picker; an empty field starts from
                    // CommonVariable.Bill_StartDate.
                    if (EditText1.Text != "")
                    {
                        NewDataTime = Convert.ToDateTime(EditText1.Text);
                    }
                    else
                    {
                        NewDataTime = CommonVariable.Bill_StartDate;
                    }
                    // An empty 列类型, DateTime or DataList gets a date picker with the calendar view
                    // hidden.
                    if (NewCtrlMessage.Ctrl_DataRow["列类型"].ToString() == "" || NewCtrlMessage.Ctrl_DataRow["列类型"].ToString().ToUpper() == "DateTime".ToUpper() || NewCtrlMessage.Ctrl_DataRow["列类型"].ToString().ToUpper() == "DataList".ToUpper())
                    {
                        DatePicker NewDataPicker = new DatePicker(this);
                        NewDataPicker.CalendarViewShown = false;
                        NewDataPicker.DateTime = NewDataTime;
                        User_Dialog NewDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        NewDialog.SetTitle("请选择" + NewCtrlMessage.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("[必选]", "").Replace("[错误]", "") + "：");
                        NewDialog.SetMessageView(NewDataPicker);
                        NewDialog.SetButton1("取消", delegate { return; });
                        // 清空 writes today's date rather than an empty string.
                        NewDialog.SetButton2("清空", delegate
                        {
                            EditText1.Text = DateTime.Today.ToString("yyyy-MM-dd");
                            NewCtrlMessage.ShowText = EditText1.Text;
                        });
                        NewDialog.SetButton3("确定", delegate
                        {
                            // DataList fields keep the picked date and add the current clock time,
                            // giving "yyyy-MM-dd HH:mm:ss". Other date fields store only
                            // "yyyy-MM-dd".
                            if (NewCtrlMessage.Ctrl_DataRow["列类型"].ToString().ToUpper() == "DataList".ToUpper())
                            {
                                EditText1.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                                NewCtrlMessage.ShowText = EditText1.Text;
                                return;
                            }
                            EditText1.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                            NewCtrlMessage.ShowText = EditText1.Text;
                        });

                        NewDialog.Show();
                    }
                    // Time fields use a 24-hour picker and store "HH:mm". For example, hour 9 and
                    // minute 5 become "09:05".
                    if (NewCtrlMessage.Ctrl_DataRow["列类型"].ToString().ToUpper() == "Time".ToUpper())
                    {
                        DateTime NewTime;
                        if (EditText1.Text != "")
                        {
                            NewTime = Convert.ToDateTime(EditText1.Text);
                        }
                        else
                        {
                            NewTime = DateTime.Now;
                        }
                        TimePicker NewTimePicker = new TimePicker(this);
                        NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
                        NewTimePicker.CurrentHour = Java.Lang.Integer.ValueOf(NewTime.Hour);
                        NewTimePicker.CurrentMinute = Java.Lang.Integer.ValueOf(NewTime.Minute);
                        User_Dialog NewDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        NewDialog.SetTitle("请选择" + NewCtrlMessage.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("[必选]", "").Replace("[错误]", "") + "：");
                        NewDialog.SetMessageView(NewTimePicker);
                        NewDialog.SetButton1("取消", delegate { });
                        NewDialog.SetButton2("现在", delegate
                        {
                            EditText1.Text = DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00");
                            NewCtrlMessage.ShowText = EditText1.Text;
                        });
                        NewDialog.SetButton3("确定", delegate
                        {
                            EditText1.Text = NewTimePicker.CurrentHour.IntValue().ToString("00") + ":" + NewTimePicker.CurrentMinute.IntValue().ToString("00");
                            NewCtrlMessage.ShowText = EditText1.Text;
                        });
                        NewDialog.Show();
                    }
                }
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "", "录入时发生错误。", true);
            }
        }

        /// <summary>
        /// 下拉值改变事件
        /// </summary>
        public void ComBox_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A null event is ignored. Otherwise the target control is the one ComBox_OnClick
            // recorded in SelectIndex.
            if (e == null)
            {
                return;
            }
            try
            {
                int index = SelectIndex;
                CtrlMessage NewCtrlMessage = D_CtrlList[index];

                // Positions past the last data row are the blank entry Load_ComBoxItems appends.
                // Choosing it clears the text, ReturnID, selected row and index.
                if (e.Position >= NewCtrlMessage.ComBoxDataTable.Rows.Count)
                {
                    //点击清空的
                    EditText NewComBox = (EditText)NewCtrlMessage.CtrlName;
                    NewCtrlMessage.Ctrl_SelectDataRow = null;
                    NewComBox.Text = "";
                    NewCtrlMessage.ReturnID = "";
                    NewCtrlMessage.ShowText = NewComBox.Text;
                    NewCtrlMessage.ComBoxItem_Index = -1;
                }
                else
                {
                    //选中的
                    string DisplayValue = "";
                    string ReturnValue = "";
                    // 数据表列名 holds "A,B": column A supplies ReturnID and column B the displayed
                    // text. A value without a comma throws, and the catch reports it.
                    DisplayValue = NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[1].ToString();
                    ReturnValue = NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[0].ToString();
                    EditText NewComBox = (EditText)NewCtrlMessage.CtrlName;
                    NewCtrlMessage.Ctrl_SelectDataRow = NewCtrlMessage.ComBoxDataTable.Rows[e.Position];
                    NewComBox.Text = NewCtrlMessage.Ctrl_SelectDataRow[DisplayValue].ToString();
                    NewCtrlMessage.ReturnID = NewCtrlMessage.Ctrl_SelectDataRow[ReturnValue].ToString();
                    NewCtrlMessage.ShowText = NewComBox.Text;
                    NewCtrlMessage.ComBoxItem_Index = e.Position;
                }
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "", "选择下拉值时发生错误。", true);
            }
        }

        public bool BarCode_KeyUpEvent(View v, KeyEvent e)
        {
            // Only Enter is handled. Returning true consumes it; any other key returns false and
            // gets normal handling.
            Keycode KeyCode = e.KeyCode;

            if (KeyCode == Keycode.Enter)
            {
                // An empty box still consumes Enter but does nothing.
                if (EText_Barcode.Text.Trim() != "")
                {
                    InputMethodManager imn = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imn.HideSoftInputFromWindow(EText_Barcode.WindowToken, HideSoftInputFlags.None);
                    imn.Dispose();
                    string BarCode_String = EText_Barcode.Text.Trim();
                    // The bill barcode rule can rewrite the scanned text, and a non-empty
                    // BarCodeValue replaces what is looked up and shown.
                    BarCodeMessage BarCodeRule = FunctionSet.Bill_BarCodeRule(this, BarCode_String);
                    if (BarCodeRule != null && BarCodeRule.BarCodeValue != "")
                    {
                        BarCode_String = BarCodeRule.BarCodeValue;
                    }
                    // The rewritten code is shown and fully selected, so the next scan replaces
                    // it.
                    RunOnUiThread(delegate //加入UI线程
                    {
                        EText_Barcode.Text = BarCode_String;
                        EText_Barcode.SetSelectAllOnFocus(true);
                        EText_Barcode.SelectAll();
                    });
                    DataTable BarCode_Table = new DataTable();
                    //通用 获取商品数据 方法
                    BarCode_Table = User_ChangeClass.Select_GoodsMessage(
                        this, "单据分录", null, true, true,
                        BarCodeCtrl.Ctrl_DataRow["对应列名"].ToString(), BarCodeCtrl.DataType, BarCode_String, "=", ref BarCodeRule, "", null);
                    // GoodsRow is reset for every scan and holds the first match until the user
                    // picks another.
                    GoodsRow = null;
                    if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                    {
                        GoodsRow = BarCode_Table.Rows[0];
                    }

                    if (GoodsRow == null)
                    {
                        FunctionSet.MessgeError(this, null, "用户或条码档案中没有匹配的数据。", "", "", true);
                        EText_Barcode.SetSelectAllOnFocus(true);
                    }
                    else if (BarCode_Table.Rows.Count > 1)
                    {
                        //多行数据选择窗口
                        List<GridViewType> GoodsList = new List<GridViewType>();
                        for (int i = 0; i < BarCode_Table.Rows.Count; i++)
                        {
                            GridViewType NewGoodsListValue = new GridViewType();
                            NewGoodsListValue.SourceRow = BarCode_Table.Rows[i];
                            GoodsList.Add(NewGoodsListValue);
                        }
                        List<String> SelectShowList = new List<string>();
                        SelectShowList = FunctionSet.Get_ShowColumnList(this, GoodsCtrl.Ctrl_DataRow["显示列"].ToString(), false);
                        GridViewAdapter SelectAdapter = new GridViewAdapter(this, "", "", GoodsList, SelectShowList, false, false, false);
                        AlertDialog.Builder builder = new AlertDialog.Builder(this);
                        builder.SetTitle("请选择商品条码档案");
                        builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        builder.SetAdapter(SelectAdapter, (sender, e1) =>
                        {
                            GoodsRow = BarCode_Table.Rows[e1.Which];
                            Clear_D_CtrlListText(false, 1);
                            Show_GoodsMessage();
                        });

                        builder.SetNegativeButton("取消", (sender, arge) => { });

                        builder.SetCancelable(false);

                        builder.Show();
                    }
                    else
                    {
                        // A single match clears all fields except the barcode (mode 1) and fills
                        // them from GoodsRow.
                        Clear_D_CtrlListText(false, 1);
                        Show_GoodsMessage();
                    }
                }
                return true;
            }
            return false;
        }

        //清除控件文本
        public void Clear_D_CtrlListText(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            try
            {
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage NewCtrlMessage = D_CtrlList[i];
                    //默认显示的不看，只看为空的
                    if (!Convert.ToBoolean(NewCtrlMessage.Ctrl_DataRow["默认显示"]))
                    {
                        if (IsBarCodeOrName == 1)
                        {
                            try
                            {
                                if (NewCtrlMessage.Equals(BarCodeCtrl))
                                {
                                    continue;
                                }
                            }
                            catch { }
                        }
                        if (IsBarCodeOrName == 2)
                        {
                            try
                            {
                                if (NewCtrlMessage.Equals(GoodsCtrl))
                                {
                                    continue;
                                }
                            }
                            catch { }
                        }
                        NewCtrlMessage.ReturnID = "";
                        NewCtrlMessage.ShowText = "";

                        ((EditText)NewCtrlMessage.CtrlName).Text = "";
                        NewCtrlMessage.ComBoxItem_Index = -1;
                        // The option table and the selected row's table are disposed and then
                        // nulled. Show_GoodsMessage sees null and reloads the lists for the next
                        // goods.
                        try
                        {
                            if (NewCtrlMessage.ComBoxDataTable != null)
                            {
                                NewCtrlMessage.ComBoxDataTable.Dispose();
                            }
                        }
                        catch { }
                        try
                        {
                            if (NewCtrlMessage.Ctrl_SelectDataRow != null)
                            {
                                NewCtrlMessage.Ctrl_SelectDataRow.Table.Dispose();
                            }
                        }
                        catch { }
                        NewCtrlMessage.Ctrl_SelectDataRow = null;
                        NewCtrlMessage.ComBoxDataTable = null;
                        NewCtrlMessage.ComBox_Items = null;
                    }
                }
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "清空录入内容时发生错误。", "单据分录", true);
            }
        }

        //下拉列表的显示项
        void Load_ComBoxItems(CtrlMessage NewCtrlMessage)
        {
            // Builds one more item than there are rows, with a blank last entry that
            // ComBox_ItemSelected treats as "clear". For example, 3 rows give 4 items, with "" at
            // index 3, and 0 rows give the single item "".
            int RowCount = NewCtrlMessage.ComBoxDataTable.Rows.Count;
            NewCtrlMessage.ComBox_Items = new string[1];
            if (RowCount > 0)
            {
                NewCtrlMessage.ComBox_Items = new string[RowCount + 1];
            }
            for (int i = 0; i < RowCount; i++)
            {
                // Display text comes from the second name in 数据表列名.
                NewCtrlMessage.ComBox_Items[i] = NewCtrlMessage.ComBoxDataTable.Rows[i][NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[1].ToString()].ToString();
            }
            NewCtrlMessage.ComBox_Items[RowCount] = "";
        }

        //选中下拉列表的一行
        void Select_ComBoxRow(CtrlMessage NewCtrlMessage, int RowIndex)
        {
            // ReturnID comes from the first 数据表列名 column and ShowText from the second. The
            // selected row and its index are kept for later reads such as the batch expiry date.
            string[] Columns = NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',');
            DataRow SelectRow = NewCtrlMessage.ComBoxDataTable.Rows[RowIndex];
            NewCtrlMessage.ReturnID = SelectRow[Columns[0]].ToString();
            NewCtrlMessage.ShowText = SelectRow[Columns[1]].ToString();
            NewCtrlMessage.Ctrl_SelectDataRow = SelectRow;
            NewCtrlMessage.ComBoxItem_Index = RowIndex;
            ((EditText)NewCtrlMessage.CtrlName).Text = NewCtrlMessage.ShowText;
        }

        //带出商品的默认信息
        void Show_GoodsMessage()
        {
            try
            {
                // Each control is filled in D_CtrlList order. The batch case reads the location
                // and store ReturnIDs, and the stock case reads the batch ShowText and store
                // ReturnID, so they see new values only if those controls come earlier in the
                // configuration.
                if (GoodsRow != null)
                {
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        CtrlMessage NewCtrlMessage = D_CtrlList[i];
                        string ColumnType = D_CtrlList[i].ColumnType.ToString().Trim();
                        switch (ColumnType)
                        {
                            case "模块_库位":
                            case "模块_货位":
                                {
                                    // The location list loads only when the clear step left it
                                    // null, so a 默认显示 control keeps its loaded list.
                                    if (NewCtrlMessage.ComBoxDataTable == null)
                                    {
                                        NewCtrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, NewCtrlMessage.Ctrl_DataRow["查询语句"].ToString(), null, true, false);
                                        Load_ComBoxItems(NewCtrlMessage);
                                    }
                                    // A stored default for 模块_库位 wins over GoodsRow's column named
                                    // in 真实值. The loop does not stop at the first hit, so the last
                                    // matching row is selected.
                                    string DefValue = FunctionSet.Get_DefValue("模块_库位");
                                    if (!Convert.ToBoolean(NewCtrlMessage.Ctrl_DataRow["默认显示"]))
                                    {
                                        try
                                        {
                                            string FindValue = "";
                                            if (DefValue != "")
                                            {
                                                FindValue = DefValue;
                                            }
                                            else
                                            {
                                                FindValue = GoodsRow[NewCtrlMessage.Ctrl_DataRow["真实值"].ToString()].ToString();
                                            }
                                            for (int r = 0; r < NewCtrlMessage.ComBoxDataTable.Rows.Count; r++)
                                            {
                                                if (FindValue == NewCtrlMessage.ComBoxDataTable.Rows[r][NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[0].ToString()].ToString())
                                                {
                                                    Select_ComBoxRow(NewCtrlMessage, r);
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                    try
                                    {
                                        // With nothing matched, the first location is taken, so a
                                        // non-empty list always ends with a selection.
                                        if (NewCtrlMessage.ShowText == "" && NewCtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Select_ComBoxRow(NewCtrlMessage, 0);
                                        }
                                    }
                                    catch { }
                                    break;
                                }
                            case "模块_仓库":
                                // The store list is loaded and its first row selected only once.
                                // After that, an existing table is left untouched.
                                if (NewCtrlMessage.ComBoxDataTable != null)
                                {
                                    break;
                                }
                                NewCtrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, NewCtrlMessage.Ctrl_DataRow["查询语句"].ToString(), null, true, false);
                                Load_ComBoxItems(NewCtrlMessage);
                                if (NewCtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Select_ComBoxRow(NewCtrlMessage, 0);
                                }
                                break;
                            case "模块_单位":
                                {
                                    if (NewCtrlMessage.ComBoxDataTable == null)
                                    {
                                        // Unit options come from the goods' own unit list. The
                                        // entry whose first column equals GoodsRow[UnitColumn] is
                                        // selected; otherwise the first row is taken.
                                        NewCtrlMessage.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, QueryType, GoodsRow, GoodsRow[GoodsIDColumn].ToString());
                                        Load_ComBoxItems(NewCtrlMessage);
                                    }
                                    try
                                    {
                                        string UnitValue = GoodsRow[UnitColumn].ToString();
                                        for (int r = 0; r < NewCtrlMessage.ComBoxDataTable.Rows.Count; r++)
                                        {
                                            if (UnitValue == NewCtrlMessage.ComBoxDataTable.Rows[r][NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[0].ToString()].ToString())
                                            {
                                                Select_ComBoxRow(NewCtrlMessage, r);
                                            }
                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        if (NewCtrlMessage.ShowText == "" && NewCtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Select_ComBoxRow(NewCtrlMessage, 0);
                                        }
                                    }
                                    catch { }
                                    break;
                                }
                            case "模块_辅单位":
                                try
                                {
                                    // The auxiliary unit always reloads for the current goods and
                                    // takes the first row. Any failure, including an empty list,
                                    // is swallowed.
                                    NewCtrlMessage.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, QueryType, GoodsRow, GoodsRow[GoodsIDColumn].ToString());
                                    Load_ComBoxItems(NewCtrlMessage);
                                    Select_ComBoxRow(NewCtrlMessage, 0);
                                }
                                catch { }
                                break;
                            case "模块_数量":
                                // Quantity defaults to "1" and is then replaced by the goods'
                                // 默认数量. A missing column keeps "1", but a null value gives empty
                                // text, which AddGoodsList rejects.
                                NewCtrlMessage.ShowText = "1";
                                ((EditText)NewCtrlMessage.CtrlName).Text = NewCtrlMessage.ShowText;
                                try
                                {
                                    NewCtrlMessage.ShowText = GoodsRow["默认数量"].ToString();
                                    ((EditText)NewCtrlMessage.CtrlName).Text = NewCtrlMessage.ShowText;
                                }
                                catch { }
                                break;
                            case "模块_批次":
                                {
                                    // Nothing changes when IsBatchonType returns false or when the
                                    // batch list is already loaded. The call gets the control by
                                    // reference.
                                    if (!User_ChangeClass.IsBatchonType(this, QueryType, GoodsRow, GoodsRow[GoodsIDColumn].ToString(), ref NewCtrlMessage) || NewCtrlMessage.ComBoxDataTable != null)
                                    {
                                        break;
                                    }
                                    // The location argument is the location control's ReturnID, or
                                    // ClientID when no location control exists.
                                    string LocationValue = "";
                                    if (LocationCtrl != null)
                                    {
                                        LocationValue = LocationCtrl.ReturnID;
                                    }
                                    else if (ClientID != null)
                                    {
                                        LocationValue = ClientID;
                                    }
                                    string StoreValue = "";
                                    if (StoreCtrl != null)
                                    {
                                        StoreValue = StoreCtrl.ReturnID;
                                    }
                                    // GoodsTable is passed along with the IDs. The first returned
                                    // batch is preselected, and its "批次" column fills the text.
                                    D_CtrlList[i].ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, QueryType, GoodsRow, GoodsRow[GoodsIDColumn].ToString(), LocationValue, StoreValue, GoodsTable, "", "", "", "", "");
                                    D_CtrlList[i].ComBox_Items = new string[1];
                                    if (D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
                                    {
                                        D_CtrlList[i].ComBox_Items = new string[D_CtrlList[i].ComBoxDataTable.Rows.Count];
                                        try
                                        {
                                            D_CtrlList[i].Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[0];
                                            D_CtrlList[i].ShowText = D_CtrlList[i].ComBoxDataTable.Rows[0]["批次"].ToString();
                                            ((EditText)D_CtrlList[i].CtrlName).Text = D_CtrlList[i].ShowText;
                                        }
                                        catch { }
                                    }
                                    // Unlike Load_ComBoxItems, no blank entry is added here. Items
                                    // come from "批次描述", so each item position matches a table row
                                    // for BatchNo_ItemSelected.
                                    for (int r = 0; r < D_CtrlList[i].ComBoxDataTable.Rows.Count; r++)
                                    {
                                        D_CtrlList[i].ComBox_Items[r] = D_CtrlList[i].ComBoxDataTable.Rows[r]["批次描述"].ToString();
                                    }
                                    break;
                                }
                            case "模块_库存数量":
                                {
                                    string BatchValue = "";
                                    if (BatchCtrl != null)
                                    {
                                        BatchValue = BatchCtrl.ShowText;
                                    }
                                    string StoreValue = "";
                                    if (StoreCtrl != null)
                                    {
                                        StoreValue = StoreCtrl.ReturnID;
                                    }
                                    // Stock is looked up for the current batch text, client ID and
                                    // store ID with a factor of 1.
                                    NewCtrlMessage.ShowText = User_ChangeClass.SelectStockNum(this, QueryType, GoodsRow, GoodsRow[GoodsIDColumn].ToString(), BatchValue, ClientID, StoreValue, 1d, "", "", "", "");
                                    ((EditText)NewCtrlMessage.CtrlName).Text = NewCtrlMessage.ShowText;
                                    break;
                                }
                            case "模块_应数量":
                            case "模块_备注":
                            case "模块_生产日期":
                            case "模块_失效日期":
                                break;
                            default:
                                try
                                {
                                    // 对应列名 "A,B" sets ReturnID from column A and the text from
                                    // column B. A single name sets only the text. Missing columns
                                    // are ignored.
                                    string GoodsColumn = NewCtrlMessage.Ctrl_DataRow["对应列名"].ToString();
                                    if (GoodsColumn != "")
                                    {
                                        if (GoodsColumn.Contains(','))
                                        {
                                            string[] Columns = GoodsColumn.Split(',');
                                            NewCtrlMessage.ShowText = GoodsRow[Columns[1]].ToString();
                                            ((EditText)NewCtrlMessage.CtrlName).Text = NewCtrlMessage.ShowText;
                                            NewCtrlMessage.ReturnID = GoodsRow[Columns[0]].ToString();
                                        }
                                        else
                                        {
                                            NewCtrlMessage.ShowText = GoodsRow[GoodsColumn].ToString();
                                            ((EditText)NewCtrlMessage.CtrlName).Text = NewCtrlMessage.ShowText;
                                        }
                                    }
                                }
                                catch { }
                                break;
                        }
                    }
                }
                // Runs even when GoodsRow is null; AddGoodsList then returns without doing
                // anything.
                if (Check_Barcode.Checked)
                {
                    AddGoodsList();
                }
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "带出商品信息时发生错误。", "单据分录", true);
            }
        }

        //创建录入控件
        void Init_CtrlLayout()
        {
            // Every row of the "OffLine_Inventory_Goods" configuration table with a non-blank
            // 单据控件类别 becomes one D_CtrlList entry. index counts only those entries, so each Tag
            // matches its list position.
            DataTable CtrlTable = CommonVariable.DataSet_XML_Message.Tables["OffLine_Inventory_Goods"];
            TableRow LastRow = new TableRow(this);
            int index = 0;
            for (int i = 0; i < CtrlTable.Rows.Count; i++)
            {
                DataRow CtrlRow = CtrlTable.Rows[i];
                string CtrlType = CtrlRow["单据控件类别"].ToString();
                if (CtrlType.Trim() == "")
                {
                    continue;
                }
                CtrlMessage NewCtrlMessage = new CtrlMessage();
                NewCtrlMessage.Ctrl_DataRow = CtrlRow;
                NewCtrlMessage.CtrlType = CtrlType;
                NewCtrlMessage.DataType = "string";
                NewCtrlMessage.ColumnType = CtrlRow["模块名称"].ToString();
                TextView Label = new TextView(this);
                // A TEdit for 模块_商品 or 模块_条码 reuses the layout's barcode box, gets no row in T3,
                // and is wired to BarCode_KeyUpEvent. Both names assign BarCodeCtrl here, and the
                // loop continues before the module switch, so GoodsCtrl is not set by this path.
                if (CtrlType.ToUpper() == "TEdit".ToUpper())
                {
                    if (NewCtrlMessage.ColumnType == "模块_商品" || NewCtrlMessage.ColumnType == "模块_条码")
                    {
                        EText_Barcode.Tag = index;
                        NewCtrlMessage.CtrlName = EText_Barcode;
                        EText_Barcode.SetSingleLine(true);
                        EditTextKeyListener KeyListener = new EditTextKeyListener();
                        KeyListener.KeyUpEvent += new KeyEventHander(BarCode_KeyUpEvent);
                        EText_Barcode.SetOnKeyListener(KeyListener);
                        BarCodeCtrl = NewCtrlMessage;
                        D_CtrlList.Add(NewCtrlMessage);
                        index++;
                        continue;
                    }
                }
                TableLayout NewTable = new TableLayout(this);
                TableRow NewRow = new TableRow(this);
                NewTable.AddView(NewRow);
                NewTable.SetBackgroundResource(Resource.Drawable.Layout_Center);
                NewRow.AddView(Label);
                // Label width grows by six units for each step of the global text-size offset, so
                // larger text still fits.
                Label.SetWidth(FunctionSet.GetAndroid_Width(120) + CommonVariable.System_TextSize * 6);
                Label.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                Label.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                Label.LayoutParameters.Height = -1;
                Label.SetTextColor(CommonVariable.LabTextColor);
                Label.Background = null;
                Label.Text = CtrlRow["显示名称"].ToString();

                //文本录入
                if (CtrlType.ToUpper() == "TEdit".ToUpper() || CtrlType.ToUpper() == "TNumEdit".ToUpper())
                {
                    EditText NewEdit = new EditText(this);
                    NewRow.AddView(NewEdit);
                    NewEdit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    NewEdit.LayoutParameters.Height = -1;
                    NewEdit.LayoutParameters.Width = -1;
                    NewEdit.Tag = index;
                    NewEdit.SetSingleLine(true);
                    NewCtrlMessage.CtrlName = NewEdit;
                    NewEdit.SetTextColor(CommonVariable.EditTextColor);
                    NewEdit.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    // Read-only text fields get no cursor and no keyboard. Otherwise TNumEdit, and
                    // TEdit with 数据类型 DOUBLE, accept decimals, and TEdit with INT accepts whole
                    // numbers.
                    if (Convert.ToBoolean(CtrlRow["是否只读"]))
                    {
                        NewEdit.SetCursorVisible(false);
                        NewEdit.InputType = InputTypes.Null;
                        NewCtrlMessage.IsReadOnly = true;
                    }
                    else
                    {
                        if (CtrlType.ToUpper() == "TNumEdit".ToUpper())
                        {
                            NewEdit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                        }
                        if (CtrlType.ToUpper() == "TEdit".ToUpper() && CtrlRow["数据类型"].ToString().ToUpper() == "DOUBLE".ToUpper())
                        {
                            NewEdit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                        }
                        if (CtrlType.ToUpper() == "TEdit".ToUpper() && CtrlRow["数据类型"].ToString().ToUpper() == "INT".ToUpper())
                        {
                            NewEdit.InputType = InputTypes.ClassNumber;
                        }
                    }
                    NewTable.SetColumnStretchable(1, true);
                    // Losing focus hides the keyboard, and typing is mirrored into ShowText.
                    NewEdit.FocusChange += Edit_FocusChange;
                    NewEdit.TextChanged += ComBox_TextChanged;
                }
                //下拉选择
                if (CtrlType.ToUpper() == "TCheckedListBox".ToUpper() || CtrlType.ToUpper() == "TListBox".ToUpper())
                {
                    // Picker fields cannot be typed into (InputTypes.Null). Both a click and
                    // gaining focus open ComBox_OnClick, and the hint shows the display name with
                    // markers and spaces removed.
                    EditText NewComBox = new EditText(this);
                    NewRow.AddView(NewComBox);
                    NewComBox.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    NewComBox.LayoutParameters.Height = -1;
                    NewComBox.LayoutParameters.Width = -1;
                    NewComBox.Tag = index;
                    NewComBox.SetSingleLine(true);
                    NewComBox.Hint = "点击选择" + CtrlRow["显示名称"].ToString().Replace("[必选]", "").Replace(" ", "").Replace("[错误]", "") + "：";
                    NewCtrlMessage.CtrlName = NewComBox;
                    NewComBox.SetCursorVisible(false);
                    NewComBox.InputType = InputTypes.Null;
                    NewComBox.Click += ComBox_OnClick;
                    NewComBox.TextChanged += ComBox_TextChanged;
                    NewComBox.FocusChange += SelectText_FocusChange;
                    NewComBox.SetTextColor(CommonVariable.EditTextColor);
                    NewComBox.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    NewTable.SetColumnStretchable(1, true);
                    if (Convert.ToBoolean(CtrlRow["是否只读"]))
                    {
                        NewCtrlMessage.IsReadOnly = true;
                    }
                }
                //按钮选择
                if (CtrlType.ToUpper() == "TSelect".ToUpper() || CtrlType.ToUpper() == "TSelectEdit".ToUpper() || CtrlType.ToUpper() == "TSelectNum".ToUpper())
                {
                    // Select fields pair a text box with a "..." button whose Tag is the same
                    // index. Btn_SelectClick uses it to open the picker screen.
                    EditText NewSelectEdit = new EditText(this);
                    NewRow.AddView(NewSelectEdit);
                    NewSelectEdit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    NewSelectEdit.LayoutParameters.Height = -1;
                    NewSelectEdit.LayoutParameters.Width = -1;
                    NewSelectEdit.Tag = index;
                    NewSelectEdit.SetSingleLine(true);
                    if (Convert.ToBoolean(CtrlRow["是否只读"]))
                    {
                        NewSelectEdit.SetCursorVisible(false);
                        NewSelectEdit.InputType = InputTypes.Null;
                        NewCtrlMessage.IsReadOnly = true;
                    }
                    else if (CtrlType.ToUpper() == "TSelectNum".ToUpper())
                    {
                        NewSelectEdit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    }
                    NewCtrlMessage.CtrlName = NewSelectEdit;
                    NewSelectEdit.FocusChange += Edit_FocusChange;
                    NewSelectEdit.SetTextColor(CommonVariable.EditTextColor);
                    NewSelectEdit.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    // TSelect text is set only by the picker. TSelectEdit and TSelectNum also
                    // mirror typed text into ShowText.
                    if (CtrlType.ToUpper() != "TSelect".ToUpper())
                    {
                        NewSelectEdit.TextChanged += ComBox_TextChanged;
                    }
                    Button NewButton = new Button(this);
                    NewRow.AddView(NewButton);
                    NewButton.LayoutParameters.Width = FunctionSet.GetAndroid_Width(100);
                    NewButton.LayoutParameters.Height = -1;
                    NewButton.Text = "...";
                    NewButton.TextSize = 12 + CommonVariable.System_TextSize;
                    NewButton.Tag = index;
                    NewTable.SetColumnStretchable(1, true);
                    NewButton.SetTextColor(CommonVariable.EditTextColor);
                    NewButton.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
                    NewButton.Click += Btn_SelectClick;
                    if (CtrlType.ToUpper() == "TSelect".ToUpper())
                    {
                        // With several TSelect rows, btnSelect keeps the last one built.
                        btnSelect = NewButton;
                    }
                }
                // Only rows marked 是否显示 are placed in T3, but every row is added to D_CtrlList, so
                // hidden fields are still filled and saved. LastRow follows the last visible row.
                if (Convert.ToBoolean(CtrlRow["是否显示"]))
                {
                    T3.AddView(NewTable);
                    NewTable.LayoutParameters.Height = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 2);
                    LastRow = NewRow;
                }
                D_CtrlList.Add(NewCtrlMessage);
                switch (NewCtrlMessage.ColumnType)
                {
                    case "模块_条码":
                        BarCodeCtrl = NewCtrlMessage;
                        break;
                    case "模块_商品":
                        GoodsCtrl = NewCtrlMessage;
                        break;
                    case "模块_辅单位":
                        AuxUnitCtrl = NewCtrlMessage;
                        break;
                    case "模块_单位":
                        UnitCtrl = NewCtrlMessage;
                        break;
                    case "模块_数量":
                        QtyCtrl = NewCtrlMessage;
                        break;
                    case "模块_批次":
                        BatchCtrl = NewCtrlMessage;
                        break;
                    case "模块_库位":
                    case "模块_货位":
                        LocationCtrl = NewCtrlMessage;
                        break;
                    case "模块_库存数量":
                        StockQtyCtrl = NewCtrlMessage;
                        break;
                    case "模块_生产日期":
                        ProduceDateCtrl = NewCtrlMessage;
                        break;
                    case "模块_失效日期":
                        ExpireDateCtrl = NewCtrlMessage;
                        break;
                    case "模块_仓库":
                        StoreCtrl = NewCtrlMessage;
                        break;
                }
                // Tapping a label only hides the soft keyboard.
                Label.Click += delegate
                {
                    //关闭软键盘
                    InputMethodManager imn = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imn.HideSoftInputFromWindow(Label.WindowToken, HideSoftInputFlags.None);
                    imn.Dispose();
                };
                index++;
            }
            try
            {
                // The 确定 and 取消 buttons are appended to the last visible row. If no row was
                // visible, LastRow is the initial TableRow, which is never attached, so the
                // buttons do not appear.
                btnAdd = new Button(this);
                LastRow.AddView(btnAdd);
                btnAdd.LayoutParameters.Width = FunctionSet.GetAndroid_Width(100);
                btnAdd.LayoutParameters.Height = -1;
                btnAdd.Text = "确定";
                btnAdd.TextSize = 12f;
                btnAdd.Tag = -index;
                btnAdd.SetTextColor(CommonVariable.EditTextColor);
                btnAdd.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
                btnAdd.Click += AddButton_Click;
                btnClear = new Button(this);
                LastRow.AddView(btnClear);
                btnClear.LayoutParameters.Width = FunctionSet.GetAndroid_Width(100);
                btnClear.LayoutParameters.Height = -1;
                btnClear.Text = "取消";
                btnClear.TextSize = 12f;
                btnClear.Tag = -index;
                btnClear.SetTextColor(CommonVariable.EditTextColor);
                btnClear.SetBackgroundResource(Resource.Drawable.Btn_ClickXML);
                btnClear.Click += ClearButton_Click;
            }
            catch { }
        }

        public void Btn_SelectClick(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            try
            {
                Button NewButton = (Button)sender;
                //关闭软键盘
                InputMethodManager imn = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imn.HideSoftInputFromWindow(NewButton.WindowToken, HideSoftInputFlags.None);
                imn.Dispose();
                int index = Convert.ToInt16(NewButton.Tag);
                CtrlMessage NewCtrlMessage = D_CtrlList[index];
                // The batch button opens a list of the loaded batch descriptions and records
                // SelectIndex for BatchNo_ItemSelected. It is checked before the read-only test,
                // so a read-only batch control still opens.
                if (BatchCtrl != null && NewCtrlMessage.Equals(BatchCtrl))
                {
                    SelectIndex = Convert.ToInt32(NewButton.Tag);
                    User_Dialog NewDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    NewDialog.SetTitle("请选择" + NewCtrlMessage.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("[必选]", "").Replace("[错误]", "") + "：");

                    NewDialog.SetListView_CheckBox(NewCtrlMessage.ComBox_Items, new EventHandler<AdapterView.ItemClickEventArgs>(BatchNo_ItemSelected), false, false, true);
                    NewDialog.Show();
                    return;
                }
                if (NewCtrlMessage.IsReadOnly)
                {
                    return;
                }

                List<string> SelectShowList = new List<string>();
                SelectShowList = FunctionSet.Get_ShowColumnList(this, NewCtrlMessage.Ctrl_DataRow["显示列"].ToString(), false);

                // The picker screen reads its query, filter and columns from the static
                // Struct_SelectData, so those values must be set before the activity starts.
                Struct_SelectData.FilerList = NewCtrlMessage.Ctrl_DataRow["操作条件"].ToString();
                Struct_SelectData.SqlString = NewCtrlMessage.Ctrl_DataRow["查询语句"].ToString();
                Struct_SelectData.IsSqlStringWhere = Struct_SelectData.CheckWhere(Struct_SelectData.SqlString);
                Struct_SelectData.ShowColumnList = SelectShowList;
                // The previously selected row's table is disposed before a new pick.
                if (Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch { }
                }
                Struct_SelectData.IsShowCheckBox = false;
                // IsSelect is reset here so that OnActivityResult can tell whether the picker
                // actually chose a row.
                Struct_SelectData.IsSelect = false;
                Intent NewIntent = new Intent(this, typeof(Select_Activity));
                var bundle = new Bundle();
                // The control index travels in "Position", and OnActivityResult uses it to find
                // the entry again. Request code 0 marks this picker.
                bundle.PutInt("Position", Convert.ToInt16(NewButton.Tag));
                bundle.PutString("ShowText", NewCtrlMessage.Ctrl_DataRow["显示名称"].ToString().Trim().Replace("[必选]", "").Replace("[错误]", ""));
                bundle.PutString("SelectValue", ((EditText)NewCtrlMessage.CtrlName).Text);
                try
                {
                    bundle.PutString("FilterValue", NewCtrlMessage.Ctrl_DataRow["过滤语句"].ToString().Trim());
                }
                catch { }

                NewIntent.PutExtras(bundle);
                StartActivityForResult(NewIntent, 0);
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "", "选择资料时发生错误。", true);
            }
        }

        //批次选择
        public void BatchNo_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            try
            {
                int index = SelectIndex;
                CtrlMessage NewCtrlMessage = D_CtrlList[index];
                // Only real batch rows are accepted. The batch list has no blank clear entry, so
                // every listed position passes.
                if (e.Position < NewCtrlMessage.ComBoxDataTable.Rows.Count)
                {
                    EditText NewComBox = (EditText)NewCtrlMessage.CtrlName;
                    NewCtrlMessage.Ctrl_SelectDataRow = NewCtrlMessage.ComBoxDataTable.Rows[e.Position];
                    // Batch text and ReturnID both take the "批次" value, and the stock field shows
                    // that batch's "库存数量".
                    NewComBox.Text = NewCtrlMessage.Ctrl_SelectDataRow["批次"].ToString();
                    NewCtrlMessage.ReturnID = NewCtrlMessage.Ctrl_SelectDataRow["批次"].ToString();
                    NewCtrlMessage.ShowText = NewComBox.Text;
                    NewCtrlMessage.ComBoxItem_Index = e.Position;
                    if (StockQtyCtrl != null)
                    {
                        StockQtyCtrl.ShowText = NewCtrlMessage.Ctrl_SelectDataRow["库存数量"].ToString();
                        StockQtyCtrl.ReturnID = NewCtrlMessage.Ctrl_SelectDataRow["库存数量"].ToString();
                        ((EditText)StockQtyCtrl.CtrlName).Text = NewCtrlMessage.Ctrl_SelectDataRow["库存数量"].ToString();
                    }
                    try
                    {
                        if (ProduceDateCtrl != null)
                        {
                            DateTime tmpProduceDate;
                            // Dates are reformatted as "yyyy-MM-dd". A value that
                            // DateTime.TryParse rejects, including an empty one, becomes "".
                            string ProduceDate = DateTime.TryParse(NewCtrlMessage.Ctrl_SelectDataRow["生产日期"].ToString(), out tmpProduceDate) ? tmpProduceDate.ToString("yyyy-MM-dd") : "";
                            ProduceDateCtrl.ShowText = ProduceDate;
                            ProduceDateCtrl.ReturnID = ProduceDate;
                            ((EditText)ProduceDateCtrl.CtrlName).Text = ProduceDate;
                        }
                    }
                    catch { }
                    try
                    {
                        if (ExpireDateCtrl != null)
                        {
                            DateTime tmpExpireDate;
                            string ExpireDate = DateTime.TryParse(NewCtrlMessage.Ctrl_SelectDataRow["失效日期"].ToString(), out tmpExpireDate) ? tmpExpireDate.ToString("yyyy-MM-dd") : "";
                            ExpireDateCtrl.ShowText = ExpireDate;
                            ExpireDateCtrl.ReturnID = ExpireDate;
                            ((EditText)ExpireDateCtrl.CtrlName).Text = ExpireDate;
                        }
                    }
                    catch { }
                }
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "选择批次时发生错误。", "单据分录", true);
            }
        }

        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            // Gaining focus does nothing; only losing it hides the soft keyboard.
            if (e.HasFocus)
            {
                return;
            }
            try
            {
                EditText NewEgdit = (EditText)sender;
                //关闭软键盘
                InputMethodManager imn = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imn.HideSoftInputFromWindow(NewEgdit.WindowToken, HideSoftInputFlags.None);
                imn.Dispose();
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "", "关闭软键盘时发生错误。", true);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                // Only request code 0 from Btn_SelectClick is handled. If IsSelect is still false,
                // the picker was left without a choice and the fields stay as they were.
                if (requestCode == 0)
                {
                    if (!Struct_SelectData.IsSelect)
                    {
                        return;
                    }
                    // A missing "Position" extra gives -1, and the failed lookup is swallowed by
                    // the outer catch.
                    int Position = data.GetIntExtra("Position", -1);
                    CtrlMessage NewCtrlMessage = D_CtrlList[Position];
                    if (Struct_SelectData.Select_DataRow != null)
                    {
                        NewCtrlMessage.Ctrl_SelectDataRow = Struct_SelectData.Select_DataRow;
                        try
                        {
                            // The ID and text columns come from 数据表列名. A missing column shows an
                            // error naming it, and the other value is still assigned.
                            NewCtrlMessage.ReturnID = NewCtrlMessage.Ctrl_SelectDataRow[NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[0].ToString()].ToString();
                        }
                        catch
                        {
                            FunctionSet.MessgeError(this, null, "没有列：" + NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[0].ToString() + "，请扫描二维码进入系统检查！", "", "", true);
                        }
                        try
                        {
                            NewCtrlMessage.ShowText = NewCtrlMessage.Ctrl_SelectDataRow[NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[1].ToString()].ToString();
                        }
                        catch
                        {
                            FunctionSet.MessgeError(this, null, "没有列：" + NewCtrlMessage.Ctrl_DataRow["数据表列名"].ToString().Split(',')[1].ToString() + "，请扫描二维码进入系统检查！", "", "", true);
                        }

                        ((EditText)NewCtrlMessage.CtrlName).Text = NewCtrlMessage.ShowText;

                        try
                        {
                            // Picking a goods item clears all fields except the goods field (mode
                            // 2), looks the goods up by GoodsIDColumn equal to the new ReturnID,
                            // and fills the other fields from the result.
                            if (NewCtrlMessage.Equals(GoodsCtrl))
                            {
                                Clear_D_CtrlListText(true, 2);
                                DataTable BarCode_Table = new DataTable();
                                BarCodeMessage BarCodeRule = null;
                                //通用 获取商品数据 方法
                                BarCode_Table = User_ChangeClass.Select_GoodsMessage(
                                    this, "单据分录", null, true, false,
                                    GoodsIDColumn, "string", NewCtrlMessage.ReturnID, "=", ref BarCodeRule, "", null);
                                GoodsRow = null;
                                if (BarCode_Table != null && BarCode_Table.Rows.Count > 0)
                                {
                                    GoodsRow = BarCode_Table.Rows[0];
                                }

                                if (GoodsRow == null)
                                {
                                    FunctionSet.MessgeError(this, null, "用户或商品档案中没有匹配的数据。", "", "", true);
                                }
                                else
                                {
                                    Show_GoodsMessage();
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        //查找列表中已有的同一商品、批次
        DataRow Find_GoodsRow()
        {
            string Filter = "";
            for (int i = 0; i < D_CtrlList.Count; i++)
            {
                CtrlMessage NewCtrlMessage = D_CtrlList[i];
                if (NewCtrlMessage.Ctrl_DataRow["对应明细列"].ToString() == "物料ID")
                {
                    if (Filter != "")
                    {
                        Filter = Filter + " and 物料ID='" + SqlValue(NewCtrlMessage.ReturnID) + "'";
                    }
                    else
                    {
                        Filter = "物料ID='" + SqlValue(NewCtrlMessage.ReturnID) + "'";
                    }
                }
                if (NewCtrlMessage.Ctrl_DataRow["对应明细列"].ToString() == "批次")
                {
                    if (Filter != "")
                    {
                        Filter = Filter + " and 批次='" + SqlValue(NewCtrlMessage.ShowText) + "'";
                    }
                    else
                    {
                        Filter = "批次='" + SqlValue(NewCtrlMessage.ShowText) + "'";
                    }
                }
            }
            if (Filter != "")
            {
                DataRow[] FindRows = GoodsTable.Select(Filter);
                if (FindRows.Length != 0)
                {
                    return FindRows[0];
                }
            }
            return null;
        }

        public void AddGoodsList()
        {
            try
            {
                // Checks run in order: a current goods row, non-empty goods text, non-empty
                // quantity, then the read-only flag. The first failure shows a message and stops.
                if (GoodsRow == null)
                {
                    return;
                }
                if (GoodsCtrl != null && GoodsCtrl.ShowText == "")
                {
                    FunctionSet.MessgeError(this, null, "请输入商品后再进行录入操作！", "", "", true);
                    return;
                }
                if (QtyCtrl != null && QtyCtrl.ShowText == "")
                {
                    FunctionSet.MessgeError(this, null, "请输入数量后再进行录入操作！", "", "", true);
                    return;
                }
                if (IsReadOnly)
                {
                    FunctionSet.MessgeError(this, null, "只读状态，不允许修改！", "", "", true);
                    return;
                }

                //若选中的是已经录入的商品,数量加+
                DataRow ExistRow = Find_GoodsRow();
                if (ExistRow == null)
                {
                    GoodsList_Add();
                }
                else
                {
                    GoodsList_Updata(ExistRow);
                }

                //清空
                Clear_D_CtrlListText(false, 0);

                // The header is rewritten with absolute values, the row count and the rounded sum,
                // rather than adjusted by difference. A failure there is ignored, but the
                // on-screen count is still updated.
                string SumValue = GoodsSumValue(Check_QtyColumn, "");
                try
                {
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Local, "update " + M_TableName + " set 品数=" + GoodsTable.Rows.Count.ToString() + ",总数=" + SumValue
                        + " where 客户端ID='" + SqlValue(ClientID) + "'", true, 60, false, true);
                }
                catch { }
                GoodsNumTextView.Text = GoodsTable.Rows.Count.ToString() + " 总数:" + SumValue;
                // Focus returns to the barcode box, ready for the next scan.
                EText_Barcode.RequestFocus();
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "扫描条码时发生错误。", "单据分录", true);
            }
        }

        /// <summary>
        /// 累加已有商品的数量
        /// </summary>
        /// <param name="UpdateRow"></param>
        /// <returns></returns>
        public DataRow GoodsList_Updata(DataRow UpdateRow)
        {
            try
            {
                // The database adds the entered quantity to the stored one. A non-numeric quantity
                // throws before the SQL runs; the catch reports it and returns null.
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Local, "update " + D_TableName + " set " +
                    Check_QtyColumn + "=" + Check_QtyColumn + "+" + Convert.ToDouble(QtyCtrl.ShowText).ToString() +
                    " where 客户端ID='" + SqlValue(ClientID) + "' and 物料ID='" + SqlValue(UpdateRow["物料ID"].ToString()) +
                    "' and 批次='" + SqlValue(UpdateRow["批次"].ToString()) + "'", true, 60, false, true);

                int UpRow = GoodsTable.Rows.IndexOf(UpdateRow);
                // The same sum is applied in memory, for example 3 stored plus 2 entered gives 5.
                // The adapter item at the row's index is updated to match.
                UpdateRow[Check_QtyColumn] = Convert.ToDouble(UpdateRow[Check_QtyColumn]) + Convert.ToDouble(QtyCtrl.ShowText);
                NewAdapter[UpRow].SourceRow[Check_QtyColumn] = UpdateRow[Check_QtyColumn];
                NewAdapter.NotifyDataSetChanged();
                return UpdateRow;
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "获取商品列表资料时发生错误。", "单据分录", true);
                return null;
            }
        }

        //合计列的值
        public string GoodsSumValue(string ColumnName, string LabText)
        {
            try
            {
                // Cells that are not numbers, including nulls, are skipped. The sum is rounded to
                // two decimals and put after LabText, for example 2.5 and 3.25 give LabText +
                // "5.75".
                double nsum = 0;
                for (int i = 0; i < GoodsTable.Rows.Count; i++)
                {
                    try
                    {
                        nsum = nsum + Convert.ToDouble(GoodsTable.Rows[i][ColumnName]);
                    }
                    catch { }
                }
                return LabText + Math.Round(nsum, 2).ToString();
            }
            catch
            {
                return LabText + "0";
            }
        }

        //新增商品
        public DataRow GoodsList_Add()
        {
            try
            {
                DataRow addRow = GoodsTable.NewRow();
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    // Each control's 对应明细列 names the detail column to fill. An empty or unknown
                    // name throws inside the default case, and that control is skipped.
                    string ColumnName = D_CtrlList[i].Ctrl_DataRow["对应明细列"].ToString();
                    switch (ColumnName)
                    {
                        // The goods control fills both the ID (from ReturnID) and the name column
                        // (from its text).
                        case "物料ID":
                            addRow["物料ID"] = D_CtrlList[i].ReturnID;
                            addRow["物料名称"] = D_CtrlList[i].ShowText;
                            break;
                        case "批次":
                            try
                            {
                                addRow[ColumnName] = D_CtrlList[i].ShowText;
                            }
                            catch { }
                            // The batch control also copies 失效日期 from its selected batch row. If
                            // that row has no such column, the outer catch reports it and no row
                            // is added.
                            if (D_CtrlList[i].Ctrl_SelectDataRow != null)
                            {
                                addRow["失效日期"] = D_CtrlList[i].Ctrl_SelectDataRow["失效日期"];
                            }
                            break;
                        default:
                            try
                            {
                                addRow[ColumnName] = D_CtrlList[i].ShowText;
                            }
                            catch { }
                            break;
                    }
                }
                // Client ID and bill number are set last, so configured controls cannot override
                // them.
                addRow["客户端ID"] = ClientID;
                addRow["编号"] = BillNo;

                // The row joins GoodsTable before the INSERT runs.
                GoodsTable.Rows.Add(addRow);
                string strCloum = "";
                string strValue = "";
                // The INSERT lists every GoodsTable column in order, bracketed, with every value
                // as a quoted string. For columns A and B this gives "insert into T ([A],[B])
                // values ('x','y')", and nulls become ''.
                for (int i = 0; i < GoodsTable.Columns.Count; i++)
                {
                    if (i == 0)
                    {
                        strCloum = "[" + GoodsTable.Columns[i].ColumnName + "]";
                        strValue = "'" + SqlValue(addRow[GoodsTable.Columns[i].ColumnName].ToString()) + "'";
                    }
                    else
                    {
                        strCloum = strCloum + ",[" + GoodsTable.Columns[i].ColumnName + "]";
                        strValue = strValue + ",'" + SqlValue(addRow[GoodsTable.Columns[i].ColumnName].ToString()) + "'";
                    }
                }

                string SQLStr = "insert into " + D_TableName + " (" + strCloum + ") values (" + strValue + ")";
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Local, SQLStr, true, 60, false, true);

                GridViewType NewGoodsListValue = new GridViewType();
                NewGoodsListValue.SourceRow = addRow;
                NewGoodsListValue.CheckedValue = false;
                // The same DataRow becomes the new last adapter item, matching its position at the
                // end of GoodsTable.
                NewAdapter.AddItem(NewGoodsListValue);
                NewAdapter.NotifyDataSetChanged();
                return addRow;
            }
            catch (System.Exception NewException)
            {
                FunctionSet.MessgeError(this, NewException, "", "获取列表资料时发生错误。", "单据分录", true);
                return null;
            }
        }

        /// <summary>
        /// The 确定 button runs the same add-or-merge as an automatic scan.
        /// </summary>
        void AddButton_Click(object sender, EventArgs e)
        {
            AddGoodsList();
        }

        /// <summary>
        /// The 取消 button clears all non-default fields, including the barcode and goods controls.
        /// </summary>
        void ClearButton_Click(object sender, EventArgs e)
        {
            Clear_D_CtrlListText(false, 0);
        }
    }
}
