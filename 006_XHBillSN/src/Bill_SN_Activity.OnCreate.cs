/*
 * Sets up the bill screen when the activity is created. It binds the header, tab, barcode and
 * footer views and wires their click handlers. If the activity implements IBill_SN_Activity, it
 * hooks in through billHandler to run code before setup, pick the print mode and decide on detail
 * images. On the first stage (initStage 0) it checks that the remote database answers, builds the
 * master/detail tabs and loads bill data, then attaches either a DataGridView_MultiLine or a
 * User_ListView with a GridViewAdapter for the goods rows. Next it counts backup rows by Status in
 * the temporary SQLite table and offers to restore them, or else it may start a background task
 * that prepares a new bill. Most steps sit in their own try block, so one failing step does not
 * stop the later ones.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using XH_Bill;

using FentaRix;


namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            LoginDialogs.DialogHelper.ShowDialog(this);
            base.OnCreate(bundle);
            // RequestWindowFeature has to come before SetContentView, because Android does not
            // accept a window feature once content has been added; keep this order if the lines
            // are moved.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(FentaRix.Resource.Layout.Bill_Show);

            // 設定螢幕轉向為固定 縱向
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;


            #region 頭部區域
            try
            {
                // Every lookup below reads from the Bill_Show layout set above. FindViewById
                // returns null for an id that is not in that layout, and the empty catch then
                // swallows the error, so any fields after the failing line stay unassigned.
                FindViewById<TextView>(Resource.Id.Bill_Left_Title_Add).Click += new EventHandler(Left_Menu_Add);
                titleTextView = FindViewById<TextView>(Resource.Id.Bill_Content_Title_TextView);

                #region -- Tab --
                Bill_Btn_New = FindViewById<Button>(Resource.Id.Bill_Btn_New);
                Bill_Btn_Select = FindViewById<Button>(Resource.Id.Bill_Btn_Select);
                Bill_Btn_Save = FindViewById<Button>(Resource.Id.Bill_Btn_Save);
                #endregion
                // 框框
                Check_Barcode = FindViewById<CheckBox>(FentaRix.Resource.Id.Bill_D_CheckBox);
                EText_Barcode = FindViewById<EditText>(FentaRix.Resource.Id.Bill_D_BarCode);

                deleteButton = FindViewById<Button>(Resource.Id.Bill_Content_BtnLeft);
                editButton = FindViewById<Button>(Resource.Id.Bill_Content_BtnRight);
                billContainer = FindViewById<BillContainer>(Resource.Id.BillContainer);
                deleteButton.Click += new EventHandler(ToggleLeftMenu);
                editButton.Click += new EventHandler(ToggleRightMenu);

                ContentLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Right_Set);
                leftMenuLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Left_Set);
                // 接口
                if (this is IBill_SN_Activity)
                {
                    // billHandler is set only when the concrete activity type implements
                    // IBill_SN_Activity. Every later hook checks billHandler for null, so an
                    // activity without the interface skips print mode, image options and the
                    // new-bill start.
                    billHandler = (IBill_SN_Activity)this;
                }
            }
            catch
            { }
            #endregion

            try
            {
                // GetStringExtra returns null when the "BillName" extra is absent. BillName is
                // then used as the key for settings, column lists, titles and error messages
                // below.
                BillName = Intent.GetStringExtra("BillName");

                if (billHandler != null)
                {
                    // OnCreate_Before runs after the views are bound but before the print mode,
                    // image options and data load, so an implementation can set fields that those
                    // later steps read.
                    billHandler.OnCreate_Before(this, BillName);
                }
            }
            catch
            { }

            #region 判斷要顯示什麼列印按鈕
            try
            {
                if (billHandler != null)
                {
                    // Only the value "2" gives IsPC_BillPrint false; any other PrintFormSet value
                    // gives true. The print button text is chosen together with it, and both stay
                    // untouched when billHandler is null.
                    if (FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("PrintFormSet") != "2")
                    {
                        IsPC_BillPrint = true;
                        PC_Print_BtnText = "藍牙打印";
                    }
                    else
                    {
                        IsPC_BillPrint = false;
                        PC_Print_BtnText = "打印詳單";
                    }
                }
            }
            catch
            { }
            #endregion

            try
            {
                if (billHandler != null)
                {
                    // IsDCtrl_ShowImage is passed by ref, so the handler can overwrite it. If the
                    // handler throws, the field keeps the value it already had.
                    billHandler.IsShow_Detail_Image(this, BillName, ref IsDCtrl_ShowImage);
                }
            }
            catch
            { }



            // The full setup below runs only while initStage is 0. initStage becomes 1 partway
            // through, after LoadBillData.
            if (initStage == 0)
            {
                try
                {
                    // isEditing is true only when the saved login setting reads exactly "2". The
                    // key is BillName plus "_IsDataGrid", so a bill named "A" reads
                    // "A_IsDataGrid".
                    isEditing = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "_IsDataGrid", "").ToString() == "2";
                }
                catch
                { }
                // On a PDA the database ping is skipped entirely and the title uses the
                // no-interface suffix.
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    this.Title = BillName + " 無界面";
                else
                {
                    this.Title = BillName + "單據";

                    #region Ping資料庫
                    // If the configured SQL server IP and port do not answer, a dialog that cannot
                    // be cancelled offers only the reconnect button (CloseActivity2). OnCreate
                    // then returns, so the tabs, button handlers and goods view are never set up
                    // and initStage stays 0.
                    if (!FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false))
                    {
                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        dialog.SetMessage("當前無法連接遠程數據庫。\n請查看以下幾點\n1.網絡Wifi是否已連接。\n2.網絡Wifi是否可以訪問外部網路。\n3.網絡Wifi可訪問的範圍是否已經是該公司的Wifi。\n4.是否關閉電腦上的【SQL VIEW】，該程序並無任何用途。\n5.是否已關閉電腦上數據庫的防火牆，如未，請嘗試關閉。\n6.如嘗試解決以上方案均無效果，請聯繫明達科技。");
                        dialog.SetButton1("重連此界面", new EventHandler(CloseActivity2));
                        dialog.SetCancelable(false);
                        dialog.Show();
                        return;
                    }

                    #endregion

                }

                titleTextView.Text = this.Title;
                // ItemList holds the detail column list that User_ChangeClass gives for this bill
                // name.
                ItemList = User_ChangeClass.Check_Get_Relation_Column_List_D(BillName);

                #region -- Tab --
                var tabHost = FindViewById<TabHost>(Resource.Id.tabHost1);
                // A TabHost found by id, rather than through a TabActivity, must have Setup called
                // before any tab is added.
                tabHost.Setup();
                ContentLayout2 = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_Tab_M);
                detailLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_Tab_D);
                try
                {

                    // When master info is hidden, Detail is added first so it is tab 0 and shows
                    // by default, and the Master indicator at index 1 is set to Gone. Both tabs
                    // still exist, so the GetChildAt(0) and GetChildAt(1) styling after this block
                    // finds two indicators either way.
                    if (!IsShowMasterMessage)
                    {

                        tabHost.AddTab(tabHost.NewTabSpec("Detail").SetIndicator("明细").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_D));
                        tabHost.AddTab(tabHost.NewTabSpec("Master").SetIndicator("单头").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_M));
                        tabHost.TabWidget.GetChildAt(1).Visibility = Android.Views.ViewStates.Gone;
                    }
                    //單頭
                    else
                    {
                        tabHost.AddTab(tabHost.NewTabSpec("Master").SetIndicator("单头").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_M));
                        //單身
                        tabHost.AddTab(tabHost.NewTabSpec("Detail").SetIndicator("明细").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_D));
                    }
                }
                catch
                { }

                ((TextView)tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                ((TextView)tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                #endregion


                #region 按鈕連接事件
                // These handlers are attached only on the first-stage path after the ping
                // succeeds, so the select, new and save buttons have no handler if OnCreate
                // returned above.
                Check_Barcode.Click += new EventHandler(Check_Barcode_CheckedChange);
                Bill_Btn_Select.Click += new EventHandler(OnSelectBillClick);
                Bill_Btn_New.Click += new EventHandler(OnNewBillClick);
                Bill_Btn_Save.Click += new EventHandler(OnSaveClick);
                #endregion

                #region 底部區域
                backImageButton = FindViewById<ImageButton>(FentaRix.Resource.Id.Bill_D_Btn);
                GoodsNumTextView = FindViewById<TextView>(FentaRix.Resource.Id.BillFrm_TxtNum);
                detailText = FindViewById<TextView>(FentaRix.Resource.Id.Bill_D_Text1);
                TextView BillFrm_TxtComm = FindViewById<TextView>(FentaRix.Resource.Id.textView1);
                TextView Strn2 = FindViewById<TextView>(FentaRix.Resource.Id.Bill_G_Text2);
                TextView Strn = FindViewById<TextView>(FentaRix.Resource.Id.Bill_G_Text1);

                mainLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Main_Layout);
                barcodeLayout = FindViewById<LinearLayout>(Resource.Id.Bill_M_Layout);
                DetailLayout = FindViewById<LinearLayout>(Resource.Id.Bill_D_Layout);
                // 商品資料那一塊
                LinearLayout LL_Gridview = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_D);
                // Tapping either the back image button or the detail text calls the same
                // ToggleGroupLayout handler.
                backImageButton.Click += new EventHandler(ToggleGroupLayout);
                detailText.Click += new EventHandler(ToggleGroupLayout);
                backImageButton.SetImageResource(Resource.Drawable.Group2);
                FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(FentaRix.Resource.Id.Bill_M_frameLayout1), -100);
                ScrollView LL_items = FindViewById<ScrollView>(Resource.Id.Bill_Content_scrollView2);
                // LoadBillData runs before the goods view is built, and that view reads D_SqlRow
                // and D_DataTable right after this call.
                LoadBillData();
                #endregion


                // initStage is set to 1 here, before the goods view and the backup check, so it
                // stays 1 even if a later step throws.
                initStage = 1;
                // These defaults (no image column, width 120) stay in place if
                // Bill_SetShowImageGoodsColumn throws.
                bool IsShowImage = false;
                int ImageWidth = 120;
                try
                {
                    User_ChangeClass.Bill_SetShowImageGoodsColumn(this, BillName, ref IsShowImage, ref ImageWidth);
                }
                catch
                { }
                // Is_DataGridView picks the goods view. Both branches add their view to
                // LL_Gridview, set its height from GetAndroid_Height(450) and route clicks to the
                // same Goods_ListView_ItemClick and Goods_ListView_LongItemClick handlers.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    GridView1 = new DataGridView_MultiLine(this);
                    GridView1.ParentScroll = LL_items;
                    LL_Gridview.AddView(GridView1);
                    // LayoutParameters is filled in by AddView on the line above, so the sizing
                    // must come after it. Width -1 equals ViewGroup.LayoutParams.MatchParent.
                    GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                    GridView1.LayoutParameters.Width = -1;

                    GridView1.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow(this, BillName, false);
                    GridView1.IsShow_RowSN = true;
                    GridView1.DataRow_Height = 40;
                    GridView1.ChangeColumn_ReductionButton = false;
                    if (IsShowImage)
                    {
                        GridView1.SetImageColumn_Format(true, D_GoodsID_ColumnName, ImageWidth);
                    }

                    // The column spec prefers DataView_GoodsShow. If that is empty or missing, it
                    // falls back to GoodsShow with '&' and ',' turned into '|', so "A,B&C" becomes
                    // "A|B|C". A missing column throws, is caught, and leaves the value as it was.
                    string DataView_GoodsShow = "";
                    try
                    {
                        DataView_GoodsShow = D_SqlRow["DataView_GoodsShow"].ToString();
                    }
                    catch
                    { }
                    try
                    {
                        if (DataView_GoodsShow == "")
                        {
                            DataView_GoodsShow = D_SqlRow["GoodsShow"].ToString().Replace('&', '|').Replace(',', '|');
                        }
                    }
                    catch
                    { }

                    GridView1.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                    // The columns are set before the source table is bound on the next line.
                    GridView1.SetDataGroidColumn(DataView_GoodsShow);
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                    // When the user changes the column list in the grid, ChangedColumnList_Event
                    // calls SaveSqlRowEncrypted.
                    GridView1.ChangedColumnList_Event += new EventHandler(SaveSqlRowEncrypted);

                    // Item click events are attached only when the grid has built its inner
                    // DataGrid_ListView.
                    if (GridView1.DataGrid_ListView != null)
                    {
                        GridView1.DataListView_ItemClick += (object s5, Android.Widget.AdapterView.ItemClickEventArgs e5) =>
                        {

                        };
                        GridView1.DataListView_ItemLongClick += Goods_ListView_LongItemClick;

                        GridView1.DataListView_ItemClick += Goods_ListView_ItemClick;
                    }
                }
                else
                {
                    Goods_ListView = new User_ListView(this, LL_items);
                    LL_Gridview.AddView(Goods_ListView);
                    // 設置ListHeight
                    Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                    Goods_ListView.LayoutParameters.Width = -1;

                    // GoodsShow is read here outside any try block, so an exception from it leaves
                    // OnCreate.
                    GoodsShowCSS = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, D_SqlRow["GoodsShow"].ToString(), false);
                    NewAdapter = new GridViewAdapter(this, "", "", GoodsListView, GoodsShowCSS, false, false, false);
                    if (IsShowImage)
                    {
                        NewAdapter.SetImageColumn_Format(true, D_GoodsID_ColumnName, ImageWidth);
                    }
                    NewAdapter.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                    // The label text size is the adapter's own default plus the global
                    // System_TextSize offset.
                    NewAdapter.Lab_TextSize = NewAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                    NewAdapter.SetNoTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                    Goods_ListView.Adapter = NewAdapter;
                    // The adapter also serves as the list's scroll listener.
                    Goods_ListView.SetOnScrollListener(NewAdapter);
                    Goods_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    Goods_ListView.ItemLongClick += Goods_ListView_LongItemClick;
                    Goods_ListView.ItemClick += Goods_ListView_ItemClick;
                }
                Right_Menu_Set();
                Left_Menu_Set();
                // IsOpen becomes true when the temporary table holds any backup rows of the
                // enabled kinds.
                bool IsOpen = false;
                #region 打開是否有明細還沒刪除的物料備份
                try
                {
                    if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                    {
                        // When new-bill backup is on, rows with Status '7' in D_TableName_CE are
                        // counted. A null or zero count leaves IsOpen false.
                        object obj1 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Temporary, "select count(*) from " + D_TableName_CE + " where Status='7'", false, 60, false, true);
                        if (obj1 != null && Convert.ToInt32(obj1) > 0)
                        {
                            IsOpen = true;
                        }
                    }
                    if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp && !IsOpen)
                    {
                        // This check is skipped once the Status '7' check has set IsOpen. It
                        // counts Status '5' rows, and on a non-PDA device the condition becomes
                        // "Status='5' or Status='4'".
                        object obj1 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Temporary, "select count(*) from " + D_TableName_CE + " where Status='5'" + (FentaRix.Global_Variables.CommonVariable.System_IsPDA ? "" : " or Status='4'") + "", false, 60, false, true);
                        if (obj1 != null && Convert.ToInt32(obj1) > 0)
                        {
                            IsOpen = true;
                        }
                    }
                }
                catch (Exception e1)
                { }
                #endregion
                // With backups present, the counts are run again to choose the dialog. The Status
                // '7' dialog takes precedence and returns; otherwise the change-backup dialog is
                // shown. Neither path reaches the new-bill start in the else branch.
                if (IsOpen)
                {
                    try
                    {
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                        {
                            object obj1 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Temporary, "select count(*) from " + D_TableName_CE + " where Status='7'", false, 60, false, true);
                            if (obj1 != null && Convert.ToInt32(obj1) > 0)
                            {
                                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                dialog.SetTitle("新建单");
                                dialog.SetMessage("有之前送出單據需要確認,請检查单据。還原成未确认的单据吗？");
                                dialog.SetButton2("2P需求", new EventHandler(ReloadBillData));
                                dialog.SetButton1("还原", new EventHandler(SaveXmlAndClearTemp));
                                dialog.SetCancelable(false);
                                dialog.Show();
                                // Returning leaves the dialog as the only way forward:
                                // ReloadBillData or SaveXmlAndClearTemp.
                                return;
                            }
                        }
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {

                            object obj1 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Temporary, "select count(*) from " + D_TableName_CE + " where Status='5'" + (FentaRix.Global_Variables.CommonVariable.System_IsPDA ? "" : " or Status='4'") + "", false, 60, false, true);
                            if (obj1 != null && Convert.ToInt32(obj1) > 0)
                            {
                                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                                dialog.SetTitle("新建单");
                                dialog.SetMessage("有之前送出單據需要確認,請检查单据。還原成未确认的单据吗？");
                                // This dialog routes its two buttons to LoadBillDetails and
                                // ArchiveTemporaryTables. Nothing else runs after it in OnCreate.
                                dialog.SetButton2("2P需求", new EventHandler(LoadBillDetails));
                                dialog.SetButton1("还原", new EventHandler(ArchiveTemporaryTables));
                                dialog.SetCancelable(false);
                                dialog.Show();
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // If BillName is null, an empty string is passed in its place in the error
                        // report.
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "在打開未關閉的界面的時候出現錯誤", BillName ?? "", true);
                    }
                }
                else
                {
                    try
                    {
                        if (billHandler != null)
                        {
                            // OpenBill_IsNew decides whether a blank bill is started as soon as
                            // the screen opens.
                            if (billHandler.OpenBill_IsNew(BillName))
                            {
                                try
                                {
                                    BillHandlers handlers = new BillHandlers();
                                    // Owner is set to this activity before the handlers' methods
                                    // are attached as task callbacks below.
                                    handlers.Owner = this;
                                    // The master and detail inputs are cleared before the
                                    // privilege check, so a user without add rights sees the
                                    // cleared fields along with the error.
                                    Clear_M_CtrlListText(true);
                                    Clear_D_CtrlListText_Value(false, 0);
                                    Clear_D_CtrlListText_UI(false, 0);
                                    // Without IsBill_AddNew the method stops here, and IsNewBill
                                    // and the background task are never set.
                                    if (!User_Privilege.IsBill_AddNew)
                                    {
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "無權限新增新單據。", "", "", true);
                                        return;
                                    }
                                    IsCheck_IsPDA = false;
                                    IsNewBill = true;
                                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                                        this.Title = BillName + " 无界面";
                                    else
                                        this.Title = BillName + "单据";
                                    // Both task events are subscribed before Execute, so
                                    // ResolveControlValues runs on the background side and
                                    // RefreshControlDisplay runs after it finishes.
                                    handlers._task = new Generic_Int_Task(this, true, true, "");
                                    handlers._task.Event_RunInBackground += new EventHandler(handlers.ResolveControlValues);
                                    handlers._task.Event_PostExecute_Event += new EventHandler(handlers.RefreshControlDisplay);
                                    handlers._task.Execute();
                                }
                                catch (Exception ex)
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "界面出現錯誤", true);
                                }


                            }
                        }
                    }
                    catch
                    { }
                }

            }
        }

    }
}
