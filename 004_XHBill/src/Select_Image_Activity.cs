/*
 * Runs a goods picker that queries rows by typed filters, lists them with optional thumbnails, and
 * hands the chosen rows back through Global_Variables.Struct_SelectData. OnCreate reads the intent
 * extras and dictionary settings into Old_Struct_SelectData, builds the filter rows with
 * CreateFilterControls and wires the buttons. The query button starts RunQuery on a worker thread,
 * which builds LIKE clauses, counts and fills _queryDataTable, then binds a new adapter on the UI
 * thread. With checkboxes, picked rows collect in _selectedDataTable keyed by the Image_GoodsID
 * column and are returned by EnterButton_Click; without them, tapping a row returns it. Quantities
 * travel in an added C303 column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Views.InputMethods;
using Android.Graphics.Drawables;
using FentaRix;
using Com.Daldavex.Widget;
namespace XH_Bill
{
	[Activity(Label = "查询选择", Icon = "@drawable/Select")]
	public class Select_Image_Activity : Activity
	{
        /// <summary>
        /// Single thumbnail loader shared across queries. RunQuery either starts it or appends IDs
        /// while it is still running, and EnterButton_Click cancels it before building the result.
        /// </summary>
        private GoodsImageTask _goodsImageTask;
        /// <summary>
        /// Read from the IsShowDataImage extra. It turns on the image area in every adapter built
        /// here and decides whether RunQuery starts thumbnail loading.
        /// </summary>
        public bool IsShowDataImage = false;
        /// <summary>
        /// Name of the price column in the query rows. When it is empty, no price is read from or
        /// written back to any row.
        /// </summary>
        public string Image_GoodsPriceName = "";
        /// <summary>
        /// Name of the stock column, passed unchanged to every list item as GoodsStoreColumn.
        /// </summary>
        public string Image_GoodsStoreName = "";
        /// <summary>
        /// Format value from the intent, passed to every list item as Other_Value.
        /// </summary>
        public string Image_Goods_Format = "";
        /// <summary>
        /// Column name used as the key for merging selected rows, for restoring picks into a new
        /// query, and for the image caches. It comes from the first part of the dictionary
        /// Select_Column; if no dictionary row matches, it stays empty.
        /// </summary>
        public string Image_GoodsID = "";
        /// <summary>
        /// Column name whose value labels each list item; it comes from the second part of the
        /// dictionary Select_Column.
        /// </summary>
        public string Image_GoodsName = "";
        /// <summary>
        /// Working copy of the shared selection settings. RunQuery reads SqlString, OtherFiler and
        /// IsSqlStringWhere from it, and IsShowCheckBox decides between row-tap return and
        /// checkbox-and-confirm return.
        /// </summary>
        public FentaRix.Struct_Class.Select_Data_Struct Old_Struct_SelectData;
        /// <summary>
        /// Passed to every adapter built here to allow or block price editing.
        /// </summary>
        public bool IsPriceIsEdit = false;

        /// <summary>
        /// Result of the latest query, with the C303 quantity column added. Its Clone is the
        /// template for both _selectedDataTable and the returned table, so add and confirm need at
        /// least one query to have run.
        /// </summary>
        private DataTable _queryDataTable;
        /// <summary>
        /// Set from the IsQueryCondition extra. While true, OnCreate starts the query at once and
        /// RunQuery applies OtherFiler; RunQuery and ShowNoDataMessage clear it after the first
        /// run.
        /// </summary>
        private bool _isQueryCondition = false;
        /// <summary>
        /// Progress dialog for the current query. Each press of the query button replaces it, and
        /// both the success and failure paths of RunQuery dismiss it.
        /// </summary>
        private FentaRix.User_ProgressBarDialog _progressDialog;
        private Android.Widget.ListView _queryListView;
        private Android.Widget.TextView _selectTypeTextView;
        /// <summary>
        /// Match mode that RunQuery turns into a LIKE pattern; SelectTypeTextView_Click cycles it.
        /// </summary>
        private FentaRix.SelectType _selectType;
        /// <summary>
        /// Chooses which dictionary table OnCreate searches for the column layout and the ID and
        /// name columns.
        /// </summary>
        private bool _isSelectBill = false;
        private Android.Widget.LinearLayout _filterLayout;
        /// <summary>
        /// Parallel arrays with one slot per FilerList item, in the same order, including the
        /// prepended combined entry when there is one. FindCtrlLable_Click rebuilds the chosen
        /// filter list from matching indexes.
        /// </summary>
        private string[] _filterCaptions;
        private string[] _filterColumns;
        private bool[] _filterChecked;
        /// <summary>
        /// Edit box of the first filter row. It gets the initial focus, and RunQuery rejects a
        /// query whose text in this box holds a single quote.
        /// </summary>
        private Android.Widget.EditText _firstFilterEdit;
        private Android.Widget.TextView _firstFilterLabel;
        /// <summary>
        /// Query button on the last filter row. It is replaced each time the rows are rebuilt, and
        /// OnCreate clicks it for an automatic query.
        /// </summary>
        private Android.Widget.Button _queryButton;
        private FentaRix.BillContainer _billContainer;
        /// <summary>
        /// Stays null until the first tap of the salesman button. Its null check decides whether
        /// the salesman list still has to be loaded.
        /// </summary>
        private Android.Widget.LinearLayout _leftSetLayout;
        private Android.Widget.Button _addButton;
        private Android.Widget.Button _showButton;
        private Android.Widget.ListView _selectedListView;
        /// <summary>
        /// Badge over imageView_Badge that shows how many distinct rows are selected; it is created
        /// on the first add.
        /// </summary>
        private BadgeView _badgeView;
        /// <summary>
        /// Rows picked so far, one per goods ID, each with its quantity in C303. It is created on
        /// the first add from a clone of _queryDataTable.
        /// </summary>
        private DataTable _selectedDataTable;
        /// <summary>
        /// Built on the first tap of the right button and reused after that, so the menu items and
        /// the click handler are added only once.
        /// </summary>
        private PopupMenu _popupMenu;
        /// <summary>
        /// Worker thread for RunQuery. Its state decides whether a new press starts another query.
        /// </summary>
        private System.Threading.Thread _queryThread;
        /// <summary>
        /// While true, confirming waits on a background task, polling once a second, before the
        /// result is built.
        /// </summary>
        public bool IsLoad_Image = false;

        /// <summary>
        /// Clears the shared selection every time the screen becomes visible, so a back press or a
        /// failed load leaves IsSelect false for the caller.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            try
            {
                FentaRix.Global_Variables.Struct_SelectData.IsSelect = false;
                FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = null;
                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds the screen from the intent extras and dictionary settings. Missing FilerList,
        /// SqlString or ShowColumnList stops the setup after an error. Otherwise it creates the
        /// filter rows and then either runs the query or focuses the first filter box. Almost every
        /// step sits in its own try block, so a failing extra or lookup leaves that value at its
        /// default and setup goes on.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // A window feature must be requested before SetContentView, so this call has to stay
            // ahead of the layout.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            this.SetContentView(Resource.Layout.SelectGoods_Type);

            // The keyboard stays hidden on opening and the layout pans instead of resizing when
            // the keyboard does appear.
            this.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden | SoftInput.AdjustPan);
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            try
            {
                try
                {
                    // The query name builds the title, the saved-filter key, the sort-file name
                    // and the lookup for the add-record menu item.
                    _selectSqlName = this.Intent.GetStringExtra("Select_SqlName");
                    BillName = this.Intent.GetStringExtra("BillName");
                }
                catch
                {
                }

                _billContainer = FindViewById<FentaRix.BillContainer>(Resource.Id.BillContainer);
                _billContainer.IsSelectGoods = true;

                Android.Widget.TextView SelectFrm_title_TextView = FindViewById<Android.Widget.TextView>(Resource.Id.SelectFrm_title_TextView);

                try
                {
                    // Fills _salesmanSql and _salesmanColumn through ref. If the call throws, both
                    // keep their empty defaults and the left button just closes the screen.
                    User_ChangeClass.Select_IsShow_SelectType(this, _selectSqlName, ref _salesmanSql, ref _salesmanColumn);
                }
                catch
                {
                }

                Android.Widget.Button btn_Left = FindViewById<Android.Widget.Button>(Resource.Id.SelectFrm_BtnLeft);
                // The left button offers the salesman list only when both the salesman SQL and the
                // column are configured. Otherwise it simply closes the screen.
                if (_salesmanSql != "" && _salesmanColumn != "")
                {
                    btn_Left.SetBackgroundResource(Resource.Drawable.action_menu);
                    FindViewById<Android.Widget.TextView>(Resource.Id.Bill_Left_Title).Text = "在多个业务员之间切换，切换后该业务员的业务资料都会显示出来！";
                }

                // The handler checks the salesman settings again on every tap; with both empty, a
                // tap finishes the activity.
                btn_Left.Click += delegate
                {
                    if (_salesmanSql != "" && _salesmanColumn != "")
                    {
                        try
                        {
                            // The keyboard is hidden before the panel slides, so it does not cover
                            // the list.
                            InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                            imm.HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.None);
                        }
                        catch
                        {
                        }
                        // The salesman list is loaded only on the first open. Later taps just
                        // toggle the side panel.
                        if (_leftSetLayout == null)
                        {
                            _leftSetLayout = FindViewById<Android.Widget.LinearLayout>(Resource.Id.Bill_Left_Set);
                            FindViewById<Android.Widget.ScrollView>(Resource.Id.Bill_Left_scrollView1).Visibility = ViewStates.Gone;
                            // The salesman query runs in the task's background event, and the list
                            // is built in its post-execute event, which checks ErrorStr first.
                            Generic_Int_Task _leftTask = new Generic_Int_Task(this, true, true, "");

                            _leftTask.Event_RunInBackground += delegate
                            {
                                // RunObj1 is cleared before the fill, so a failed fill leaves null
                                // rather than an older table.
                                _leftTask.RunObj1 = null;
                                // The result is read by position: column 0 is the salesman ID and
                                // column 1 is the display name.
                                DataTable table = Global_Variables.FunctionSet.ExecuteFill(_leftTask.context, _salesmanSql);

                                _leftTask.RunObj1 = table;
                            };


                            _leftTask.Event_PostExecute_Event += delegate
                            {
                                // An empty ErrorStr means the fill succeeded. Any other value is
                                // shown in an error dialog and the panel is not opened.
                                if (_leftTask.ErrorStr == "")
                                {
                                    try
                                    {
                                        ListView ListCtrl = FindViewById<ListView>(Resource.Id.listView1);

                                        DataTable table = _leftTask.RunObj1 as DataTable;


                                        ListCtrl.Visibility = ViewStates.Visible;


                                        //系统的业务员选择，由系统直接设定

                                        List<FentaRix.ComBoxItemData> items = new List<FentaRix.ComBoxItemData>();

                                        int ChineseCount = 0;

                                        //添加一行
                                        FentaRix.ComBoxItemData newItemData = new FentaRix.ComBoxItemData();
                                        // The first entry, "全部", has an empty ID, meaning no
                                        // salesman filter.
                                        newItemData.ItemText = "全部";
                                        newItemData.TagString = "";
                                        items.Add(newItemData);

                                        //从1开始为业务员显示
                                        for (int i = 0; i < table.Rows.Count; i++)
                                        {
                                            FentaRix.ComBoxItemData item = new FentaRix.ComBoxItemData();
                                            //ItemText 为显示名称
                                            //TagString 为需要查询时候的ID

                                            item.ItemText = table.Rows[i][1].ToString();

                                            // Stored line breaks are turned into carriage returns
                                            // for display.
                                            item.ItemText = item.ItemText.Replace(FentaRix.Global_Variables.SystemNewLine, FentaRix.Global_Variables.FunctionSet.Chr(13));

                                            item.TagString = table.Rows[i][0].ToString();
                                            items.Add(item);

                                        }


                                        //设定这个Combox Item 的数据List。并自动绑定到Combox中
                                        FentaRix.ComboxItemAdapter Adapters = new FentaRix.ComboxItemAdapter(_leftTask.context, items);

                                        Adapters.IsSetSingleLine = true;
                                        Adapters.Text_Color = FentaRix.Global_Variables.CommonVariable.EditTextColor;

                                        // The system text size is added to the adapter's own size
                                        // rather than replacing it.
                                        Adapters.Text_Size += FentaRix.Global_Variables.CommonVariable.System_TextSize;


                                        if (ChineseCount > 1)
                                        {
                                            Adapters.IsSetSingleLine = false;

                                            Adapters.ItemHeight = 40 * ChineseCount;

                                        }

                                        ListCtrl.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                                        //为列表加入ListAdapter

                                        ListCtrl.Adapter = Adapters;


                                        //添加点击事件
                                        ListCtrl.ItemClick += delegate (object s3, AdapterView.ItemClickEventArgs e3)
                                        {
                                            // The picked TagString becomes _salesmanId, which
                                            // RunQuery adds as an equality filter on
                                            // _salesmanColumn. "全部" gives an empty ID, which drops
                                            // that filter. Picking does not rerun the query; the
                                            // user presses the query button.
                                            _salesmanId = ((ComboxItemAdapter)ListCtrl.Adapter)[e3.Position].TagString;

                                            if (_salesmanId == "")
                                            {

                                                // With no salesman picked, the title goes back to
                                                // the query-name form used at startup.
                                                SelectFrm_title_TextView.Text = "查询" + _selectSqlName + "-选择";
                                            }
                                            else
                                            {
                                                SelectFrm_title_TextView.Text = "业务员:" + ((ComboxItemAdapter)ListCtrl.Adapter)[e3.Position].ItemText + "-选择";
                                            }


                                            try
                                            {


                                                try
                                                {
                                                    //判断是否已经关闭

                                                    int[] location = new int[2];

                                                    // An X position of 0 means the content is in place,
                                                    // so the side-panel state flags are reset before the
                                                    // toggle below.
                                                    _billContainer.MainContentView.GetLocationOnScreen(location);

                                                    if (location[0] == 0)
                                                    {
                                                        //如果是已经打开的状态，那么我关闭侧边栏
                                                        _billContainer.rightOpened = false;
                                                        _billContainer.leftOpened = false;
                                                        _billContainer.contentX = 0;
                                                    }
                                                }
                                                catch
                                                {

                                                }


                                                try
                                                {
                                                    // Toggling this animates the left panel open or
                                                    // shut.
                                                    _billContainer.AnimatedLeftOpened = !_billContainer.AnimatedLeftOpened;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        };

                                        // The list is attached to the side panel only after the
                                        // adapter and click handler are set.
                                        _leftSetLayout.AddView(ListCtrl);
                                    }
                                    catch
                                    {

                                    }

                                    // Once the list is ready, the panel is opened the same way a
                                    // later tap opens it: the flags are reset when the content
                                    // sits at X 0, then AnimatedLeftOpened is flipped.
                                    try
                                    {
                                        int[] location = new int[2];

                                        _billContainer.MainContentView.GetLocationOnScreen(location);

                                        if (location[0] == 0)
                                        {
                                            //如果是已经打开的状态，那么我关闭侧边栏
                                            _billContainer.rightOpened = false;
                                            _billContainer.leftOpened = false;
                                            _billContainer.contentX = 0;
                                        }
                                    }
                                    catch
                                    {

                                    }


                                    try
                                    {
                                        _billContainer.AnimatedLeftOpened = !_billContainer.AnimatedLeftOpened;
                                    }
                                    catch
                                    {
                                    }




                                }
                                else
                                {
                                    // A failed salesman query shows the task's error text.
                                    // _leftSetLayout is already set, so later taps only toggle an
                                    // empty panel.
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(_leftTask.context, null, _leftTask.ErrorStr, "", "", true);
                                }
                            };
                            // The task starts here; everything above only registers its events.
                            _leftTask.Execute();
                        }
                        else
                        {
                            // Later taps skip the query and just toggle the panel, using the same
                            // position check.
                            try
                            {
                                int[] location = new int[2];

                                _billContainer.MainContentView.GetLocationOnScreen(location);

                                if (location[0] == 0)
                                {
                                    //如果是已经打开的状态，那么我关闭侧边栏
                                    _billContainer.rightOpened = false;
                                    _billContainer.leftOpened = false;
                                    _billContainer.contentX = 0;
                                }
                            }
                            catch
                            {

                            }

                            try
                            {
                                _billContainer.AnimatedLeftOpened = !_billContainer.AnimatedLeftOpened;
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // Without salesman settings the left button works as a close button.
                        this.Finish();
                    }
                };



                Button btn_right = FindViewById<Button>(Resource.Id.SelectFrm_BtnRight);

                btn_right.SetBackgroundResource(Resource.Drawable.action_menu);
                btn_right.Click += delegate
                {
                    ShowPopupMenu(btn_right);
                };

                // Container for the filter rows. CreateFilterControls adds to it and
                // FindCtrlLable_Click empties it before a rebuild.
                _filterLayout = FindViewById<Android.Widget.LinearLayout>(Resource.Id.SelectFrm_SelectFiler);


                try
                {
                    // GetStringExtra returns null for an extra that was not passed, so these
                    // fields can be null here instead of empty.
                    Image_GoodsPriceName = this.Intent.GetStringExtra("Image_GoodsPriceName");
                    Image_GoodsStoreName = this.Intent.GetStringExtra("Image_GoodsStoreName");
                    Image_Goods_Format = this.Intent.GetStringExtra("Image_Goods_Format");

                    IsShowDataImage = this.Intent.GetBooleanExtra("IsShowDataImage", false);

                    this.Title = "查询" + _selectSqlName + "-选择";
                    SelectFrm_title_TextView.Text = this.Title;

                    try
                    {
                        // Saved filter choice for this query name; for example, query name 商品
                        // reads the key SelectSqlen商品Columns. An empty value keeps the default of
                        // only the first filter.
                        _filterColumnsSetting = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "SelectSqlen" + _selectSqlName + "Columns", "");
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }


                try
                {
                    // With IsQueryCondition true, the end of OnCreate presses the query button
                    // straight away.
                    _isQueryCondition = this.Intent.GetBooleanExtra("IsQueryCondition", false);
                }
                catch
                {
                }

                try
                {
                    _selectId = this.Intent.GetStringExtra("Select_Id");
                }
                catch
                {
                }

                try
                {
                    _selectOtherValue = this.Intent.GetStringExtra("Select_OtherValue");
                }
                catch
                {
                }

                try
                {
                    _selectOtherValue2 = this.Intent.GetStringExtra("Select_OtherValue2");
                }
                catch
                {
                }

                try
                {
                    URate_ColumnName = this.Intent.GetStringExtra("URate_ColumnName");
                }
                catch
                {
                }
                try
                {
                    URate_UnitID = this.Intent.GetStringExtra("URate_UnitID");
                }
                catch
                {
                }
                try
                {
                    URate_UnitName = this.Intent.GetStringExtra("URate_UnitName");
                }
                catch
                {
                }

                try
                {
                    // Missing unit extras become empty strings. The unit-column copies elsewhere
                    // sit in try blocks, so an empty name makes them skip those columns.
                    if (URate_ColumnName == null)
                    {
                        URate_ColumnName = "";
                    }
                    if (URate_UnitID == null)
                    {
                        URate_UnitID = "";
                    }
                    if (URate_UnitName == null)
                    {
                        URate_UnitName = "";
                    }
                }
                catch
                {
                }

                try
                {
                    // The extra values are normalised to empty strings so that later comparisons
                    // with "" behave the same for missing and blank values.
                    if (_selectOtherValue == null)
                    {
                        _selectOtherValue = "";
                    }
                    if (_selectOtherValue2 == null)
                    {
                        _selectOtherValue2 = "";
                    }
                }
                catch
                {
                }




                try
                {
                    // These extras pick the dictionary row that supplies the column layout and the
                    // ID and name columns.
                    _isSelectBill = this.Intent.GetBooleanExtra("IsSelectBill", false);
                    _selectBillNo = this.Intent.GetStringExtra("SelectBillNo");
                    _selectBillType = this.Intent.GetStringExtra("SelectBillType");
                }
                catch
                {
                }

                // Both values are normalised so the dictionary lookup below runs only when both
                // were passed.
                if (_selectBillNo == null)
                {
                    _selectBillNo = "";
                }

                if (_selectBillType == null)
                {
                    _selectBillType = "";
                }


                // Takes a copy of the shared selection settings, so later changes here, such as
                // the prepended caption entry or ShowColumnList2, do not touch the global.
                Old_Struct_SelectData.FilerList = FentaRix.Global_Variables.Struct_SelectData.FilerList;
                Old_Struct_SelectData.IsSelect = FentaRix.Global_Variables.Struct_SelectData.IsSelect;
                Old_Struct_SelectData.IsShowCheckBox = FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox;
                Old_Struct_SelectData.IsSqlStringWhere = FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere;
                Old_Struct_SelectData.Obj1 = FentaRix.Global_Variables.Struct_SelectData.Obj1;
                Old_Struct_SelectData.Obj2 = FentaRix.Global_Variables.Struct_SelectData.Obj2;
                Old_Struct_SelectData.OtherFiler = FentaRix.Global_Variables.Struct_SelectData.OtherFiler;
                Old_Struct_SelectData.ShowColumnList = FentaRix.Global_Variables.Struct_SelectData.ShowColumnList;
                Old_Struct_SelectData.ShowColumnList2 = FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2;
                Old_Struct_SelectData.SqlString = FentaRix.Global_Variables.Struct_SelectData.SqlString;

                #region 查询类型
                //查询类型
                _selectTypeTextView = FindViewById<Android.Widget.TextView>(Resource.Id.Select_Text_SelectType);
                // Default mode before the saved code is read; it matches the 字段 label in the
                // layout.
                _selectType = SelectType.Op_All;

                try
                {
                    // The stored code picks the match mode. An unknown or empty code leaves the
                    // default 字段 mode, with the label as laid out.
                    switch (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "Select_Type", ""))
                    {
                        case "ZD":

                            _selectType = SelectType.Op_All;
                            _selectTypeTextView.Text = "[ 字段 ]";
                            break;
                        case "ST":

                            _selectType = SelectType.Op_EndToSart;
                            _selectTypeTextView.Text = "[ 尾止 ]";
                            break;
                        case "TS":

                            _selectType = SelectType.Op_SartToEnd;
                            _selectTypeTextView.Text = "[ 头始 ]";
                            break;
                        case "KL":

                            _selectType = SelectType.Op_Contain;
                            _selectTypeTextView.Text = "[ 关键 ]";
                            break;
                    }

                    // Each tap on the mode label moves to the next mode and saves it.
                    _selectTypeTextView.Click += SelectTypeTextView_Click;
                }
                catch
                {
                }
                #endregion

                // Query list and selected list share the screen area; the show button and the
                // query button switch which one is visible.
                _queryListView = FindViewById<ListView>(Resource.Id.Select_Image_ListView1);
                _selectedListView = FindViewById<ListView>(Resource.Id.Select_Image_ListView2);

                Android.Widget.LinearLayout Select_Layout = FindViewById<Android.Widget.LinearLayout>(Resource.Id.Select_Layout);
                Android.Widget.Button btnSure = FindViewById<Android.Widget.Button>(Resource.Id.SelectFrm_Btn_Enter);

                // Both lists use a 5-pixel gap between rows.
                _queryListView.DividerHeight = 5;
                _selectedListView.DividerHeight = 5;



                try
                {
                    if (_selectBillNo != "" && _selectBillType != "")
                    {
                        //如果传入来的订单类型信息不包含在当前的字典表中直接结束显示“选择”，不用查询字典表
                        DataRow[] rows;
                        // The dictionary table depends on whether bills or records are being
                        // picked. The ID is inserted unquoted, and the column text is quoted.
                        if(_isSelectBill)
                        {
                             rows = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Select_GoodsData_Columns_V2"].Select("ID=" + _selectBillType + " AND Select_Column='" + _selectBillNo + "'");
                        }
                        else
                        {
                             rows = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Select_ShowGridView"].Select("ID=" + _selectBillType + " AND Select_Column='" + _selectBillNo + "'");
                        }


                        // With no matching dictionary row, ShowColumnList2 stays as copied, and
                        // Image_GoodsID and Image_GoodsName stay empty.
                        if (rows.Length != 0)
                        {
                            // Ctrl_Char1 supplies ShowColumnList2, the text the sort chooser in
                            // popupMenu_MenuItemClick splits into "caption/column" pairs.
                            Old_Struct_SelectData.ShowColumnList2 = rows[0]["Ctrl_Char1"].ToString();


                            // Select_Column holds "ID column,name column"; these name the columns
                            // used for matching rows and labelling them.
                            Image_GoodsID = rows[0]["Select_Column"].ToString().Split(',')[0];
                            // For example, a Select_Column of "GID,GName" gives Image_GoodsID
                            // "GID" and Image_GoodsName "GName". A value without a comma throws
                            // here, and the catch leaves both empty.
                            Image_GoodsName = rows[0]["Select_Column"].ToString().Split(',')[1];
                        }
                    }
                }
                catch
                {
                }


                // When the dictionary gives no layout, ShowColumnList2 is built from
                // ShowColumnList. Each item is prefixed by the newline marker, with '&' and ','
                // turned into '|', because those characters act as separators later.
                if (Old_Struct_SelectData.ShowColumnList2 == "")
                {
                    // For example, an item "规格,型号" is appended as the newline marker followed by
                    // "规格|型号".
                    for (int i = 0; i < Old_Struct_SelectData.ShowColumnList.Count; i++)
                    {
                        //ShowColumnsList的条件中不能包含"&"和","字符
                        Old_Struct_SelectData.ShowColumnList2 += FentaRix.Global_Variables.CommonVariable.System_NewLine_Replace + Old_Struct_SelectData.ShowColumnList[i].Replace('&', '|').Replace(',', '|');
                    }
                }


                // FilerList, SqlString and ShowColumnList are required. If any is missing, the
                // screen stops setting up after showing an error.
                if (Old_Struct_SelectData.FilerList == "")
                {
                    // Returning here skips all later wiring, so only the header buttons work and
                    // no filter row or query button exists.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有得到查询字段，请检查当前选择的资料字典！", "", "", true);
                    return;
                }

                if (Old_Struct_SelectData.SqlString == "")
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "查询语句没有得到，请检查当前选择的资料字典！", "", "", true);
                    return;
                }


                if (Old_Struct_SelectData.ShowColumnList == null)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有得到显示字段，请检查当前选择的资料字典！", "", "", true);
                    return;
                }

                // FilerList is a comma-separated list of "caption/column" items, with an optional
                // third "/type" part.
                string[] filplist = Old_Struct_SelectData.FilerList.Split(new char[] { ',' });

                //在查询条件上方添加一个按全部查询字段查询的项（●查询字段/字段1+字段2）
                if (filplist.Length > 1)
                {


                    // For example, "名称/GName,编码/GCode" gets "●查询字段/GName+GCode" prepended. That
                    // entry's column has a '+', so RunQuery matches the typed text against both
                    // columns with OR.
                    string Query_Fields_Text = "";

                    for (int i = 0; i < filplist.Length; i++)
                    {
                        string[] aa2 = filplist[i].ToString().Split(new char[] { '/' });

                        if (Query_Fields_Text == "")
                        {
                            Query_Fields_Text = aa2[1].ToString();
                        }
                        else
                        {
                            Query_Fields_Text = Query_Fields_Text + "+" + aa2[1].ToString();
                        }
                    }

                    Query_Fields_Text = "●查询字段/" + Query_Fields_Text;

                    // FilerList now starts with the combined entry, so index 0 of the three arrays
                    // built below is that entry whenever there is more than one filter.
                    Old_Struct_SelectData.FilerList = Query_Fields_Text + "," + Old_Struct_SelectData.FilerList; ;

                    filplist = Old_Struct_SelectData.FilerList.Split(new char[] { ',' });

                }

                _filterColumns = new string[filplist.Length];
                _filterCaptions = new string[filplist.Length];
                _filterChecked = new bool[filplist.Length];

                for (int i = 0; i < filplist.Length; i++)
                {
                    string[] aa2 = filplist[i].ToString().Split(new char[] { '/' });

                    // Each caption gets a full-width colon for display. This is why saved items
                    // are compared with "：" removed.
                    _filterCaptions[i] = aa2[0].ToString() + "：";
                    _filterColumns[i] = aa2[1].ToString();

                    // Only the first filter is shown and checked by default.
                    if (i == 0)
                    {
                        _filterChecked[i] = true;
                    }
                    else
                    {
                        _filterChecked[i] = false;
                    }
                }

                //默认只显示第一个查询条件，有保存的设定时按保存的设定显示
                string[] showFilterList = new string[] { filplist[0] };

                try
                {
                    // A saved choice from earlier use overrides the default. Items are matched
                    // ignoring case and the full-width colon, and only those still present in the
                    // current FilerList are kept.
                    if (_filterColumnsSetting != "")
                    {
                        // Index 0 is unticked first, so only the saved items end up ticked unless
                        // none of them match.
                        _filterChecked[0] = false;

                        string[] savedList = _filterColumnsSetting.Split(new char[] { ',' });
                        List<string> matchedList = new List<string>();

                        for (int i = 0; i < savedList.Length; i++)
                        {
                            for (int j = 0; j < filplist.Length; j++)
                            {
                                // For example, the saved item "名称：/gname" and the current item
                                // "名称/GName" both become "名称/GNAME" and match, so that filter is
                                // ticked and shown.
                                if (savedList[i].ToUpper().Replace("：", "") == filplist[j].ToString().ToUpper().Replace("：", ""))
                                {
                                    _filterChecked[j] = true;
                                    matchedList.Add(savedList[i]);
                                    break;
                                }
                            }
                        }

                        string matchedText = "";

                        for (int i = 0; i < matchedList.Count; i++)
                        {
                            if (matchedText == "")
                            {
                                matchedText = matchedList[i];
                            }
                            else
                            {
                                matchedText = matchedText + "," + matchedList[i];
                            }
                        }

                        if (matchedText != "")
                        {
                            // The saved text of each matched item is what gets shown, so its
                            // caption keeps its colon.
                            showFilterList = matchedText.Split(new char[] { ',' });
                        }
                        else
                        {
                            // If no saved item matches, the choice falls back to the first filter,
                            // so at least one filter box always exists.
                            _filterChecked[0] = true;
                        }
                    }
                }
                catch
                {
                }


                // Builds the filter rows and sets _firstFilterEdit and _queryButton, which the
                // code below depends on.
                CreateFilterControls(showFilterList);


                // A width of -1 is MATCH_PARENT, so the query list fills the width of its parent.
                _queryListView.LayoutParameters.Width = -1;
                _queryListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);


                // Without checkboxes, the add and show buttons are hidden and a row tap returns
                // the row.
                if (Old_Struct_SelectData.IsShowCheckBox == false)
                {
                    FindViewById<RelativeLayout>(Resource.Id.Select_Layout_Btn).Visibility = ViewStates.Gone;
                }
                else
                {

                    // The image is only an anchor for the badge; its background is made
                    // transparent.
                    Android.Widget.ImageView imageView_Badge = FindViewById<Android.Widget.ImageView>(Resource.Id.imageView_Badge);

                    imageView_Badge.BringToFront();

                    imageView_Badge.SetBackgroundResource(Resource.Color.transparent);
                    imageView_Badge.Background.SetAlpha(0);

                    _selectedListView.LayoutParameters.Width = -1;
                    _selectedListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                    _addButton = FindViewById<Android.Widget.Button>(Resource.Id.SelectFrm_Btn_Add);
                    _showButton = FindViewById<Android.Widget.Button>(Resource.Id.SelectFrm_Btn_Show);

                    // The show button toggles between the query list and the selected list.
                    _showButton.Click += ShowButton_Click;


                    _addButton.Click += delegate
                    {
                        try
                        {
                            // The add button does two jobs. While the selected list is shown, its
                            // text is "确定" and it offers to clear the selection; otherwise it adds
                            // the checked query rows.
                            if (_addButton.Text == "确定")
                            {
                                //显示已选列表的时候，询问是否清空已选数据
                                if (_selectedDataTable != null && _selectedDataTable.Rows.Count > 0)
                                {
                                    User_Dialog Yes_No = new User_Dialog(this, Resource.Style.MyDialog);

                                    Yes_No.SetTitle("系统提示");
                                    Yes_No.SetMessage("请问是否清空数据!");
                                    Yes_No.SetButton1("关闭", delegate
                                    {
                                    });
                                    // The second button clears everything through
                                    // ClearSelected_Click; the first only closes the dialog.
                                    Yes_No.SetButton2("确定", ClearSelected_Click);
                                    Yes_No.Show();
                                }
                            }
                            else
                            {
                                //把查询列表中勾选的数据加入到已选数据集
                                Image_AnimalListAdapter adapter = (Image_AnimalListAdapter)_queryListView.Adapter;

                                for (int i = 0; i < adapter.Count; i++)
                                {
                                    DataRow row = ((Image_AnimalListAdapter)_queryListView.Adapter)[i].GoodsRow;
                                    // Only checked rows with a quantity above 0 are added.
                                    if (adapter[i].GoodsNumber > 0 && adapter[i].IsChecked)
                                    {
                                        if (_selectedDataTable == null)
                                        {
                                            // The selected table is cloned from the current query
                                            // table, so its columns follow the first query it was
                                            // built from.
                                            _selectedDataTable = _queryDataTable.Clone();
                                        }
                                        // The clone usually has C303 already because RunQuery adds
                                        // it to _queryDataTable; the check adds it only when it is
                                        // missing.
                                        if (!_selectedDataTable.Columns.Contains("C303"))
                                        {
                                            _selectedDataTable.Columns.Add("C303", typeof(double));
                                        }


                                        // Rows are merged by goods ID. A repeat add updates
                                        // quantity, price and unit columns instead of adding a
                                        // duplicate row.
                                        DataRow[] RowsX = _selectedDataTable.Select(Image_GoodsID + "='" + adapter[i].GoodsID + "'");

                                        if (RowsX.Length != 0)
                                        {
                                            // The new quantity replaces the stored one instead of
                                            // adding to it, so adding 3 for a row that already
                                            // holds 2 leaves 3.
                                            RowsX[0]["C303"] = adapter[i].GoodsNumber;
                                            if (adapter[i].GoodsPriceColumn != "")
                                            {
                                                RowsX[0][adapter[i].GoodsPriceColumn] = adapter[i].GoodsPrice;
                                            }


                                            try
                                            {
                                                // The unit columns are copied only when a row is
                                                // updated. A new row gets them through the full
                                                // column copy below.
                                                RowsX[0][URate_UnitID] = adapter[i].GoodsRow[URate_UnitID];
                                                RowsX[0][URate_UnitName] = adapter[i].GoodsRow[URate_UnitName];
                                                RowsX[0][URate_ColumnName] = adapter[i].GoodsRow[URate_ColumnName];
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                        {
                                            DataRow RowNew = _selectedDataTable.NewRow();
                                            // Rows are copied by index, which relies on both
                                            // tables having the same column order.
                                            for (int j = 0; j < row.ItemArray.Length; j++)
                                            {
                                                RowNew[j] = row[j];
                                            }
                                            // C303 is set after the copy, so the adapter quantity
                                            // wins over any value the query row carried.
                                            RowNew["C303"] = adapter[i].GoodsNumber;

                                            if (adapter[i].GoodsPriceColumn != "")
                                            {
                                                RowNew[adapter[i].GoodsPriceColumn] = adapter[i].GoodsPrice;
                                            }
                                            _selectedDataTable.Rows.Add(RowNew);
                                        }

                                    }
                                }

                                // The selected list is rebuilt from _selectedDataTable after every
                                // add, so it shows merged rows rather than what was just added.
                                List<GridImage_Animal> Animals = new List<GridImage_Animal>();



                                if (_selectedDataTable != null)
                                {
                                    for (int i = 0; i < _selectedDataTable.Rows.Count; i++)
                                    {
                                        GridImage_Animal Animale_Big = new GridImage_Animal();

                                        // Convert.ToInt32 rounds the stored double to the nearest
                                        // even integer on ties, so 2.5 becomes 2 and 3.5 becomes
                                        // 4.
                                        Animale_Big.GoodsNumber = System.Convert.ToInt32(_selectedDataTable.Rows[i]["C303"]);
                                        Animale_Big.GoodsRow = _selectedDataTable.Rows[i];
                                        Animale_Big.GoodsID = _selectedDataTable.Rows[i][Image_GoodsID].ToString();
                                        Animale_Big.GoodsName = _selectedDataTable.Rows[i][Image_GoodsName].ToString();

                                        Animale_Big.GoodsPriceColumn = Image_GoodsPriceName;
                                        Animale_Big.GoodsStoreColumn = Image_GoodsStoreName;
                                        Animale_Big.Other_Value = Image_Goods_Format;

                                        if (Image_GoodsPriceName != "")
                                        {

                                            try
                                            {
                                                // A price that cannot be parsed leaves the item's
                                                // default price.
                                                Animale_Big.GoodsPrice = System.Convert.ToDouble(_selectedDataTable.Rows[i][Image_GoodsPriceName].ToString());
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        Animals.Add(Animale_Big);
                                    }
                                }

                                // The selected list shows a delete button and no checkbox, unlike
                                // the query list.
                                Image_AnimalListAdapter adapter2 = new Image_AnimalListAdapter(this, Animals, _selectedListView);
                                adapter2.URate_ColumnName = URate_ColumnName;
                                adapter2.URate_UnitID = URate_UnitID;
                                adapter2.URate_UnitName = URate_UnitName;
                                adapter2.IsPriceIsEdit = IsPriceIsEdit;
                                adapter2.IsShowBtnDel = true;
                                adapter2.IsShowImage = IsShowDataImage;
                                adapter2.IsShowCheck = false;
                                adapter2.Lab_TextSize += FentaRix.Global_Variables.CommonVariable.System_TextSize;
                                //显示列表的时候记得把滚动条还原
                                if (_selectedListView.Adapter != null)
                                {
                                    // The old adapter is disposed and cleared before the new one
                                    // is set.
                                    _selectedListView.Adapter.Dispose();
                                    _selectedListView.Adapter = null;
                                }
                                _selectedListView.Adapter = adapter2;
                                // The adapter also serves as the scroll listener for its list.
                                _selectedListView.SetOnScrollListener(adapter2);

                                Toast.MakeText(this, "已添加到选择列表！", ToastLength.Short).Show();

                                //数量显示赋值
                                if (_badgeView == null)
                                {
                                    _badgeView = new BadgeView(this);
                                }
                                _badgeView.SetTargetView(imageView_Badge);
                                // The badge shows the number of distinct selected rows, not the
                                // total quantity.
                                _badgeView.SetBadgeCount(_selectedDataTable.Rows.Count);
                            }

                        }
                        catch
                        {
                        }
                    };
                }

                // The confirm button works in both modes, but only checkbox mode builds a result
                // in EnterButton_Click.
                btnSure.Click += EnterButton_Click;

                // With IsQueryCondition, the query starts straight away; otherwise focus goes to
                // the first filter box.
                if (_isQueryCondition)
                {
                    // CallOnClick runs the query button's handler as if tapped, which starts
                    // RunQuery on its thread.
                    _queryButton.CallOnClick();
                }
                else
                {
                    //默认光标位置
                    _firstFilterEdit.SetCursorVisible(true);
                    _firstFilterEdit.InputType = Android.Text.InputTypes.ClassText;
                    _firstFilterEdit.SelectAll();


                    _firstFilterEdit.Focusable = true;
                    _firstFilterEdit.FocusableInTouchMode = true;
                    _firstFilterEdit.RequestFocus();
                }

                // Each tap restores the cursor and text input through FirstFilterEdit_Click.
                _firstFilterEdit.Click += FirstFilterEdit_Click;


                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.Select_LinearLayout_ListView1), -100);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the header menu, building it on the first call. Item 1 opens the sort-column
        /// chooser in popupMenu_MenuItemClick; item 2, added only on non-PDA devices when a
        /// matching message form exists, opens the add-record screen.
        /// </summary>
        private void ShowPopupMenu(View view)
        {
            try
            {
                if (_popupMenu == null)
                {
                    _popupMenu = new PopupMenu(this, view);
                    //两个参数，分别是菜单组的ID和菜单项ID
                    _popupMenu.Menu.AddSubMenu(1, 1, 0, "清空图片");

                    if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        string strxx2 = "";

                        try
                        {
                            // The lookup uses the query name with 查询 and 选择 removed; for example,
                            // "查询商品选择" becomes "商品".
                            User_ChangeClass.Select_IsShow_NewMessage(this, _selectSqlName.Replace("查询", "").Replace("选择", ""), ref strxx2);
                        }
                        catch
                        {
                        }

                        try
                        {
                            // Item 2 is added only when the name is non-empty and
                            // New_Message_Information has a row whose N_Name equals it.
                            if (strxx2 != "" && FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["New_Message_Information"].Select("N_Name='" + strxx2 + "'").Length != 0)
                            {
                                // The name is kept for the click handler, which refuses item 2
                                // when it is empty.
                                Add_Message_InfoName = strxx2;

                                _popupMenu.Menu.AddSubMenu(2, 2, 0, "添加【" + strxx2 + "】信息");
                            }
                        }
                        catch
                        {

                        }
                    }

                    //为每一个菜单项设置事件监听器
                    _popupMenu.MenuItemClick += popupMenu_MenuItemClick;
                }


                if (_popupMenu != null)
                {
                    _popupMenu.Show();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handles the header menu. Item 2 opens the add-record screen through
        /// Global_Variables.IMain with the stored form name. Item 1 lists the sortable columns and
        /// writes the one the user picks to the sort file RunQuery reads.
        /// </summary>
        public virtual void popupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            int itemId = e.Item.ItemId;

            // Item 2 exists only when a matching New_Message_Information entry was found while the
            // menu was built.
            if (itemId != 1)
            {
                //添加档案
                if (itemId == 2 && Add_Message_InfoName != "")
                {
                    Bundle bundle = new Bundle();
                    bundle.PutString("Bill_Into_ShowBillStyle", Add_Message_InfoName);
                    bundle.PutBoolean("IsSet_DefaultDate", true);
                    bundle.PutString("Message_LinkType", "");
                    bundle.PutBoolean("IsSelect_SqlText", true);

                    // When IMain is null, item 2 does nothing.
                    if (FentaRix.Global_Variables.IMain != null)
                    {
                        FentaRix.Global_Variables.IMain.GoTo_AddMessage(this, bundle);
                        return;
                    }
                }
            }
            else
            {
                try
                {
                    //选择排序的字段
                    string[] columnList = Old_Struct_SelectData.ShowColumnList2.Replace(FentaRix.Global_Variables.CommonVariable.System_NewLine_Replace, ",").Replace("&&", ",").Split(new char[] { ',' });

                    // Both arrays have one extra slot for the trailing "no sort" entry.
                    string[] showNames = new string[columnList.Length + 1];
                    string[] selectOrderByDBName = new string[columnList.Length + 1];

                    for (int i = 0; i < columnList.Length; i++)
                    {
                        string[] nameList = columnList[i].Split(new char[] { '/' });

                        // The "[清空选择]" entry maps to an empty column, like the trailing entry.
                        if (nameList[0] == "[清空选择]")
                        {
                            showNames[i] = "";
                            selectOrderByDBName[i] = "";
                        }
                        else
                        {
                            showNames[i] = nameList[0];
                            selectOrderByDBName[i] = nameList[1];
                        }
                    }
                    // A trailing empty entry lets the user pick "no sort", which writes an empty
                    // file.
                    showNames[columnList.Length] = "";
                    selectOrderByDBName[columnList.Length] = "";

                    User_Dialog showMenu_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    showMenu_Dialog.SetTitle("清空选择");
                    showMenu_Dialog.SetTitleSize(25);
                    // The tapped position indexes selectOrderByDBName, so the two arrays must stay
                    // aligned with showNames.
                    showMenu_Dialog.SetListView_CheckBox(showNames, (sss, eee) =>
                    {
                        try
                        {
                            string orderColumn = "";

                            if (selectOrderByDBName[eee.Position] != "")
                            {
                                orderColumn = selectOrderByDBName[eee.Position];
                            }

                            // Saving an empty column name clears the ORDER BY that RunQuery
                            // applies.
                            FentaRix.Global_Variables.FunctionSet.CreateTxt(this, _selectSqlName + "HitColumn.txt", orderColumn, "", "");
                        }
                        catch
                        {

                        }
                    }, false, false, true);
                    showMenu_Dialog.Show();
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Passed to GoodsImageTask when thumbnail loading starts.
        /// </summary>
        public string BillName = "";



        /// <summary>
        /// Comma-separated "caption/column" items of the filters shown. It is read from and saved
        /// to the per-query setting key.
        /// </summary>
        private string _filterColumnsSetting = "";
        private string _selectSqlName = "";
        /// <summary>
        /// Row cap for each query. RunQuery wraps the SQL with TOP or LIMIT using this value.
        /// </summary>
        public int Select_RowCount = 50;

        private string _selectId = "";

        private string _selectBillNo = "";
        private string _selectBillType = "";
        private string _selectOtherValue = "";
        private string _selectOtherValue2 = "";


        /// <summary>
        /// The salesman column and SQL come from Select_IsShow_SelectType. Both must be non-empty
        /// for the salesman panel and filter to work.
        /// </summary>
        private string _salesmanColumn = "";
        private string _salesmanSql = "";

        /// <summary>
        /// ID picked in the salesman panel. Empty means no salesman filter.
        /// </summary>
        private string _salesmanId = "";

        /// <summary>
        /// Sizing for the filter rows: minimum row height, label width and edit text size.
        /// </summary>
        public int Ctrl_Height = 50;
        public int SetLabel_Width = 180;



        public Color Edit_Color = new Color(0, 5, 255);
        public Color HintTextColor = new Color(155, 155, 155);

        public short Ctrl_TextSize = 16;

        public string URate_ColumnName = "";
        public string URate_UnitID = "";
        public string URate_UnitName = "";

        public string Add_Message_InfoName = "";

        /// <summary>
        /// Cleared by the progress dialog's cancel button and reset on each new query. RunQuery
        /// checks it between stages.
        /// </summary>
        private bool _isQueryAllowed = true;
        /// <summary>
        /// One entry per filter row shown, each holding the row's EditText and its column. RunQuery
        /// builds the WHERE clause from it.
        /// </summary>
        public List<FentaRix.Struct_Class.CtrlMessage> Find_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();

        /// <summary>
        /// Each tap moves the mode on in the order 字段 → 头始 → 关键 → 尾止 → 字段 and saves the code, so
        /// the next opening starts in the same mode.
        /// </summary>
        private void SelectTypeTextView_Click(object sender, EventArgs e)
        {
            string sss = _selectTypeTextView.Text;

            // The switch keys on the label text, so the labels here must match those set in
            // OnCreate; an unknown label leaves the mode as it is.
            switch (sss)
            {
                case "[ 字段 ]":

                    _selectType = SelectType.Op_SartToEnd;
                    _selectTypeTextView.Text = "[ 头始 ]";

                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "Select_Type", "TS", true, "");
                    break;
                case "[ 头始 ]":

                    _selectType = SelectType.Op_Contain;
                    _selectTypeTextView.Text = "[ 关键 ]";

                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "Select_Type", "KL", true, "");
                    break;
                case "[ 关键 ]":

                    _selectType = SelectType.Op_EndToSart;
                    _selectTypeTextView.Text = "[ 尾止 ]";

                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "Select_Type", "ST", true, "");
                    break;
                case "[ 尾止 ]":

                    _selectType = SelectType.Op_All;
                    _selectTypeTextView.Text = "[ 字段 ]";

                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "Select_Type", "ZD", true, "");
                    break;
            }
        }

        /// <summary>
        /// Toggles between the query list and the selected list. Leaving the selected list writes
        /// the edited quantities, prices and units back into _selectedDataTable.
        /// </summary>
        private void ShowButton_Click(object sender, EventArgs e)
        {
            try
            {

                //显示已选列表的时候，隐藏查询列表；显示查询列表的时候，隐藏已选列表

                if (_selectedListView.Visibility == ViewStates.Gone)
                {
                    // The "确定" text switches the add button into its clear-selection role while
                    // the selected list is visible.
                    _addButton.Text = "确定";

                    _showButton.SetBackgroundResource(Resource.Drawable.Btn_Pressed);
                    _selectedListView.Visibility = ViewStates.Visible;
                    _queryListView.Visibility = ViewStates.Gone;


                    // When nothing has been added yet, the list is empty and the adapter gets no
                    // items.
                    List<GridImage_Animal> Animals = new List<GridImage_Animal>();

                    if (_selectedDataTable != null)
                    {
                        for (int i = 0; i < _selectedDataTable.Rows.Count; i++)
                        {
                            GridImage_Animal Animale_Big = new GridImage_Animal();

                            Animale_Big.GoodsNumber = System.Convert.ToInt32(_selectedDataTable.Rows[i]["C303"]);
                            Animale_Big.GoodsRow = _selectedDataTable.Rows[i];
                            Animale_Big.GoodsID = _selectedDataTable.Rows[i][Image_GoodsID].ToString();
                            Animale_Big.GoodsName = _selectedDataTable.Rows[i][Image_GoodsName].ToString();

                            Animale_Big.GoodsPriceColumn = Image_GoodsPriceName;
                            Animale_Big.GoodsStoreColumn = Image_GoodsStoreName;
                            Animale_Big.Other_Value = Image_Goods_Format;

                            if (Image_GoodsPriceName != "")
                            {

                                try
                                {
                                    Animale_Big.GoodsPrice = System.Convert.ToDouble(_selectedDataTable.Rows[i][Image_GoodsPriceName].ToString());
                                }
                                catch
                                {

                                }
                            }

                            Animals.Add(Animale_Big);
                        }
                    }

                    // The adapter is rebuilt from _selectedDataTable each time the list is shown,
                    // so edits made elsewhere are reflected.
                    Image_AnimalListAdapter adapter = new Image_AnimalListAdapter(this, Animals, _selectedListView);
                    adapter.URate_ColumnName = URate_ColumnName;
                    adapter.URate_UnitID = URate_UnitID;
                    adapter.URate_UnitName = URate_UnitName;
                    adapter.IsPriceIsEdit = IsPriceIsEdit;
                    adapter.IsShowBtnDel = true;
                    adapter.IsShowImage = IsShowDataImage;
                    adapter.IsShowCheck = false;
                    adapter.Lab_TextSize += FentaRix.Global_Variables.CommonVariable.System_TextSize;
                    //显示列表的时候记得把滚动条还原
                    if (_selectedListView.Adapter != null)
                    {
                        _selectedListView.Adapter.Dispose();
                        _selectedListView.Adapter = null;
                    }
                    _selectedListView.Adapter = adapter;
                    _selectedListView.SetOnScrollListener(adapter);
                }
                else
                {

                    //隐藏已选列表的时候把修改过的数量和价格写回已选数据集
                    Image_AnimalListAdapter adapter = (Image_AnimalListAdapter)_selectedListView.Adapter;

                    for (int i = 0; i < adapter.Count; i++)
                    {
                        DataRow[] RowsX = _selectedDataTable.Select(Image_GoodsID + "='" + adapter[i].GoodsID + "'");

                        if (RowsX.Length != 0)
                        {
                            RowsX[0]["C303"] = adapter[i].GoodsNumber;
                            if (Image_GoodsPriceName != "")
                            {
                                RowsX[0][Image_GoodsPriceName] = adapter[i].GoodsPrice;
                            }


                            try
                            {
                                RowsX[0][URate_UnitID] = adapter[i].GoodsRow[URate_UnitID];
                                RowsX[0][URate_UnitName] = adapter[i].GoodsRow[URate_UnitName];
                                RowsX[0][URate_ColumnName] = adapter[i].GoodsRow[URate_ColumnName];
                            }
                            catch
                            {
                            }
                        }
                    }


                    // Restoring the text puts the add button back into its add role.
                    _addButton.Text = "显示";


                    _queryListView.Visibility = ViewStates.Visible;
                    _selectedListView.Visibility = ViewStates.Gone;
                    _showButton.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears both the data and the adapter rows, then hides the badge. The next add creates a
        /// new badge count.
        /// </summary>
        private void ClearSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Clear removes the rows but keeps the columns, so later adds reuse the same
                // table. Before the first add the table is null, and the catch absorbs the
                // failure.
                _selectedDataTable.Clear();
                Image_AnimalListAdapter adapter = (Image_AnimalListAdapter)_selectedListView.Adapter;
                adapter.Animals.Clear();
                adapter.NotifyDataSetChanged();//刷新数据集;

                if (_badgeView != null)
                {
                    //数量显示赋值
                    _badgeView.Visibility = ViewStates.Gone;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 确认按钮的响应操作
        /// </summary>
        private void EnterButton_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Pending thumbnail loading is cancelled before the result is built, so the
                    // task stops feeding the adapters of a closing screen.
                    if (_goodsImageTask != null)
                    {
                        // Cancel(true) asks the loader to stop; the result below does not wait for
                        // it.
                        _goodsImageTask.Cancel(true);
                    }
                }
                catch
                {
                }

                // When no image is loading, the result is built at once; otherwise a task waits
                // first and builds the same result afterwards.
                if (IsLoad_Image == false)
                {
                    // Without checkboxes this button builds no result; rows are returned by
                    // tapping them.
                    if (Old_Struct_SelectData.IsShowCheckBox)
                    {
                        try
                        {

                            bool d656 = false;
                            // When anything has been added to the selected set, that set is
                            // returned as it stands in the selected list. Otherwise only checked
                            // rows with a quantity above 0 in the query list are returned.
                            if (_selectedDataTable != null && _selectedDataTable.Rows.Count > 0)
                            {
                                d656 = true;
                            }

                            if (d656)
                            {


                                // This is the adapter set by the last add or by ShowButton_Click,
                                // so the returned quantities come from its items, including edits
                                // not yet written back.
                                Image_AnimalListAdapter adapter = (Image_AnimalListAdapter)_selectedListView.Adapter;

                                // Any earlier returned table is disposed and rebuilt, so the
                                // caller never sees stale rows mixed with the new ones.
                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null)
                                {
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                                }
                                // Every item in the selected list is returned, without the checked
                                // and quantity tests used on the query list.
                                for (int i = 0; i < adapter.Count; i++)
                                {
                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                    {
                                        // The returned table is cloned from the query table, so it
                                        // has the same columns in the same order; this lets each
                                        // row be copied by index.
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = _queryDataTable.Clone();
                                    }
                                    if (!FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Contains("C303"))
                                    {
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Add("C303", typeof(double));
                                    }
                                    DataRow row = adapter[i].GoodsRow;

                                    DataRow NewRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();

                                    for (int j = 0; j < row.ItemArray.Length; j++)
                                    {
                                        NewRow[j] = row[j];
                                    }
                                    // C303 carries the adapter quantity into the returned row,
                                    // over whatever the copied row held.
                                    NewRow["C303"] = adapter[i].GoodsNumber;

                                    if (Image_GoodsPriceName != "")
                                    {
                                        try
                                        {
                                            // The try lets a missing price column skip the price
                                            // while the row is still returned.
                                            NewRow[Image_GoodsPriceName] = adapter[i].GoodsPrice;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(NewRow);
                                }

                                // Nothing qualifying was chosen, so the screen stays open and
                                // IsSelect stays false.
                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "请选择要返回的数据！", "", "", true);
                                    return;

                                }
                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count == 0)
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "请选择要返回的数据！", "", "", true);
                                    return;
                                }
                            }
                            else
                            {
                                // Without prior adds, the result comes straight from the query
                                // list.
                                Image_AnimalListAdapter adapter = (Image_AnimalListAdapter)_queryListView.Adapter;

                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null)
                                {
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                                }

                                for (int i = 0; i < adapter.Count; i++)
                                {
                                    // For example, an unchecked row with quantity 3 and a checked
                                    // row with quantity 0 are both left out.
                                    if (adapter[i].GoodsNumber > 0 && adapter[i].IsChecked)
                                    {
                                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = _queryDataTable.Clone();
                                        }
                                        if (!FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Contains("C303"))
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Add("C303", typeof(double));
                                        }
                                        DataRow row = ((Image_AnimalListAdapter)_queryListView.Adapter)[i].GoodsRow;

                                        DataRow NewRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();

                                        for (int j = 0; j < row.ItemArray.Length; j++)
                                        {
                                            NewRow[j] = row[j];
                                        }
                                        NewRow["C303"] = adapter[i].GoodsNumber;

                                        if (Image_GoodsPriceName != "")
                                        {
                                            try
                                            {
                                                NewRow[Image_GoodsPriceName] = adapter[i].GoodsPrice;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(NewRow);
                                    }
                                }

                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "请选择要返回的数据！", "", "", true);
                                    return;
                                }
                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count == 0)
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "请选择要返回的数据！", "", "", true);
                                    return;
                                }
                            }

                            // The query table is disposed because the screen is about to finish;
                            // the returned rows live in their own cloned table.
                            _queryDataTable.Dispose();

                            // The caller reads the chosen rows from
                            // Global_Variables.Struct_SelectData. IsSelect is what marks a real
                            // choice; the result code is Canceled on every path.
                            FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;

                            this.SetResult(Result.Canceled, Intent);

                            // Finishing hands control back to the caller, which reads IsSelect and
                            // the returned table.
                            this.Finish();

                        }
                        catch
                        {
                        }
                    }
                }
                else
                {

                    // The task shows a waiting message while its background event runs
                    // WaitImageLoad.
                    Generic_Int_Task _EnterTask = new Generic_Int_Task(this, true, true, "正在加载图形，请耐心等候...");

                    _EnterTask.Event_RunInBackground += WaitImageLoad;

                    // The post-execute step repeats the result building above, but shows its
                    // messages on the task's context.
                    _EnterTask.Event_PostExecute_Event += delegate
                    {
                        if (Old_Struct_SelectData.IsShowCheckBox)
                        {
                            try
                            {
                                bool d656 = false;
                                if (_selectedDataTable != null && _selectedDataTable.Rows.Count > 0)
                                {
                                    d656 = true;
                                }

                                if (d656)
                                {
                                    Image_AnimalListAdapter adapter = (Image_AnimalListAdapter)_selectedListView.Adapter;

                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null)
                                    {
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                                    }
                                    for (int i = 0; i < adapter.Count; i++)
                                    {
                                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = _queryDataTable.Clone();
                                        }
                                        if (!FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Contains("C303"))
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Add("C303", typeof(double));
                                        }
                                        DataRow row = adapter[i].GoodsRow;

                                        DataRow NewRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();

                                        for (int j = 0; j < row.ItemArray.Length; j++)
                                        {
                                            NewRow[j] = row[j];
                                        }
                                        NewRow["C303"] = adapter[i].GoodsNumber;

                                        if (Image_GoodsPriceName != "")
                                        {
                                            try
                                            {
                                                NewRow[Image_GoodsPriceName] = adapter[i].GoodsPrice;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(NewRow);
                                    }

                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                    {
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(_EnterTask.context, null, "请选择要返回的数据！", "", "", true);
                                        return;

                                    }
                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count == 0)
                                    {
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(_EnterTask.context, null, "请选择要返回的数据！", "", "", true);
                                        return;
                                    }
                                }
                                else
                                {
                                    Image_AnimalListAdapter adapter = (Image_AnimalListAdapter)_queryListView.Adapter;

                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null)
                                    {
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                                    }

                                    for (int i = 0; i < adapter.Count; i++)
                                    {
                                        if (adapter[i].GoodsNumber > 0 && adapter[i].IsChecked)
                                        {
                                            if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                            {
                                                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = _queryDataTable.Clone();
                                            }
                                            if (!FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Contains("C303"))
                                            {
                                                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Columns.Add("C303", typeof(double));
                                            }
                                            DataRow row = ((Image_AnimalListAdapter)_queryListView.Adapter)[i].GoodsRow;

                                            DataRow NewRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();

                                            for (int j = 0; j < row.ItemArray.Length; j++)
                                            {
                                                NewRow[j] = row[j];
                                            }
                                            NewRow["C303"] = adapter[i].GoodsNumber;

                                            if (Image_GoodsPriceName != "")
                                            {
                                                try
                                                {
                                                    NewRow[Image_GoodsPriceName] = adapter[i].GoodsPrice;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(NewRow);
                                        }
                                    }

                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                    {
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(_EnterTask.context, null, "请选择要返回的数据！", "", "", true);
                                        return;
                                    }
                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count == 0)
                                    {
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(_EnterTask.context, null, "请选择要返回的数据！", "", "", true);
                                        return;
                                    }
                                }

                                // The result path from here matches the direct path: dispose, set
                                // IsSelect, then finish.
                                _queryDataTable.Dispose();

                                FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;

                                this.SetResult(Result.Canceled, Intent);

                                this.Finish();
                            }
                            catch
                            {

                            }

                        }

                    };
                    _EnterTask.Execute();
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the inner blocks is shown in an error dialog, and the
                // screen stays open.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "系统提示", "确定", true);
            }
        }

        private void WaitImageLoad(object sender, EventArgs e)
        {
            // Runs on the background task and polls once a second until image loading clears
            // IsLoad_Image. The confirm logic then runs in the post-execute step.
            while (IsLoad_Image)
            {
                // With a one-second sleep per check, the confirm can start up to about a second
                // after IsLoad_Image turns false.
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Re-enables the cursor and plain-text input on the first filter box each time it is
        /// tapped.
        /// </summary>
        private void FirstFilterEdit_Click(object sender, EventArgs e)
        {
            try
            {
                _firstFilterEdit.SetCursorVisible(true);
                _firstFilterEdit.InputType = Android.Text.InputTypes.ClassText;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 非选择状态下点击查询列表中的行，直接返回选择值
        /// </summary>
        private void QueryAdapter_ItemClick(object sender, System.EventArgs e)
        {
            try
            {
                // The adapter passes the row position as the sender.
                int position = (int)sender;

                // In checkbox mode a tap does nothing here, because the adapter only gets this
                // handler when checkboxes are off.
                if (Old_Struct_SelectData.IsShowCheckBox == false)
                {
                    DataRow row = ((Image_AnimalListAdapter)_queryListView.Adapter)[position].GoodsRow;

                    // A new row of the same table is filled value by value, so the returned row
                    // keeps the column layout without being attached to the table.
                    FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = row.Table.NewRow();

                    for (int i = 0; i < row.ItemArray.Length; i++)
                    {
                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[i] = row[i];
                    }

                    try
                    {
                        // The row comes from _queryDataTable, which has C303, so the tapped item's
                        // quantity goes back with the row.
                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow["C303"] = ((Image_AnimalListAdapter)_queryListView.Adapter)[position].GoodsNumber;
                    }
                    catch
                    {
                    }

                    // The query table is disposed before finishing. Select_DataRow was filled
                    // value by value, so its values are already copied.
                    _queryDataTable.Dispose();

                    // IsSelect is what tells the caller a row was chosen.
                    FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;

                    this.SetResult(Result.Canceled, Intent);

                    this.Finish();
                }
            }
            catch ( Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "系统提示", "确定", true);
            }
        }

        /// <summary>
        /// Builds one label-and-edit row per "caption/column[/type]" item, with the type defaulting
        /// to text. The first edit becomes _firstFilterEdit, and only the last row carries the
        /// query button.
        /// </summary>
        private void CreateFilterControls(string[] filterList)
        {
            try
            {
                // Find_CtrlList is rebuilt together with the views, so RunQuery reads only the
                // boxes currently shown.
                Find_CtrlList.Clear();

                for (int i = 0; i < filterList.Length; i++)
                {
                    // For example, "名称：/GName/日期" splits into the label 名称：, the column GName and
                    // the date type.
                    string[] aa = filterList[i].Split(new char[] { '/' });

                    if (aa[0] != null)
                    {
                        string N_CtrlName = aa[0];//获得Label的显示内容
                        // An item without a '/' throws here, and the outer catch ends the loop,
                        // leaving only the rows built before it.
                        string ReturnCtrl = aa[1];//获得对应的返回SQL语句

                        //如果第三个字段不存在的时候做默认类型处理
                        string dataType = "文本";
                        if (aa.Length > 2)
                        {
                            dataType = aa[2];
                        }


                        FentaRix.Struct_Class.CtrlMessage NewCtrl = new FentaRix.Struct_Class.CtrlMessage();

                        // The entry is added before its fields are set. It is the same object, so
                        // the assignments below still reach Find_CtrlList.
                        Find_CtrlList.Add(NewCtrl);

                        NewCtrl.CtrlType = "Label_Edit";

                        //选择类型与上边栏查询条件类型一致
                        NewCtrl.DataType = dataType;
                        NewCtrl.ColumnType = "输入";
                        NewCtrl.ReturnID = ReturnCtrl;

                        // Each filter row is a fresh copy of New_Ctrl_Layout, so its views and
                        // handlers belong to that row alone.
                        View view = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);

                        TableRow tableRow1 = (TableRow)view.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView N_Lab = (TextView)view.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText N_Edit = (EditText)view.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button N_btn_del = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button N_btn_Enter = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        Button Btn_Select = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);

                        // RunQuery casts CtrlName back to EditText to read the typed text.
                        NewCtrl.CtrlName = N_Edit;

                        N_Lab.Text = N_CtrlName;
                        ((ViewGroup.MarginLayoutParams)N_btn_del.LayoutParameters).SetMargins(0, 0, 13, 0);

                        // The extra buttons start hidden: delete appears on focus, and the query
                        // button only on the last row.
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        Btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;

                        N_Edit.SetHintTextColor(HintTextColor);

                        N_Edit.TextSize = Ctrl_TextSize;
                        // The left padding is the label width plus 5, so with a 180-pixel label
                        // the text starts at 185.
                        N_Edit.SetPadding(SetLabel_Width + 5, 0, 52, 0);
                        N_Edit.SetSingleLine(true);
                        N_Edit.SetMinHeight(Ctrl_Height);


                        N_Lab.LayoutParameters.Width = SetLabel_Width;
                        N_Lab.TextSize = Ctrl_TextSize;
                        N_btn_Enter.TextSize = Ctrl_TextSize;;
                        Btn_Select.TextSize = Ctrl_TextSize;

                        _filterLayout.AddView(view);

                        // The Tag holds the column, the same value as ReturnID.
                        N_Edit.Tag = ReturnCtrl;

                        // The margins make the rows look like one box. A single row gets top and
                        // bottom margins of 3, the first row only the top one, the last only the
                        // bottom one, and middle rows neither.
                        if (filterList.Length == 1)
                        {
                            ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(6, 3, 6, 3);
                        }
                        else
                        {
                            //为单元格加上边距

                            if (i == 0)
                            {
                                ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(6, 3, 6, 0);
                            }
                            else if (i == filterList.Length - 1)
                            {
                                ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(6, 0, 6, 3);
                            }
                            else
                            {
                                ((ViewGroup.MarginLayoutParams)view.LayoutParameters).SetMargins(6, 0, 6, 0);
                            }
                        }

                        // The query button is widened by 20 before its width is used to size the
                        // last edit.
                        Btn_Select.LayoutParameters.Width = Btn_Select.LayoutParameters.Width + 20;

                        LinearLayout Select_LinearLayout_ListView1Vf = FindViewById<LinearLayout>(Resource.Id.Select_LinearLayout_ListView1);
                        // Horizontal margins of the list container, subtracted so the edit box
                        // fits the same width as the list.
                        int Margin_Width = ((ViewGroup.MarginLayoutParams)Select_LinearLayout_ListView1Vf.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)Select_LinearLayout_ListView1Vf.LayoutParameters).RightMargin;

                        int xx = ((ViewGroup.MarginLayoutParams)Btn_Select.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)Btn_Select.LayoutParameters).RightMargin + Btn_Select.LayoutParameters.Width;


                        // The edit fills the screen width minus the list margins. The last row
                        // also gives up room for the query button plus 15.
                        N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Margin_Width;

                        N_Lab.Click += delegate
                        {
                            InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                            imm.HideSoftInputFromWindow(N_Lab.WindowToken, 0);
                            imm.Dispose();

                            // Tapping any label opens the chooser for which filters are shown.
                            FindCtrlLable_Click(null, null);

                        };

                        if (i == 0)
                        {
                            _firstFilterEdit = N_Edit;
                            _firstFilterLabel = N_Lab;
                        }

                        if (i == filterList.Length - 1)
                        {
                            Btn_Select.Visibility = ViewStates.Visible;
                            // For example, a 1080-pixel screen with 20 pixels of margins and a
                            // 120-pixel button area gives 1080 − 20 − 120 − 15 = 925.
                            N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Margin_Width - xx - 15;
                            _queryButton = Btn_Select;


                            //查询按钮，在后台线程中执行查询
                            Btn_Select.Click += delegate
                            {
                                try
                                {
                                    InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                    imm.HideSoftInputFromWindow(N_Edit.WindowToken, 0);
                                    imm.Dispose();

                                    // The add and show buttons go back to their query-list state,
                                    // because the query list becomes visible below.
                                    if (_addButton != null)
                                    {
                                        _addButton.Text = "显示";
                                    }

                                    if (_showButton != null)
                                    {
                                        _showButton.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                                    }
                                    _queryListView.Visibility = ViewStates.Visible;
                                    _selectedListView.Visibility = ViewStates.Gone;


                                    _progressDialog = new FentaRix.User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                    // The flag is reset for each new query, so an earlier cancel
                                    // does not block the next run.
                                    _isQueryAllowed = true;
                                    _progressDialog.SetTitle("系统提示");
                                    _progressDialog.SetMessage("正在查询数据，请稍候...");
                                    // The cancel button only clears _isQueryAllowed; the dialog
                                    // itself is dismissed by RunQuery.
                                    _progressDialog.SetButton("取消", CancelQuery_Click);
                                    _progressDialog.SetCancelable(false);
                                    _progressDialog.Show();

                                    // A new query thread starts only when the previous one is no
                                    // longer running. A tap during a running query shows the
                                    // dialog but starts no second query.
                                    if (_queryThread != null)
                                    {
                                        if (_queryThread.ThreadState != System.Threading.ThreadState.Running)
                                        {
                                            _queryThread = new System.Threading.Thread(RunQuery);
                                            _queryThread.Start();
                                        }
                                    }
                                    else
                                    {
                                        _queryThread = new System.Threading.Thread(RunQuery);
                                        _queryThread.Start();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception while preparing the dialog or the thread is
                                    // shown with a query-building title.
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "生成查询语句发生异常", "确定", true);
                                }

                            };
                        }



                        // Clearing resets both the box and the ShowText the date dialog compares
                        // against.
                        N_btn_del.Click += delegate
                        {
                            try
                            {
                                N_Edit.Text = "";
                                NewCtrl.ShowText = "";
                            }
                            catch
                            {
                            }

                        };

                        // A focused row gets the focused background and a visible delete button;
                        // losing focus reverses both.
                        N_Edit.FocusChange += (tabsender, e) =>
                        {
                            try
                            {
                                if (N_Edit.IsFocused)
                                {
                                    tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                                    N_btn_del.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                                    N_btn_del.Visibility = ViewStates.Gone;
                                }
                            }
                            catch
                            {
                            }
                        };

                        //对日期类型的编程码处理，直接弹出日期
                        if (dataType.ToUpper() == Global_Variables.CommonVariable.型日期.ToUpper() || dataType.ToUpper() == Global_Variables.CommonVariable.Date_DBDataType0.ToUpper() || dataType.ToUpper() == Global_Variables.CommonVariable.Date_DBDataType1.ToUpper())
                        {
                            //对编辑文本加入日期点击显示事件
                            N_Edit.SetCursorVisible(false);
                            // Date boxes take no keyboard input; their value comes only from the
                            // picker dialog below.
                            N_Edit.InputType = Android.Text.InputTypes.Null;
                            N_Edit.Click += delegate
                            {
                                try
                                {
                                    // Text that Convert.ToDateTime cannot parse throws, and the
                                    // catch leaves the dialog unopened.
                                    DateTime t8 = new DateTime();

                                    if (N_Edit.Text != "")
                                    {
                                        // An empty box opens the picker at the bill start date.
                                        t8 = Convert.ToDateTime(N_Edit.Text);
                                    }
                                    else
                                    {
                                        t8 = Global_Variables.CommonVariable.Bill_StartDate;
                                    }

                                    DatePicker NewDataPicker = new DatePicker(this);
                                    NewDataPicker.DrawingCacheBackgroundColor = Android.Graphics.Color.Black;
                                    NewDataPicker.CalendarViewShown = false;

                                    // The picker opens at the current box date or at the bill
                                    // start date.
                                    NewDataPicker.DateTime = t8;

                                    User_Dialog User_NewDateDialog = new User_Dialog(this, Resource.Style.MyDialog);
                                    User_NewDateDialog.SetTitle("请选择" + N_CtrlName + "-选择");
                                    User_NewDateDialog.SetMessageView(NewDataPicker);

                                    // All three buttons write ShowText first and then copy it into
                                    // the box only when it differs. Dates are written as
                                    // yyyy-MM-dd.
                                    User_NewDateDialog.SetButton1("清空", delegate
                                    {
                                        NewCtrl.ShowText = "";

                                        if (N_Edit.Text != NewCtrl.ShowText)
                                        {
                                            N_Edit.Text = NewCtrl.ShowText;
                                        }
                                    });

                                    User_NewDateDialog.SetButton2("今天", delegate
                                    {
                                        NewCtrl.ShowText = DateTime.Today.ToString("yyyy-MM-dd");

                                        if (N_Edit.Text != NewCtrl.ShowText)
                                        {
                                            N_Edit.Text = NewCtrl.ShowText;
                                        }
                                    });

                                    User_NewDateDialog.SetButton3("选定", delegate
                                    {
                                        NewCtrl.ShowText = NewDataPicker.DateTime.ToString("yyyy-MM-dd");


                                        if (N_Edit.Text != NewCtrl.ShowText)
                                        {
                                            N_Edit.Text = NewCtrl.ShowText;
                                        }
                                    });
                                    User_NewDateDialog.Show();
                                }
                                catch
                                {
                                }

                            };

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a multi-select of all filter captions. On confirm it builds the new
        /// "caption/column" list, saves it under the per-query key and rebuilds the filter rows.
        /// </summary>
        public void FindCtrlLable_Click(object sender, EventArgs e)
        {
            try
            {
                //添加点击显示选择


                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList.SetTitle("请选择要查找的条件");


                // The captions and ticks come from the arrays built in OnCreate, so the list order
                // matches FilerList.
                ShowList.SetListView_Multiselect(_filterCaptions, _filterChecked, (ssss, st) =>
                {
                    int kll = 0;
                    string ktl = "";
                    bool isFirst = true;
                    // For example, ticking positions 0 and 2 builds
                    // "●查询字段：/GName+GCode,编码：/GCode", assuming those are the entries at those
                    // positions.
                    for (int i = 0; i < ShowList.ListItemChecked.Length; i++)
                    {
                        if (ShowList.ListItemChecked[i] == true)
                        {
                            kll += 1;
                            if (isFirst)
                            {
                                ktl = _filterCaptions[i] + "/" + _filterColumns[i];
                                isFirst = false;
                            }
                            else
                            {
                                ktl += ","+_filterCaptions[i] + "/" + _filterColumns[i];
                            }
                        }
                    }

                    // All rows are removed before the rebuild, so typed filter text is lost.
                    _filterLayout.RemoveAllViews();

                    // When nothing is ticked, the first filter is kept, so the query button always
                    // has a row to sit on.
                    if (kll <= 0)
                    {
                        ShowList.ListItemChecked[0] = true;
                        ktl = _filterCaptions[0] + "/" + _filterColumns[0];
                    }

                    _filterColumnsSetting = ktl;

                    //保存修改控件之后的值
                    try
                    {
                        // The choice is saved under a key per query name, and OnCreate reads it
                        // back on the next opening.
                        Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectSqlen" + _selectSqlName + "Columns", _filterColumnsSetting, true, "");
                    }
                    catch
                    {
                    }


                    // The saved text is split again to build the rows, so the rows shown always
                    // match what was stored.
                    string[] aa = _filterColumnsSetting.Split(new char[] { ',' });

                    CreateFilterControls(aa);

                });

                ShowList.Show();
            }
            catch
            {

            }
        }


        public void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// 后台线程中执行查询
        /// </summary>
        private void RunQuery()
        {
            // Builds and runs the query on the worker thread: it adds the optional OtherFiler, the
            // LIKE clause of each filled box and the salesman filter, then counts, fills with a
            // row cap and marks rows already picked. Only the final adapter binding runs on the UI
            // thread. Every failure reaches the catch, which dismisses the dialog and stays silent
            // only for the "没有得到数据" sentinel.
            try
            {
                string sqlText = "";
                // The base SQL comes from the working copy taken in OnCreate.
                sqlText = Old_Struct_SelectData.SqlString;

                //不允许查询条件中包含 '
                if (_firstFilterEdit.Text.Contains('\''))
                {
                    // The message is not the sentinel, so the catch shows it to the user.
                    throw new Exception("错误的查询条件（含”'“ 非法字符）");
                }

                int rowCount = 0;

                if (sqlText == "")
                {

                    throw new Exception("没有得到数据");
                }

                // A cancel pressed before this point stops the query before any database call.
                if (_isQueryAllowed == false)
                {
                    //做个标记在，遇到特殊情况的时候，可以停止查询
                    throw new Exception("没有得到数据");
                }

                bool otherFilerFlas = false;

                // OtherFiler is applied only when the screen was opened with IsQueryCondition. A
                // query the user starts by hand ignores it.
                if (_isQueryCondition)
                {
                    // A null OtherFiler is treated as empty so the comparison below is safe.
                    if (Old_Struct_SelectData.OtherFiler == null)
                    {
                        Old_Struct_SelectData.OtherFiler = "";
                    }

                    if (Old_Struct_SelectData.OtherFiler != "")
                    {
                        // When the base SQL already has a WHERE, OtherFiler joins with AND;
                        // otherwise it opens the WHERE and sets otherFilerFlas so later clauses
                        // use AND.
                        if (Old_Struct_SelectData.IsSqlStringWhere)
                        {
                            sqlText += " AND (" + Old_Struct_SelectData.OtherFiler + ")";
                        }
                        else
                        {
                            sqlText += " WHERE " + Old_Struct_SelectData.OtherFiler;
                            otherFilerFlas = true;
                        }
                    }
                }


                string otherWhere = "";
                string whereText = "";

                // Boxes left blank add nothing. A failure on one box is caught, so the other boxes
                // still apply.
                for (int i = 0; i < Find_CtrlList.Count; i++)
                {
                    try
                    {


                        if (((EditText)Find_CtrlList[i].CtrlName).Text.Trim() != "")
                        {
                            // Single quotes are doubled so the typed text stays inside the quoted
                            // LIKE literal; for example O'Neil becomes O''Neil.
                            string filterText = ((EditText)Find_CtrlList[i].CtrlName).Text.Trim().Replace("'", "''");

                            string SelectWhere = "";

                            // The stored select-type code decides the LIKE pattern; for example,
                            // filter text "AB" in 字段 mode becomes LIKE '%AB%'.
                            switch (_selectType)
                            {
                                // For example, "AB" in 尾止 mode gives LIKE '%AB', matching values
                                // that end with AB.
                                case SelectType.Op_EndToSart:

                                    SelectWhere = " LIKE '%" + filterText + "'";
                                    break;
                                case SelectType.Op_All:

                                    SelectWhere = " LIKE '%" + filterText + "%'";
                                    break;
                                // In 头始 mode "AB" gives LIKE 'AB%', matching values that start
                                // with AB.
                                case SelectType.Op_SartToEnd:
                                    SelectWhere = " LIKE '" + filterText + "%'";
                                    break;
                                // 关键 mode builds the same '%text%' pattern as 字段 mode.
                                case SelectType.Op_Contain:
                                    SelectWhere = " LIKE '%" + filterText + "%'";
                                    break;
                            }

                            // A ReturnID holding several columns expands into one OR group, so a
                            // single typed value is matched against every listed column.
                            if (Find_CtrlList[i].ReturnID.Contains("+"))
                            {
                                // For example, ReturnID "GName+GCode" with AB in 字段 mode gives " (
                                // (GName LIKE '%AB%' or GCode LIKE '%AB%'))" as the first clause.
                                string[] valueList = Find_CtrlList[i].ReturnID.Split('+');

                                string aaa = "";

                                for (int k = 0; k < valueList.Length; k++)
                                {
                                    if (aaa == "")
                                    {
                                        aaa += " (" + valueList[k] + SelectWhere;
                                    }
                                    else
                                    {
                                        aaa += " or " + valueList[k] + SelectWhere;
                                    }
                                }



                                //如果要返回两个字段，当查询材料字段的时候，sql语句也做对应查询
                                if (whereText == "")
                                {
                                    whereText += " (" + aaa + "))";
                                }
                                else
                                {
                                    whereText += " AND (" + aaa + "))";
                                }
                            }
                            else
                            {
                                if (whereText == "")
                                {
                                    // A single-column box gives, for example, " (GName LIKE
                                    // '%AB%')", and later boxes join it with AND.
                                    whereText += " (" + Find_CtrlList[i].ReturnID + SelectWhere + ")";
                                }
                                else
                                {
                                    whereText += " AND (" + Find_CtrlList[i].ReturnID + SelectWhere + ")";
                                }
                            }
                        }
                    }
                    catch
                    {

                    }


                }


                //需要控制查询的条件
                if (_salesmanId != "" && _salesmanColumn != "")
                {
                    // The salesman ID has its quotes doubled; for example, ID S01 on column
                    // SalesCol adds " (SalesCol='S01')".
                    if (whereText == "")
                    {
                        whereText = " (" + _salesmanColumn + "='" + _salesmanId.Replace("'", "''") + "')";
                    }
                    else
                    {
                        whereText += " AND (" + _salesmanColumn + "='" + _salesmanId.Replace("'", "''") + "')";
                    }
                }


                if (whereText != "")
                {
                    // The filter clause joins with AND when the base SQL already has a WHERE,
                    // either from the dictionary (IsSqlStringWhere) or from OtherFiler appended
                    // above. Otherwise it opens with WHERE.
                    if (otherWhere != "" | otherFilerFlas | Old_Struct_SelectData.IsSqlStringWhere)
                    {
                        // For example, base SQL with its own WHERE becomes "... WHERE x AND (
                        // (GName LIKE '%AB%'))".
                        sqlText += " AND (" + whereText + ")";
                    }
                    else
                    {
                        sqlText += " WHERE (" + whereText + ")";
                    }

                }



                // This check sits right before the count, the first database call for the result.
                if (_isQueryAllowed == false)
                {
                    //做个标记在，遇到特殊情况的时候，可以停止查询
                    throw new Exception("没有得到数据");
                }

                // The row count runs the built SQL as a subquery aliased X, so any ORDER BY or
                // WHERE already in the text stays valid. A count of zero shows a toast and then
                // throws the "没有得到数据" sentinel, which the catch below swallows silently.
                rowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT COUNT(*) FROM (" + sqlText + ") X", null, true));


                if (rowCount == 0)
                {
                    RunOnUiThread(ShowNoDataMessage);

                    throw new Exception("没有得到数据");
                }


                // The field is replaced before the fill, so a failure below leaves an empty table
                // rather than the previous result.
                _queryDataTable = new DataTable();

                // The sort column chosen from the popup menu is read from the
                // "<name>HitColumn.txt" file. When it is non-empty, it is appended as ORDER BY
                // inside the subquery, so the row limit applies after sorting.
                string Hit_1 = Global_Variables.FunctionSet.ReadFileTxt(this, _selectSqlName + "HitColumn.txt", "", "");
                string Hit_2 = Global_Variables.FunctionSet.ReadFileTxt(this, _selectSqlName + "HitColumn.txt", "", "");

                // Hit_2 becomes an ORDER BY clause only when the sort file holds a column name.
                if (Hit_1 != "")
                {
                    Hit_2 = " ORDER BY " + Hit_1;
                }




                //如果记录超过这个数量就只返回前面的记录
                if (rowCount > Select_RowCount)
                {
                    if (Global_Variables.CommonVariable.System_IsPDA)
                    {

                        if (_isQueryAllowed == false)
                        {
                            //做个标记在，遇到特殊情况的时候，可以停止查询
                            throw new Exception("没有得到数据");
                        }

                        // PDA devices use LIMIT at the end in place of TOP.
                        _queryDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM ( " + sqlText + Hit_2 + ") Y LIMIT " + (Select_RowCount).ToString());
                    }
                    else
                    {

                        if (_isQueryAllowed == false)
                        {
                            //做个标记在，遇到特殊情况的时候，可以停止查询
                            throw new Exception("没有得到数据");
                        }

                        _queryDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT TOP (" + Select_RowCount.ToString() + ") * FROM ( " + sqlText + Hit_2 + ") Y");
                    }
                }
                else
                {
                    // When the count is within the cap, TOP still wraps the query, so the row
                    // limit and sort are applied the same way.
                    _queryDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT TOP (" + Select_RowCount.ToString() + ") * FROM ( " + sqlText + Hit_2 + ") Y");
                }


                //必须立刻添加运算中使用的数量列，不然数据赋值不上

                try
                {
                    // The quantity column C303 must exist before the loop below writes a quantity
                    // into each row.
                    if (!_queryDataTable.Columns.Contains("C303"))
                    {
                        // C303 is typed double, matching the column added to the selected and
                        // returned tables.
                        _queryDataTable.Columns.Add("C303", typeof(double));
                    }
                }
                catch
                {

                }

                if (_isQueryAllowed == false)
                {
                    //做个标记在，遇到特殊情况的时候，可以停止查询
                    throw new Exception("没有得到数据");
                }


                //把已选列表中修改过的数量和价格写回已选数据集
                try
                {
                    // The edited quantities and prices in the selected list are flushed into
                    // _selectedDataTable first, so the merge below copies the current values into
                    // the new result rows.
                    if (_selectedDataTable != null && _selectedDataTable.Rows.Count > 0)
                    {
                        // The selected list adapter is the one set by the last add or show.
                        Image_AnimalListAdapter selectedAdapter = (Image_AnimalListAdapter)_selectedListView.Adapter;

                        for (int i = 0; i < selectedAdapter.Count; i++)
                        {
                            DataRow[] ck = _selectedDataTable.Select(Image_GoodsID + "='" + selectedAdapter[i].GoodsID + "'");

                            if (ck.Length != 0)
                            {
                                ck[0]["C303"] = selectedAdapter[i].GoodsNumber;

                                if (Image_GoodsPriceName != "")
                                {
                                    ck[0][Image_GoodsPriceName] = selectedAdapter[i].GoodsPrice;
                                }

                                try
                                {
                                    ck[0][URate_UnitID] = selectedAdapter[i].GoodsRow[URate_UnitID];
                                    ck[0][URate_UnitName] = selectedAdapter[i].GoodsRow[URate_UnitName];
                                    ck[0][URate_ColumnName] = selectedAdapter[i].GoodsRow[URate_ColumnName];
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch
                {
                }


                //把已选的数量设置到查询列表中
                List<GridImage_Animal> System_Animals = new List<GridImage_Animal>();

                for (int i = 0; i < _queryDataTable.Rows.Count; i++)
                {

                    try
                    {
                        // Every row starts at quantity 0. A row whose ID is already in the
                        // selected set then takes that quantity, price and unit columns, so a
                        // repeat query keeps earlier picks.
                        _queryDataTable.Rows[i]["C303"] = 0;
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (_selectedDataTable != null)
                        {
                            // Picks are looked up by the same ID column used when adding, so a row
                            // only gets a quantity back when its ID value matches exactly.
                            DataRow[] ck = _selectedDataTable.Select(Image_GoodsID + "='" + _queryDataTable.Rows[i][Image_GoodsID].ToString() + "'");

                            if (ck.Length != 0)
                            {
                                _queryDataTable.Rows[i]["C303"] = ck[0]["C303"];

                                if (Image_GoodsPriceName != "")
                                {
                                    _queryDataTable.Rows[i][Image_GoodsPriceName] = ck[0][Image_GoodsPriceName];
                                }

                                try
                                {
                                    _queryDataTable.Rows[i][URate_UnitID] = ck[0][URate_UnitID];
                                    _queryDataTable.Rows[i][URate_UnitName] = ck[0][URate_UnitName];
                                    _queryDataTable.Rows[i][URate_ColumnName] = ck[0][URate_ColumnName];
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


                    GridImage_Animal Animale_Big = new GridImage_Animal();

                    // Quantities become ints for the list items; 0 means not picked.
                    Animale_Big.GoodsNumber = Convert.ToInt32(_queryDataTable.Rows[i]["C303"]);

                    Animale_Big.GoodsRow = _queryDataTable.Rows[i];
                    Animale_Big.GoodsID = _queryDataTable.Rows[i][Image_GoodsID].ToString();
                    Animale_Big.GoodsName = _queryDataTable.Rows[i][Image_GoodsName].ToString();
                    Animale_Big.GoodsPriceColumn = Image_GoodsPriceName;
                    Animale_Big.GoodsStoreColumn = Image_GoodsStoreName;
                    Animale_Big.Other_Value = Image_Goods_Format;

                    // Rows carrying a quantity from the selected set start checked, so pressing
                    // add or confirm includes them again.
                    if (Animale_Big.GoodsNumber > 0)
                    {
                        Animale_Big.IsChecked = true;
                    }

                    System_Animals.Add(Animale_Big);
                }


                if (_isQueryAllowed == false)
                {
                    //做个标记在，遇到特殊情况的时候，可以停止查询
                    throw new Exception("没有得到数据");
                }


                // Adapters and views may only be touched on the UI thread. Everything above this
                // point ran on the query thread.
                RunOnUiThread(() =>
                {
                    try
                    {
                        // The dialog is dismissed before binding, so the list is visible once it
                        // appears.
                        if (_progressDialog != null)
                        {
                            _progressDialog.Dismiss();
                        }

                        InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(_firstFilterEdit.WindowToken, 0);
                        imm.Dispose();


                        // The query list adapter shows checkboxes only when IsShowCheckBox is on,
                        // since the second assignment overrides the first.
                        Image_AnimalListAdapter adapter = new Image_AnimalListAdapter(this, System_Animals, _queryListView);
                        adapter.URate_ColumnName = URate_ColumnName;
                        adapter.URate_UnitID = URate_UnitID;
                        adapter.URate_UnitName = URate_UnitName;
                        adapter.IsShowImage = IsShowDataImage;
                        adapter.IsShowCheck = true;
                        adapter.IsPriceIsEdit = IsPriceIsEdit;
                        adapter.IsShowCheck = Old_Struct_SelectData.IsShowCheckBox;
                        adapter.Lab_TextSize += FentaRix.Global_Variables.CommonVariable.System_TextSize;

                        //显示列表的时候记得把滚动条还原
                        if (_queryListView.Adapter != null)
                        {
                            _queryListView.Adapter.Dispose();
                            _queryListView.Adapter = null;
                        }
                        _queryListView.Adapter = adapter;
                        _queryListView.SetOnScrollListener(adapter);



                        // Without checkboxes, tapping a row returns it immediately through
                        // QueryAdapter_ItemClick.
                        if (Old_Struct_SelectData.IsShowCheckBox == false)
                        {
                            // The row-tap handler is added only without checkboxes, so in checkbox
                            // mode taps do not return rows.
                            adapter.ListView_ItemClick += QueryAdapter_ItemClick;
                        }


                        // ddddddd6666 turns false when the single-row path below closes the
                        // screen, so no image loading starts after that.
                        bool ddddddd6666 = true;

                        // The automatic query runs only once, because the flag is cleared here.
                        // When it returns exactly one row, that row is handed back and the screen
                        // closes without showing the list.
                        if (_isQueryCondition)
                        {
                            _isQueryCondition = false;
                            if (rowCount == 1)
                            {
                                try
                                {
                                    ddddddd6666 = false;

                                    // The only row comes from the new adapter, so its C303 holds
                                    // any quantity restored from the selected set.
                                    DataRow dsdsss = ((Image_AnimalListAdapter)_queryListView.Adapter)[0].GoodsRow;

                                    // In checkbox mode the row is returned in SelectDataTable;
                                    // otherwise in Select_DataRow, the same two channels the
                                    // confirm and tap paths use.
                                    if (Old_Struct_SelectData.IsShowCheckBox)
                                    {
                                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = _queryDataTable.Clone();
                                        }

                                        DataRow NewRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();

                                        for (int j = 0; j < dsdsss.ItemArray.Length; j++)
                                        {
                                            NewRow[j] = dsdsss[j];
                                        }

                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(NewRow);
                                    }
                                    else
                                    {
                                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = dsdsss.Table.NewRow();

                                        for (int i = 0; i < dsdsss.ItemArray.Length; i++)
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[i] = dsdsss[i];
                                        }
                                    }

                                    // From here the single-row path finishes exactly like a manual
                                    // pick.
                                    _queryDataTable.Dispose();

                                    FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;

                                    this.SetResult(Result.Canceled, Intent);

                                    this.Finish();
                                }
                                catch (Exception ex)
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "系统提示", "确定", true);
                                }
                            }
                        }

                        // Image loading is skipped when the screen has already closed on a single
                        // match, or when image display is off.
                        if (ddddddd6666 && IsShowDataImage && _queryDataTable.Rows.Count > 0)
                        {
                            //启动加载图片的任务列表

                            List<string> GIDList = new List<string>();

                            // Only IDs found in neither the binary cache nor the path cache are
                            // queued for loading.
                            for (int i = 0; i < _queryDataTable.Rows.Count; i++)
                            {
                                //保证在二进制和文件路径里面都没有找到图片信息的情况下才会去加载图片
                                if (!FentaRix.Global_Variables.System_GoodsImage_List.ContainsKey(_queryDataTable.Rows[i][Image_GoodsID].ToString()) && !FentaRix.Global_Variables.System_GoodsImage_List_Path.ContainsKey(_queryDataTable.Rows[i][Image_GoodsID].ToString()))
                                {
                                    GIDList.Add(_queryDataTable.Rows[i][Image_GoodsID].ToString());
                                }
                            }

                            if (GIDList.Count > 0)
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        if (GIDList.Count > 0)
                                        {
                                            // A task is created only when none exists or the
                                            // previous one has ended; otherwise the IDs join the
                                            // running task's list.
                                            if (_goodsImageTask == null)
                                            {
                                                _goodsImageTask = new GoodsImageTask(this, BillName);
                                                _goodsImageTask.IsSelectSqlserverDataImage = true;
                                                // The task writes images into the adapter bound for
                                                // this query, so the next query must point a task at
                                                // its own adapter.
                                                _goodsImageTask.GridViewAdapter = (Image_AnimalListAdapter)_queryListView.Adapter;
                                                _goodsImageTask.GoodsIDList = GIDList;

                                                _goodsImageTask.Execute();
                                            }
                                            else  //该任务还在执行的情况下，把新的图片ID加入任务队列
                                            {
                                                // While a previous image task is still running, the
                                                // new IDs are appended to its list rather than
                                                // starting a second task.
                                                if (_goodsImageTask.IsEnd == false)
                                                {
                                                    for (int i = 0; i < GIDList.Count; i++)
                                                    {
                                                        _goodsImageTask.GoodsIDList.Add(GIDList[i]);
                                                    }
                                                }
                                                else
                                                {
                                                    //任务已经执行完，重新创建任务
                                                    _goodsImageTask = new GoodsImageTask(this, BillName);
                                                    _goodsImageTask.IsSelectSqlserverDataImage = true;
                                                    _goodsImageTask.GridViewAdapter = (Image_AnimalListAdapter)_queryListView.Adapter;
                                                    _goodsImageTask.GoodsIDList = GIDList;

                                                    _goodsImageTask.Execute();
                                                }
                                            }

                                        }
                                    }
                                    catch
                                    {
                                    }
                                });

                            }
                        }
                    }
                    catch
                    {
                    }
                });

            }
            catch (Exception ex)
            {
                // The catch runs on the worker thread, so the dialog and message go through
                // RunOnUiThread.
                RunOnUiThread(() =>
                {
                    if (_progressDialog != null)
                    {
                        _progressDialog.Dismiss();
                    }

                    //查询不到结果不提示。但是发生异常需要提示一个异常起因
                    if (ex.Message != "没有得到数据")
                    {
                        // The message points to a dictionary column missing from the queried data
                        // as a likely cause.
                        Global_Variables.FunctionSet.MessgeError(this, ex, "", "生成查询语句发生异常！可以是XML配置相关的位置的列不可用或者是在本地没有对应的字段！", "确定", true);
                    }
                });

            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back closes the screen without touching the shared selection, which OnStart already
            // cleared.
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                this.Finish();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        private void CancelQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel only sets this flag. RunQuery checks it between stages, so a database
                // call already in progress finishes first.
                _isQueryAllowed = false;
            }
            catch
            {

            }
        }

        private void ShowNoDataMessage()
        {
            // Clearing the adapter empties the list shown for the failed query; the flag is reset
            // so a later manual query is not treated as automatic.
            this._queryListView.Adapter = null;

            // The toast explains the empty list, since the sentinel thrown after this call shows
            // no dialog.
            Toast.MakeText(this, "查询输入条件没有得到任何数据，请检查输入的条件！", ToastLength.Short).Show();

            _isQueryCondition = false;
        }
    }
}
