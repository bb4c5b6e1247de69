/*
 * Lets the user pick one or more header rows of a configured source bill type and hands the chosen
 * row's ID, plus header and detail query text built around it, back to the calling activity before
 * closing. OnCreate reads the bill's identifiers from the launching Intent and loads the list of
 * bill types for Bill_XMLID from the global XML dataset. SelectBillType then fills the shared
 * query, column and filter fields for the chosen type, and must run before SelectData can build a
 * useful query. SelectData runs on a worker thread, replaces Select_DataTable and BillList, and
 * binds them to a grid or a list on the UI thread. The confirm button and BtnSelectCompleteEvent
 * read those rows back by index, and an optional ICheck_SelectFrm_Activity implementation can veto
 * steps or replace any generated query.
 */
using Android.App;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static Android.Views.View;
using Android.Runtime;
using Android.Content;
using System.Data;
using cPAqR8S5uoJskt8FdK = GCLJJsFRypNQtt3fjt.cPAqR8S5uoJskt8FdK;
using NKWZLPCDSITfyQNXX6 = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6;

namespace XH_Bill
{
    /// <summary>
    /// A subclass that also implements ICheck_SelectFrm_Activity has its hooks called at each step,
    /// and any hook that throws or returns an empty string leaves the default behaviour in place.
    /// </summary>
    [Activity(Label = "引用上级单据", Icon = "@drawable/ReturnMain")]
    public class Check_SelectFrm_Activity : Activity
    {

        /// <summary>
        /// Set in OnCreate only when the running instance implements the interface, and null
        /// otherwise, so every hook call below is guarded by a null check.
        /// </summary>
        public ICheck_SelectFrm_Activity ICheckFZ_Select;

        /// <summary>
        /// Created only on the grid path in OnCreate; on the list path it stays null and
        /// ListView_Bill is used instead.
        /// </summary>
        protected DataGridView_MultiLine GridView1;

        /// <summary>
        /// One entry per bill-type config row for Bill_XMLID, plus a trailing empty string; for
        /// example, three config rows give a four-element array whose last item is "".
        /// </summary>
        protected string[] BillTypes;
        protected EditText Edit_BillType;
        protected EditText Edit_Date1;
        protected EditText Edit_Date2;
        protected ListView ListView_Bill;
        protected LinearLayout LayOut_Filer;
        protected LinearLayout LayOut_DateTime;
        /// <summary>
        /// True means single selection; Btn_Select_Click refreshes it for the current type before
        /// each query, and it is passed to the list adapter and the multi-select checks.
        /// </summary>
        protected bool BillIsRadio = true;

        /// <summary>
        /// OnCreate overwrites this to false, so the grid path runs only if the OnCreate_after hook
        /// sets it back to true.
        /// </summary>
        public bool IsGrid = Global_Variables.Is_DataGridView;
        /// <summary>
        /// Reset to an empty string each time SelectBillType loads a bill type.
        /// </summary>
        public string DD_Check_SelectSql = "";
        protected string D_GoodsID_ColumnName = "";
        protected string Bill_TypeID = "";
        protected string D_TableName = "";
        protected string D_TableName_CE = "";
        protected string D_SelectSql = "";
        protected string D_Qty_ColumnName = "";
        protected string S_AmountColumn = "";
        /// <summary>
        /// Holds one EditText per non-date filter of the current bill type; each Tag holds the
        /// column name that SelectData pairs with the typed text.
        /// </summary>
        protected List<EditText> Filer_EditTextList = new List<EditText>();
        protected string BillName = "";
        protected string Bill_XMLID = "";
        protected string M_ID_ColumnName = "";
        protected string M_ID_ColumnType = "";
        protected string D_M_ID_ColumnName = "";
        protected int Ctrl_TextSize = 16;
        /// <summary>
        /// Set by SelectBillType from the filter entry whose kind marks a date; while it is empty,
        /// SelectData adds no date condition and the date row stays hidden.
        /// </summary>
        protected string DataTime_ColumnName = "";
        /// <summary>
        /// Taken from the first column of the selected config row, and returned as the first value
        /// of every result bundle.
        /// </summary>
        protected string CheckID = "";
        protected String SRC_TableName = "";
        protected String ADD_TableName = "";
        protected String Rem_TableName = "";
        protected String Str1 = "";
        protected String Str2 = "";
        /// <summary>
        /// SqlStr1 is the header query text and SqlStr2 the detail query text from the config row;
        /// the query and confirm code wrap them in fixed fragments and append a filter or an ID
        /// condition.
        /// </summary>
        protected String SqlStr1 = "";
        protected String SqlStr2 = "";
        protected String Unit_TableName = "";
        /// <summary>
        /// Starts true so that the first focus gain on a date field, which the user has not asked
        /// for, does not open the picker; DateTime_FocusChange clears it after that.
        /// </summary>
        protected bool State = true;
        protected String M_BillNo_ColumnName = "";
        /// <summary>
        /// Replaced by the worker thread on every query and read on the UI thread by row position,
        /// so list positions must keep matching row indexes.
        /// </summary>
        protected DataTable Select_DataTable = new DataTable();
        /// <summary>
        /// Wraps each Select_DataTable row in the same order, so adapter position i refers to
        /// Select_DataTable.Rows[i].
        /// </summary>
        protected List<GridViewType> BillList = new List<GridViewType>();
        /// <summary>
        /// Derived from BillShowCSS_M by Get_ShowColumnList in SelectBillType, and passed to the
        /// list adapter as the columns to show.
        /// </summary>
        protected List<string> ShowColumnList_M = new List<string>();
        protected String BillShowCSS_M = "";
        protected String BillShowCSS_S = "";
        /// <summary>
        /// The _2 variants are read from the same config columns as Str1 and Str2. If
        /// BillShowCSS_M_2 is empty, it is rebuilt from BillShowCSS_M by turning '&amp;' and ','
        /// into '|', so "A&amp;B,C" becomes "A|B|C".
        /// </summary>
        protected String BillShowCSS_M_2 = "";
        protected String BillShowCSS_S_2 = "";
        /// <summary>
        /// Kept as a field because SelectBillType uses its layout width to size the labels and
        /// padding of the filter rows it adds.
        /// </summary>
        TextView lab_Select_C;

