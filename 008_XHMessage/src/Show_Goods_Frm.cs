/*
 * Runs a goods search screen. OnCreate reads the base SQL, the column lists and the search-field
 * definitions from system settings, restores the last chosen fields and match mode, and calls
 * CreateUI to build one input row per field. Enter, the select button or the scanner key leads to
 * ScanCode_Click, which shows a progress dialog and runs ScanCode_Function on a worker thread.
 * That method builds a WHERE clause, counts and fills the rows, then posts the results to the grid
 * or the plain list on the UI thread. Hooks in XH_Bill.User_ChangeClass and the optional
 * IShow_Goods_Frm implementation (Frm1) can rewrite the SQL and react to results, and _IsCanRun
 * lets a cancel stop the worker at checkpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using System.Data;
using System.Threading;
using XH_Bill;
using FentaRix;
using static FentaRix.Struct_Class;


namespace XH_Message
{
    /// <summary>
    /// 商品查询
    /// </summary>
    [Activity(Label = "商品查询")]
    public partial class Show_Goods_Frm : Activity
    {
        /// <summary>
        /// Comma-separated search-field entries chosen last time, read from login settings;
        /// OnCreate uses it to decide which input rows to build, and FindCtrlLable_Click rewrites
        /// it on every change of conditions.
        /// </summary>
        protected string Last_SelectFiler = "";
        /// <summary>
        /// Page size: when a count exceeds it, only this many rows are loaded and the paging
        /// parameters go to the grid or adapter; with 50, a 120-row result loads 50 rows first.
        /// </summary>
        protected int Select_RowCount = 50;                               //每行数据数量
        /// <summary>
        /// Table that ScanCode_Function drops and recreates from the filtered query when a large
        /// result finds no existing table named by Select_TableName.
        /// </summary>
        protected string Temporary_TableName = "Temporary_Table";         //暂存表，当大于每行数量是 创建暂存表
        /// <summary>
        /// Column alias that receives each row's ROWID in the temporary table and is passed to
        /// paging as the key; ScanCode_Function overwrites it with the found table name, and that
        /// value stays for later searches.
        /// </summary>
        protected string Temporary_AutoID = "MyListView";                 //自动ID列
        /// <summary>
        /// Table name returned by the Show_Goods_Frm_SelectName hook; if SQLite has a table by this
        /// name, large results are joined to it on ROWID instead of being copied into
        /// Temporary_TableName.
        /// </summary>
        protected string Select_TableName = "";                           //从系统设置里面取获取得表名
        /// <summary>
        /// 现存量查询SQL
        /// </summary>
        protected string SelectStock = "";

        /// <summary>
        /// Setting that is passed unchanged to the detail screen together with SelectStock.
        /// </summary>
        protected string Stock_GoodsID = ""; 

        /// <summary>
        /// 商品
        /// </summary>
        protected string GoodsStr = "";
        /// <summary>
        /// 商品显示列
        /// </summary>
        protected string GoodsShowColumn = "";
        /// <summary>
        /// Column set for the multi-line grid; when empty it falls back to GoodsShowColumn with
        /// '&amp;' and ',' turned into '|', and column changes made in the grid overwrite and
        /// persist it.
        /// </summary>
        protected string GoodsShowColumn2 = "";

        /// <summary>
        /// Raw search-field definition: comma-separated entries of the form label/column[/data
        /// type], where the column part may join several columns with '+'. OnCreate may put a
        /// combined entry in front.
        /// </summary>
        protected string FindStr = "";

        /// <summary>
        /// 仓库现存量显示列
        /// </summary>
        protected string StoreShowColumn = "";
        /// <summary>
        /// Column that marks the barcode field; an input row whose column equals it, ignoring case,
        /// switches searches to barcode mode.
        /// </summary>
        protected string BarCodeColumn = "";
        /// <summary>
        /// Label configuration string that is only forwarded to the detail screen as LabShowStr.
        /// </summary>
        protected string Lab_List = "";


        //查询UI
        /// <summary>
        /// 动态UI容器变量
        /// </summary>
        public List<CtrlMessage> Find_CtrlList = new List<CtrlMessage>();
        /// <summary>
        /// 查询字体大小
        /// </summary>
        public short Ctrl_TextSize = 17;
        /// <summary>
        /// 空间整体高度
        /// </summary>
        public short Ctrl_Hight = 70;                  
        /// <summary>
        /// 数据显示的数据集
        /// </summary>
        List<GridViewType> List_Goods = new List<GridViewType>();    

        /// <summary>
        /// Position of the barcode entry among those passed to CreateUI; -1 until one is found, and
        /// CreateUI does not reset it.
        /// </summary>
        int BarCode_CtrlIndex = -1;                     //条码在传入变量中的位置

        //layout控件变量
        protected FentaRix.DataGridView_MultiLine GridView1;
        /// <summary>
        /// True while the input rows are shown; group_touch_OnClick flips it each time it removes
        /// or re-adds Vague_Layout.
        /// </summary>
        public bool GroupState = true;                  //输入窗口是否隐藏  是则显示
        /// <summary>
        /// Match mode that picks the LIKE pattern; starts as Accurate and is replaced by the saved
        /// SelectType setting and by taps on the mode label.
        /// </summary>
        protected FentaRix.SelectType Select_Type;        //查询方式
        /// <summary>
        /// Cleared by the progress dialog's button through Cancel_False and set again at each
        /// search start; the worker checks it between steps and stops without an error message when
        /// it is false.
        /// </summary>
        bool _IsCanRun = true;

        /// <summary>
        /// Minimum height given to each input box in CreateUI.
        /// </summary>
        public int Ctrl_Height = 60;                    //控件高度
        /// <summary>
        /// Label width used in CreateUI; the input box's left padding is this plus 5, so 130 gives
        /// 135.
        /// </summary>
        public int SetLabel_Width = 130;                //控件相对于另一控件的 文配，间隔
        //控件的颜色和画笔
        public Android.Graphics.Color Edit_Color = new Android.Graphics.Color(0, 5, 255);
        /// <summary>
        /// Hint color set on every input box.
        /// </summary>
        public Android.Graphics.Color HintTextColor = new Android.Graphics.Color(155, 155, 155);


        /// <summary>
        /// Parsed search entries; index 0 holds the combined entry when OnCreate added one.
        /// </summary>
        string[] FindStrArray;
        /// <summary>
        /// Names shown in the condition picker, one per FindStrArray entry with ':' appended; this
        /// array, FindStrArray and ListItemChecked share indexes.
        /// </summary>
        string[] FindShowArray;                 //选择查询条件时显示的名称
        /// <summary>
        /// Checked state per entry, kept in step with FindStrArray; OnCreate and the picker both
        /// force entry 0 on when nothing else is checked.
        /// </summary>
        bool[] ListItemChecked;
        /// <summary>
        /// Result of the last search; written on the worker thread and read in the UI-thread
        /// callbacks and in ShowNoData.
        /// </summary>
        DataTable SelectTable;


        /// <summary>
        /// Container of the input rows; CreateUI only adds to it, so callers must remove its old
        /// views first.
        /// </summary>
        LinearLayout Vague_Layout;                    //模糊查询容器
        /// <summary>
        /// List used for results when the multi-line grid is off; hidden when the grid is on.
        /// </summary>
        ListView VagueListView;
        /// <summary>
        /// Label showing the current match mode; tapping it cycles to the next mode.
        /// </summary>
        TextView Select_TypeText;
        /// <summary>
        /// Set by CreateUI when one of the built rows uses the barcode column; decides which branch
        /// ScanCode_Function takes.
        /// </summary>
        bool Is_BarCode_Ctrl;                   //字段有没有条码控件
        /// <summary>
        /// Row holding the barcode input, or null when no built row uses BarCodeColumn.
        /// </summary>
        FentaRix.Struct_Class.CtrlMessage BarCode_Ctrl;           //条码的ID和控件

        /// <summary>
        /// Toggle icon whose image shows whether the input rows are visible.
        /// </summary>
        ImageButton GreoupMy_ImageButton;
        /// <summary>
        /// Same view as Main_Layout, since both come from SGF_Main_Layout; it is the parent from
        /// which the input container is removed and into which it is put back.
        /// </summary>
        LinearLayout Tow_Layout;
        LinearLayout Main_Layout;
        /// <summary>
        /// Title that shows progress text during a search and the result count afterwards.
        /// </summary>
        TextView SumOneTitle;


        /// <summary>
        /// This activity seen through IShow_Goods_Frm when the class implements it, otherwise null;
        /// its hooks are called after null checks or inside try blocks, so a null value just skips
        /// them.
        /// </summary>
        IShow_Goods_Frm Frm1;

        /// <summary>
        /// The language is applied before base.OnCreate, and the layout is set before any
        /// FindViewById. Settings read outside the inner try blocks (GoodsStr, GoodsShowColumn,
        /// FindStr and the others) must exist, because a failure there jumps to the outer catch,
        /// which reports the error and skips all later wiring.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            PubFunction.Set_Language(this);
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);                   //设置没有头
            SetContentView(Resource.Layout.Show_Goods_Frm);
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            try
            {
                // Frm1 stays null unless this class also implements IShow_Goods_Frm, which is what
                // turns the custom hooks on.
                if (this is IShow_Goods_Frm) { Frm1 = (IShow_Goods_Frm)this; }
            }
            catch { }

            try
            {
                Button Btn_return = FindViewById<Button>(Resource.Id.SGF_BtnLeft); Btn_return.Click += Btn_return_Click;
                Button Btn_showmenu = FindViewById<Button>(Resource.Id.SGF_BtnRight); Btn_showmenu.Click += Btn_showmenu_Click;

                //取得系统设置
                try { Last_SelectFiler = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "Last_SelectFiler", ""); }
                catch { }
                GoodsStr = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("ShowGoodsFrmSQL").ToString();
                GoodsShowColumn = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("GoodsShowColumn").ToString();
                try { GoodsShowColumn2 = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("GoodsShowColumn2").ToString(); }
                catch { }
                try
                {
                    if (GoodsShowColumn2 == "")
                    {
                        // Example: "Name&Code,Spec" becomes "Name|Code|Spec".
                        GoodsShowColumn2 = GoodsShowColumn.Replace('&', '|').Replace(',', '|');
                    }
                }
                catch { }
                

                
                //取得表名

                try
                {
                    // Any exception from the hook is ignored and the table name stays empty.
                    Select_TableName = XH_Bill.User_ChangeClass.Show_Goods_Frm_SelectName(this);
                }
                catch { }

                FindStr = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("GoodsShowColumnName").ToString();
                BarCodeColumn = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("BarCodeColumnName").ToString();
                Lab_List = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("SGF_Lab_List").ToString();
                SelectStock = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("SelectStock").ToString();
                Stock_GoodsID = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Stock_GoodsID").ToString();
                StoreShowColumn = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("StoreShowColumn").ToString();

                Select_TypeText = FindViewById<TextView>(Resource.Id.SGF_M_Text_SelectType);
                // Default used when the saved SelectType is missing or is not one of the four
                // codes; in that case the label keeps the text the layout gives it.
                Select_Type = FentaRix.SelectType.Accurate;                                                
                try
                {
                    string IsSelect_Type = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "SelectType", "").ToString();
                    // Codes 0 to 3 are the values Select_TypeText_Click saves, so the chosen mode
                    // survives a restart.
                    switch (IsSelect_Type)
                    {
                        case "0":
                            Select_Type = FentaRix.SelectType.Accurate;           //精确查询
                            Select_TypeText.Text = "精确查询";
                            break;
                        case "1":
                            Select_Type = FentaRix.SelectType.Nonaccurate;        //模糊查询
                            Select_TypeText.Text = "模糊查询";
                            break;
                        case "2":
                            Select_Type = FentaRix.SelectType.Left_Fuzzy;         //左模糊
                            Select_TypeText.Text = "左模糊";
                            break;
                        case "3":
                            Select_Type = FentaRix.SelectType.Fuzzy;              //智能查询
                            Select_TypeText.Text = "智能查询";
                            break;
                    }
                    // The handler is attached after the switch, so if reading the setting throws,
                    // the label never gets it.
                    Select_TypeText.Click += Select_TypeText_Click;
                }
                catch { }

                FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.SGF_frameLayout), -100);         //遍历字体大小

                VagueListView = FindViewById<ListView>(Resource.Id.SGF_ListView);
                VagueListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                Main_Layout = FindViewById<LinearLayout>(Resource.Id.SGF_Main_Layout);
                Vague_Layout = FindViewById<LinearLayout>(Resource.Id.SGF_M_Layout);  //查询容器

                SumOneTitle = FindViewById<TextView>(Resource.Id.SGF_SumOneTitle);

                FindStrArray = FindStr.Split(',');

                // With several entries and no combined one yet, a combined entry over all their
                // columns is put first. Example: "Name/GoodsName,Code/GoodsCode" gives
                // "综合查询/GoodsName+GoodsCode" at index 0, which later becomes an OR over both
                // columns.
                if (!FindStr.Contains("综合查询") && FindStrArray.Length > 1)
                {
                    string uu = "";
                    for (int L = 0; L < FindStrArray.Length; L++)
                    {
                        string[] LL = FindStrArray[L].ToString().Split('/');
                        // Each entry must contain '/'; without it this index throws and the outer
                        // catch ends the setup.
                        uu += uu == "" ? LL[1].ToString() : "+" + LL[1].ToString();
                    }
                    uu = "综合查询/" + uu;

                    FindStr = uu + "," + FindStr;
                    FindStrArray = FindStr.Split(',');
                }



                // FindShowArray and ListItemChecked are sized to FindStrArray so their indexes
                // match; only entry 0 starts checked.
                FindShowArray = new string[FindStrArray.Length];
                ListItemChecked = new bool[FindStrArray.Length];                            //初始化选定数组
                for (int i = 0; i < FindStrArray.Length; i++) //初始化选定数组
                {

                    String[] Str1 = FindStrArray[i].ToString().Split('/');
                    FindShowArray[i] = Str1[0].ToString() + ":";
                    if (i == 0) { ListItemChecked[i] = true; }
                    else { ListItemChecked[i] = false; }
                }

                // By default only the first entry's row is built.
                string[] CtrlList = new string[] { FindStrArray[0] };

                try
                {
                    // Saved entries are matched to the current ones ignoring case, and entries
                    // that are no longer configured are dropped. Example: saved
                    // "Code/GoodsCode,Spec/Spec" with only the Code entry still configured builds
                    // just the Code row. If none survive, entry 0 is checked again and CtrlList
                    // keeps its default.
                    if (Last_SelectFiler != "")
                    {
                        ListItemChecked[0] = false;
                        string[] aa = Last_SelectFiler.Split(',');
                        List<string> bb = new List<string>();
                        for (int L = 0; L < (aa.Length); L++)
                        {
                            for (int K = 0; K < (FindStrArray.Length); K++)
                            {
                                if (aa[L].ToUpper() == FindStrArray[K].ToString().ToUpper())
                                {
                                    ListItemChecked[K] = true;
                                    bb.Add(aa[L]);
                                    break;
                                }
                            }
                        }
                        string SelectVagueStr = "";
                        for (int L = 0; L < bb.Count; L++)
                        {
                            if (SelectVagueStr == "")
                            {
                                SelectVagueStr = bb[L].ToString();
                            }
                            else
                            {
                                SelectVagueStr = SelectVagueStr + ',' + bb[L];
                            }
                        }
                        if (SelectVagueStr != "")
                        {
                            CtrlList = SelectVagueStr.Split(',');
                        }
                        else
                        {
                            ListItemChecked[0] = true;          //如果没有选中，那就默认选中第一个，只要保证有一个选中就行了。
                        }
                    }
                }
                catch { }
                // Vague_Layout is still empty here, which CreateUI relies on since it never clears
                // the container.
                CreateUI(CtrlList);

                VagueListView.ItemClick += VagueListView_ItemClick;

                // Grid mode replaces the plain list: the grid is added to Main_Layout with width
                // and height -1 (match parent), shows GoodsShowColumn2, and sends row taps to the
                // same item-click handler as the list.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    GridView1 = new FentaRix.DataGridView_MultiLine(this);
                    Main_Layout.AddView(GridView1);
                    GridView1.LayoutParameters.Height = -1;
                    GridView1.LayoutParameters.Width = -1;
                    GridView1.IsShow_SumRow = false;
                    GridView1.IsShow_RowSN = true;
                    GridView1.DataRow_Height = 40;
                    GridView1.ChangeColumn_ReductionButton = false;
                    GridView1.SetDataGroidColumn(GoodsShowColumn2);
                    // Column changes made in the grid are saved back to the user settings.
                    GridView1.ChangedColumnList_Event += GridView1_ChangedColumnList_Event;
                    if (GridView1.DataGrid_ListView != null)
                    {
                        GridView1.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(VagueListView_ItemClick);
                    }
                    VagueListView.Visibility = ViewStates.Gone;
                }

                TextView GreoupMy_TextView = FindViewById<TextView>(Resource.Id.SGF_M_Text1);
                GreoupMy_ImageButton = FindViewById<ImageButton>(Resource.Id.SGF_ImageBtn);
                Tow_Layout = FindViewById<LinearLayout>(Resource.Id.SGF_Main_Layout);

                GreoupMy_ImageButton.Click += group_touch_OnClick;
                GreoupMy_TextView.Click += group_touch_OnClick;
                // Group2 is the image for the shown state, matching GroupState's initial true.
                GreoupMy_ImageButton.SetImageResource(Resource.Drawable.Group2);


                //让第一个控件获得焦点
                try
                {
                    // Gives focus to the first input row so typing or scanning goes there at once.
                    if (Find_CtrlList.Count > 0)
                    {
                        EditText AA = (EditText)Find_CtrlList[0].CtrlName;
                        AA.Focusable = true;
                        AA.FocusableInTouchMode = true;
                        AA.RequestFocus();
                    }
                }
                catch { }

            }
            catch (Exception Err)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "Goods_Show_Activity>>OnCreate()");
            }
        }

        /// <summary>
        /// The field is updated even when the new setting is empty, but only a non-empty value is
        /// saved: first into row 0 of the shared UserSetList table, then into a detached copy that
        /// is encrypted and passed to Sqlite_UpdateDataRow, so the encryption is applied to the
        /// copy and not to the shared row.
        /// </summary>
        void GridView1_ChangedColumnList_Event(object sender, EventArgs e)
        {
            try
            {
                GoodsShowColumn2 = GridView1.Def_Set_String;
                string Str1 = GridView1.Def_Set_String;
                if (Str1 == "") { return; }
                else
                {
                    FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["UserSetList"].Rows[0].BeginEdit();
                    FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["UserSetList"].Rows[0]["GoodsShowColumn2"] = Str1;
                    FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["UserSetList"].Rows[0].EndEdit();
                    // The new row comes from the same table and gets every column copied by index,
                    // so both rows have the same column order.
                    DataRow row = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["UserSetList"].Rows[0].Table.NewRow();
                    for (int i = 0; i < (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["UserSetList"].Rows[0].Table.Columns.Count); i++)//遍历把整行设值
                    {
                        row[i] = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["UserSetList"].Rows[0][i];
                    }
                    FentaRix.FDataEncrypt.Encrypt(row, FentaRix.FDataEncrypt.IsNewSqlite_PWType);
                    FentaRix.Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, row, "select * from UserSetList", "");
                }
            }
            catch { }
        }

        //查看详细信息
        void VagueListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Opens the detail screen for the pressed row. The Bundle carries the configuration
            // strings and the position, while the DataRow goes through the shared
            // Struct_SelectData.Select_DataRow field. The cast expects VagueListView's adapter to
            // be the GridViewAdapter that ScanCode_Function sets in list mode.
            Intent Into1 = new Intent(this, typeof(GoodsDetailActivity));
            Bundle Bund1 = new Bundle();
            Bund1.PutString("LabShowStr", Lab_List);				//配置信息
            Bund1.PutInt("VagueListitemPostion", e.Position);		//行
            Bund1.PutString("SelectStock", SelectStock);			//现存量查询
            Bund1.PutString("StoreShowColumn", StoreShowColumn);	//配置信息
            Bund1.PutString("Stock_GoodsID", Stock_GoodsID);

            FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = ((FentaRix.GridViewAdapter)VagueListView.Adapter)[e.Position].SourceRow;
            Into1.PutExtras(Bund1); StartActivity(Into1, Bund1);
        }

        

        /// <summary>
        /// 构建查询UI界面
        /// </summary>
        /// <param name="Str"></param>
        void CreateUI(string[] Str)
        {
            try
            {
                // Each entry label/column[/type] becomes one inflated row; the data type is 常规
                // when there is no third part. Find_CtrlList and the barcode detection are reset
                // here, but Vague_Layout is not cleared, so callers remove the old rows first.
                Find_CtrlList.Clear();
                Is_BarCode_Ctrl = false;
                BarCode_Ctrl = null;

                Vague_Layout.SetBackgroundResource(Resource.Drawable.New_Layout_Margin);

                for (int i = 0; i < Str.Length; i++)
                {
                    String[] Str1 = Str[i].Split('/');
                    if (Str1[0] != null)
                    {
                        string CtrlName = Str1[0];
                        string ReturnID = Str1[1];
                        string DataType = "常规";
                        if (Str1.Length > 2)
                        {
                            DataType = Str1[2];
                        }
                        FentaRix.Struct_Class.CtrlMessage Ctrl_New = new CtrlMessage();
                        Find_CtrlList.Add(Ctrl_New);

                        Ctrl_New.CtrlType = "输入控件";
                        Ctrl_New.DataType = DataType;
                        Ctrl_New.ColumnType = "字符";
                        Ctrl_New.ReturnID = ReturnID;                   //把参数列赋值给ReturnID


                        // Only an exact single-column match, ignoring case, counts as the barcode
                        // row; a combined entry such as "A+B" never matches, and with several
                        // matches the last one wins.
                        if (ReturnID.ToUpper() == BarCodeColumn.ToUpper())
                        {
                            Is_BarCode_Ctrl = true;
                            BarCode_Ctrl = Ctrl_New;
                            BarCode_CtrlIndex = i;
                        }

                        View Ctrl1 = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                        TableRow tableRow1 = (TableRow)Ctrl1.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView N_Lab = (TextView)Ctrl1.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText N_Edit = (EditText)Ctrl1.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button N_btn_del = (Button)Ctrl1.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button N_btn_ok = (Button)Ctrl1.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);         //扫描按钮						
                        Button N_btn_sel = (Button)Ctrl1.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);		//选择按钮
                        FentaRix.EditTextKeyListener myEditListener = new FentaRix.EditTextKeyListener();
                        // Enter on key-up in any row starts a search through BarCode_KeyUpEvent.
                        myEditListener.KeyUpEvent += BarCode_KeyUpEvent; N_Edit.SetOnKeyListener(myEditListener);
                        Ctrl_New.CtrlName = N_Edit;
                        N_Lab.Text = CtrlName + ":";
                        N_btn_ok.Visibility = ViewStates.Gone;
                        N_btn_sel.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        ((LinearLayout.LayoutParams)N_btn_del.LayoutParameters).SetMargins(0, 0, 13, 0);
                        N_Edit.SetHintTextColor(HintTextColor);
                        N_Edit.TextSize = Ctrl_TextSize;
                        N_Edit.SetPadding(SetLabel_Width + 5, 0, 52, 0); N_Edit.SetSingleLine(true);
                        N_Edit.SetMinHeight(Ctrl_Height);
                        N_Lab.LayoutParameters.Width = SetLabel_Width;
                        N_Lab.TextSize = Ctrl_TextSize;
                        ((LinearLayout.LayoutParams)N_Lab.LayoutParameters).SetMargins(10, 0, 3, 0);
                        ((LinearLayout.LayoutParams)N_Edit.LayoutParameters).SetMargins(10, 0, 0, 0);



                        N_btn_ok.TextSize = Ctrl_TextSize;
                        N_btn_sel.TextSize = Ctrl_TextSize;

                        Vague_Layout.AddView(Ctrl1);
                        // Tag carries the column name; ScanCode_Function reads it back as the
                        // column for single-column conditions.
                        N_Edit.Tag = ReturnID;

                        //设置布局边间距
                        if (Str.Length == 1)
                        {
                            ((LinearLayout.LayoutParams)Ctrl1.LayoutParameters).SetMargins(15, 5, 15, 5);
                        }
                        else if (i == 0)
                        {
                            ((LinearLayout.LayoutParams)Ctrl1.LayoutParameters).SetMargins(15, 5, 15, 0);
                        }
                        else if (i == Str.Length - 1)
                        {
                            ((LinearLayout.LayoutParams)Ctrl1.LayoutParameters).SetMargins(15, 0, 15, 5);
                        }
                        else
                        {
                            ((LinearLayout.LayoutParams)Ctrl1.LayoutParameters).SetMargins(15, 0, 15, 0);
                        }
                        // The select button is widened by 20 in every row before its full width
                        // (margins plus width) is measured below.
                        N_btn_sel.LayoutParameters.Width = N_btn_sel.LayoutParameters.Width + 20;
                        int MainLayoutWidth = ((LinearLayout.LayoutParams)Main_Layout.LayoutParameters).LeftMargin + ((LinearLayout.LayoutParams)Main_Layout.LayoutParameters).RightMargin;
                        int N_btn_selWidth = ((LinearLayout.LayoutParams)N_btn_sel.LayoutParameters).LeftMargin + ((LinearLayout.LayoutParams)N_btn_sel.LayoutParameters).RightMargin + N_btn_sel.LayoutParameters.Width;
                        // Input width is the screen width less Main_Layout's side margins; the
                        // last row also subtracts the select button's full width and 15. Example:
                        // a 720 screen, margins 20+20 and a button total of 120 give 680 for
                        // normal rows and 545 for the last one.
                        N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - MainLayoutWidth;
                        // Tapping a row's label hides the keyboard and opens the condition picker.
                        N_Lab.Click += delegate
                        {
                            InputMethodManager IMM = (InputMethodManager)GetSystemService(Context.InputMethodService);
                            IMM.HideSoftInputFromWindow(N_Lab.WindowToken, HideSoftInputFlags.None); IMM.Dispose();
                            FindCtrlLable_Click(null, null);
                        };

                        //最后一个控件显示查询按钮
                        if (i == Str.Length - 1)
                        {
                            // Only the last row shows the select button, and that button starts
                            // the search.
                            N_btn_sel.Click += ScanCode_Click;
                            N_btn_sel.Visibility = ViewStates.Visible;
                            N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - MainLayoutWidth - N_btn_selWidth - 15;
                        }

                        // The delete button clears both the box and the stored ShowText.
                        N_btn_del.Click += (sender, e) =>
                        {
                            try
                            {
                                N_Edit.Text = "";
                                Ctrl_New.ShowText = "";
                            }
                            catch { }

                        };
                        //设置布局颜色
                        N_Edit.FocusChange += (tabsender, e) =>
                        {
                            try
                            {
                                // The delete button is visible only while its own box has focus.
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
                            catch { }
                        };
                        //判断能否自动选择
                        try
                        {
                            // Lets the hook prefill the box from the last choice for this column;
                            // failures are ignored.
                            XH_Bill.User_ChangeClass.Select_Fill_Filter_Last(this, "SelectListID", Str1[1], Str1[0], ref N_Edit);
                        }
                        catch { }

                    }
                }
            }
            catch (Exception Err)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, "", "UI创建错误", "Goods_Show_Activity>>CreateUI()");
            }
        }
        //重新选择查询条件
        public void FindCtrlLable_Click(object sender, View.LongClickEventArgs e)
        {
            // Shows a multi-select list of all entries. On confirm, the checked entries are joined
            // with commas in list order; if none is checked, entry 0 is forced on. The result is
            // saved as Last_SelectFiler, the dialog's checked array replaces ListItemChecked, and
            // the rows are rebuilt. The sender and arguments are unused, so label taps pass nulls.
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList.SetTitle("请选择！");
            ShowList.SetListView_Multiselect(FindShowArray, ListItemChecked, new EventHandler(delegate
            {
                int LIL = 0; string Str1 = ""; bool IsLanguageGroup = true;

                for (int i = 0; i < ShowList.ListItemChecked.Length; i++)
                {
                    if (ShowList.ListItemChecked[i] == true)
                    {
                        LIL = LIL + 1;

                        if (IsLanguageGroup == true)
                        {
                            Str1 = FindStrArray[i];
                            IsLanguageGroup = false;
                        }
                        else { Str1 = Str1 + "," + FindStrArray[i]; }
                    }
                }

                // Old rows must be removed here because CreateUI only appends.
                Vague_Layout.RemoveAllViews();
                if (LIL <= 0)
                {
                    ShowList.ListItemChecked[0] = true;
                    Str1 = FindStrArray[0];
                }

                FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "Last_SelectFiler", Str1, true);  //XML 保存查询条件

                string[] Str2 = Str1.Split(',');

                ListItemChecked = ShowList.ListItemChecked;             //保存当前的结果集
                CreateUI(Str2);
            }));

            ShowList.Show();
        }
        void ScanCode_Click(object s, EventArgs e)
        {
            try
            {
                // Selecting the barcode text lets the next scan replace it.
                try
                {
                    if (BarCode_Ctrl != null)
                        ((EditText)BarCode_Ctrl.CtrlName).SelectAll();
                }
                catch { }
                //让键盘消失
                InputMethodManager IMM = (InputMethodManager)GetSystemService(Context.InputMethodService);
                // Hides the keyboard through the first row's window token; an empty Find_CtrlList
                // makes this throw into the outer catch.
                IMM.HideSoftInputFromWindow(((EditText)Find_CtrlList[0].CtrlName).WindowToken, HideSoftInputFlags.None); IMM.Dispose();

                SumOneTitle.Text = "查询商品中...请等待...";
                // Reset before each search so an earlier cancel does not stop this one.
                _IsCanRun = true;

                UserProgressBarDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                // The dialog's only button calls Cancel_False, which just clears _IsCanRun; the
                // worker dismisses the dialog on its result and error paths.
                UserProgressBarDialog.SetTitle("提示"); UserProgressBarDialog.SetMessage("正在加载..."); UserProgressBarDialog.SetButton("确定", new EventHandler(Cancel_False));
                UserProgressBarDialog.SetCancelable(false);
                UserProgressBarDialog.Show();

                // A new worker starts only when there is no earlier one or the earlier one is not
                // in the Running state; otherwise the running worker later dismisses whatever
                // dialog the field then holds.
                if (Thread1 != null)
                {
                    if (Thread1.ThreadState != ThreadState.Running)
                    {
                        Thread1 = new Thread(new ThreadStart(ScanCode_Function));
                        Thread1.Start();
                    }
                }
                else
                {
                    Thread1 = new Thread(new ThreadStart(ScanCode_Function));
                    Thread1.Start();
                }
            }
            catch (Exception Err)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "Goods_Show_Activity>>ScanCode_Click()");
            }
        }
        User_ProgressBarDialog UserProgressBarDialog;
        Thread Thread1;
        void ScanCode_Function()
        {
            try
            {
                // Reloads the barcode column name, which the SQL hook below can also change
                // through ref.
                try { BarCodeColumn = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("BarCodeColumnName").ToString(); }
                catch { }
                //查询数量的时候要用 
                int RowCount = 0;
                // A fresh empty table, so the no-result path hands an empty SelectTable to
                // ShowNoData.
                SelectTable = new DataTable();
                string SqlStr = "";
                string WhereString = "";
                SqlStr = GoodsStr;

                // The hook may rewrite the base SQL and BarCodeColumn; WhereString only carries a
                // branch-office condition.
                XH_Bill.User_ChangeClass.Show_Goods_Frm_SelectSql(ref SqlStr, ref BarCodeColumn, ref WhereString, false);       //WhereString 只是用来传递分公司条件的

                // This local hides the FindStr field; it collects the WHERE clause and starts
                // empty, so the first condition gets WHERE and later ones get AND.
                string FindStr = "";
                bool Is_BarCode = false;

                // Barcode mode needs a barcode row. If that row has text, only the barcode
                // condition is built and the other rows are ignored; if it is empty, every
                // non-empty row is used.
                if (Is_BarCode_Ctrl == true && BarCode_Ctrl != null)
                {
                    if (((EditText)BarCode_Ctrl.CtrlName).Text.Trim() != "")
                    {
                        // A quote anywhere in the barcode text stops the search with an error
                        // message.
                        if (((EditText)BarCode_Ctrl.CtrlName).Text.Contains('\''))
                        {
                            throw new Exception("视有非法字符,为了您的数据安全不检索");
                        }
                        Is_BarCode = true;

                        string BarCode_String = "";
                        BarCode_String = ((EditText)BarCode_Ctrl.CtrlName).Text.Trim();

                        // Bill_BarCodeRule may turn a scanned code into another value; a null
                        // result or an empty BarCodeValue keeps the trimmed text.
                        FentaRix.Struct_Class.BarCodeMessage BarCodeMessage1 = FentaRix.Global_Variables.FunctionSet.Bill_BarCodeRule(this, BarCode_String);
                        if (BarCodeMessage1 != null)
                        {
                            if (BarCodeMessage1.BarCodeValue != "")
                            {
                                BarCode_String = BarCodeMessage1.BarCodeValue;
                            }
                        }


                        // The resolved code is written back to the box on the UI thread and
                        // selected, so the next scan overwrites it.
                        RunOnUiThread(() =>
                        {
                            ((EditText)BarCode_Ctrl.CtrlName).Text = BarCode_String;
                            ((EditText)BarCode_Ctrl.CtrlName).SetSelectAllOnFocus(true);
                            ((EditText)BarCode_Ctrl.CtrlName).SelectAll();
                        });
                        // Barcode searches use the shared barcode query as their base, and the
                        // hook may adjust both it and the code.
                        SqlStr = FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr;

                        XH_Bill.User_ChangeClass.Show_Goods_Frm_SelectSql(ref SqlStr, ref BarCodeColumn, ref BarCode_String, true);
                        // Quotes are doubled for the SQL literal, and a null code becomes empty.
                        string BarCode_Literal = (BarCode_String ?? "").Replace("'", "''");
                        string As_Str = "";
                        // Patterns: Accurate gives LIKE 'x', Nonaccurate gives LIKE '%x' (ends
                        // with x), and Left_Fuzzy and Fuzzy both give LIKE '%x%'. The trailing ')'
                        // closes the '(' placed before the column name.
                        switch (Select_Type)
                        {
                            case FentaRix.SelectType.Left_Fuzzy:
                                As_Str = " LIKE '%" + BarCode_Literal + "%')";
                                break;
                            case FentaRix.SelectType.Accurate:
                                As_Str = " LIKE '" + BarCode_Literal + "')";
                                break;
                            case FentaRix.SelectType.Fuzzy:
                                As_Str = " LIKE '%" + BarCode_Literal + "%')";
                                break;
                            case FentaRix.SelectType.Nonaccurate:
                                As_Str = " LIKE '%" + BarCode_Literal + "')";
                                break;
                        }

                        // FindStr is still empty at this point, so this branch always produces "
                        // WHERE(col LIKE ...)".
                        if (FindStr == "")
                        {
                            FindStr = FindStr + " WHERE(" + BarCodeColumn + As_Str;
                        }
                        else
                        {
                            FindStr = FindStr + " AND(" + BarCodeColumn + As_Str;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Find_CtrlList.Count; i++)
                        {
                            CtrlMessage Ctrl2 = Find_CtrlList[i];
                            // Empty rows add nothing; when every row is empty, FindStr stays empty
                            // and the query has no WHERE.
                            if (((EditText)Ctrl2.CtrlName).Text.Trim() != "")
                            {
                                // In this branch quotes are rejected rather than escaped, so the
                                // text goes into the pattern as typed.
                                if (((EditText)Ctrl2.CtrlName).Text.Contains('\''))
                                {
                                    throw new Exception("视有非法字符,为了您的数据安全不检索");
                                }
                                string As_Str = "";
                                switch (Select_Type)
                                {
                                    case FentaRix.SelectType.Left_Fuzzy:
                                        As_Str = " LIKE '%" + ((EditText)Ctrl2.CtrlName).Text.Trim() + "%')";
                                        break;
                                    case FentaRix.SelectType.Accurate:
                                        As_Str = " LIKE '" + ((EditText)Ctrl2.CtrlName).Text.Trim() + "')";
                                        break;
                                    case FentaRix.SelectType.Fuzzy:
                                        As_Str = " LIKE '%" + ((EditText)Ctrl2.CtrlName).Text.Trim() + "%')";
                                        break;
                                    case FentaRix.SelectType.Nonaccurate:
                                        As_Str = " LIKE '%" + ((EditText)Ctrl2.CtrlName).Text.Trim() + "')";
                                        break;
                                }
                                // A column part with '+' becomes an OR group. Example with
                                // Accurate and text abc on "A+B": " WHERE ( (A LIKE 'abc') OR (B
                                // LIKE 'abc'))".
                                if (Find_CtrlList[i].ReturnID.Contains("+"))
                                {
                                    string[] Str = Find_CtrlList[i].ReturnID.Split('+');
                                    string SqlStr1 = "";
                                    for (int Index = 0; Index < Str.Length; Index++)
                                    {
                                        if (SqlStr1 == "")
                                        {
                                            SqlStr1 = SqlStr1 + " (" + Str[Index] + As_Str;
                                        }
                                        else
                                        {
                                            SqlStr1 = SqlStr1 + " OR (" + Str[Index] + As_Str;
                                        }
                                    }

                                    if (FindStr == "")
                                    {
                                        FindStr = FindStr + " WHERE (" + SqlStr1 + ")";
                                    }
                                    else
                                    {
                                        FindStr = FindStr + " AND (" + SqlStr1 + ")";
                                    }
                                }
                                else
                                {
                                    if (FindStr == "")
                                    {
                                        // Single column: " WHERE(col LIKE 'abc')"; later rows
                                        // append " AND(col LIKE ...)", so all filled rows must
                                        // match.
                                        FindStr = FindStr + " WHERE(" + ((EditText)Ctrl2.CtrlName).Tag.ToString() + As_Str;
                                    }
                                    else
                                    {
                                        FindStr = FindStr + " AND(" + ((EditText)Ctrl2.CtrlName).Tag.ToString() + As_Str;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no barcode row every non-empty row is used, and quotes are doubled
                    // instead of rejected, so O'Neil becomes O''Neil.
                    for (int i = 0; i < Find_CtrlList.Count; i++)
                    {
                        CtrlMessage Ctrl2 = Find_CtrlList[i];
                        if (((EditText)Ctrl2.CtrlName).Text.Trim() != "")
                        {
                            string Input_Text = ((EditText)Ctrl2.CtrlName).Text.Trim().Replace("'", "''");
                            string As_Str = "";
                            switch (Select_Type)
                            {
                                case FentaRix.SelectType.Left_Fuzzy:
                                    As_Str = " LIKE '%" + Input_Text + "%')";
                                    break;
                                case FentaRix.SelectType.Accurate:
                                    As_Str = " LIKE '" + Input_Text + "')";
                                    break;
                                case FentaRix.SelectType.Fuzzy:
                                    As_Str = " LIKE '%" + Input_Text + "%')";
                                    break;
                                case FentaRix.SelectType.Nonaccurate:
                                    As_Str = " LIKE '%" + Input_Text + "')";
                                    break;
                            }
                            // Same OR grouping and WHERE/AND joining as in the barcode-mode loop
                            // above.
                            if (Find_CtrlList[i].ReturnID.Contains("+"))
                            {
                                string[] Str = Find_CtrlList[i].ReturnID.Split('+');
                                string SqlStr1 = "";
                                for (int Index = 0; Index < Str.Length; Index++)
                                {
                                    if (SqlStr1 == "")
                                    {
                                        SqlStr1 = SqlStr1 + " (" + Str[Index] + As_Str;
                                    }
                                    else
                                    {
                                        SqlStr1 = SqlStr1 + " OR (" + Str[Index] + As_Str;
                                    }
                                }

                                if (FindStr == "")
                                {
                                    FindStr = FindStr + " WHERE (" + SqlStr1 + ")";
                                }
                                else
                                {
                                    FindStr = FindStr + " AND (" + SqlStr1 + ")";
                                }
                            }
                            else
                            {
                                if (FindStr == "")
                                {
                                    FindStr = FindStr + " WHERE(" + ((EditText)Ctrl2.CtrlName).Tag.ToString() + As_Str;
                                }
                                else
                                {
                                    FindStr = FindStr + " AND(" + ((EditText)Ctrl2.CtrlName).Tag.ToString() + As_Str;
                                }
                            }
                        }
                    }
                }

                // Last chance for the hook to change the condition; it is told whether this is a
                // barcode search.
                XH_Bill.User_ChangeClass.Show_Goods_Frm_SelectSql_FindStr(Is_BarCode, ref FindStr);     //自定义查询条件 导按条码查询

                // Checkpoint: a cancel throws the "Break" exception, which the catch below
                // swallows after closing the dialog.
                if (!_IsCanRun)
                {
                    throw new Exception("Break");
                }

                // When SqlStr equals the shared barcode or goods query text, ignoring case, it is
                // counted as a source name directly; any other text is wrapped as a subquery.
                if (SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr.ToUpper() || SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_GoodsStr.ToUpper()) RowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT COUNT(*) FROM " + SqlStr + FindStr, null));
                else RowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT COUNT(*) FROM (" + SqlStr + FindStr + ")", null));

                // A barcode search that found nothing is tried again as a normal goods query: the
                // base SQL is rebuilt from GoodsStr, but the barcode condition in FindStr is kept.
                // A count of -1 is treated as 0.
                if (RowCount == 0)
                {
                    //因为一开始已经判断过是条码，结果却查不到，也就是说 其实不是条码，所以要去掉判断，再重新查一遍
                    if (Is_BarCode)
                    {
                        Is_BarCode = false;
                        SqlStr = GoodsStr;
                        XH_Bill.User_ChangeClass.Show_Goods_Frm_SelectSql(ref SqlStr, ref BarCodeColumn, ref WhereString, false);       //WhereString 只是用来传递分公司条件的
                        if (SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr.ToUpper() || SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_GoodsStr.ToUpper()) RowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT COUNT(*) FROM " + SqlStr + FindStr, null));
                        else RowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT COUNT(*) FROM (" + SqlStr + FindStr + ")", null));
                        if (RowCount == -1) { RowCount = 0; }
                    }
                }

                // Nothing found: ShowNoData clears the view on the UI thread and the worker stops
                // without an error message.
                if (RowCount == 0)
                {
                    RunOnUiThread(ShowNoData);

                    throw new Exception("Break");
                }

                if (!_IsCanRun)
                {
                    throw new Exception("Break");
                }

                String IDName = "";
                //运行自动判断是否要创建临时表。
                if (RowCount > Select_RowCount)
                {
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == true)
                    {
                        //因为 我的程序没法判断视图是不是Table视图。所以这里 取巧判断是否等于BarCode_Str这个表，如果等于肯定不是Table表
                        if (SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr.ToUpper() || SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_GoodsStr.ToUpper())
                            SelectTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + SqlStr + FindStr + ")  LIMIT " + Select_RowCount, null);
                        else SelectTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM " + SqlStr + FindStr + " LIMIT " + Select_RowCount, null);
                    }
                    else
                    {
                        // Checks SQLite for a table named Select_TableName; if one is found, the
                        // first page is joined to it on ROWID and its name becomes
                        // Temporary_AutoID.
                        IDName = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT NAME FROM SQLITE_MASTER WHERE TYPE = 'table' AND  NAME = '" + Select_TableName + "'", null).ToString();
                        if (IDName != "")
                        {
                            SelectTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * from (SELECT ROWID as ROWID1,* FROM (" + SqlStr + FindStr + ") limit " + Select_RowCount.ToString() + ") AS ROWID left join " + Select_TableName + " ON ROWID.ROWID1=" + Select_TableName + ".[ROWID]" + " ORDER BY ROWID1" + "", null);//执行填充数据集

                            Temporary_AutoID = IDName;

                        }
                        else
                        {

                            // Otherwise Temporary_TableName is dropped when the count query finds
                            // it, recreated from the filtered query with each row's ROWID stored
                            // under Temporary_AutoID, and its first page is read.
                            if (Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, "SELECT COUNT(*) FROM ALL_TABLES WHERE OWNER =user and TABLE_NAME  = '" + Temporary_TableName + "'", null)) > 0)
                            {
                                FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "DROP TABLE " + Temporary_TableName, null);
                            }
                            //创建一个表
                            FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "CREATE TABLE " + Temporary_TableName + " AS " + " SELECT ROWID AS " + Temporary_AutoID + ",* FROM " + "(" + SqlStr + FindStr + ")", null);
                            SelectTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + Temporary_TableName + ")" + " LIMIT " + Select_RowCount + ";", null);
                        }
                    }
                }
                else
                {
                    // Small results are loaded whole; on a PDA the wrapping rule matches the
                    // large-result branch, and elsewhere the bare form is used.
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == true)
                    {
                        //因为 我的程序没法判断视图是不是Table视图。所以这里 取巧判断是否等于BarCode_Str这个表，如果等于肯定不是Table表
                        if (SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr.ToUpper() || SqlStr.ToUpper() == FentaRix.Global_Variables.CommonVariable.Select_GoodsStr.ToUpper())
                            SelectTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + SqlStr + FindStr + ")", null);
                        else SelectTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM " + SqlStr + FindStr, null);
                    }
                    else
                    {
                        SelectTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM " + SqlStr + FindStr, null);
                    }
                }

                if (!_IsCanRun)
                {
                    throw new Exception("Break");
                }

                //执行查询后
                try
                {
                    // Lets Frm1 post-process the table; a null Frm1 or a failing hook is ignored.
                    Frm1.SelectTable_After(ref SelectTable);
                }
                catch { }

                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    // Grid mode: on the UI thread the dialog closes, every input box is cleared
                    // and the grid gets the table. Paging arguments are passed only when the count
                    // exceeds the page size, and the temporary table name is left out when an
                    // existing table was joined.
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            if (UserProgressBarDialog != null) { UserProgressBarDialog.Dismiss(); }
                            try
                            {
                                for (int i = 0; i < Find_CtrlList.Count; i++)
                                {
                                    CtrlMessage Ctrl2 = Find_CtrlList[i];
                                    Ctrl2.ShowText = "";
                                    ((EditText)Ctrl2.CtrlName).Text = "";
                                }
                            }
                            catch { }

                            if (RowCount > Select_RowCount)
                            {
                                if (IDName != "")
                                {
                                    GridView1.Set_SourceDataTable(SelectTable, true, "SELECT * FROM " + SqlStr + FindStr, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, "");
                                }
                                else
                                {
                                    GridView1.Set_SourceDataTable(SelectTable, true, "SELECT * FROM " + SqlStr + FindStr, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, Temporary_TableName);
                                }
                            }
                            else
                            {
                                GridView1.Set_SourceDataTable(SelectTable, false, "", 0, 0, 0, "", "");
                            }
                            SumOneTitle.Text = "商品列表  共" + RowCount.ToString();


                            // Details open automatically when exactly one row came back, unless
                            // Frm1's RowsOn_IsAutoData sets IsGoto to false. Frm1's Goto_Detail
                            // takes over when present; otherwise the same Bundle and shared row as
                            // the long-click path are used, with position 0.
                            bool IsGoto = true;
                            if (Frm1 != null)
                            {
                                Frm1.RowsOn_IsAutoData(this, ref IsGoto);
                            }
                            if (IsGoto && SelectTable.Rows.Count == 1)
                            {
                                try
                                {
                                    DataRow SourceRow = SelectTable.Rows[0];
                                    if (Frm1 != null)
                                    {
                                        Frm1.Goto_Detail(this, ref SourceRow, 0, SelectStock, StoreShowColumn, Lab_List, Stock_GoodsID);
                                    }
                                    else
                                    {
                                        Intent Into1 = new Intent(this, typeof(GoodsDetailActivity));
                                        Bundle Bund1 = new Bundle();
                                        Bund1.PutString("LabShowStr", Lab_List);				//配置信息
                                        Bund1.PutInt("VagueListitemPostion", 0);				//行
                                        Bund1.PutString("SelectStock", SelectStock);			//现存量查询
                                        Bund1.PutString("StoreShowColumn", StoreShowColumn);	//配置信息
                                        Bund1.PutString("Stock_GoodsID", Stock_GoodsID);
                                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = SourceRow;
                                        Into1.PutExtras(Bund1); StartActivity(Into1, Bund1);
                                    }
                                }
                                catch { }
                            }
                        }
                        catch { }
                    });
                }
                else
                {
                    // List mode: rows are wrapped into GridViewType items on the worker thread,
                    // and only the adapter is built on the UI thread.
                    List_Goods = new List<GridViewType>();
                    for (int K1 = 0; K1 < SelectTable.Rows.Count; K1++)
                    {
                        FentaRix.GridViewType Goods_Select = new FentaRix.GridViewType();
                        Goods_Select.SourceRow = SelectTable.Rows[K1];
                        List_Goods.Add(Goods_Select);
                    }
                    if (!_IsCanRun)
                    {
                        throw new Exception("Break");
                    }

                    RunOnUiThread(() =>
                    {
                        try
                        {
                            //回复默认
                            try
                            {
                                for (int i = 0; i < Find_CtrlList.Count; i++)
                                {
                                    CtrlMessage Ctrl2 = Find_CtrlList[i];
                                    Ctrl2.ShowText = "";
                                    ((EditText)Ctrl2.CtrlName).Text = "";
                                }
                            }
                            catch { }

                            // Visible columns and their order come from GoodsShowColumn, not from
                            // GoodsShowColumn2.
                            List<string> List1 = new List<string>();
                            List1 = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, GoodsShowColumn, false);//排序与显示列
                            FentaRix.GridViewAdapter Goods_GridViewAdapter = new FentaRix.GridViewAdapter(this, "", "", List_Goods, List1, FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox, false, false);
                            SumOneTitle.Text = "商品列表  共" + RowCount.ToString();
                            if (RowCount > Select_RowCount)
                            {
                                // Paging query; on a PDA with downloaded goods and barcode data,
                                // the source is wrapped as a subquery.
                                string sql = "SELECT * FROM " + SqlStr + FindStr;
                                if (FentaRix.Global_Variables.CommonVariable.IsDown_GoodsAndBarCode_Data && FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                                {
                                    sql = "SELECT * FROM (" + SqlStr + FindStr + ")";
                                }
                                // An empty table name tells the adapter to page without the
                                // temporary table, which matches the case where an existing table
                                // was joined.
                                if (IDName != "")
                                {
                                    Goods_GridViewAdapter.SetPaging_Select("", Temporary_AutoID, Select_RowCount, Select_RowCount, RowCount, sql);
                                }
                                else
                                {
                                    Goods_GridViewAdapter.SetPaging_Select(Temporary_TableName, Temporary_AutoID, Select_RowCount, Select_RowCount, RowCount, sql);
                                }
                            }
                            // Adds the shared text-size setting to the adapter's label size.
                            Goods_GridViewAdapter.Lab_TextSize = Goods_GridViewAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                            VagueListView.Adapter = Goods_GridViewAdapter;
                            if (UserProgressBarDialog != null) { UserProgressBarDialog.Dismiss(); }


                            // Same single-row auto-open rule as in the grid branch.
                            bool IsGoto = true;
                            if (Frm1 != null)
                            {
                                Frm1.RowsOn_IsAutoData(this, ref IsGoto);
                            }
                            if (IsGoto && SelectTable.Rows.Count == 1)
                            {
                                try
                                {
                                    DataRow SourceRow = SelectTable.Rows[0];
                                    if (Frm1 != null)
                                    {
                                        Frm1.Goto_Detail(this, ref SourceRow, 0, SelectStock, StoreShowColumn, Lab_List, Stock_GoodsID);
                                    }
                                    else
                                    {
                                        Intent Into1 = new Intent(this, typeof(GoodsDetailActivity));
                                        Bundle Bund1 = new Bundle();
                                        Bund1.PutString("LabShowStr", Lab_List);				//配置信息
                                        Bund1.PutInt("VagueListitemPostion", 0);				//行
                                        Bund1.PutString("SelectStock", SelectStock);			//现存量查询
                                        Bund1.PutString("StoreShowColumn", StoreShowColumn);	//配置信息
                                        Bund1.PutString("Stock_GoodsID", Stock_GoodsID);
                                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = SourceRow;
                                        Into1.PutExtras(Bund1); StartActivity(Into1, Bund1);
                                    }
                                }
                                catch { }
                            }
                        }
                        catch { }
                    });
                }
            }
            catch (Exception Err)
            {
                // Every failure ends here, including a cancel; the dialog is closed, and only
                // errors other than "Break" are reported.
                RunOnUiThread(() =>
                {
                    if (UserProgressBarDialog != null) { UserProgressBarDialog.Dismiss(); }
                    if (Err.Message != "Break")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, "", "", "Goods_Show_Activity>>Animation_ImageBtn_click():");
                    }
                });
            }
        }

        /// <summary>
        /// 没有查询到数据时清空列表并提示
        /// </summary>
        void ShowNoData()
        {
            // Runs on the UI thread. It clears whichever view mode is active, shows a short toast
            // and still calls SelectTable_After, here with the empty table made at the start of
            // the search.
            if (FentaRix.Global_Variables.Is_DataGridView)
            {
                try
                {
                    GridView1.Set_SourceDataTable(new DataTable(), false, "", 0, 0, 0, "", "");
                }
                catch { }
            }
            else
            {
                VagueListView.Adapter = null;
            }
            Toast.MakeText(this, "没有查找到资料，请核对后查询...", ToastLength.Short).Show();
            try
            {
                Frm1.SelectTable_After(ref SelectTable);
            }
            catch { }
        }

        /// <summary>
        /// Cycles the mode by the label's current text: 精确查询 → 左模糊 → 智能查询 → 模糊查询 → 精确查询, saving
        /// codes 2, 3, 1 and 0 in turn, which OnCreate reads back. Any other label text leaves
        /// everything unchanged. The new mode applies from the next search.
        /// </summary>
        void Select_TypeText_Click(object sender, EventArgs e)
        {
            string _Select_TypeText = Select_TypeText.Text;
            switch (_Select_TypeText)
            {
                case "精确查询":
                    Select_Type = FentaRix.SelectType.Left_Fuzzy;
                    Select_TypeText.Text = "左模糊";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType", "2", true);
                    break;
                case "模糊查询":
                    Select_Type = FentaRix.SelectType.Accurate;
                    Select_TypeText.Text = "精确查询";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType", "0", true);
                    break;
                case "左模糊":
                    Select_Type = FentaRix.SelectType.Fuzzy;
                    Select_TypeText.Text = "智能查询";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType", "3", true);
                    break;
                case "智能查询":
                    Select_Type = FentaRix.SelectType.Nonaccurate;
                    Select_TypeText.Text = "模糊查询";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType", "1", true);
                    break;
            }
        }

        /// <summary>
        /// Hides the input rows by removing Vague_Layout from its parent and restores them at child
        /// index 1, so a change to the parent's child order moves where they reappear. GroupState
        /// flips afterwards.
        /// </summary>
        void group_touch_OnClick(object sender, EventArgs e)
        {
            if (GroupState == true)
            {
                GreoupMy_ImageButton.SetImageResource(Resource.Drawable.Group1);
                Tow_Layout.RemoveView(Vague_Layout);
            }
            else
            {
                GreoupMy_ImageButton.SetImageResource(Resource.Drawable.Group2);
                Tow_Layout.AddView(Vague_Layout, 1);
            }

            GroupState = !GroupState;
        }

        /// <summary>
        /// 返回上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_return_Click(object sender, EventArgs e)
        {
            Finish();
        }
        /// <summary>
        /// 显示菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_showmenu_Click(object sender, EventArgs e)
        {
            OpenOptionsMenu();
        }

        /// <summary>
        /// Only clears the flag; the worker notices it at its next checkpoint, so a query that is
        /// already running finishes first.
        /// </summary>
        void Cancel_False(object sender, EventArgs e)
        {
            try
            {
                _IsCanRun = false;
            }
            catch { }
        }

        #region KeyEvent

        /// <summary>
        /// 单击EditText控件事件
        /// </summary>
        public bool BarCode_KeyUpEvent(View v, Android.Views.KeyEvent e)
        {
            try
            {
                Android.Views.Keycode Key1;
                // A null event counts as Enter. Enter starts a search and is consumed, while other
                // keys return false so they keep propagating.
                if (e == null)
                {
                    Key1 = Keycode.Enter;
                }
                else
                {
                    Key1 = e.KeyCode;
                }
                if (Key1 == Keycode.Enter)
                {
                    ScanCode_Click(null, null);
                    return true;
                }
                return false;                                                   //实现事件向下传播到其它activity
            }
            catch (Exception Err)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, "", "Goods_Show_Activity>>BarCode_KeyUpEvent", "Goods_Show_Activity>>OnCreate()", true);
                return false;
            }
        }

        /// <summary>
        /// 当EditText焦点取消时
        /// </summary>
        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
        }

        //扫描枪控制 触发扫描键的事件
        public override bool OnKeyDown(Android.Views.Keycode keyCode, Android.Views.KeyEvent e)
        {
            // The scanner key is always consumed here. If the barcode box has focus, its text is
            // selected so the scan replaces it, unless Frm1's BarCode_IsSelectALL sets IsSelect to
            // false; with no barcode row, the null access is caught.
            if (keyCode == FentaRix.Global_Variables.CommonVariable.KeyCode_Scanning)
            {
                try
                {
                    View Ctrl1 = this.Window.DecorView.FindFocus();
                    if (Ctrl1 != null && Ctrl1.Equals(BarCode_Ctrl.CtrlName))
                    {
                        bool IsSelect = true;
                        try { Frm1.BarCode_IsSelectALL(ref IsSelect); } catch { }
                        if (IsSelect == true)
                        {
                            ((EditText)BarCode_Ctrl.CtrlName).SelectAll();
                        }
                    }
                }
                catch { }
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
        #endregion
    }
}
