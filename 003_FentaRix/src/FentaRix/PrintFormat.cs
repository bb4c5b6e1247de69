/*
 * Lists stored print-format rows from the local SQLite print database for one printer and one bill
 * type, across three tabs whose rows open an editor activity. OnCreate wires up the two picker
 * fields, the tabs and three grids, then calls ShowListView to reload every grid from
 * XML_PrintBillDetail. ShowListView runs again after each picker change, each confirmed delete, a
 * successful server pull, a paste and each OnResume. Text_Printer.Text and Text_BillType.Tag are
 * the shared keys read by the queries, the editor intents and the copy and paste menu items. The
 * options menu also copies the three print tables between SQLite and SQL Server, and
 * Update_Server_PrintTable performs the row-by-row inserts for both directions and for paste.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using Android.Text;
using Android.Graphics.Drawables;

namespace FentaRix
{
    /// <summary>
    /// 小票打印格式
    /// </summary>
    [Activity(Label = "小票打印格式设置")]
    public class PrintFormat : Activity
    {
        #region 申明变量
        /// <summary>
        /// Bill types offered by the picker. FID holds the XML_PrintBill FName and BILLTYPE holds
        /// the caption. Row i pairs with _BillTypes[i], so one picker position indexes both.
        /// </summary>
        private DataTable _BillTypeTable = new DataTable();
        private List<string> _TableList = new List<string>(); //表
        private List<GridViewType> _GridViewTypes = new List<GridViewType>();//表列属性
        /// <summary>
        /// Shared buffer for SQL text. ShowListView and the delete handlers overwrite it before
        /// each use, so its value between calls carries no meaning.
        /// </summary>
        private string _Sql = "";
        #region 页面变量
        /// <summary>
        /// Shows the chosen printer name. Its Text is the FPrinterName key for queries, editor
        /// intents and copy and paste. Its Tag is set to the picker position but is not read in
        /// this class.
        /// </summary>
        private EditText Text_Printer;
        /// <summary>
        /// Shows the bill type caption. Its Tag holds the matching FID from _BillTypeTable, which
        /// becomes the FPrintID filter and the PrintID sent on Add.
        /// </summary>
        private EditText Text_BillType;
        private Button Btn_Add;
        /// <summary>
        /// Captions built once in OnCreate from XML_PrintBill rows with FIsSys='Y', in the same
        /// order as the _BillTypeTable rows.
        /// </summary>
        private string[] _BillTypes;
        #endregion

        #region "创建列表子页面"
        /// <summary>
        /// One grid per tab: ticket, label and purchase. ShowListView feeds each one its own
        /// DataTable, and opening a row sends PrintType FormData, RowColumn or StatusZPL
        /// respectively.
        /// </summary>
        private DataGridView_MultiLine Grid_Ticket;
        private DataGridView_MultiLine Grid_Label;
        private DataGridView_MultiLine Grid_Purchase;
        #endregion

        #region 打印格式复制功能
        /// <summary>
        /// Set by menu item 3 to the current Text_Printer.Text. An empty value tells menu item 4
        /// that nothing has been copied.
        /// </summary>
        public string Copy_PrintType = "";
        /// <summary>
        /// Bill type FID saved together with Copy_PrintType. Paste places it in the SQL filter
        /// without quotes, so it is expected to be numeric text.
        /// </summary>
        public string Copy_PrintID = "";
        #endregion

        private TabHost _TabHost;
        /// <summary>
        /// All four column specs are assigned the same string in OnCreate, so ShowListView's choice
        /// between the text-only spec and the per-tab specs yields the same columns as written.
        /// </summary>
        private string _Columns_Ticket = "";
        private string _Columns_Label = "";
        private string _Columns_Purchase = "";
        private string _Columns_Text = "";
        /// <summary>
        /// Replaced by fresh tables on each ShowListView call. Menu item 3 reads their row counts
        /// to decide whether there is anything to copy.
        /// </summary>
        private DataTable _Table_Ticket = new DataTable();
        private DataTable _Table_Label = new DataTable();
        private DataTable _Table_Purchase = new DataTable();
        #endregion

        /// <summary>
        /// OnCreate
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);//第1步运行 主要加载Activity布局内容 Set our view from the "main" layout resource//从main layout资源集设置view
            // Android requires window features to be requested before content is added, so this
            // has to stay ahead of SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);//应用程序标题栏
            SetContentView(Resource.Layout.PrintFormat);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;//强制成竖屏
            try
            {
                // Table row around the bill-type field; the focus handler below switches its
                // background.
                var New_PrintFormat__tableRow22 = FindViewById<TableRow>(Resource.Id.New_PrintFormat__tableRow22);
                #region 标题栏
                // Title bar: the left button closes the activity and the right button opens the
                // options menu built in OnCreateOptionsMenu.
                Button btn_Cancel = FindViewById<Button>(Resource.Id.New_PrintFormat_BtnLeft); btn_Cancel.Click += delegate { Finish(); };
                Button btn_Menu = FindViewById<Button>(Resource.Id.New_PrintFormat_BtnRight); btn_Menu.Click += delegate { this.OpenOptionsMenu(); };
                #endregion
               
                #region 列集
                _Columns_Ticket = ("0.3*MPRINTID||0.6*MPRINTNAME");//商品名称,数量,单位,价格;
                _Columns_Label = ("0.3*MPRINTID||0.6*MPRINTNAME");//商品名称,数量,单位;
                _Columns_Purchase = ("0.3*MPRINTID||0.6*MPRINTNAME");//条码,名称,价格;
                _Columns_Text = ("0.3*MPRINTID||0.6*MPRINTNAME");//条码,名称,数量;
                #endregion
                Text_Printer = FindViewById<EditText>(Resource.Id.New_PrintFormat_Printer);
                // With InputTypes.Null the keyboard cannot edit the field, so its value comes only
                // from the picker dialog opened by its Click handler; the bill-type field below
                // works the same way.
                Text_Printer.InputType = InputTypes.Null;
                Text_BillType = FindViewById<EditText>(Resource.Id.New_PrintFormat_Bill_Type);
                Text_BillType.InputType = InputTypes.Null;
                Btn_Add = FindViewById<Button>(Resource.Id.New_PrintFormat__BtnADD);
                // Switches the surrounding row between the focused and normal drawables so the row
                // follows the field's focus state. Any error here is ignored.
                Text_BillType.FocusChange += delegate (Object tabsender, View.FocusChangeEventArgs e)
                {
                    try
                    {
                        if (Text_BillType.IsFocused == true)
                        {
                            New_PrintFormat__tableRow22.SetBackgroundResource((Resource.Drawable.bg_edittext_focused));
                        }
                        else
                        {
                            New_PrintFormat__tableRow22.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                        }
                    }
                    catch
                    {
                    }
                };

                #region tabHost1
                //布局1
                LinearLayout linearLayout_Tab1 = FindViewById<LinearLayout>(Resource.Id.New_PrintFormat_linearLayout_Tab1);
                //布局2
                LinearLayout linearLayout_Tab2 = FindViewById<LinearLayout>(Resource.Id.New_PrintFormat_linearLayout_Tab2);
                //布局3
                LinearLayout linearLayout_Tab3 = FindViewById<LinearLayout>(Resource.Id.New_PrintFormat_linearLayout_Tab3);
                //创建TabHost
                _TabHost = FindViewById<TabHost>(Resource.Id.tabHost1);//布局文件中声明的TabHost控件
                // Setup must run before AddTab when the TabHost comes from a layout rather than
                // from a TabActivity.
                _TabHost.Setup();//初始化TabHost容器        
                //添加选项卡1 //TabHost.TabSpec生成的新的选项卡。
                _TabHost.AddTab(_TabHost.NewTabSpec("one").SetIndicator("小票打印").SetContent((Resource.Id.New_PrintFormat_linearLayout_Tab1)));
                //添加选项卡2
                _TabHost.AddTab(_TabHost.NewTabSpec("two").SetIndicator("标签打印").SetContent((Resource.Id.New_PrintFormat_linearLayout_Tab2)));
                //添加选项卡3
                _TabHost.AddTab(_TabHost.NewTabSpec("three").SetIndicator("采购单打印").SetContent(Resource.Id.New_PrintFormat_linearLayout_Tab3));
                // Child indexes 0 to 2 exist only because exactly three tabs were added above.
                // Adding or removing a tab means changing these six statements.
                ViewGroup vg = _TabHost.TabWidget;
                ((TextView)vg.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 16;
                ((TextView)vg.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 16;
                ((TextView)vg.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).TextSize = 16;
                ((TextView)vg.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                ((TextView)vg.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                ((TextView)vg.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                #region 创建列表页面1
                // Each grid is created in code and added to its tab's layout before sizing.
                // LayoutParameters is read after AddView because the parent assigns default
                // parameters when the view is added.
                Grid_Ticket = new DataGridView_MultiLine(this);//创建Goods_DataGridView
                linearLayout_Tab1.AddView(Grid_Ticket);//把表格添加到布局中
                Grid_Ticket.LayoutParameters.Height = ViewGroup.LayoutParams.FillParent; Grid_Ticket.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
                Grid_Ticket.IsShow_SumRow = false;
                Grid_Ticket.IsShow_RowSN = true;
                Grid_Ticket.DataRow_Height = 50;
                Grid_Ticket.IsChangeColumn = false;
                Grid_Ticket.ChangeColumn_ReductionButton = false;//关宏按钮
                Grid_Ticket.SetDataGroidColumn(_Columns_Ticket);//动态创建的列属性Fid|0.7*Fid|True|Right
                // Binds the empty table created at field initialization, so the grid has a source
                // before ShowListView loads real rows.
                Grid_Ticket.Set_SourceDataTable(_Table_Ticket, false, "", 0, 0, 0, "", "");
                #endregion
                #region 创建列表页面2
                Grid_Label = new DataGridView_MultiLine(this);//创建Goods_DataGridView
                linearLayout_Tab2.AddView(Grid_Label);//把表格添加到布局中
                Grid_Label.LayoutParameters.Height = ViewGroup.LayoutParams.FillParent; Grid_Label.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
                Grid_Label.IsShow_SumRow = false;
                Grid_Label.IsShow_RowSN = true;
                Grid_Label.DataRow_Height = 50;
                Grid_Label.IsChangeColumn = false;
                Grid_Label.ChangeColumn_ReductionButton = false;//关宏按钮
                Grid_Label.SetDataGroidColumn(_Columns_Label);//动态创建的列属性Fid|0.7*Fid|True|Right
                Grid_Label.Set_SourceDataTable(_Table_Label, false, "", 0, 0, 0, "", "");
                #endregion
                #region 创建列表页面3
                Grid_Purchase = new DataGridView_MultiLine(this);//创建Goods_DataGridView
                linearLayout_Tab3.AddView(Grid_Purchase);//把表格添加到布局中
                Grid_Purchase.LayoutParameters.Height = ViewGroup.LayoutParams.FillParent; Grid_Purchase.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
                Grid_Purchase.IsShow_SumRow = false;
                Grid_Purchase.IsShow_RowSN = true;
                Grid_Purchase.DataRow_Height = 50;
                Grid_Purchase.IsChangeColumn = false;
                Grid_Purchase.ChangeColumn_ReductionButton = false;//关宏按钮
                Grid_Purchase.SetDataGroidColumn(_Columns_Purchase);//动态创建的列属性Fid|0.7*Fid|True|Right
                Grid_Purchase.Set_SourceDataTable(_Table_Purchase, false, "", 0, 0, 0, "", "");
                #endregion
                // A short tap opens the editor and a long press offers a delete. The three
                // handlers of each kind differ only in the grid they read and, for taps, the
                // PrintType they send.
                Grid_Ticket.DataListView_ItemClick += Goods_ListView1_ItemClick;
                Grid_Label.DataListView_ItemClick += Goods_ListView2_ItemClick;
                Grid_Purchase.DataListView_ItemClick += Goods_ListView3_ItemClick;
                Grid_Ticket.DataListView_ItemLongClick += Goods_ListView1_ItemLongClick;
                Grid_Label.DataListView_ItemLongClick += Goods_ListView2_ItemLongClick;
                Grid_Purchase.DataListView_ItemLongClick += Goods_ListView3_ItemLongClick;
                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.New_PrintFormat_frameLayout10), -100);
                #endregion

                #region ADD 事件
                // Add opens the editor for a new format on the selected tab; see
                // printformat_add_modify_del_Click.
                Btn_Add.Click += printformat_add_modify_del_Click;
                #endregion

                #region 指定打印机
                // Defaults to the first printer when the list has any entries; otherwise the field
                // stays empty.
                if (PubFunction.smallticketprinter.Printer.Length > 0)
                {
                    Text_Printer.Text = PubFunction.smallticketprinter.Printer[0];
                }
                Text_Printer.Click += delegate
                {
                    User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    user_Dialog.SetTitle("选择打印机");
                    // Shows the printer list; a tap is handled by
                    // printformat_printertype_ListSelected with the tapped position.
                    user_Dialog.SetListView_CheckBox(PubFunction.smallticketprinter.Printer, printformat_printertype_ListSelected, false, false, true);
                    user_Dialog.Show();
                };
                #endregion

                #region 指定打印单据类型
                // In OnCreate nothing has assigned _BillTypes yet, so this block always runs here.
                // It fills the array and the table from the same filtered XML_PrintBill rows.
                if (_BillTypes == null)
                {
                    // The array is sized by one Select call and filled from a second, identical
                    // Select run straight after, so the counts match and i stays within the array.
                    _BillTypes = new string[Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XML_PrintBill"].Select("FIsSys='Y'").Length];
                    int i = 0;
                    _BillTypeTable.Columns.Add("FID", typeof(string));
                    _BillTypeTable.Columns.Add("BILLTYPE", typeof(string));
                    foreach (DataRow item in Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XML_PrintBill"].Select("FIsSys='Y'"))
                    {
                        DataRow dr = _BillTypeTable.NewRow();
                        dr["FID"] = item["FName"].ToString();
                        // The source column name comes from GetLanguageCaption("BILLTYPE"). The
                        // same name feeds both the table and the array, so captions line up with
                        // FIDs.
                        dr["BILLTYPE"] = item[Global_Variables.CommonVariable.GetLanguageCaption("BILLTYPE")].ToString();//单据类型
                        _BillTypeTable.Rows.Add(dr);
                        _BillTypes[i] = item[Global_Variables.CommonVariable.GetLanguageCaption("BILLTYPE")].ToString();//单据类型
                        i++;
                    }
                }
                // With no system bill types the field stays empty and its Tag stays unset.
                if (_BillTypes.Length > 0)
                {
                    Text_BillType.Text = _BillTypes[0];
                }
                Text_BillType.Click += delegate
                {
                    User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    user_Dialog.SetTitle("选择打印单据类型");
                    user_Dialog.SetListView_CheckBox(_BillTypes, printformat_billtype_ListSelected, false, false, true);
                    user_Dialog.Show();
                };
                // Tag carries the FID (the FName) of the first bill type, matching the caption set
                // above. It is the FPrintID key used by ShowListView.
                if (_BillTypeTable.Rows.Count > 0)
                {
                    Text_BillType.Tag = _BillTypeTable.Rows[0]["FID"].ToString();
                }
                #endregion

                // First load of the grids. OnResume calls ShowListView again right after OnCreate
                // finishes.
                ShowListView();
            }
            catch
            {
            }
        }

        #region CheckedChange
        /// <summary>
        /// Printer picker callback. A null event changes nothing. Otherwise the position indexes
        /// the same Printer array the dialog showed, and the grids reload for the new printer.
        /// </summary>
        public void printformat_printertype_ListSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            Text_Printer.Text = PubFunction.smallticketprinter.Printer[e.Position];
            Text_Printer.Tag = e.Position;
            ShowListView();
        }
        /// <summary>
        /// Bill type picker callback. The position indexes both _BillTypes and _BillTypeTable rows,
        /// which were filled in the same order. Example: tapping the third entry sets Text to
        /// _BillTypes[2] and Tag to Rows[2]["FID"].
        /// </summary>
        public void printformat_billtype_ListSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            Text_BillType.Text = _BillTypes[e.Position];
            Text_BillType.Tag = _BillTypeTable.Rows[e.Position]["FID"].ToString();
            ShowListView();
        }
        #endregion

        #region ListView_ItemClick
        /// <summary>
        /// FItemClick
        /// </summary>
        /// <param name="send"></param>
        /// <param name="e"></param>
        protected virtual void Goods_ListView1_ItemClick(object send, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Opens PrintFormatChange1 for the tapped ticket row with its FAutoID, FPrintID, the
            // printer name and PrintType FormData. e.Position indexes SourceData rows, so the
            // grid's row order must match its source table. Errors go to MessgeError.
            try
            {

                DataRow drow = Grid_Ticket.SourceData.Rows[e.Position];
                Intent intent = new Intent(this, typeof(PrintFormatChange1));
                // FAutoID and FPrintID must exist as columns in the loaded rows; the SELECT * in
                // ShowListView supplies them.
                intent.PutExtra("AutoID", drow["FAutoID"].ToString());
                intent.PutExtra("PrintID", drow["FPrintID"].ToString());
                intent.PutExtra("GridViewID", "New_PrintFormatChange1_GridView");
                intent.PutExtra("PrintType", "FormData");
                intent.PutExtra("Text_Printer", Text_Printer.Text);
                StartActivity(intent);
            }
            catch (Exception err)
            {
                Global_Variables.FunctionSet.MessgeError(this, err, "", "New_PrintFormatChange1_GridViewodGoodsListView1_ItemClick()", "", true);
            }
        }
        /// <summary>
        /// Label-tab counterpart of the ticket tap handler; only the grid and PrintType RowColumn
        /// differ.
        /// </summary>
        protected virtual void Goods_ListView2_ItemClick(object send, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {

                DataRow drow = Grid_Label.SourceData.Rows[e.Position];
                Intent intent = new Intent(this, typeof(PrintFormatChange1));
                intent.PutExtra("AutoID", drow["FAutoID"].ToString());
                intent.PutExtra("PrintID", drow["FPrintID"].ToString());
                intent.PutExtra("GridViewID", "New_PrintFormatChange1_GridView");
                intent.PutExtra("PrintType", "RowColumn");
                intent.PutExtra("Text_Printer", Text_Printer.Text);
                StartActivity(intent);
            }
            catch (Exception err)
            {
                Global_Variables.FunctionSet.MessgeError(this, err, "", "New_PrintFormatChange1_GridVieww2GoodsListView2_ItemClick()", "", true);
            }
        }
        /// <summary>
        /// Purchase-tab counterpart. PrintType StatusZPL matches the third tab's mapping in
        /// printformat_add_modify_del_Click.
        /// </summary>
        protected virtual void Goods_ListView3_ItemClick(object send, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {

                DataRow drow = Grid_Purchase.SourceData.Rows[e.Position];
                Intent intent = new Intent(this, typeof(PrintFormatChange1));
                intent.PutExtra("AutoID", drow["FAutoID"].ToString());
                intent.PutExtra("PrintID", drow["FPrintID"].ToString());
                intent.PutExtra("GridViewID", "New_PrintFormatChange1_GridView");
                intent.PutExtra("PrintType", "StatusZPL");
                intent.PutExtra("Text_Printer", Text_Printer.Text);
                StartActivity(intent);
            }
            catch (Exception err)
            {
                Global_Variables.FunctionSet.MessgeError(this, err, "", "New_PrintFormatChange1_GridView3GoodsListView3_ItemClick()", "", true);
            }
        }
        #endregion

        #region Goods_ListView_ItemLongClick
        /// <summary>
        /// FItemClick
        /// </summary>
        /// <param name="send"></param>
        /// <param name="e"></param>
        protected virtual void Goods_ListView1_ItemLongClick(object send, Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {
            // Asks for confirmation, then deletes the XML_PrintBillDetail row whose FID equals the
            // pressed row's FAutoID, and reloads all grids. The row is looked up only when OK is
            // pressed, using the position captured at the long press. A failure there shows a
            // toast; an error while building the dialog is ignored.
            try
            {
                User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                user_Dialog.SetMessage("确认操作吗?");
                user_Dialog.SetButton1("取消", (Object, EA) => { });
                user_Dialog.SetButton2("确定", (s, args) =>
                {
                    try
                    {
                        DataRow drow = Grid_Ticket.SourceData.Rows[e.Position];
                        // FID in the detail table is matched against the grid row's FAutoID value,
                        // and Sqlite_ExecuteScalar runs the DELETE.
                        _Sql = "DELETE FROM XML_PrintBillDetail WHERE FID='" + drow["FAutoID"].ToString() + "'";
                        Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SqliteConnPrint, _Sql, true);
                        Toast.MakeText(this, "操作成功", ToastLength.Short).Show();
                        ShowListView();
                    }
                    catch
                    {
                        Toast.MakeText(this, "删除失败", ToastLength.Short).Show();
                    }
                });
                user_Dialog.Show();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Label-tab counterpart of the ticket long-press handler, with the same DELETE against
        /// XML_PrintBillDetail.
        /// </summary>
        protected virtual void Goods_ListView2_ItemLongClick(object send, Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                user_Dialog.SetMessage("确认操作吗?");
                user_Dialog.SetButton1("取消", (Object, EA) => { });
                user_Dialog.SetButton2("确定", (s, args) =>
                 {
                     try
                     {
                         DataRow drow = Grid_Label.SourceData.Rows[e.Position];
                         _Sql = "DELETE FROM XML_PrintBillDetail WHERE FID='" + drow["FAutoID"].ToString() + "'";
                         Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SqliteConnPrint, _Sql, true);
                         Toast.MakeText(this, "操作成功", ToastLength.Short).Show();
                         ShowListView();
                     }
                     catch
                     {
                         Toast.MakeText(this, "删除失败", ToastLength.Short).Show();
                     }
                 });
                user_Dialog.Show();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Purchase-tab counterpart, with the same DELETE against XML_PrintBillDetail.
        /// </summary>
        protected virtual void Goods_ListView3_ItemLongClick(object send, Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                user_Dialog.SetMessage("确认操作吗?");
                user_Dialog.SetButton1("取消", (Object, EA) => { });
                user_Dialog.SetButton2("确定", (s, args) =>
                {
                    try
                    {
                        DataRow drow = Grid_Purchase.SourceData.Rows[e.Position];
                        _Sql = "DELETE FROM XML_PrintBillDetail WHERE FID='" + drow["FAutoID"].ToString() + "'";
                        Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SqliteConnPrint, _Sql, true);
                        Toast.MakeText(this, "操作成功", ToastLength.Short).Show();
                        ShowListView();
                    }
                    catch
                    {
                        Toast.MakeText(this, "删除失败", ToastLength.Short).Show();
                    }
                });
                user_Dialog.Show();
            }
            catch
            {
            }
        }
        #endregion

        #region Menu_Buttons
        /// <summary>
        /// Opens PrintFormatChange1 to add a format. The selected tab picks PrintType in the order
        /// the tabs were added. AutoID is empty rather than a row's FAutoID, and PrintID is the
        /// bill type FID from Text_BillType.Tag. A null Tag throws here and MessgeError reports it.
        /// </summary>
        protected void printformat_add_modify_del_Click(object sender, System.EventArgs e)
        {
            try
            {
                string _Type = "";
                // Any tab other than the first two falls through to StatusZPL.
                if (_TabHost.TabWidget.GetChildAt(0).Selected == true)
                {
                    _Type = "FormData";//表格打印页面
                }
                else if (_TabHost.TabWidget.GetChildAt(1).Selected == true)
                {
                    _Type = "RowColumn";
                }
                else
                {
                    _Type = "StatusZPL";
                }
                Intent intent = new Intent(this, typeof(PrintFormatChange1));
                intent.PutExtra("AutoID", "");
                intent.PutExtra("PrintID", Text_BillType.Tag.ToString());
                intent.PutExtra("GridViewID", "New_PrintFormatChange1_GridView");
                intent.PutExtra("PrintType", _Type);
                intent.PutExtra("Text_Printer", Text_Printer.Text);
                StartActivity(intent);
            }
            catch (Exception err)
            {
                Global_Variables.FunctionSet.MessgeError(this, err, "", "print_formatt_ADD_OnClick()", "", true);
            }
        }
        #endregion

        #region ShowListView
        /// <summary>
        /// 显示明细表
        /// </summary>
        protected void ShowListView()
        {
            // Reloads the three grids for the current printer name and bill type Tag, picks the
            // column spec by printer, then rebinds each grid. A failure shows one message and
            // leaves unbound any grid not yet reached.
            try
            {
                string _temp = "";
                if (_GridViewTypes.Count > 0)
                {
                    _GridViewTypes.Clear();
                }
                // New tables replace the old ones, so menu item 3's row-count check reflects only
                // this load.
                _Table_Ticket = new DataTable();
                _Table_Label = new DataTable();
                _Table_Purchase = new DataTable();

                // Single quotes in the printer name are doubled, so a name like Shop's becomes
                // 'Shop''s' inside the SQL literal.
                string _Printer = Text_Printer.Text.Replace("'", "''");
                // The three queries differ only in ORDER BY: FIndex for the ticket tab and FRow
                // for the other two. All three grids therefore get the same filtered rows in
                // different orders.
                _Sql = "SELECT * FROM XML_PrintBillDetail WHERE FPrinterName='" + _Printer + "' AND FPrintID='" + Text_BillType.Tag + "' AND FPrintType='" + _temp + "' ORDER BY FIndex";
                _Table_Ticket = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, _Sql, true);
                _Sql = "SELECT * FROM XML_PrintBillDetail WHERE FPrinterName='" + _Printer + "' AND FPrintID='" + Text_BillType.Tag + "' AND FPrintType='" + _temp + "' ORDER BY FRow";
                _Table_Label = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, _Sql, true);
                _Sql = "SELECT * FROM XML_PrintBillDetail WHERE FPrinterName='" + _Printer + "' AND FPrintID='" + Text_BillType.Tag + "' AND FPrintType='" + _temp + "' ORDER BY FRow";
                _Table_Purchase = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, _Sql, true);
                // The comparison ignores case, so "generic / text only" also selects
                // _Columns_Text.
                if (Text_Printer.Text.ToUpper() == "Generic / Text Only".ToUpper())
                {
                    Grid_Ticket.SetDataGroidColumn(_Columns_Text);
                    Grid_Label.SetDataGroidColumn(_Columns_Text);
                    Grid_Purchase.SetDataGroidColumn(_Columns_Text);
                }
                else
                {
                    Grid_Ticket.SetDataGroidColumn(_Columns_Ticket);
                    Grid_Label.SetDataGroidColumn(_Columns_Label);
                    Grid_Purchase.SetDataGroidColumn(_Columns_Purchase);
                }
                // Columns are set above before the data is bound here, so each grid binds its new
                // table under the chosen spec.
                Grid_Ticket.Set_SourceDataTable(_Table_Ticket, false, "", 0, 0, 0, "", "");
                Grid_Label.Set_SourceDataTable(_Table_Label, false, "", 0, 0, 0, "", "");
                Grid_Purchase.Set_SourceDataTable(_Table_Purchase, false, "", 0, 0, 0, "", "");

            }
            catch
            {
                Global_Variables.FunctionSet.MessgeError(this, null, "显示小票格式错误！", "", "", true);
            }

        }
        /// <summary>
        /// Reloads each time the screen returns to the foreground, so edits saved in
        /// PrintFormatChange1 appear after it finishes. On first launch this follows the call at
        /// the end of OnCreate.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            ShowListView();
        }
        #endregion
        #region 右上角菜单
        /// <summary>
        /// 右上角菜单
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Item 1 appears only when Open_Bill("") returns no row, returns a row whose FName is
            // "0", or throws. Items 2 to 4 always appear. The ids match the cases in
            // OnOptionsItemSelected.
            base.OnCreateOptionsMenu(menu);
            bool _IsPrintPC = true;
            try
            {
                DataRow _dr = Global_Variables.FunctionSet.Open_Bill("");
                if (_dr != null)
                {
                    if (_dr["FName"].ToString() != "0")
                    {
                        _IsPrintPC = false;
                    }
                }
            }
            catch
            {
            }
            if (_IsPrintPC)
            {
                menu.AddSubMenu(1, 1, 0, "复制到数据库");
            }
            menu.AddSubMenu(2, 2, 0, "刷新");
            menu.AddSubMenu(3, 3, 0, "复制格式");
            menu.AddSubMenu(4, 4, 0, "粘贴格式");
            return true;
        }

        /// <summary>
        /// Dispatches on the ids assigned in OnCreateOptionsMenu. Every handled id returns true and
        /// any other id returns false.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Push from local to SQL Server. It is refused on PDA builds or when Ping_IP
                // cannot reach the configured server. After confirmation it reads the three local
                // print tables, drops and recreates the server tables from the local schemas, then
                // inserts the rows in order.
                case 1://保存到数据库  ===》 SqlServer
                    try
                    {
                        if (Global_Variables.CommonVariable.System_IsPDA)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "PDA 移动端,不存在保存到数据库操作!", "", "", true);
                            return true;
                        }
                        if (!Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port, false))
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "网络已断开，请检查网络连接!", "", "", true);
                            return true;
                        }
                        User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        user_Dialog.SetMessage("确定保存到数据库吗?");
                        user_Dialog.SetButton1("取消", (Object, EA) => { });
                        user_Dialog.SetButton2("确定", (s, args) =>
                       {
                           try
                           {
                               DataTable dt1 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "select * from xml_printbill", false);
                               DataTable dt2 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "select * from XML_PrintBillDetail", false);
                               DataTable dt3 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "select * from XML_PrintBillZPLDetail", false);
                               // A null table means the local read failed. The push stops here,
                               // before anything on the server is dropped.
                               if (dt1 == null || dt2 == null || dt3 == null)
                               {
                                   Global_Variables.FunctionSet.MessgeError(this, null, "Android 打印数据库表,不存在！", "", "", true);
                                   return;
                               }
                               // Only when all three tables are empty does the push stop. If any
                               // has rows, the empty ones are still recreated on the server with
                               // no rows.
                               if (dt1.Rows.Count == 0 && dt2.Rows.Count == 0 && dt3.Rows.Count == 0)
                               {
                                   Global_Variables.FunctionSet.MessgeError(this, null, "Android 打印数据库表,没有数据！", "", "", true);
                                   return;
                               }
                               Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                               // The drops run before the CREATE statements below, so no table of
                               // the same name is left on the server when creation runs.
                               Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, Global_Variables.DataBaseConnection.SqlConn, "DROP TABLE [XML_PrintBill]", false);
                               Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, Global_Variables.DataBaseConnection.SqlConn, "DROP TABLE [XML_PrintBillDetail]", false);
                               Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, Global_Variables.DataBaseConnection.SqlConn, "DROP TABLE [XML_PrintBillZPLDetail]", false);
                               // TLeng and FLeng are the same two lists passed by ref to all three
                               // TableToCreateTableStr calls. The last argument here is false,
                               // while the pull in case 2 passes true.
                               List<string> TLeng = new List<string>();
                               List<string> FLeng = new List<string>();
                               string dt1CreateS = Global_Variables.FunctionSet.TableToCreateTableStr(this, dt1, "XML_PrintBill", "", ref TLeng, ref FLeng, false);
                               string dt2CreateS = Global_Variables.FunctionSet.TableToCreateTableStr(this, dt2, "XML_PrintBillDetail", "", ref TLeng, ref FLeng, false);
                               string dt3CreateS = Global_Variables.FunctionSet.TableToCreateTableStr(this, dt3, "XML_PrintBillZPLDetail", "", ref TLeng, ref FLeng, false);
                               //创建表
                               Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, Global_Variables.DataBaseConnection.SqlConn, dt1CreateS, false);
                               Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, Global_Variables.DataBaseConnection.SqlConn, dt2CreateS, false);
                               Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, Global_Variables.DataBaseConnection.SqlConn, dt3CreateS, false);
                               // Each table is inserted only if the previous one succeeded, so
                               // _IsOK reports whether all three finished. Rows written before a
                               // failure stay on the server.
                               bool _IsOK = Update_Server_PrintTable(dt1, "XML_PrintBill", true);
                               if (_IsOK == true)
                               {
                                   _IsOK = false;
                                   _IsOK = Update_Server_PrintTable(dt2, "XML_PrintBillDetail", true);
                                   if (_IsOK == true)
                                   {
                                       _IsOK = false;
                                       _IsOK = Update_Server_PrintTable(dt3, "XML_PrintBillZPLDetail", true);
                                   }
                               }
                               if (_IsOK == true)
                               {
                                   Global_Variables.FunctionSet.MessgeError(this, null, "保存到数据库成功!!", "", "", true);
                               }
                               else
                               {
                                   Global_Variables.FunctionSet.MessgeError(this, null, "保存到数据库失败!!", "", "", true);
                               }
                           }
                           catch (Exception)
                           {
                               Global_Variables.FunctionSet.MessgeError(this, null, "没有找到数据库连接参数，请检查网络连接!", "", "", true);
                           }
                       });
                        user_Dialog.Show();
                    }
                    catch (Exception)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "没有找到数据库连接参数，请检查网络连接!", "", "", true);
                    }
                    return true;
                // Pull from SQL Server to local, shown in the menu as 刷新. It mirrors case 1 in
                // reverse: it reads the server tables, drops and recreates the local SQLite
                // tables, then inserts with IsSqlServer false.
                case 2://从数据库获取  ===》 SqlServer
                    try
                    {
                        if (Global_Variables.CommonVariable.System_IsPDA)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "PDA 移动端,不存在保存到数据库操作!", "", "", true);
                            return true;
                        }
                        if (!Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port, false))
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "网络已断开，请检查网络连接!", "", "", true);
                            return true;
                        }
                        User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        user_Dialog.SetMessage("确定保从数据库?");
                        user_Dialog.SetButton1("取消", (Object, EA) => { });
                        user_Dialog.SetButton2("确定", (s, args) =>
                        {
                            try
                            {
                                Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                                DataTable dt1 = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, "select * from XML_PrintBill", false);
                                DataTable dt2 = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, "select * from XML_PrintBillDetail", false);
                                DataTable dt3 = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, "select * from XML_PrintBillZPLDetail", false);
                                if (dt1 == null || dt2 == null || dt3 == null)
                                {
                                    Global_Variables.FunctionSet.MessgeError(this, null, "Android 打印数据库表,不存在！", "", "", true);
                                    return;
                                }
                                if (dt1.Rows.Count == 0 && dt2.Rows.Count == 0 && dt3.Rows.Count == 0)
                                {
                                    Global_Variables.FunctionSet.MessgeError(this, null, "Android 打印数据库表,没有数据！", "", "", true);
                                    return;
                                }
                                // The local drops go through Sqlite_ExecuteFill and must run
                                // before the CREATE statements below.
                                Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "DROP TABLE [XML_PrintBill]", false);
                                Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "DROP TABLE [XML_PrintBillDetail]", false);
                                Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "DROP TABLE [XML_PrintBillZPLDetail]", false);
                                List<string> TLeng = new List<string>();
                                List<string> FLeng = new List<string>();
                                string dt1CreateS = Global_Variables.FunctionSet.TableToCreateTableStr(this, dt1, "XML_PrintBill", "", ref TLeng, ref FLeng, true);
                                string dt2CreateS = Global_Variables.FunctionSet.TableToCreateTableStr(this, dt2, "XML_PrintBillDetail", "", ref TLeng, ref FLeng, true);
                                string dt3CreateS = Global_Variables.FunctionSet.TableToCreateTableStr(this, dt3, "XML_PrintBillZPLDetail", "", ref TLeng, ref FLeng, true);
                                //创建表
                                Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, dt1CreateS, false);
                                Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, dt2CreateS, false);
                                Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, dt3CreateS, false);
                                // Same chained insert as case 1. The grids reload through
                                // ShowListView only after all three tables load.
                                bool _IsOK = Update_Server_PrintTable(dt1, "XML_PrintBill", false);
                                if (_IsOK == true)
                                {
                                    _IsOK = false;
                                    _IsOK = Update_Server_PrintTable(dt2, "XML_PrintBillDetail", false);
                                    if (_IsOK == true)
                                    {
                                        _IsOK = false;
                                        _IsOK = Update_Server_PrintTable(dt3, "XML_PrintBillZPLDetail", false);
                                    }
                                }
                                if (_IsOK == true)
                                {
                                    Global_Variables.FunctionSet.MessgeError(this, null, "从数据库获取格式成功!!", "", "", true);
                                    ShowListView();
                                }
                                else
                                {
                                    Global_Variables.FunctionSet.MessgeError(this, null, "从数据库获取格式失败!!", "", "", true);
                                }
                            }
                            catch (Exception)
                            {
                                Global_Variables.FunctionSet.MessgeError(this, null, "没有找到数据库连接参数，请检查网络连接!", "", "", true);
                            }
                        });
                        user_Dialog.Show();
                    }
                    catch (Exception)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "没有找到数据库连接参数，请检查网络连接!", "", "", true);
                    }
                    return true;
                // Saves the current printer name and bill type FID as the paste source, but only
                // when one of the three tables from the last ShowListView has rows. Both values
                // are cleared first, so a refused copy leaves nothing to paste.
                case 3://复制打印格式
                    try
                    {
                        Copy_PrintType = "";
                        Copy_PrintID = "";
                        if (_Table_Ticket != null)
                        {
                            if (_Table_Ticket.Rows.Count == 0 && _Table_Purchase.Rows.Count == 0 && _Table_Label.Rows.Count == 0)
                            {
                                Global_Variables.FunctionSet.MessgeError(this, null, "没对应格式,不能复制!", "", "", true);
                                return true;
                            }
                            // Copy_PrintType receives the printer name, and paste filters
                            // FPrinterName on it.
                            Copy_PrintType = Text_Printer.Text;
                            Copy_PrintID = Text_BillType.Tag.ToString();
                            Toast.MakeText(Android.App.Application.Context, "格式复制成功!", ToastLength.Short).Show();
                        }
                    }
                    catch
                    {
                    }
                    return true;
                // Pastes the copied format onto the current printer and bill type. The guards
                // require a copy source, a printer name and a non-empty bill type Tag. After
                // confirmation it reads the source rows from all three print tables, deletes the
                // target rows, retargets the copied rows and inserts them.
                case 4://粘贴打印格式
                    try
                    {
                        if (Copy_PrintType == "")
                        {
                            Toast.MakeText(Android.App.Application.Context, "在这里没有克隆的打印格式!", ToastLength.Short).Show();
                            return true;
                        }
                        if (Text_Printer.Text == "")
                        {
                            Toast.MakeText(Android.App.Application.Context, "当前打印机没有内容!", ToastLength.Short).Show();
                            return true;
                        }
                        if (Text_BillType.Tag.ToString() == "")
                        {
                            Toast.MakeText(Android.App.Application.Context, "当前打印机没有内容!", ToastLength.Short).Show();
                            return true;
                        }
                        User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        user_Dialog.SetMessage("确定复制到当前打印机吗?");
                        user_Dialog.SetButton1("取消", (Object, EA) => { });
                        user_Dialog.SetButton2("确定", (s, args) =>
                        {
                            try
                            {
                                // Both filters quote the printer name with doubled single quotes
                                // but place FPrintID bare. Example: copying printer P1, bill 3
                                // gives " where FPrinterName='P1' and FPrintID=3".
                                string copy = " where FPrinterName='" + Copy_PrintType.Replace("'", "''") + "' and FPrintID=" + Copy_PrintID;
                                string paste = " where FPrinterName='" + Text_Printer.Text.Replace("'", "''") + "' and FPrintID=" + Text_BillType.Tag.ToString();
                                DataTable dt1 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "select * from xml_printbill" + copy, true);
                                DataTable dt2 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "select * from XML_PrintBillDetail" + copy, true);
                                DataTable dt3 = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnPrint, "select * from XML_PrintBillZPLDetail" + copy, true);
                                // Deletes run after the source reads. Pasting onto the same
                                // printer and bill type as the source therefore removes rows
                                // already held in dt1, dt2 and dt3, which are then written back.
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnPrint, "delete from xml_printbill" + paste, true);
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnPrint, "delete from XML_PrintBillDetail" + paste, true);
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnPrint, "delete from XML_PrintBillZPLDetail" + paste, true);
                                // Each copied row gets the target FPrintID as an integer and the
                                // target printer name. A non-numeric Tag throws here, and the
                                // empty catch ends the handler after the deletes above have
                                // already run.
                                for (int i = 0; i < dt1.Rows.Count; i++)
                                {
                                    dt1.Rows[i]["FPrintID"] = Convert.ToInt32(Text_BillType.Tag.ToString());
                                    dt1.Rows[i]["FPrinterName"] = Text_Printer.Text;
                                }
                                for (int i = 0; i < dt2.Rows.Count; i++)
                                {
                                    dt2.Rows[i]["FPrintID"] = Convert.ToInt32(Text_BillType.Tag.ToString());
                                    dt2.Rows[i]["FPrinterName"] = Text_Printer.Text;
                                }
                                for (int i = 0; i < dt3.Rows.Count; i++)
                                {
                                    dt3.Rows[i]["FPrintID"] = Convert.ToInt32(Text_BillType.Tag.ToString());
                                    dt3.Rows[i]["FPrinterName"] = Text_Printer.Text;
                                }
                                // Update_Server_PrintTable renumbers any FID column from the
                                // target's row count, so pasted rows get new FIDs. Its return
                                // values are not checked before the success toast.
                                Update_Server_PrintTable(dt1, "XML_PrintBill", false);
                                Update_Server_PrintTable(dt2, "XML_PrintBillDetail", false);
                                Update_Server_PrintTable(dt3, "XML_PrintBillZPLDetail", false);
                                Toast.MakeText(Android.App.Application.Context, "复制到当前格式成功!", ToastLength.Short).Show();
                                ShowListView();
                            }
                            catch
                            {

                            }
                        });
                        user_Dialog.Show();

                    }
                    catch
                    {
                    }
                    return true;
            }
            return false;
        }
        #endregion

        #region 更新打印表
        /// <summary>
        /// 更新打印表
        /// </summary>
        /// <param name="_Table">数据表 </param>
        /// <param name="TableName">表名称</param>
        /// <param name="IsSqlServer">是否为sqlserver数据库</param>
        /// <returns>true 表示成功,false 表示失败</returns>
        public bool Update_Server_PrintTable(DataTable _Table, string TableName, bool IsSqlServer)
        {
            // Appends every row of _Table to TableName on SQL Server or SQLite. It reads the
            // target's COUNT(*), then for each row adds one to that count and uses it as the FID
            // value, building one INSERT from all columns. Example: a target with 5 rows and 3
            // source rows gets FIDs 6, 7 and 8. It returns false at the first insert reporting -1
            // or on any exception, and does not undo earlier inserts.
            try
            {
                string _Num_BillAutoID = "";
                if (IsSqlServer)
                {
                    _Num_BillAutoID = Global_Variables.FunctionSet.SqlServer_ExecuteScalar(this, Global_Variables.DataBaseConnection.SqlConn, "SELECT COUNT(*) FROM [" + TableName + "]", true).ToString();
                }
                else
                {
                    //SQLite
                    _Num_BillAutoID = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnPrint, "SELECT COUNT(*) FROM [" + TableName + "]", true).ToString();
                }
                // An empty count is treated as 0, so the first inserted row gets FID 1.
                if (_Num_BillAutoID == null) { _Num_BillAutoID = "0"; }
                if (_Num_BillAutoID == "") { _Num_BillAutoID = "0"; }
                for (int i = 0; i < _Table.Rows.Count; i++)
                {
                    string _SaveField = "";
                    string _SaveFieldRealyValue = "";
                    // The counter is incremented before the column loop, so each row's FID is one
                    // higher than the previous row's, whatever the row's own FID was.
                    _Num_BillAutoID = (Convert.ToInt32(_Num_BillAutoID) + 1).ToString();
                    for (int k = 0; k < _Table.Columns.Count; k++)
                    {
                        string _FKey = _Table.Columns[k].ColumnName;
                        // The .NET type name, such as String or Int32, is passed upper-cased to
                        // SetSqliteValue to choose how the literal is formatted.
                        string _FType = _Table.Columns[_FKey].DataType.Name;
                        object _b = _Table.Rows[i][_FKey];
                        bool _hs = true;
                        // Both a C# null and DBNull become the bare SQL keyword NULL.
                        if (_b == null) { _hs = false; }
                        if (_b == DBNull.Value) { _hs = false; }
                        string _Value = "";
                        if (_hs == true)
                        {
                            //字符串 日期格式 用 SqlString 
                            _Value = Global_Variables.FunctionSet.SetSqliteValue(_b, _FType.ToUpper());
                        }
                        else
                        {
                            _Value = "NULL";
                        }
                        // A column named FID, in any letter case, has its value replaced by the
                        // running counter, so source FID values are not copied. Tables without
                        // such a column keep their own values.
                        if (_FKey.ToUpper() == "FID".ToUpper())
                        {
                            _Value = _Num_BillAutoID;
                        }
                        // The first column starts both lists without a leading comma; later
                        // columns append ",[name]" and ",value" so names and values stay in step.
                        // Example: columns FID, FName give "[FID],[FName]" and "6," followed by
                        // the formatted FName value.
                        if (k != 0)
                        {
                            _SaveField = _SaveField + ",[" + _FKey + "]";
                            _SaveFieldRealyValue = _SaveFieldRealyValue + "," + _Value;
                        }
                        else
                        {
                            _SaveField = "[" + _FKey + "]";
                            _SaveFieldRealyValue = _Value;
                        }
                    }
                    // Column names are bracketed, and the table name is used exactly as passed.
                    string _LogInSql = @"INSERT INTO " + TableName + @" (" + _SaveField + @") VALUES(" + _SaveFieldRealyValue + @")";
                    int _SaveNumber = -1;
                    if (IsSqlServer)
                    {
                        _SaveNumber = Global_Variables.FunctionSet.SqlServer_ExecuteNonQuery(this, Global_Variables.DataBaseConnection.SqlConn, _LogInSql, true);
                    }
                    else
                    {
                        _SaveNumber = Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnPrint, _LogInSql, true);
                    }
                    // A result of -1 from the execute call counts as failure and ends the whole
                    // table. Any other count moves on to the next row.
                    if (_SaveNumber == -1) { return false; }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
