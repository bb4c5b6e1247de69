/*
 * Lists inventory bills for a date range, opens a chosen bill on the goods screen, deletes a bill
 * on long press, and starts a new bill through an input dialog. OnCreate reads settings from row 0
 * of the "XH_BillMeg" table and sets the two date fields to the first and last day of the current
 * month. It may run setup statements against the local SQLite connection, then binds an empty
 * adapter. OnWindowFocusChanged calls Search_Click each time the window gains focus, so the list
 * is filled on first display and reloaded on return from other screens. ReturnTable and the
 * adapter's GoodsList stay index-aligned, and Table_c_ctrl links the create dialog's fields to
 * Combox_Bind.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using System.Data;
using System.Collections.Generic;
using Android.Database.Sqlite;
using Android.Database;
using static FentaRix.Global_Variables;
using Android.Graphics;
using Android.Graphics.Drawables;
using FentaRix;
using Android.Text;
using Java.IO;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    /// <summary>
    /// Fixes the screen to portrait in OnCreate, so no orientation handling is needed elsewhere in
    /// the class.
    /// </summary>
    [Activity(Label = "在线盘点")]
    public class OnLine_Inventory_Activity : Activity
    {
        // Control Define
        TextView BDate; TextView EDate; Button Search; Button CreateBill;
        /// <summary>
        /// The list is backed by a GridViewAdapter whose items wrap rows of ReturnTable one-to-one,
        /// in the same order.
        /// </summary>
        ListView lvorderlist;
        // Data Define
        DataTable ReturnTable = new DataTable();
        String[] BillNumR;
        String[] BillNumS;
        /// <summary>
        /// Filled from CommonVariable in OnCreate; Combox_Bind runs FrmStoreSql for the third
        /// picker field (Tag 3).
        /// </summary>
        String FrmStoreSql = "";
        /// <summary>
        /// Runs for the first picker field (Tag 1) in Combox_Bind.
        /// </summary>
        String frmSalesmanSql = "";
        /// <summary>
        /// Gets the same CommonVariable value as frmSalesmanSql, so fields 1 and 2 of the create
        /// dialog list the same rows.
        /// </summary>
        String DefaultSqlesmanSql = "";

        DataTable dts_Store = new DataTable();
        DataTable dtsSalesman = new DataTable();
        /// <summary>
        /// Column names for Combox_Bind case 1. Combox_Bind also uses BindValueColumn to build the
        /// visible choice list for every case.
        /// </summary>
        String BindValueColumn = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32446, StrControl.Key1);
        String BindReturnIdColumn = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32296, StrControl.Key1);

        /// <summary>
        /// Added to CommonVariable.System_TextSize for each input box in the create dialog.
        /// </summary>
        public short Ctrl_TextSize = 17;
        /// <summary>
        /// Row height, in pixels, for each line of the create dialog.
        /// </summary>
        public short Ctrl_Hight = 70;

        /// <summary>
        /// Replaced in OnCreate with the same decrypted codes used by BindValueColumn and
        /// BindReturnIdColumn. After OnCreate, all three column-name pairs hold the same names.
        /// </summary>
        String ValueColumn = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56736, StrControl.Key1);
        String IDColumn = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56762, StrControl.Key1);
        /// <summary>
        /// Defaults used when the settings row cannot be read. OnCreate restores "Arith", "02" and
        /// "ma_part" when the read values come back empty.
        /// </summary>
        String S_code_Arith = "Arith";
        String BillDefault_Store = "02";
        String sFunction = "";
        String S_code = "";
        String Branch_Simple = "";
        String BillDefault_Batch = "";

        // Sql Define
        public static List<string> ShowList = new List<string>();
        /// <summary>
        /// Used by Combox_Bind case 2. They decrypt the same codes as BindValueColumn and
        /// BindReturnIdColumn.
        /// </summary>
        String BindValueColumn1 = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32446, StrControl.Key1);
        String BindReturnIdColumn1 = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32296, StrControl.Key1);

        /// <summary>
        /// Sets up the screen in three steps. It loads settings, prepares the date range and list,
        /// and wires the handlers. The data is not loaded here; it comes from Search_Click once the
        /// window gets focus.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create your application here
            SetContentView(Resource.Layout.OnLine_Inventory);
            // Locks the activity to portrait so it is not recreated on rotation.
            this.RequestedOrientation = ScreenOrientation.Portrait;

            // Any failure while finding views or building the list is reported through
            // FunctionSet.MessgeError. The screen is then left partly wired.
            try
            {
                // The empty catch means a missing table, row or column keeps each field's initial
                // value. Fields read before the failure keep the values already read. The checks
                // after this block restore the defaults for empty strings.
                try
                {
                    // When sFunction stays empty, ShowList falls back to three fixed decrypted
                    // column names. Otherwise FunctionSet.Get_ShowColumnList supplies the columns.
                    sFunction = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code58870, StrControl.Key1);  // 功能列表
                    FrmStoreSql = CommonVariable.DefaultFrm_storeSql;
                    frmSalesmanSql = CommonVariable.DefaultFrm_sqlesmanSql;
                    DefaultSqlesmanSql = CommonVariable.DefaultFrm_sqlesmanSql;
                    IDColumn = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32296, StrControl.Key1);
                    ValueColumn = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32446, StrControl.Key1);
                    // Every setting comes from the first row of "XH_BillMeg" in the shared XML
                    // DataSet. An empty table throws here and falls into the catch.
                    S_code = CommonVariable.DataSet_XML_Message.Tables["XH_BillMeg"].Rows[0][StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code54948, StrControl.Key1)].ToString();
                    S_code_Arith = CommonVariable.DataSet_XML_Message.Tables["XH_BillMeg"].Rows[0][StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code1458, StrControl.Key1)].ToString();
                    BillDefault_Store = CommonVariable.DataSet_XML_Message.Tables["XH_BillMeg"].Rows[0][StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code1516, StrControl.Key1)].ToString();
                    Branch_Simple = CommonVariable.DataSet_XML_Message.Tables["XH_BillMeg"].Rows[0][StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code55040, StrControl.Key1)].ToString();
                    BillDefault_Batch = CommonVariable.DataSet_XML_Message.Tables["XH_BillMeg"].Rows[0][StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code55066, StrControl.Key1)].ToString();
                }
                catch { }


                BDate = FindViewById<TextView>(Resource.Id.OnLine_Text);
                EDate = FindViewById<TextView>(Resource.Id.OnLine_Text2);
                Search = FindViewById<Button>(Resource.Id.OnLine_Btn);
                CreateBill = FindViewById<Button>(Resource.Id.OnLine_Btn_Create);
                lvorderlist = FindViewById<ListView>(Resource.Id.OnLine_ListView);

                Search.SetTextColor(CommonVariable.EditTextColor);
                CreateBill.SetTextColor(CommonVariable.EditTextColor);
                lvorderlist.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                // InputType Null with a hidden cursor blocks typed input, so the date can only
                // change through the picker in DateTime_OnClick.
                BDate.SetCursorVisible(false); BDate.SetTextColor(CommonVariable.EditTextColor); BDate.InputType = InputTypes.Null;
                DateTime BeginTime = DateTime.Today;
                // Moves back to the first of the month. For example, on day 17 it adds -16 days
                // and lands on day 1.
                BeginTime = BeginTime.AddDays(-DateTime.Today.Day + 1);
                BDate.Text = BeginTime.ToString("yyyy-MM-dd");
                // Both focus and click open the picker. DateTime_FocusChange skips the first focus
                // gain so the picker does not pop up on start.
                BDate.FocusChange += DateTime_FocusChange;
                BDate.Click += DateTime_OnClick;

                EDate.SetCursorVisible(false); EDate.SetTextColor(CommonVariable.EditTextColor); EDate.InputType = InputTypes.Null;
                DateTime LastDate = DateTime.Today;
                // Stepping back to the first of the current month, adding one month and then
                // subtracting one day lands on the last day of the current month.
                LastDate = LastDate.AddDays(-DateTime.Today.Day + 1);
                LastDate = LastDate.AddMonths(1).AddDays(-1);
                EDate.Text = LastDate.ToString("yyyy-MM-dd");
                EDate.FocusChange += DateTime_FocusChange;
                EDate.Click += DateTime_OnClick;

                #region 自动建表小模块
                // Restores the defaults when the settings row holds empty strings rather than
                // missing values.
                if (S_code == "") { S_code = "ma_part"; }
                if (S_code_Arith == "") { S_code_Arith = "Arith"; }
                if (BillDefault_Store == "") { BillDefault_Store = "02"; }

                // Builds a query from decrypted text around S_code_Arith and reads one value from
                // the Login_Verify SQLite connection. Convert.ToInt32 turns a null result into 0,
                // so a null also triggers the two setup statements below.
                if (Convert.ToInt32(FunctionSet.Sqlite_ExecuteScalar(this, global::FentaRix.ConnectionType.Login_Verify, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code29158, StrControl.Key1) + S_code_Arith + StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code262, StrControl.Key1), true, 60, false, true)) == 0)
                {
                    // A non-empty Branch_Simple setting is executed as the SQL text itself.
                    // Otherwise a decrypted default statement runs.
                    if (Branch_Simple == "")
                    {
                        FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.Login_Verify, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code55250, StrControl.Key1), true, 60, false, true);
                    }
                    else
                    {
                        FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.Login_Verify, Branch_Simple, true, 60, false, true);
                    }
                    // Same rule as above: BillDefault_Batch, when set, replaces the decrypted
                    // default statement.
                    if (BillDefault_Batch == "")
                    {
                        FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.Login_Verify, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code55620, StrControl.Key1), true, 60, false, true);
                    }
                    else
                    {
                        FunctionSet.Sqlite_ExecuteNonQuery(this, global::FentaRix.ConnectionType.Login_Verify, BillDefault_Batch, true, 60, false, true);
                    }
                }

                // ReturnTable is still the empty table created with the field, so this loop adds
                // nothing. The list starts empty until Search_Click replaces the adapter.
                List<GridViewType> NewAdapter = new List<GridViewType>() { };
                for (int i = 0; i < ReturnTable.Rows.Count; i++)
                {
                    GridViewType h = new GridViewType();
                    h.SourceRow = ReturnTable.Rows[i];
                    NewAdapter.Add(h);
                }

                // Search_Click repeats this same ShowList rule. Both copies must change together
                // or the columns shown would differ between the first bind and later searches.
                if (sFunction == "") { ShowList = new List<string>(); ShowList.Add(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56172, StrControl.Key1)); ShowList.Add(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56288, StrControl.Key1)); ShowList.Add(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56402, StrControl.Key1)); } else { ShowList = FunctionSet.Get_ShowColumnList(this, sFunction, false); }
                FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.OnLine_Inventory_linearLayout10), -100);
                // The adapter's display size is its default label size plus the app-wide
                // System_TextSize.
                GridViewAdapter mainmenu = new GridViewAdapter(this, "", "", NewAdapter, ShowList, false, false, false);
                mainmenu.Lab_TextSize = mainmenu.Lab_TextSize + CommonVariable.System_TextSize;
                lvorderlist.Adapter = mainmenu;

                #endregion
                // Search_Click is also triggered from OnWindowFocusChanged through CallOnClick.
                Search.Click += Search_Click;
                CreateBill.Click += CreateBill_Click;
                // Long press asks for confirmation and then deletes. A plain click, wired below,
                // opens the bill.
                lvorderlist.ItemLongClick += Delete_ItemClick;

                // Opens the selected bill on the goods screen. It copies nine columns of the
                // clicked row into extras, passing rs_id under its own name. Event.Position
                // indexes the adapter directly because no header views are added to the list here.
                lvorderlist.ItemClick += (Sender, Event) =>
                {
                    try
                    {
                        var XH_StockID = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_stockid"].ToString();
                        var XH_EmployeeID = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_business"].ToString();
                        var XH_BillDate = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_date"].ToString();
                        var XH_BillDateLast = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_datelast"].ToString();
                        var XH_BillTyle = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_billid"].ToString();

                        var XH_BillName = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_operation"].ToString();
                        var Xh_MainReportID = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_salesid"].ToString();

                        var XH_Snum = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_billnum"].ToString();
                        // The pri_fu1 column is passed on as XH_Pnum.
                        var XH_Pnum = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["pri_fu1"].ToString();

                        var XH_MainID = ((GridViewAdapter)lvorderlist.Adapter)[Event.Position].SourceRow["rs_id"].ToString();
                        Intent intent = new Intent(this, typeof(OnLine_Inventory_Goods_Activity));
                        Bundle bundle = new Bundle();

                        bundle.PutString("XH_EmployeeID", XH_EmployeeID);
                        bundle.PutString("XH_StockID", XH_StockID);
                        bundle.PutString("XH_BillDate", XH_BillDate);
                        bundle.PutString("XH_BillDateLast", XH_BillDateLast);
                        bundle.PutString("XH_BillTyle", XH_BillTyle);
                        bundle.PutString("XH_BillName", XH_BillName);
                        bundle.PutString("Xh_MainReportID", Xh_MainReportID);

                        bundle.PutString("XH_Snum", XH_Snum);
                        bundle.PutString("XH_Pnum", XH_Pnum);
                        bundle.PutString("rs_id", XH_MainID);

                        intent.PutExtras(bundle);
                        // The extras reach the new activity through PutExtras. The same bundle is
                        // also given as the options argument of StartActivity.
                        this.StartActivity(intent, bundle);
                    }
                    catch (Exception er)
                    {
                        // A missing column or a bad position lands here and is shown by
                        // FunctionSet.MessgeError. The goods screen is not opened.
                        FunctionSet.MessgeError(this, er, "", StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56668, StrControl.Key1), StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code8178, StrControl.Key1), true);
                    }
                };
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56590, StrControl.Key1), StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code8178, StrControl.Key1), true);
            }
        }

        /// <summary>
        /// Reloads the list every time the window gains focus. This includes first display and
        /// returning from OnLine_Inventory_Goods_Activity, so edits made there show up without a
        /// manual search.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            if (hasFocus == true)
            {
                // Runs the Search button's handler, so focus reloads follow the same path as a
                // user tap.
                Search.CallOnClick();
            }
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each quote. For
        /// example, a'b becomes a''b. A null value gives "".
        /// </summary>
        private static string SqlText(object value)
        {
            string text = Convert.ToString(value);
            return text == null ? "" : text.Replace("'", "''");
        }

        /// <summary>
        /// Confirms and deletes the long-pressed bill. The server row is deleted first, then the
        /// same position is removed from ReturnTable and from the adapter's GoodsList. If the
        /// delete call throws, the catch reports it and neither local list changes.
        /// </summary>
        private void Delete_ItemClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {
                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                ShowDialog.SetTitle(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code2472, StrControl.Key1));
                ShowDialog.SetMessage(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56680, StrControl.Key1));
                ShowDialog.SetButton1(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code4276, StrControl.Key1), (s1, e2) =>
                {
                    try
                    {
                        // e.Position comes from the long-press event captured by this lambda. It
                        // relies on ReturnTable, GoodsList and the visible list sharing one index
                        // order, as Search_Click builds them.
                        var XH_MainReportID = ((GridViewAdapter)lvorderlist.Adapter)[e.Position].SourceRow["rs_id"].ToString();
                        // The bill's rs_id is escaped with SqlText and placed between two
                        // decrypted SQL fragments before execution.
                        FunctionSet.ExecuteNonQuery(this, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteNonQuery_Code84980, StrControl.Key1) + SqlText(XH_MainReportID) + StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code85038, StrControl.Key1), false, false, false);
                        // Both removals are needed: the adapter holds its own GoodsList of
                        // wrappers, separate from the rows in ReturnTable.
                        ReturnTable.Rows.RemoveAt(e.Position);
                        ((GridViewAdapter)lvorderlist.Adapter).GoodsList.RemoveAt(e.Position);
                        ((BaseAdapter)lvorderlist.Adapter).NotifyDataSetChanged();
                    }
                    catch (Exception er)
                    {
                        FunctionSet.MessgeError(this, er, "", StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code85090, StrControl.Key1), StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code8178, StrControl.Key1), true);
                    }
                });
                // The second button has no action.
                ShowDialog.SetButton2(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code2498, StrControl.Key1), (s1, e2) =>
                {
                });
                ShowDialog.Show();
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56702, StrControl.Key1), StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code8178, StrControl.Key1), true);
            }
        }

        // Search_Click 查询
        private void Search_Click(object sender, EventArgs e)
        {
            try
            {
                // Disposes the previous table and adapter before querying. It also rebuilds
                // ShowList under the same rule as OnCreate, so a changed column setting takes
                // effect on each search.
                if (ReturnTable != null)
                {
                    ReturnTable.Dispose();
                    ((BaseAdapter)lvorderlist.Adapter).Dispose();

                    if (sFunction == "") { ShowList = new List<string>(); ShowList.Add(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56172, StrControl.Key1)); ShowList.Add(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56288, StrControl.Key1)); ShowList.Add(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code56402, StrControl.Key1)); } else { ShowList = FunctionSet.Get_ShowColumnList(this, sFunction, false); }
                }

                // The query joins decrypted fragments with the begin date, end date and
                // CommonVariable.OpenID, each escaped by SqlText. The dates are the yyyy-MM-dd
                // text written by OnCreate or the picker.
                ReturnTable = FunctionSet.ExecuteFill(null, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59584, StrControl.Key1) + SqlText(BDate.Text) + StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59646, StrControl.Key1) + SqlText(EDate.Text) + StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59658, StrControl.Key1) + SqlText(CommonVariable.OpenID) + StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code262, StrControl.Key1), false, true, false);

                // Wraps each row in order, so adapter index i always refers to
                // ReturnTable.Rows[i]. Delete_ItemClick depends on this.
                List<GridViewType> NewAdapter = new List<GridViewType>() { };
                for (int i = 0; i < ReturnTable.Rows.Count; i++)
                {
                    GridViewType h = new GridViewType();
                    h.SourceRow = ReturnTable.Rows[i];
                    NewAdapter.Add(h);
                }
                GridViewAdapter mainmenu = new GridViewAdapter(this, "", "", NewAdapter, ShowList, false, false, false);
                mainmenu.Lab_TextSize = mainmenu.Lab_TextSize + CommonVariable.System_TextSize;
                // A fresh adapter is set rather than updating the old one, so the list scroll
                // position resets on every reload.
                lvorderlist.Adapter = mainmenu;
            }
            catch (Exception er)
            {
                // Query or binding errors are reported. The list keeps whatever adapter it held
                // before this call.
                FunctionSet.MessgeError(this, er, "", StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code22700, StrControl.Key1), "", true);
            }
        }

        // CreateBill_Click 创建单据
        List<CtrlMessage> Table_c_ctrl = new List<CtrlMessage>();
        /// <summary>
        /// Builds the new-bill dialog with four rows. Three read-only picker fields (Tag 1 to 3)
        /// open Combox_Bind, and a date field (Tag 4) opens the date picker. Each field is added to
        /// Table_c_ctrl in order, so Tag minus one is its index, which Combox_Bind uses to store
        /// the choice. Confirm checks the three picks and starts the goods screen with istwo set.
        /// </summary>
        private void CreateBill_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors raised while building or showing the dialog are caught by the empty inner
                // catch, so no message appears for them.
                try
                {
                    #region Device Code
                    // The rows stack in a vertical LinearLayout wrapped in a ScrollView, so they
                    // can scroll if the dialog height is too small.
                    ScrollView dialogView = new ScrollView(this); LinearLayout dialogView1 = new LinearLayout(this); dialogView1.Orientation = Orientation.Vertical;
                    #region  控件
                    // A new list each time the dialog opens, so choices from an earlier dialog do
                    // not carry over.
                    Table_c_ctrl = new List<CtrlMessage>();
                    #region 两个选择框 日期_开始
                    CtrlMessage ui_mainmessagea = new CtrlMessage();

                    LinearLayout ui_Variable1_aline = new LinearLayout(this);

                    TextView ui_Variable1_a1 = new TextView(this); ui_Variable1_aline.AddView(ui_Variable1_a1);
                    // AddView runs before LayoutParameters is touched because a child gets layout
                    // params only when added to its parent. Height -1 is match-parent, and the
                    // label is 120 pixels wide.
                    ui_Variable1_a1.Text = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59692, StrControl.Key1); ui_Variable1_a1.Gravity = GravityFlags.Center; ui_Variable1_a1.LayoutParameters.Height = -1; ui_Variable1_a1.SetWidth(120);
                    ui_Variable1_a1.SetTextColor(CommonVariable.LabTextColor);
                    EditText ui_Variable1_a2 = new EditText(this); ui_Variable1_aline.AddView(ui_Variable1_a2);
                    // Tag 1 tells Combox_Bind to run frmSalesmanSql and to store the pick in
                    // Table_c_ctrl[0].
                    ui_Variable1_a2.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize); ui_Variable1_a2.LayoutParameters.Height = -1; ui_Variable1_a2.LayoutParameters.Width = -1; ui_Variable1_a2.Tag = 1; ui_Variable1_a2.SetSingleLine(true); ui_Variable1_a2.Hint = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59708, StrControl.Key1); ui_Variable1_a2.Background = null;
                    ui_Variable1_a2.SetCursorVisible(false); ui_Variable1_a2.SetTextColor(CommonVariable.EditTextColor); ui_Variable1_a2.InputType = InputTypes.Null; ui_Variable1_a2.Click += Combox_Bind;
                    ui_Variable1_a2.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    ui_mainmessagea.CtrlName = ui_Variable1_a2; ui_mainmessagea.ColumnType = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59730, StrControl.Key1);
                    Table_c_ctrl.Add(ui_mainmessagea);
                    // The row's height is set after it is added to dialogView1, for the same
                    // layout-params reason.
                    dialogView1.AddView(ui_Variable1_aline); ui_Variable1_aline.LayoutParameters.Height = Ctrl_Hight;

                    CtrlMessage ui_mainmessage = new CtrlMessage();

                    LinearLayout ui_Variable1_line = new LinearLayout(this);
                    TextView ui_Variable1_1 = new TextView(this); ui_Variable1_line.AddView(ui_Variable1_1);
                    ui_Variable1_1.Text = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59740, StrControl.Key1); ui_Variable1_1.Gravity = GravityFlags.Center; ui_Variable1_1.LayoutParameters.Height = -1; ui_Variable1_1.SetWidth(120);
                    ui_Variable1_1.SetTextColor(CommonVariable.LabTextColor);
                    EditText ui_Variable1_2 = new EditText(this); ui_Variable1_line.AddView(ui_Variable1_2);
                    // Tag 2 selects DefaultSqlesmanSql in Combox_Bind, with the pick stored in
                    // Table_c_ctrl[1].
                    ui_Variable1_2.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize); ui_Variable1_2.LayoutParameters.Height = -1; ui_Variable1_2.LayoutParameters.Width = -1; ui_Variable1_2.Tag = 2; ui_Variable1_2.SetSingleLine(true); ui_Variable1_2.Hint = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59756, StrControl.Key1); ui_Variable1_2.Background = null;
                    ui_Variable1_2.SetCursorVisible(false); ui_Variable1_2.SetTextColor(CommonVariable.EditTextColor); ui_Variable1_2.InputType = InputTypes.Null; ui_Variable1_2.Click += Combox_Bind;
                    ui_Variable1_2.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    ui_mainmessage.CtrlName = ui_Variable1_2; ui_mainmessage.ColumnType = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59778, StrControl.Key1);
                    Table_c_ctrl.Add(ui_mainmessage);

                    dialogView1.AddView(ui_Variable1_line); ui_Variable1_line.LayoutParameters.Height = Ctrl_Hight;



                    // store

                    CtrlMessage uimainmessage1 = new CtrlMessage();

                    LinearLayout HanderID1line = new LinearLayout(this);
                    TextView ui_Variable1_11 = new TextView(this); HanderID1line.AddView(ui_Variable1_11);
                    ui_Variable1_11.Text = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59788, StrControl.Key1); ui_Variable1_11.Gravity = GravityFlags.Center; ui_Variable1_11.LayoutParameters.Height = -1; ui_Variable1_11.SetWidth(120);
                    ui_Variable1_11.SetTextColor(CommonVariable.LabTextColor);
                    EditText ui_Variable1_12 = new EditText(this); HanderID1line.AddView(ui_Variable1_12);
                    // Tag 3 selects FrmStoreSql in Combox_Bind, with the pick stored in
                    // Table_c_ctrl[2].
                    ui_Variable1_12.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize); ui_Variable1_12.LayoutParameters.Height = -1; ui_Variable1_12.LayoutParameters.Width = -1; ui_Variable1_12.Tag = 3; ui_Variable1_12.SetSingleLine(true); ui_Variable1_12.Hint = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59800, StrControl.Key1); ui_Variable1_12.Background = null;
                    ui_Variable1_12.SetCursorVisible(false); ui_Variable1_12.SetTextColor(CommonVariable.EditTextColor); ui_Variable1_12.InputType = InputTypes.Null; ui_Variable1_12.Click += Combox_Bind;
                    ui_Variable1_12.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    uimainmessage1.CtrlName = ui_Variable1_12; uimainmessage1.ColumnType = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59788, StrControl.Key1);
                    Table_c_ctrl.Add(uimainmessage1);

                    dialogView1.AddView(HanderID1line); HanderID1line.LayoutParameters.Height = Ctrl_Hight;



                    // 日期
                    CtrlMessage uimainmessagec = new CtrlMessage();

                    LinearLayout uiVariableclinec = new LinearLayout(this);
                    TextView ui_Variable1_11c = new TextView(this); uiVariableclinec.AddView(ui_Variable1_11c);
                    ui_Variable1_11c.Text = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59824, StrControl.Key1); ui_Variable1_11c.Gravity = GravityFlags.Center; ui_Variable1_11c.LayoutParameters.Height = -1; ui_Variable1_11c.SetWidth(120);
                    ui_Variable1_11c.SetTextColor(CommonVariable.LabTextColor);
                    EditText EndTimeCombox = new EditText(this); uiVariableclinec.AddView(EndTimeCombox);
                    // Tag 4 is never read by Combox_Bind, because this field's click goes to
                    // DateTime_OnClick instead.
                    EndTimeCombox.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize); EndTimeCombox.LayoutParameters.Height = -1; EndTimeCombox.LayoutParameters.Width = -1; EndTimeCombox.Tag = 4; EndTimeCombox.SetSingleLine(true); EndTimeCombox.Hint = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59836, StrControl.Key1); EndTimeCombox.Background = null;
                    // Prefilled with today's date in yyyy-MM-dd form. DateTime_OnClick can parse
                    // that back, and confirm can use it without a check.
                    EndTimeCombox.SetCursorVisible(false); EndTimeCombox.SetTextColor(CommonVariable.EditTextColor); EndTimeCombox.InputType = InputTypes.Null; EndTimeCombox.Text = DateTime.Today.ToString("yyyy-MM-dd"); EndTimeCombox.Click += DateTime_OnClick;
                    EndTimeCombox.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    uimainmessagec.CtrlName = EndTimeCombox; uimainmessagec.ColumnType = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59788, StrControl.Key1);
                    Table_c_ctrl.Add(uimainmessagec);
                    dialogView1.AddView(uiVariableclinec); uiVariableclinec.LayoutParameters.Height = Ctrl_Hight;
                    // 日期_结束
                    #endregion
                    #endregion
                    dialogView.AddView(dialogView1);

                    // 创建 Dialog
                    User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    // The dialog cannot be dismissed by back or an outside tap, so it closes only
                    // through its two buttons.
                    ShowDialog.SetTitle(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code57934, StrControl.Key1)); ShowDialog.SetCancelable(false);
                    ShowDialog.SetButton1(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code2498, StrControl.Key1), new EventHandler((s1, e2) =>
                    {
                        ShowDialog.IsColse = true;
                    }));
                    // IsColse is set false first and set true only after all three checks pass.
                    // Each failed check shows a message and returns with it still false.
                    ShowDialog.SetButton2(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59860, StrControl.Key1), new EventHandler((s1, e2) =>
                    {
                        ShowDialog.IsColse = false;
                        #region 检测控件不能为空修改数据

                        // Only the three picker rows are checked, and they need a ReturnID written
                        // by Combox_Bind. The date row always has text.
                        if (Table_c_ctrl[0].ReturnID == "" || Table_c_ctrl[0].ReturnID == null)
                        {
                            FunctionSet.MessgeError(this, null, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code85108, StrControl.Key1), "", "", true);
                            return;
                        }
                        if (Table_c_ctrl[1].ReturnID == "" || Table_c_ctrl[1].ReturnID == null)
                        {
                            FunctionSet.MessgeError(this, null, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code85124, StrControl.Key1), "", "", true);
                            return;
                        }
                        if (Table_c_ctrl[2].ReturnID == "" || Table_c_ctrl[2].ReturnID == null)
                        {
                            FunctionSet.MessgeError(this, null, StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code85140, StrControl.Key1), "", "", true);
                            return;
                        }

                        ShowDialog.IsColse = true;
                        // Index 0 holds the Tag 1 pick, index 1 the Tag 2 pick and index 2 the Tag
                        // 3 pick. Each gives its row's ID column as ReturnID and its value column
                        // as ShowText.
                        String CID_Store = Table_c_ctrl[0].ReturnID;
                        String KEY_VALUE_Store = Table_c_ctrl[0].ShowText;
                        String CID_Handers = Table_c_ctrl[1].ReturnID;
                        String KEY_VALUE_Handers = Table_c_ctrl[1].ShowText;
                        String CID_ckzhdd = Table_c_ctrl[2].ReturnID;
                        String KEY_VALUE_ckzhdd = Table_c_ctrl[2].ShowText;
                        // The bill date is always today. The end date is whatever the fourth field
                        // shows.
                        String BillDate = DateTime.Today.ToString("yyyy-MM-dd");
                        String BillLastDate = EndTimeCombox.Text;
                        String BillTyle = "";

                        String BillName = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code5830, StrControl.Key1);

                        Intent intent = new Intent(this, typeof(OnLine_Inventory_Goods_Activity));
                        Bundle bundle = new Bundle();

                        // Reuses the key names of the item-click path, but the values sit under
                        // different keys: the Tag 3 pick goes into XH_EmployeeID and XH_StockID,
                        // the Tag 1 pick into XH_BillDate and XH_BillDateLast, the Tag 2 pick into
                        // XH_BillTyle and XH_BillName, and the dates follow.
                        bundle.PutString("XH_EmployeeID", KEY_VALUE_ckzhdd);
                        bundle.PutString("XH_StockID", CID_ckzhdd);
                        bundle.PutString("XH_BillDate", CID_Store);
                        bundle.PutString("XH_BillDateLast", KEY_VALUE_Store);
                        bundle.PutString("XH_BillTyle", CID_Handers);
                        bundle.PutString("XH_BillName", KEY_VALUE_Handers);
                        bundle.PutString("Xh_MainReportID", BillDate);

                        bundle.PutString("XH_Snum", BillLastDate);
                        // BillTyle is always empty, so XH_Pnum arrives as "".
                        bundle.PutString("XH_Pnum", BillTyle);
                        bundle.PutString("rs_id", BillName);

                        // Only this path sets istwo. The item-click path in OnCreate sends the
                        // same keys without it.
                        bundle.PutBoolean("istwo", true);
                        intent.PutExtras(bundle);
                        this.StartActivity(intent, bundle);

                        #endregion
                    }));
                    // The form is placed in the dialog before Show. Its height is then fixed at
                    // 280 pixels after the dialog is shown.
                    ShowDialog.SetMessageView(dialogView);
                    ShowDialog.Show();
                    dialogView.LayoutParameters.Height = 280;
                    #endregion
                }
                catch { }
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code2506, StrControl.Key1), StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code8178, StrControl.Key1), true);
            }
        }
        #region Combox_Bind
        DataTable ComBinDataView = new DataTable();
        /// <summary>
        /// Kept as fields so the selection callback in Combox_Bind can read the rows loaded for the
        /// dialog.
        /// </summary>
        DataTable DefaultS_Main_DataSource = new DataTable();
        String[] Store;

        /// <summary>
        /// Fills a picker field of the create dialog. The sender's Tag (1 to 3) picks the SQL and
        /// column names. Every returned row is listed using BindValueColumn, and the chosen row's
        /// value goes into the EditText. Its ID and text go into Table_c_ctrl[Tag - 1], which the
        /// confirm button in CreateBill_Click checks and reads.
        /// </summary>
        private void Combox_Bind(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so a Tag outside 1 to 3 leaves no source and no choices from an
                // earlier call.
                DefaultS_Main_DataSource = null;
                Store = null;
                String STitle = "";
                String DataTable_ID = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32296, StrControl.Key1);
                String DataTable_Value = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code32446, StrControl.Key1);
                EditText Combox_EditText = (EditText)sender;
                // The Tag set in CreateBill_Click is converted back to an int, and case 1, 2 or 3
                // is chosen from it.
                int C_CtrlIndex = Convert.ToInt16(Combox_EditText.Tag);

                switch (C_CtrlIndex)
                {
                    case 1:
                        // Cases 1 and 2 run the same SQL text, because OnCreate loads both fields
                        // from DefaultFrm_sqlesmanSql.
                        DefaultS_Main_DataSource = FunctionSet.ExecuteFill(this, this.frmSalesmanSql, false, true, false);
                        DataTable_ID = BindReturnIdColumn;
                        DataTable_Value = BindValueColumn;
                        STitle = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59730, StrControl.Key1);
                        break;
                    case 2:
                        DefaultS_Main_DataSource = FunctionSet.ExecuteFill(this, this.DefaultSqlesmanSql, false, true, false);
                        DataTable_ID = BindReturnIdColumn1;
                        DataTable_Value = BindValueColumn1;
                        STitle = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code59778, StrControl.Key1);
                        break;
                    case 3:
                        // Case 3 uses IDColumn and ValueColumn, which OnCreate sets to the same
                        // names as the Bind columns.
                        DefaultS_Main_DataSource = FunctionSet.ExecuteFill(this, this.FrmStoreSql, false, true, false);
                        DataTable_ID = IDColumn;
                        DataTable_Value = ValueColumn;
                        STitle = StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code3700, StrControl.Key1);
                        break;

                }

                if (DefaultS_Main_DataSource != null)
                {
                    // One entry per row, in row order, so a clicked list position is also the row
                    // index used in the callback below. With no source, Store stays null.
                    Store = new string[DefaultS_Main_DataSource.Rows.Count];
                    for (int i = 0; i < DefaultS_Main_DataSource.Rows.Count; i++)
                    {
                        Store[i] = DefaultS_Main_DataSource.Rows[i][BindValueColumn].ToString();
                    }
                }
                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                ShowDialog.SetTitle(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code5318, StrControl.Key1) + STitle);
                ShowDialog.SetListView_CheckBox(Store, (obj, args) =>
                {
                    // A position of -1 or less means nothing valid was picked, so the field and
                    // Table_c_ctrl stay unchanged.
                    if (args.Position > -1)
                    {
                        Combox_EditText.Text = DefaultS_Main_DataSource.Rows[args.Position][DataTable_Value].ToString();
                        // Tag minus one maps field 1 to Table_c_ctrl[0]. This relies on
                        // CreateBill_Click adding the controls in Tag order.
                        Table_c_ctrl[C_CtrlIndex - 1].ReturnID = DefaultS_Main_DataSource.Rows[args.Position][DataTable_ID].ToString();
                        Table_c_ctrl[C_CtrlIndex - 1].ShowText = Combox_EditText.Text;
                    }
                }, false, false, true);
                // The first button has no action.
                ShowDialog.SetButton1(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code2498, StrControl.Key1), (s1, e2) =>
                                                                                                                                                    {
                                                                                                                                                    });
                ShowDialog.Show();
            }
            catch { }
        }

        /// <summary>
        /// Shared by every date field, so only the first focus gain in the activity is skipped. If
        /// BDate takes focus at start, no picker opens, but a later focus on EDate opens one.
        /// </summary>
        Boolean _isDTP1_FirstKey = true;
        // SelectDateTime_FocusChange  FirstKey Change
        public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Picks up focus changes from the date fields of the main screen.
            if (sender == null) return;
            if (e.HasFocus)
            {
                if (!_isDTP1_FirstKey)
                {
                    // Opens the same picker a click would. FocusChangeEventArgs is passed in as
                    // the EventArgs parameter.
                    DateTime_OnClick(sender, e);
                }
                _isDTP1_FirstKey = false;
            }
        }
        // SelectDateTime_OnClick
        public void DateTime_OnClick(object sender, EventArgs e)
        {
            // Shows a date picker for the field that was tapped or focused. It writes back
            // yyyy-MM-dd text, the form that Search_Click sends and this method parses.
            try
            {
                // The local EDate shadows the field of the same name and refers to whichever field
                // raised the event.
                EditText EDate = ((EditText)sender);
                InputMethodManager manager = (InputMethodManager)GetSystemService(global::Android.Content.Context.InputMethodService);
                // Hides the soft keyboard first, so it does not stay over the picker dialog.
                manager.HideSoftInputFromWindow(EDate.WindowToken, 0);
                manager.Dispose();

                DatePicker NewDataPicker = new global::Android.Widget.DatePicker(this); NewDataPicker.CalendarViewShown = false;
                // Starts the picker at the field's current date. Empty or unparsable text throws
                // and is swallowed by the catch, so no picker appears.
                NewDataPicker.DateTime = Convert.ToDateTime(EDate.Text);
                User_Dialog TypeDialog = new User_Dialog(this, Resource.Style.MyDialog);
                TypeDialog.SetTitle(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code4254, StrControl.Key1));
                TypeDialog.SetMessageView(NewDataPicker);
                // The first button makes no change to the field.
                TypeDialog.SetButton1(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code2498, StrControl.Key1), (s1, e2) =>
                                                                                                                                                    {
                                                                                                                                                    });
                // Sets the field to today, whatever the picker shows.
                TypeDialog.SetButton2(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code4268, StrControl.Key1), (s1, e2) =>
                                                                                                                                                    {
                                                                                                                                                        EDate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                                                                                                                                                    });
                // Writes the picker's chosen date back into the field.
                TypeDialog.SetButton3(StrControl.Decrypt(BrushCount_Code.BrushCount_ExecuteScalar_Code4276, StrControl.Key1), (s1, e2) =>
                                                                                                                                                    {
                                                                                                                                                        EDate.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                                                                                                                                                    });
                // Changing the main screen's dates does not reload the list on its own; the user
                // taps Search or the next focus reload picks them up.
                TypeDialog.Show();
            }
            catch
            {
            }
        }
    }
}
#endregion