        protected override void OnCreate(Bundle bundle)
        {
            // Runs before base.OnCreate, ahead of every other step of this method.
            cPAqR8S5uoJskt8FdK.mdhYR9JuiBmmN(this);
            base.OnCreate(bundle);

            try
            {
                // The cast is done only after the type test, so ICheckFZ_Select is never a failed
                // cast, and it stays null for plain instances.
                if (this is ICheck_SelectFrm_Activity)
                {
                    ICheckFZ_Select = (ICheck_SelectFrm_Activity)this;
                }
            }
            catch { }

            // Forced off here; the OnCreate_after hook below runs before the grid/list branch and
            // is the only place on this path that can turn it back on.
            IsGrid = false;
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Check_SelectFrm);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            // Each extra has its own try so one failure does not skip the rest; a missing string
            // extra comes back as null and replaces the empty default.
            try { BillName = this.Intent.GetStringExtra(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1310)); } catch { }
            try { Bill_XMLID = this.Intent.GetStringExtra(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1434)); } catch { }
            try { M_ID_ColumnName = this.Intent.GetStringExtra(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1612)); } catch { }
            try { M_ID_ColumnType = this.Intent.GetStringExtra(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1646)); } catch { }
            try { D_M_ID_ColumnName = this.Intent.GetStringExtra(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1574)); } catch { }
            try { M_BillNo_ColumnName = this.Intent.GetStringExtra(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1680)); } catch { }
            // Read with a false default; it chooses which date format SelectData uses when it
            // builds the date condition.
            try { SelectBillDateIsString = this.Intent.GetBooleanExtra(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2012), false); } catch { }
            // Runs after the extras are read and before any view is bound or bill type loaded, so
            // a subclass can adjust fields such as IsGrid or the ID column names here.
            if (ICheckFZ_Select != null) { try { ICheckFZ_Select.OnCreate_after(this, BillName); } catch { } }
            try
            {
                try
                {
                    // Select(...)[0] throws when no row matches Bill_XMLID; the empty catch then
                    // leaves D_Qty_ColumnName and D_GoodsID_ColumnName as empty strings.
                    DataRow tRowPub = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(276)].Select(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(360) + Bill_XMLID)[0];
                    DataRow tRowD = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(316)].Select(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(360) + Bill_XMLID)[0];

                    D_Qty_ColumnName = tRowD[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2164)].ToString();
                    D_GoodsID_ColumnName = tRowD[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(468)].ToString();

                }
                catch { }

                // Closes without setting a result, so the caller gets no selection data.
                FindViewById<Button>(Resource.Id.CheckSelect_BtnLeft).Click += (s1, e1) =>
                {
                    Finish();
                };
                var Btn_Select = FindViewById<Button>(Resource.Id.CheckSelect_Btn_Select);
                var Btn_SelectItem = FindViewById<Button>(Resource.Id.CheckSelect_Btn_SelectItem);
                var SV = FindViewById<ScrollView>(Resource.Id.CheckSelect_ScrollView1);
                LayOut_DateTime = FindViewById<LinearLayout>(Resource.Id.CheckSelect_Layout_DateTime);
                var LayOut = FindViewById<LinearLayout>(Resource.Id.CheckSelect_LinearLayout_Main);
                LayOut_Filer = FindViewById<LinearLayout>(Resource.Id.CheckSelect_LayOut_Filer);
                Edit_Date1 = FindViewById<EditText>(Resource.Id.CheckSelect_EditText_Date1);
                Edit_Date2 = FindViewById<EditText>(Resource.Id.CheckSelect_EditText_Date2);
                Edit_BillType = FindViewById<EditText>(Resource.Id.CheckSelect_EditText_BillType);
                TextView lab_Select = FindViewById<TextView>(Resource.Id.CheckSelect_TextView2);
                TextView lab_Bill = FindViewById<TextView>(Resource.Id.CheckSelect_TextView1);
                lab_Select_C = FindViewById<TextView>(Resource.Id.CheckSelect_TextView_BillType);

                try
                {
                    // All bill-type config rows for this Bill_XMLID; the first one becomes the
                    // default type, and SelectBillType loads its SQL, columns and filters straight
                    // away.
                    DataRow[] tRowList = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5836)].Select(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(298) + Bill_XMLID);
                    // The extra slot is for the trailing empty entry set below.
                    BillTypes = new string[tRowList.Length + 1];
                    if (tRowList.Length != 0)
                    {
                        Edit_BillType.Text = tRowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5648)].ToString();
                        for (int i = 0; i < tRowList.Length; i++)
                        {
                            BillTypes[i] = tRowList[i][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5648)].ToString();
                        }
                        SelectBillType(Edit_BillType.Text.Trim());
                    }
                    // Set even when no rows match; in that case BillTypes is just [""], no type is
                    // loaded, and Edit_BillType is not filled here.
                    BillTypes[tRowList.Length] = "";
                }
                catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23774), "", true); }

                // Grid path: the grid is added inside the main layout, with its height from
                // GetAndroid_Height(500) and a width of -1, the Android match-parent value.
                if (IsGrid)
                {
                    GridView1 = new DataGridView_MultiLine(this);
                    GridView1.ParentScroll = SV;
                    LayOut.AddView(GridView1);
                    GridView1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(500);
                    GridView1.LayoutParameters.Width = -1;
                    GridView1.IsShow_SumRow = false;
                    GridView1.IsShow_RowSN = true;
                    GridView1.DataRow_Height = 40;
                    GridView1.ChangeColumn_ReductionButton = false;
                    GridView1.IsChangeColumn = true;
                    GridView1.SetRowSelect_Format(
                        true,
                        40,
                        NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204),
                        false,
                        30);
                    // Only when the config row had no grid column string, the column list is
                    // derived from BillShowCSS_M as described at the field.
                    if (BillShowCSS_M_2 == "")
                    {
                        BillShowCSS_M_2 = BillShowCSS_M.Replace('&', '|').Replace(',', '|');
                    }
                    GridView1.SetDataGroidColumn(BillShowCSS_M_2);
                    // When the user changes the grid's visible columns, the choice is written back
                    // to the config row and the local database.
                    GridView1.ChangedColumnList_Event += GridView1_ChangedColumnList_Event;
                    if (GridView1.DataGrid_ListView != null)
                    {
                        // Tapping a row opens that bill's detail lines in
                        // BillSelect_Check_Activity; it does not select the row for return.
                        GridView1.DataListView_ItemClick += (s5, e5) =>
                        {
                            try
                            {
                                bool tIsConnected = true;
                                if (ICheckFZ_Select != null)
                                {
                                    // The hook can return false to handle the tap itself and stop
                                    // the default detail screen.
                                    tIsConnected = ICheckFZ_Select.Goto_Goods_Deatil(this, BillName, e5.Position);
                                }
                                //存在需要去关联表体的单据
                                if (tIsConnected)
                                {
                                    // Hides the soft keyboard before switching screens; the
                                    // manager is disposed right after use.
                                    InputMethodManager imm = (InputMethodManager)GetSystemService(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
                                    imm.HideSoftInputFromWindow(Btn_SelectItem.WindowToken, HideSoftInputFlags.None);
                                    imm.Dispose();

                                    // e5.Position indexes Select_DataTable directly, so this
                                    // depends on the grid keeping the table's row order.
                                    string MID = Select_DataTable.Rows[e5.Position][M_ID_ColumnName].ToString();
                                    string BillNo = Select_DataTable.Rows[e5.Position][M_BillNo_ColumnName].ToString();
                                    // Detail query for this bill: SqlStr2 wrapped in fixed
                                    // fragments with a condition on D_M_ID_ColumnName equal to
                                    // MID, which SetSqliteValue formats according to
                                    // M_ID_ColumnType.
                                    String SqlStr2_1 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr2 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + D_M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);

                                    // Started with StartActivity, not StartActivityForResult, so
                                    // nothing comes back from the detail screen.
                                    Intent intentToBill = new Intent(this, typeof(BillSelect_Check_Activity));
                                    Bundle bill_BundleToBill = new Bundle();
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3678), SqlStr2_1);
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4712), BillNo);
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5492), BillShowCSS_S);
                                    bill_BundleToBill.PutBoolean(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4782), false);
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1434), Bill_XMLID);
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5648), Edit_BillType.Text.Trim());
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5672), BillShowCSS_S_2);
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4934), D_Qty_ColumnName);
                                    bool tOpen = false;
                                    // tOpen turns true only when Open_Bill returns a row whose
                                    // checked column equals the fixed value; a null row or any
                                    // exception leaves it false, and then an empty amount column
                                    // is passed.
                                    try { var tsst = Global_Variables.FunctionSet.Open_Bill(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(73992)); if (tsst != null && tsst[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3254)].ToString() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3270)) { tOpen = true; } } catch { }
                                    if (tOpen)
                                    {
                                        bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2186), S_AmountColumn);
                                    }
                                    else
                                    {
                                        bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2186), "");
                                    }
                                    intentToBill.PutExtras(bill_BundleToBill);
                                    this.StartActivity(intentToBill);
                                }
                            }
                            catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, null, "", BillName, true); }
                        };
                    }
                }
                else
                {
                    // List path: a User_ListView bound to ScrollView SV gets the same height rule
                    // as the grid.
                    ListView_Bill = new User_ListView(this, SV);
                    LayOut.AddView(ListView_Bill);
                    ListView_Bill.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(500);
                    //自定义行选择样式
                    ListView_Bill.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    // Same flow as the grid's item tap: the hook may veto, otherwise the detail
                    // query for the tapped row is built and the detail screen opened.
                    ListView_Bill.ItemClick += (s5, e5) =>
                    {
                        try
                        {
                            bool tIsConnected = true;
                            if (ICheckFZ_Select != null)
                            {
                                tIsConnected = ICheckFZ_Select.Goto_Goods_Deatil(this, BillName, e5.Position);
                            }
                            //存在需要去关联表体的单据
                            if (tIsConnected)
                            {
                                InputMethodManager imm = (InputMethodManager)GetSystemService(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
                                imm.HideSoftInputFromWindow(Btn_SelectItem.WindowToken, HideSoftInputFlags.None);
                                imm.Dispose();

                                // Position maps to Select_DataTable because BillList and the
                                // adapter are built in the table's row order.
                                string MID = Select_DataTable.Rows[e5.Position][M_ID_ColumnName].ToString();
                                string BillNo = Select_DataTable.Rows[e5.Position][M_BillNo_ColumnName].ToString();
                                String SqlStr2_1 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr2 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + D_M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);

                                Intent intentToBill = new Intent(this, typeof(BillSelect_Check_Activity));
                                Bundle bill_BundleToBill = new Bundle();
                                bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3678), SqlStr2_1);
                                bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4712), BillNo);
                                bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5492), BillShowCSS_S);
                                bill_BundleToBill.PutBoolean(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4782), false);
                                bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1434), Bill_XMLID);
                                bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5648), Edit_BillType.Text.Trim());
                                bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5672), BillShowCSS_S_2);
                                bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4934), D_Qty_ColumnName);
                                bool tOpen = false;
                                // Same rule as the grid path: S_AmountColumn is passed only when
                                // the fixed Open_Bill lookup returns the expected value.
                                try { var tsst = Global_Variables.FunctionSet.Open_Bill(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(73992)); if (tsst != null && tsst[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3254)].ToString() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3270)) { tOpen = true; } } catch { }
                                if (tOpen)
                                {
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2186), S_AmountColumn);
                                }
                                else
                                {
                                    bill_BundleToBill.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2186), "");
                                }
                                intentToBill.PutExtras(bill_BundleToBill);
                                this.StartActivity(intentToBill);
                            }
                        }
                        catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, null, "", BillName, true); }
                    };
                }
                // Right-aligns the two labels so they sit against the fields that follow them.
                lab_Bill.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                lab_Select_C.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                Edit_BillType.SetCursorVisible(false);
                // With a hidden cursor and a null input type, these fields cannot be typed into;
                // their values come only from the type and date dialogs.
                Edit_BillType.InputType = Android.Text.InputTypes.Null;
                Edit_Date1.SetCursorVisible(false);
                Edit_Date1.InputType = Android.Text.InputTypes.Null;
                Edit_Date2.SetCursorVisible(false);
                Edit_Date2.InputType = Android.Text.InputTypes.Null;
                Edit_BillType.Click += BillType_OnClick;
                // The date fields open the picker both on click and on focus gain;
                // DateTime_FocusChange skips the first gain.
                Edit_Date1.FocusChange += DateTime_FocusChange;
                Edit_Date1.Click += DateTime_OnClick;
                Edit_Date2.FocusChange += DateTime_FocusChange;
                Edit_Date2.Click += DateTime_OnClick;
                // Both dates start at today, so the first query covers a single day.
                Edit_Date1.Text = DateTime.Today.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286));
                Edit_Date2.Text = DateTime.Today.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286));

                Global_Variables.FunctionSet.ReSetView_TextSize(this.FindViewById<ScrollView>(Resource.Id.CheckSelect_ScrollView1), -100);
                Btn_Select.Click += Btn_Select_Click;
                // Confirm button: validates the current selection, builds the header and detail
                // query text for it, and returns them to the caller.
                Btn_SelectItem.Click += (s3, e3) =>
                {
                    InputMethodManager imm = (InputMethodManager)GetSystemService(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
                    imm.HideSoftInputFromWindow(Btn_SelectItem.WindowToken, HideSoftInputFlags.None);
                    imm.Dispose();
                    try
                    {
                        // With no query result there is nothing to pick, so the tap is ignored.
                        if (Select_DataTable.Rows.Count == 0)
                        {
                            return;
                        }
                        if (IsGrid)
                        {
                            // Grid path: walks every adapter row and handles each one whose
                            // IsSelect flag is set.
                            DataGridView_MultiLine_ItemAdapter mAdapter = (DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter;
                            for (int i = 0; i < mAdapter.Count; i++)
                            {
                                if (mAdapter[i].IsSelect)
                                {
                                    bool IsSS = true;
                                    if (ICheckFZ_Select != null)
                                    {
                                        // The hook can stop the return by giving false; it also
                                        // receives BtnSelectCompleteEvent, which finishes the same
                                        // way once it is called back with a row.
                                        IsSS = ICheckFZ_Select.CheckBillState(this, BillName, Edit_BillType.Text, Select_DataTable, mAdapter[i].SourceRow, M_ID_ColumnName, new CompleteHandlers(BtnSelectCompleteEvent));
                                    }
                                    if (!IsSS)
                                    {
                                        return;
                                    }
                                    string MID = mAdapter[i].SourceRow[M_ID_ColumnName].ToString();
                                    // Both queries are limited to this row's ID: the header by
                                    // M_ID_ColumnName and the detail by D_M_ID_ColumnName.
                                    String SqlStr2_1 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr2 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + D_M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);
                                    String SqlStr1_2 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr1 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);
                                    if (ICheckFZ_Select != null)
                                    {
                                        try
                                        {
                                            // A non-empty hook result replaces the default header
                                            // query; an empty result or an exception keeps it.
                                            string SS = ICheckFZ_Select.SetSelectSql_Master(this, BillName, Edit_BillType.Text, SqlStr1, M_ID_ColumnName, MID, MyFilterParamDictionary);
                                            if (SS != "")
                                            {
                                                SqlStr1_2 = SS;
                                            }
                                        }
                                        catch { }
                                    }
                                    if (ICheckFZ_Select != null)
                                    {
                                        try
                                        {
                                            string SS = ICheckFZ_Select.SetSelectSql_Deatil(this, BillName, Edit_BillType.Text, SqlStr2, D_M_ID_ColumnName, MID, "");
                                            if (SS != "")
                                            {
                                                SqlStr2_1 = SS;
                                            }
                                        }
                                        catch { }
                                    }
                                    // The result bundle carries CheckID, the row ID, the header
                                    // query, the detail query and the bill type text; the hook
                                    // below can add more keys through the ref parameter.
                                    Bundle bundle2 = new Bundle();
                                    bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21268), CheckID);
                                    bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4690), MID);
                                    bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21334), SqlStr1_2);
                                    bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21360), SqlStr2_1);
                                    bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5356), Edit_BillType.Text);
                                    if (ICheckFZ_Select != null)
                                    {
                                        ICheckFZ_Select.Goto_Return_Bill_PutString(this, BillName, Edit_BillType.Text, ref bundle2, MID);
                                    }

                                    // Extras are merged into the activity's own launching Intent,
                                    // which is returned as the result data.
                                    Intent.PutExtras(bundle2);
                                    this.SetResult(Result.Canceled, this.Intent);
                                    Finish();
                                }
                            }
                        }
                        else
                        {
                            // List path: collects the chosen rows, picks one master row, and
                            // returns queries built from them.
                            bool IsSS = true;
                            List<DataRow> SelectRows = new List<DataRow>();

                            DataRow SSSrow;
                            if (BillIsRadio)
                            {
                                // In single-selection mode an IsSelectIndex below zero means no
                                // row was chosen, so the tap is ignored.
                                if (((GridViewAdapter)ListView_Bill.Adapter).IsSelectIndex < 0)
                                {
                                    return;
                                }
                                SelectRows.Add(Select_DataTable.Rows[((GridViewAdapter)ListView_Bill.Adapter).IsSelectIndex]);
                            }
                            else
                            {
                                GridViewAdapter mAdapter = (GridViewAdapter)ListView_Bill.Adapter;
                                // In multi-selection mode every row with CheckedValue set is
                                // collected, in list order.
                                for (int i = 0; i < mAdapter.GoodsList.Count; i++)
                                {
                                    if (mAdapter.GoodsList[i].CheckedValue)
                                    {
                                        SelectRows.Add(mAdapter.GoodsList[i].SourceRow);
                                    }
                                }
                                if (SelectRows.Count == 0)
                                {
                                    return;
                                }

                                // Can clear IsSS to reject the chosen set, for example rows that
                                // may not be combined, before anything is returned.
                                User_ChangeClass.CheckBill_Multiselect_Validity(
                                    this,
                                    BillName,
                                    Edit_BillType.Text,
                                    BillIsRadio,
                                    SelectRows,
                                    ref IsSS);
                            }
                            // The first chosen row is the default master row; in multi-selection
                            // mode CheckBill_Multiselect_MasterRow may replace it.
                            SSSrow = SelectRows[0];
                            if (!IsSS)
                            {
                                return;
                            }

                            if (!BillIsRadio)
                            {
                                User_ChangeClass.CheckBill_Multiselect_MasterRow(
                                    this,
                                    BillName,
                                    Edit_BillType.Text,
                                    BillIsRadio,
                                    SelectRows,
                                    ref SSSrow);
                            }

                            if (ICheckFZ_Select != null)
                            {
                                // The state check runs on the master row only, even when several
                                // rows are chosen.
                                IsSS = ICheckFZ_Select.CheckBillState(this, BillName, Edit_BillType.Text, Select_DataTable, SSSrow, M_ID_ColumnName, new CompleteHandlers(BtnSelectCompleteEvent));
                            }
                            if (!IsSS)
                            {
                                return;
                            }
                            string MID = SSSrow[M_ID_ColumnName].ToString();


                            // The header query is always limited to the master row's ID, even in
                            // multi-selection mode.
                            String SqlStr1_2 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr1 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);
                            if (ICheckFZ_Select != null)
                            {
                                try
                                {
                                    string SS = ICheckFZ_Select.SetSelectSql_Master(this, BillName, Edit_BillType.Text, SqlStr1, M_ID_ColumnName, MID, MyFilterParamDictionary);
                                    if (SS != "")
                                    {
                                        SqlStr1_2 = SS;
                                    }
                                }
                                catch { }
                            }
                            String SqlStr2_1 = "";
                            String SqlStr2_2 = "";
                            if (BillIsRadio)
                            {
                                // Single selection: the detail query uses an equality test on the
                                // master row's ID, as in the grid path.
                                SqlStr2_2 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr2 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + D_M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);
                            }
                            else
                            {
                                // Multi-selection: every chosen row's formatted ID is joined with
                                // a fixed separator; rows a, b and c give a + separator + b +
                                // separator + c. The list is then wrapped after D_M_ID_ColumnName
                                // into a condition that covers all of them.
                                for (int j = 0; j < SelectRows.Count; j++)
                                {
                                    if (SqlStr2_1 == "")
                                    {
                                        SqlStr2_1 = Global_Variables.FunctionSet.SetSqliteValue(SelectRows[j][M_ID_ColumnName].ToString(), M_ID_ColumnType);
                                    }
                                    else
                                    {
                                        SqlStr2_1 = SqlStr2_1 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7326) + Global_Variables.FunctionSet.SetSqliteValue(SelectRows[j][M_ID_ColumnName].ToString(), M_ID_ColumnType);
                                    }
                                }
                                SqlStr2_2 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr2 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + D_M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(81228) + SqlStr2_1 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3796);
                            }
                            if (ICheckFZ_Select != null)
                            {
                                try
                                {
                                    // The detail hook gets the raw ID list, which stays empty in
                                    // single-selection mode, so it can build its own condition
                                    // over all chosen rows.
                                    string SS = ICheckFZ_Select.SetSelectSql_Deatil(this, BillName, Edit_BillType.Text, SqlStr2, D_M_ID_ColumnName, MID, SqlStr2_1);
                                    if (SS != "")
                                    {
                                        SqlStr2_2 = SS;
                                    }
                                }
                                catch { }
                            }
                            // Same result bundle as the grid path; in multi-selection mode the MID
                            // value is the master row's ID only.
                            Bundle bundle2 = new Bundle();
                            bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21268), CheckID);
                            bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4690), MID);
                            bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21334), SqlStr1_2);
                            bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21360), SqlStr2_2);
                            bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5356), Edit_BillType.Text);
                            if (ICheckFZ_Select != null)
                            {
                                ICheckFZ_Select.Goto_Return_Bill_PutString(this, BillName, Edit_BillType.Text, ref bundle2, MID);
                            }

                            Intent.PutExtras(bundle2);
                            this.SetResult(Result.Canceled, this.Intent);
                            Finish();
                        }
                    }
                    catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(65834), NKWZLPCDSITfyQNXX6.vsHMfvwbmB(84026) + BillName, true); }
                };
            }
            catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23794), "", true); }
        }

        /// <summary>
        /// Set true at the start of each query and false by the progress dialog's button;
        /// SelectData checks it between stages and stops by throwing its fixed message.
        /// </summary>
        private bool IsSelectContinue = true;
        /// <summary>
        /// Rebuilt by every SelectData run with the date bounds and filter values, and also passed
        /// to SetSelectSql_Master on confirm, so confirm sees the filters of the last query.
        /// </summary>
        private Dictionary<string, string> MyFilterParamDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Kept so that a second query tap does not start another worker while one is still
        /// running.
        /// </summary>
        private Thread Select_Thread;
        private User_ProgressBarDialog Select_ProgressDialog;

        private void Btn_Select_Click(object sender, EventArgs e)
        {
            // Refreshes BillIsRadio for the current bill type first, because SelectData builds the
            // list adapter with that mode.
            try
            {
                User_ChangeClass.CheckBill_IsRadio(this, BillName, Edit_BillType.Text, ref BillIsRadio);

                InputMethodManager imm = (InputMethodManager)GetSystemService(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
                imm.HideSoftInputFromWindow(((View)sender).WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                Select_ProgressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                IsSelectContinue = true;
                Select_ProgressDialog.SetTitle(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2472));
                Select_ProgressDialog.SetMessage(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2480));
                Select_ProgressDialog.SetButton(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), Select_ProgressDialog_Cancel);
                // The dialog cannot be dismissed by Back; only its button, which sets
                // IsSelectContinue to false, asks the worker to stop.
                Select_ProgressDialog.SetCancelable(false);
                Select_ProgressDialog.Show();
                // A new worker starts only if no earlier thread exists or the earlier one is not
                // Running; otherwise just the new dialog is shown, and the running worker
                // dismisses it through the same field when it ends.
                if (Select_Thread != null)
                {
                    if (Select_Thread.ThreadState != System.Threading.ThreadState.Running)
                    {
                        Select_Thread = new Thread(SelectData);
                        Select_Thread.Start();

                    }
                }
                else
                {
                    Select_Thread = new Thread(SelectData);
                    Select_Thread.Start();
                }
            }
            catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2506), NKWZLPCDSITfyQNXX6.vsHMfvwbmB(84012) + BillName, true); }
        }

        public void BtnSelectCompleteEvent(params object[] sender)
        {
            // Callback given to CheckBillState: it expects the chosen DataRow as its first
            // argument and returns silently when there is no argument or the value is null.
            try
            {
                DataRow newr = null;
                if (sender.Length > 0)
                {
                    newr = (DataRow)sender[0];
                }
                if (newr == null)
                {
                    return;
                }
                string MID = newr[M_ID_ColumnName].ToString();
                // Builds the single-row header and detail queries the same way as the confirm
                // button's single-selection path, with the same hook overrides.
                String SqlStr1_2 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr1 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);
                if (ICheckFZ_Select != null)
                {
                    try
                    {
                        string SS = ICheckFZ_Select.SetSelectSql_Master(this, BillName, Edit_BillType.Text, SqlStr1, M_ID_ColumnName, MID, MyFilterParamDictionary);
                        if (SS != "")
                        {
                            SqlStr1_2 = SS;
                        }
                    }
                    catch { }
                }
                String SqlStr2_2 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + SqlStr2 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23806) + D_M_ID_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + Global_Variables.FunctionSet.SetSqliteValue(MID, M_ID_ColumnType);
                if (ICheckFZ_Select != null)
                {
                    try
                    {
                        string SS = ICheckFZ_Select.SetSelectSql_Deatil(this, BillName, Edit_BillType.Text, SqlStr2, D_M_ID_ColumnName, MID, "");
                        if (SS != "")
                        {
                            SqlStr2_2 = SS;
                        }
                    }
                    catch { }
                }
                Bundle bundle2 = new Bundle();
                bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21268), CheckID);
                bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4690), MID);
                bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21334), SqlStr1_2);
                bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21360), SqlStr2_2);
                bundle2.PutString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5356), Edit_BillType.Text);
                if (ICheckFZ_Select != null)
                {
                    ICheckFZ_Select.Goto_Return_Bill_PutString(this, BillName, Edit_BillType.Text, ref bundle2, MID);
                }

                // Returns the result the same way as the confirm button, through the activity's
                // own Intent, and then closes.
                Intent.PutExtras(bundle2);
                this.SetResult(Result.Canceled, this.Intent);
                Finish();
            }
            catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23840), "", true); }
        }


        //查询表头数据结果集
        public void SelectData()
        {
            // Runs on Select_Thread, so every view change and dialog dismissal below goes through
            // RunOnUiThread.
            try
            {
                // Without a bill type, no SQL has been loaded, so the dialog is closed and an
                // error is shown instead of running a query.
                if (Edit_BillType.Text.Trim() == "")
                {
                    RunOnUiThread(() =>
                    {
                        if (Select_ProgressDialog != null)
                        {
                            Select_ProgressDialog.Dismiss();
                        }
                        Global_Variables.FunctionSet.MessgeError(this, null, NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22744), "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23852) + BillName, true);
                    });
                    return;
                }

                // Cleared on every run so that values from an earlier query never leak into this
                // one.
                if (MyFilterParamDictionary == null)
                {
                    MyFilterParamDictionary = new Dictionary<string, string>();
                }
                MyFilterParamDictionary.Clear();
                String TempSqlStr = "";
                // The date condition is added only when the current type has a date column; a name
                // that lacks the marked fragment is first wrapped between two fixed fragments.
                if (DataTime_ColumnName != "")
                {
                    string ColName = DataTime_ColumnName;
                    if (!ColName.Contains(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2544)))
                    {
                        ColName = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2550) + DataTime_ColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                    }
                    // When SelectBillDateIsString is false, the start bound is the raw field text
                    // and the end bound is reformatted with the 1286 pattern; when true, both are
                    // reformatted with the 2622 pattern.
                    if (SelectBillDateIsString == false)
                    {
                        // The end bound is the second date plus one day, so rows from the whole
                        // end day are covered; picking the same day in both fields gives a window
                        // from that day to the next.
                        TempSqlStr = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2562) + ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2580) + Edit_Date1.Text + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2590) + ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2606) + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286)) + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2614);
                    }
                    else
                    {
                        TempSqlStr = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2562) + ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2580) + Convert.ToDateTime(Edit_Date1.Text).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2622)) + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2590) + ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2606) + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2622)) + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2614);
                    }
                    // The two bound values are stored under fixed prefixes plus the column name,
                    // always in the 1286 format, whichever format the condition itself used; an
                    // unparseable date throws and the error is shown by the outer catch.
                    MyFilterParamDictionary.Add(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2642) + DataTime_ColumnName, Convert.ToDateTime(Edit_Date1.Text).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286)));
                    MyFilterParamDictionary.Add(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2662) + DataTime_ColumnName, Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286)));
                    // Stores the full date condition under the 2696 prefix plus the column name
                    // for the hooks.
                    if (!MyFilterParamDictionary.ContainsKey(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2678) + DataTime_ColumnName))
                    {
                        if (SelectBillDateIsString == false)
                        {
                            MyFilterParamDictionary.Add(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2696) + DataTime_ColumnName, ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2580) + Edit_Date1.Text + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2590) + ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2606) + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286)) + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2614));
                        }
                        else
                        {
                            MyFilterParamDictionary.Add(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2696) + DataTime_ColumnName, ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2580) + Convert.ToDateTime(Edit_Date1.Text).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2622)) + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2590) + ColName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2606) + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2622)) + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2614));
                        }
                    }
                }
                else
                {
                    TempSqlStr = "";
                }
                // Cancel check before the filter fields are read.
                if (IsSelectContinue == false)
                {
                    throw new Exception(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2532));
                }
                // Each non-empty filter becomes a condition on its Tag column, with single quotes
                // doubled, so O'Neil becomes O''Neil. The first condition is joined with the same
                // opening fragment as the date condition and later ones with the 22676 fragment.
                for (int i = 0; i < Filer_EditTextList.Count; i++)
                {
                    if (Filer_EditTextList[i].Text.Trim() != "")
                    {
                        string SSStr1 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2550) + Filer_EditTextList[i].Tag.ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3054) + Filer_EditTextList[i].Text.Trim().Replace("'", "''") + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3076);
                        // ContainsKey guards keep Add from throwing when two filters share a Tag;
                        // the first value wins in the dictionary, though both conditions still go
                        // into TempSqlStr.
                        if (!MyFilterParamDictionary.ContainsKey(Filer_EditTextList[i].Tag.ToString()))
                        {
                            MyFilterParamDictionary.Add(Filer_EditTextList[i].Tag.ToString(), Filer_EditTextList[i].Text.Trim());
                        }
                        if (!MyFilterParamDictionary.ContainsKey(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2696) + Filer_EditTextList[i].Tag.ToString()))
                        {
                            MyFilterParamDictionary.Add(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2696) + Filer_EditTextList[i].Tag.ToString(), SSStr1);
                        }
                        if (!string.IsNullOrWhiteSpace(TempSqlStr))
                        {
                            TempSqlStr = TempSqlStr + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22676) + SSStr1;
                        }
                        else
                        {
                            TempSqlStr = TempSqlStr + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2562) + SSStr1;
                        }
                    }
                }
                if (IsSelectContinue == false)
                {
                    throw new Exception(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2532));
                }
                // Default header query: SqlStr1 between fixed fragments, followed by all the
                // collected conditions, which may be empty.
                String SqlStr1_2 = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23862) + SqlStr1 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23912) + TempSqlStr;
                if (ICheckFZ_Select != null)
                {
                    try
                    {
                        // Empty ID column and ID arguments tell the hook that this is the list
                        // query, not a single-bill lookup.
                        string SS = ICheckFZ_Select.SetSelectSql_Master(this, BillName, Edit_BillType.Text, SqlStr1, "", "", MyFilterParamDictionary);
                        if (SS != "")
                        {
                            SqlStr1_2 = SS;
                        }
                    }
                    catch { }
                }
                string ExtraSqlStr = "";

                // A non-empty custom query from Bill_Select_SqlStr takes priority over both the
                // default and the hook's query; ExtraSqlStr, filled through ref, is appended in
                // either case.
                var CustomSqlStr = User_ChangeClass.Bill_Select_SqlStr(null, true, BillName, Edit_BillType.Text, SqlStr1, TempSqlStr, true, MyFilterParamDictionary, ref ExtraSqlStr, false);
                if (CustomSqlStr != "")
                {
                    Select_DataTable = new DataTable();
                    Select_DataTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, CustomSqlStr + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + ExtraSqlStr, true, "", 60, false);
                }
                else
                {
                    Select_DataTable = new DataTable();
                    Select_DataTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, SqlStr1_2 + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + ExtraSqlStr, true, "", 60, false);
                }

                // A null result is replaced by an empty table so that the row count checks below
                // and the click handlers always have a table.
                if (Select_DataTable == null)
                {
                    Select_DataTable = new DataTable();
                }
                // Cancel check after the query returns; the query itself cannot be stopped once it
                // is running.
                if (IsSelectContinue == false)
                {
                    throw new Exception(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2532));
                }
                // Rebuilt in Select_DataTable row order, which keeps adapter positions equal to
                // table indexes.
                BillList = new List<GridViewType>();
                for (int i = 0; i < Select_DataTable.Rows.Count; i++)
                {
                    GridViewType gt = new GridViewType();
                    gt.SourceRow = Select_DataTable.Rows[i];
                    BillList.Add(gt);
                }
                RunOnUiThread(() =>
                {
                    try
                    {
                        if (IsGrid)
                        {
                            GridView1.Set_SourceDataTable(Select_DataTable, false, "", 0, 0, 0, "", "");
                        }
                        else
                        {
                            // A fresh adapter on every query, built with the current BillIsRadio,
                            // so the selection state is reset.
                            GridViewAdapter myAdapter = new GridViewAdapter(this, "", "", BillList, ShowColumnList_M, true, BillIsRadio,false);
                            myAdapter.Lab_TextSize = myAdapter.Lab_TextSize + Global_Variables.CommonVariable.System_TextSize;
                            ListView_Bill.Adapter = myAdapter;
                        }
                    }
                    catch { }
                });
                // On an empty result the view is cleared and a toast shown, then the fixed-message
                // exception ends the run so that only the dialog is closed, with no error box.
                if (Select_DataTable.Rows.Count == 0)
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            if (IsGrid)
                            {
                                GridView1.Set_SourceDataTable(new DataTable(), false, "", 0, 0, 0, "", "");
                            }
                            else
                            {
                                ListView_Bill.Adapter = null;
                            }
                            Toast.MakeText(this, NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5436), ToastLength.Short).Show();
                        }
                        catch { }
                    });
                    throw new Exception(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2532));
                }
                // Success path: close the progress dialog.
                RunOnUiThread(() =>
                {
                    if (Select_ProgressDialog != null)
                    {
                        Select_ProgressDialog.Dismiss();
                    }
                });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    if (Select_ProgressDialog != null)
                    {
                        Select_ProgressDialog.Dismiss();
                    }
                    // The fixed message is used for cancel and empty-result exits; only other
                    // exceptions are reported to the user.
                    if (ex.Message != NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2532))
                    {
                        Global_Variables.FunctionSet.MessgeError(this, ex, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22700), NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24272) + BillName, true);
                    }
                });
            }
        }

        private void GridView1_ChangedColumnList_Event(object sender, EventArgs e)
        {
            // Saves the grid's column choice for the current bill type, both in the in-memory
            // config row and in the local SQLite config store.
            try
            {
                if (Edit_BillType.Text.Trim() == "")
                {
                    return;
                }
                // The config row is found by Bill_XMLID and the bill type text; no match throws
                // IndexOutOfRange, and the empty catch ignores it.
                DataRow[] DRList = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5836)].Select(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(298) + Bill_XMLID + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5860) + Edit_BillType.Text.Trim() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262));
                string GoodsChangedShowColIDString = GridView1.Def_Set_String;
                if (GoodsChangedShowColIDString == "")
                {
                    return;
                }
                DRList[0].BeginEdit();
                // Written to the same column that SelectBillType reads into Str1 and
                // BillShowCSS_M_2, so the choice is reused the next time this type is loaded.
                DRList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23978)] = GoodsChangedShowColIDString;
                DRList[0].EndEdit();
                // The row is copied first and only the copy is encrypted, so the in-memory config
                // keeps plain text while the stored row is encrypted.
                DataRow Row = DRList[0].Table.NewRow();
                for (int i = 0; i < DRList[0].Table.Columns.Count; i++)
                {
                    Row[i] = DRList[0][i];
                }
                FDataEncrypt.Encrypt(Row, FDataEncrypt.IsNewSqlite_PWType, "");
                Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, Row, NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5836), NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5926) + Bill_XMLID + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5860) + Edit_BillType.Text.Trim() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262));
            }
            catch { }
        }

        private void Select_ProgressDialog_Cancel(object sender, EventArgs e)
        {
            try
            {
                // Only sets the flag; the worker stops at its next check, so a query that is
                // already running finishes first.
                IsSelectContinue = false;
            }
            catch { }
        }

        //选择单据类型
        public void BillType_OnClick(object sender, EventArgs e)
        {
            // Opens a list dialog over BillTypes; the pick is handled by BillType_ItemClick.
            try
            {
                EditText EDate = (EditText)sender;
                InputMethodManager imm = (InputMethodManager)GetSystemService(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
                imm.HideSoftInputFromWindow(EDate.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                User_Dialog UClass = new User_Dialog(this, Resource.Style.MyDialog);
                UClass.SetTitle(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22744));
                UClass.SetListView_CheckBox(
                    BillTypes,
                    BillType_ItemClick,
                    false,
                    false,
                    true
                    );
                UClass.Show();
            }
            catch { }
        }

        /// <summary>
        /// Filled from the Intent in OnCreate; it selects the date format used in SelectData.
        /// </summary>
        protected bool SelectBillDateIsString = false;
        public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Skips the first focus gain, while State is still true, and opens the picker on every
            // later one.
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus)
            {
                if (State == false)
                {
                    DateTime_OnClick(sender, e);
                }
                State = false;
            }
        }

        //选择时间单击事件
        public void DateTime_OnClick(object sender, EventArgs e)
        {
            // The picker starts at the field's current date; if the text cannot be parsed, Convert
            // throws and the empty catch means no dialog appears.
            try
            {
                EditText EDate = (EditText)sender;
                InputMethodManager imm = (InputMethodManager)GetSystemService(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2444));
                imm.HideSoftInputFromWindow(EDate.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
                DatePicker NewDataPicker = new DatePicker(this);
                NewDataPicker.CalendarViewShown = false;
                NewDataPicker.DateTime = Convert.ToDateTime(EDate.Text);

                User_Dialog UClass = new User_Dialog(this, Resource.Style.MyDialog);
                UClass.SetTitle(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4254));
                UClass.SetMessageView(NewDataPicker);
                // The first button changes nothing, the second resets the field to today, and the
                // third writes the picker's date, all in the same format as the startup value.
                UClass.SetButton1(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), (s, ie) => { });
                UClass.SetButton2(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4268), (s, ie) =>
                {
                    EDate.Text = DateTime.Today.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286));
                });
                UClass.SetButton3(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4276), (s, ie) =>
                {
                    EDate.Text = NewDataPicker.DateTime.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286));
                });
                UClass.Show();
            }
            catch { }
        }

        public void SelectBillType(String Source_BillName)
        {
            // An empty name returns before anything is cleared, so the previous type's filters and
            // queries stay in place.
            if (Source_BillName == "")
            {
                return;
            }
            try
            {
                // Old filter rows are removed before the new type's rows are added, so filters
                // never build up across type changes.
                Filer_EditTextList.Clear();
                LayOut_Filer.RemoveAllViews();
            }
            catch { }
            try
            {
                // If no config row matches, the method returns with the filter rows cleared but
                // every query and column field still from the previous type.
                DataRow[] RowList = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5836)].Select(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(298) + Bill_XMLID + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5860) + Source_BillName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262));
                if (RowList.Length == 0)
                {
                    return;
                }
                // Loads the chosen type's identifiers, SQL text and display strings from its
                // config row into the shared fields used by the query and confirm code.
                CheckID = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(268)].ToString();
                SRC_TableName = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23930)].ToString();
                ADD_TableName = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(21518)].ToString();
                Rem_TableName = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23952)].ToString();
                Str1 = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23978)].ToString();
                Str2 = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5898)].ToString();
                SqlStr1 = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24006)].ToString();
                SqlStr2 = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24034)].ToString();
                Unit_TableName = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24060)].ToString();
                BillShowCSS_M = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24086)].ToString();
                BillShowCSS_S = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24130)].ToString();
                BillShowCSS_M_2 = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(23978)].ToString();
                BillShowCSS_S_2 = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5898)].ToString();
                // The ID column names from the Intent are replaced only when the config gives a
                // non-blank value, so the Intent values act as defaults.
                if (RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24174)].ToString().Trim() != "")
                {
                    M_ID_ColumnName = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24174)].ToString();
                }
                if (RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24198)].ToString().Trim() != "")
                {
                    D_M_ID_ColumnName = RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24198)].ToString();
                }
                ShowColumnList_M = Global_Variables.FunctionSet.Get_ShowColumnList(this, BillShowCSS_M, false);

                // The filter spec is a comma-separated list of label/column/kind entries. An entry
                // whose kind matches the date marker (ignoring case) sets DataTime_ColumnName; any
                // other entry gets a text filter row. An entry with fewer than three parts throws
                // at C1[2], which stops the loop and is reported by the catch below.
                foreach (var Row in RowList[0][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24224)].ToString().Split(','))
                {
                    string[] C1 = Row.Split(new char[] { '/' });
                    if (C1[2].ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14374).ToUpper())
                    {
                        DataTime_ColumnName = C1[1].ToString();
                    }
                    else
                    {
                        // Each filter row is inflated from New_Ctrl_Layout, and only its delete
                        // button stays visible; that button clears the field's text.
                        var TT = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                        var New_Layout = (TableRow)TT.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView New_Text = (TextView)TT.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText New_Edit = (EditText)TT.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button New_Btn = (Button)TT.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button New_Btn2 = (Button)TT.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        Button New_Btn_Select = (Button)TT.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                        New_Btn2.Visibility = ViewStates.Gone;
                        New_Btn_Select.Visibility = ViewStates.Gone;
                        // The label width is copied from lab_Select_C so that the dynamic labels
                        // line up with the fixed ones, and the edit's left padding keeps its text
                        // clear of the label.
                        int txtWidth = lab_Select_C.LayoutParameters.Width;
                        New_Text.SetWidth(txtWidth);
                        New_Text.TextSize = Ctrl_TextSize + Global_Variables.CommonVariable.System_TextSize;
                        New_Text.Text = C1[0].ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3574);
                        New_Edit.TextSize = Ctrl_TextSize + Global_Variables.CommonVariable.System_TextSize;
                        New_Edit.SetPadding(txtWidth + 5, 0, 43, 0);
                        New_Edit.SetSingleLine(false);
                        New_Text.TextSize = Ctrl_TextSize + Global_Variables.CommonVariable.System_TextSize;
                        New_Btn2.TextSize = Ctrl_TextSize + Global_Variables.CommonVariable.System_TextSize;
                        New_Btn_Select.TextSize = Ctrl_TextSize + Global_Variables.CommonVariable.System_TextSize;
                        LayOut_Filer.AddView(TT);
                        Filer_EditTextList.Add(New_Edit);
                        // Focus changes switch the row's background, as handled in
                        // New_Edit_FocusChange.
                        New_Edit.FocusChange += New_Edit_FocusChange;
                        New_Btn.Click += (s, e) =>
                        {
                            New_Edit.Text = "";
                        };
                        // SelectData uses this Tag as the column name for the field's condition
                        // and as its dictionary key.
                        New_Edit.Tag = C1[1].ToString();
                    }
                }
                // The date row is shown only when this type has a date filter.
                if (DataTime_ColumnName == "")
                {
                    LayOut_DateTime.Visibility = ViewStates.Gone;
                }
                else
                {
                    LayOut_DateTime.Visibility = ViewStates.Visible;
                }
                // On the grid path, the grid's columns are refreshed for the new type, using the
                // same fallback rule as in OnCreate.
                if (IsGrid)
                {
                    if (GridView1 != null)
                    {
                        if (BillShowCSS_M_2 == "")
                        {
                            BillShowCSS_M_2 = BillShowCSS_M.Replace('&', '|').Replace(',', '|');
                        }
                        GridView1.SetDataGroidColumn(BillShowCSS_M_2);
                    }
                }
                DD_Check_SelectSql = "";
            }
            catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24256), NKWZLPCDSITfyQNXX6.vsHMfvwbmB(24272) + BillName, true); }
        }

        //选择单据类型选定事件
        private void BillType_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Choosing the trailing empty entry clears the type text, and SelectBillType then
            // returns at once, so the next query reports that no type is chosen.
            Edit_BillType.Text = BillTypes[e.Position];
            SelectBillType(BillTypes[e.Position]);
        }

        public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Highlights the grandparent TableRow of a filter field while it has focus; a view
            // tree of another shape fails the cast, and the catch ignores it.
            if (sender == null)
            {
                return;
            }
            try
            {
                EditText LE = (EditText)sender;
                TableRow relate = (TableRow)LE.Parent.Parent;
                if (LE.IsFocused)
                {
                    relate.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                }
                else
                {
                    relate.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                }
            }
            catch { }
        }
    }
}
