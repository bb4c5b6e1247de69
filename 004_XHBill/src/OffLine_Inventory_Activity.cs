/*
 * Shows a list of bills stored in the local system SQLite database and lets the user open, create
 * and remove them. OnCreate reads table names and SQL text from the first row of a shared XML
 * message table and falls back to resource strings for any that are missing. It creates the bill
 * and detail tables when a scalar check returns 0, then wires the buttons and list. Rows are
 * loaded by btnBill_OnClick, which runs each time the window gains focus and after a bill is
 * created. The handlers index dt, the adapter list and the clicked item by the same position, so
 * these must stay aligned.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Database;
using System.Data;
using System.Collections.Generic;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.Util;
using Android.Database.Sqlite;
using Android.Views;
using Android.Runtime;
using Android.Content.Res;


namespace XH_Bill
{
    /// <summary>
    /// Activity for the bill list. Its private fields hold the configuration that OnCreate reads,
    /// and every handler uses it.
    /// </summary>
    [Activity(Label = "离线盘点")]
    public class OffLine_Inventory_Activity : Activity
    {
        /// <summary>
        /// Date field. Typing is blocked, so the value can only change through the picker dialog
        /// opened by DateTime_OnClick.
        /// </summary>
        private TextView BillDate;
        private Button BillBtn;
        private Button BillBtnCreate;
        private ListView listView;
        /// <summary>
        /// Display names of the bill types offered in the create dialog. Index i matches row i of
        /// dt_Bill, which BillList_ItemClick relies on.
        /// </summary>
        private string[] mSort;
        /// <summary>
        /// Rows of the bill table currently shown. It is replaced on every refresh and trimmed by
        /// the long-press handler.
        /// </summary>
        private DataTable dt = new DataTable();
        /// <summary>
        /// Bill type rows loaded by csBillTypeSQL. They are loaded only while this table has no
        /// rows, so the types are fetched once per activity after the first non-empty result.
        /// </summary>
        private DataTable dt_Bill = new DataTable();
        /// <summary>
        /// Query that lists bill types. It comes only from the XML message, and no resource
        /// fallback is applied to it.
        /// </summary>
        private string csBillTypeSQL = "";
        /// <summary>
        /// Column in dt_Bill used as the display name of a bill type. The resource value is kept if
        /// the XML read stops before reaching it.
        /// </summary>
        private string csBillName = Application.Context.Resources.GetString(Resource.String.str107);
        /// <summary>
        /// Column in dt_Bill holding the bill type code. The code is used both in the duplicate
        /// check and in the inserted row.
        /// </summary>
        private string csBillCodeField = Application.Context.Resources.GetString(Resource.String.str108);
        private string csBillTableName = Application.Context.Resources.GetString(Resource.String.str100);
        private string csInvTableName = Application.Context.Resources.GetString(Resource.String.str101);
        private string csBillUIName = "";
        private string csBillDate = "";
        private string csBillTableCreateSQL = "";
        private string csInvTableCreateSQL = "";
        /// <summary>
        /// Static, so the column list is shared by every instance of this activity. It is rebuilt
        /// in OnCreate and on each refresh.
        /// </summary>
        public static List<string> ShowList = new List<string>();

        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Runs before base.OnCreate and before the layout is set.
            OffLine_Inventory_CS.OffLine_Inventory_OnCreate(this);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OffLine_Inventory);
            this.RequestedOrientation = ScreenOrientation.Portrait;
            try
            {
                #region 获取传值
                // All reads come from row 0 of the table named by str55. If any read throws, the
                // empty catch skips the rest: fields assigned before the failure keep their new
                // values, and later fields keep their initial values.
                try
                {
                    csBillDate = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str56)].ToString();
                    csBillUIName = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str57)].ToString();
                    csBillTableName = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str58)].ToString();
                    csInvTableName = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str70)].ToString();//盘点表
                    csBillTypeSQL = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str65)].ToString();
                    csBillTableCreateSQL = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str66)].ToString();
                    csInvTableCreateSQL = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str64)].ToString();
                    csBillCodeField = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str75)].ToString();
                    csBillName = CommonVariable.DataSet_XML_Message.Tables[Resources.GetString(Resource.String.str55)].Rows[0][Resources.GetString(Resource.String.str78)].ToString();
                }
                catch
                {
                }
                #endregion
                #region 关联UI
                BillDate = FindViewById<TextView>(Resource.Id.OffLine_Text);
                BillBtn = FindViewById<Button>(Resource.Id.OffLine_Btn);
                BillBtnCreate = FindViewById<Button>(Resource.Id.OffLine_Btn_Create);
                listView = FindViewById<ListView>(Resource.Id.OffLine_ListView);
                (BillBtn).SetTextColor(CommonVariable.EditTextColor);
                (BillBtnCreate).SetTextColor(CommonVariable.EditTextColor);
                listView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                BillDate.SetCursorVisible(false);
                BillDate.SetTextColor(CommonVariable.EditTextColor);
                BillDate.InputType = Android.Text.InputTypes.Null;
                // The date is written with the str39 format. DateTime_OnClick later parses it back
                // with Convert.ToDateTime, so the format must stay parseable.
                BillDate.Text = System.DateTime.Today.ToString(Resources.GetString(Resource.String.str39));
                // Focus can open the picker as well as a click, because the field accepts no typed
                // input.
                this.BillDate.FocusChange += new EventHandler<View.FocusChangeEventArgs>(DateTime_FocusChange);
                this.BillDate.Click += new EventHandler(DateTime_OnClick);
                #endregion
                #region 校验配置建表
                // Fallbacks for empty configuration values. A missing column throws and lands in
                // the catch above, while an empty value is replaced here.
                if (csBillDate == "")
                {
                    csBillDate = Resources.GetString(Resource.String.str80);
                }
                if (csBillTableName == "")
                {
                    csBillTableName = Resources.GetString(Resource.String.str100);
                }
                if (csInvTableName == "")
                {
                    csInvTableName = Resources.GetString(Resource.String.str101);
                }

                //获取配置表单头和明细表设置
                if (System.Convert.ToInt32(Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.System,
                    GlobalString.SQLStatement.SYSStaff_Get_BillSQL_Select + this.csBillTableName + GlobalString.SQLStatement.Common_SQL_EndString,
                    true, 60, false, true)) == 0)
                {
                    // The bill table is created before the detail table. Neither statement runs
                    // when the check returned anything other than 0.
                    if (this.csBillTableCreateSQL == "")
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.System,
                            Resources.GetString(Resource.String.str77),
                            true, 60, false, true);
                    }
                    else
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.System,
                            this.csBillTableCreateSQL,
                            true, 60, false, true);
                    }
                    if (this.csInvTableCreateSQL == "")
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.System,
                            Resources.GetString(Resource.String.str102),
                            true, 60, false, true);
                    }
                    else
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.System,
                            this.csInvTableCreateSQL,
                            true, 60, false, true);
                    }
                }

                #endregion
                #region 单头数据
                // dt is still the empty table from its initializer, so this adapter starts with no
                // rows. The first real load comes from OnWindowFocusChanged calling the refresh
                // handler.
                List<GridViewType> l = new List<GridViewType>();
                for (int di = 0; di < this.dt.Rows.Count; di++)
                {
                    GridViewType g = new GridViewType();
                    g.SourceRow = this.dt.Rows[di];
                    l.Add(g);
                }

                // Without a UI name, three fixed resource captions are shown. Otherwise the column
                // list comes from the named UI configuration.
                if (csBillUIName == "")
                {
                    ShowList.Clear();
                    ShowList.Add(Resources.GetString(Resource.String.str81));
                    ShowList.Add(Resources.GetString(Resource.String.str82));
                    ShowList.Add(Resources.GetString(Resource.String.str83));
                }
                else
                {
                    ShowList = Global_Variables.FunctionSet.Get_ShowColumnList(this, csBillUIName, false);
                }
                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.OffLine_Inventory_linearLayout10), -100);
                // The adapter keeps this list of row wrappers. The long-press handler later
                // removes items from it through GoodsList.
                GridViewAdapter adapter = new GridViewAdapter(this, "", "", l, ShowList, false, false, false);
                // Adds the global text size setting to the adapter's default label size.
                adapter.Lab_TextSize = adapter.Lab_TextSize + CommonVariable.System_TextSize;
                listView.Adapter = adapter;
                #endregion
                #region  按钮事件

                //列表刷新
                this.BillBtn.Click += btnBill_OnClick;
                //新建按钮
                this.BillBtnCreate.Click += btnBillCreate_OnClick;
                //长按删除 
                this.listView.ItemLongClick += btnBill_OnLongClick;
                //列表打开
                this.listView.ItemClick += btnBillDown_OnClick;
                #endregion
            }
            catch (System.Exception ex)
            {
                // Any failure in setup is reported through the shared error dialog, and the
                // activity stays open.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", Resources.GetString(Resource.String.str103), Resources.GetString(Resource.String.Global_MSGTitle), true);
            }
        }

        /// <summary>
        /// Refreshes the list whenever the window regains focus. This covers first display,
        /// returning from the goods screen and closing a dialog.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            if (hasFocus)
            {
                BillBtn.CallOnClick();
            }
        }

        #region 列表查询按钮事件
        //打开单据
        private void btnBillDown_OnClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            try
            {
                // Reads the bill number, UI name and type from the clicked row's underlying
                // DataRow. Each value is passed to the next activity under the same resource key
                // that names its column.
                string sBillNo = ((GridViewAdapter)(this.listView.Adapter))[e.Position].SourceRow[Resources.GetString(Resource.String.str104)].ToString();
                string sBillUIName = ((GridViewAdapter)(this.listView.Adapter))[e.Position].SourceRow[Resources.GetString(Resource.String.str105)].ToString();//获取单据名称
                string sBilltype = ((GridViewAdapter)(this.listView.Adapter))[e.Position].SourceRow[Resources.GetString(Resource.String.str106)].ToString();//获取单据类型
                Intent int_Act = new Intent(this, typeof(OffLine_Inventory_Goods_Activity));
                Bundle bundle = new Bundle();

                bundle.PutString(Resources.GetString(Resource.String.str105), sBillUIName);
                bundle.PutString(Resources.GetString(Resource.String.str104), sBillNo);
                bundle.PutString(Resources.GetString(Resource.String.str106), sBilltype);
                int_Act.PutExtras(bundle);
                // The same bundle is attached as extras and also given as the options argument.
                StartActivity(int_Act, bundle);
            }
            catch (System.Exception ex)
            {
                // A failure to read the row or start the activity is reported with the str84
                // message.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", Resources.GetString(Resource.String.str84), Resources.GetString(Resource.String.Global_MSGTitle), true);
            }

        }

        /// <summary>
        /// 长按列表删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBill_OnLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Asks for confirmation first. Only the first dialog button changes anything, and the
            // second button's empty handler just closes the dialog.
            try
            {
                User_Dialog msg = new User_Dialog(this, Resource.Style.MyDialog);
                msg.SetTitle(Resources.GetString(Resource.String.str3));
                msg.SetMessage(Resources.GetString(Resource.String.str85));
                msg.SetButton1(Resources.GetString(Resource.String.str6), delegate
                {
                    try
                    {
                        // e.Position is captured from the long press. The delete therefore targets
                        // that row even if the list changes while the dialog is open.
                        string sBillNo = ((GridViewAdapter)(this.listView.Adapter))[e.Position].SourceRow[Resources.GetString(Resource.String.str104)].ToString();

                        // Statements run on the detail table first and then the bill table, both
                        // keyed by the bill number. Single quotes are doubled so a bill number
                        // such as A'1 becomes A''1 inside the SQL literal.
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.System, Resources.GetString(Resource.String.str11) + this.csInvTableName + Resources.GetString(Resource.String.str86) + sBillNo.Replace("'", "''") + GlobalString.SQLStatement.Common_SQL_EndString, true, 60, false, true);
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.System, Resources.GetString(Resource.String.str11) + this.csBillTableName + Resources.GetString(Resource.String.str86) + sBillNo.Replace("'", "''") + GlobalString.SQLStatement.Common_SQL_EndString, true, 60, false, true);
                        // Removing the row at the same position from dt and from the adapter's
                        // GoodsList keeps the two aligned without reloading. NotifyDataSetChanged
                        // then redraws the list.
                        this.dt.Rows.RemoveAt(e.Position);//删除数据源中的数据
                        ((GridViewAdapter)(this.listView.Adapter)).GoodsList.RemoveAt(e.Position);//删除列表中的数据
                        ((BaseAdapter)(this.listView.Adapter)).NotifyDataSetChanged();//数据源修改之后传到adapter中

                    }
                    catch (System.Exception ex)
                    {
                        // A failure in either statement stops before the in-memory removal, so the
                        // list keeps the row.
                        Global_Variables.FunctionSet.MessgeError(this, ex, "", Resources.GetString(Resource.String.str87), Resources.GetString(Resource.String.Global_MSGTitle), true);
                    }

                });
                msg.SetButton2(Resources.GetString(Resource.String.str8), delegate
                {
                });
                msg.Show();
            }
            catch (System.Exception ex)
            {
                // Reports failures in building or showing the confirmation dialog.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", Resources.GetString(Resource.String.str88), Resources.GetString(Resource.String.Global_MSGTitle), true);
            }
        }
        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBill_OnClick(object sender, EventArgs e)
        {
            // Reloads the whole list. It disposes the old table and adapter, rebuilds the column
            // list, refills dt with the str17 query on the bill table, and installs a new adapter.
            try
            {
                // The cast assumes the adapter set in OnCreate or by an earlier refresh is a
                // GridViewAdapter.
                if (this.dt != null)
                {
                    this.dt.Dispose();
                    ((GridViewAdapter)(this.listView.Adapter)).Dispose();
                    if (this.csBillUIName == "")
                    {
                        ShowList.Clear();
                        ShowList.Add(Resources.GetString(Resource.String.str81));
                        ShowList.Add(Resources.GetString(Resource.String.str82));
                        ShowList.Add(Resources.GetString(Resource.String.str83));
                    }
                    else
                    {
                        ShowList = Global_Variables.FunctionSet.Get_ShowColumnList(this, csBillUIName, false);
                    }
                }
                // Replaces dt entirely, so any rows removed in memory are re-read from the
                // database.
                this.dt = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.System, Resources.GetString(Resource.String.str17) + this.csBillTableName, true, "", 60, false, true);

                List<GridViewType> l = new List<GridViewType>();
                for (int di = 0; di < this.dt.Rows.Count; di++)
                {
                    GridViewType g = new GridViewType();
                    g.SourceRow = this.dt.Rows[di];
                    l.Add(g);
                }
                // A fresh adapter is built on each refresh rather than reused.
                GridViewAdapter adapter = new GridViewAdapter(this, "", "", l, ShowList, false, false, false);
                adapter.Lab_TextSize = adapter.Lab_TextSize + CommonVariable.System_TextSize;
                listView.Adapter = adapter;

            }
            catch (System.Exception ex)
            {
                // This error dialog has an empty title, unlike the other handlers.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", Resources.GetString(Resource.String.str89), "", true);
            }
        }
        #endregion
        #region 新建按钮
        private void btnBillCreate_OnClick(object sender, EventArgs e)
        {
            try
            {
                // dt_Bill and mSort are built only while dt_Bill is empty. A query that returns no
                // rows is therefore retried on every press, and the dialog then shows an empty
                // list.
                if (this.dt_Bill.Rows.Count == 0)
                {
                    //加载单据数据源
                    this.dt_Bill = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.System, this.csBillTypeSQL, true, "", 60, false, true);
                    mSort = new string[this.dt_Bill.Rows.Count];
                    for (int bi = 0; bi < this.dt_Bill.Rows.Count; bi++)
                    {
                        // Each entry is the display-name column of the matching type row, so a
                        // list position maps directly to a dt_Bill row.
                        mSort[bi] = this.dt_Bill.Rows[bi][this.csBillName].ToString();
                    }
                }

                User_Dialog msg = new User_Dialog(this, Resource.Style.MyDialog);
                msg.SetTitle(Resources.GetString(Resource.String.str90));
                // Picking an entry calls BillList_ItemClick with that entry's position in mSort.
                msg.SetListView_CheckBox(mSort, new EventHandler<AdapterView.ItemClickEventArgs>(BillList_ItemClick), false, false, true);
                // The single button only closes the dialog.
                msg.SetButton1(Resources.GetString(Resource.String.Global_ButtonTextCancel), delegate
                {
                });
                msg.Show();
            }
            catch (System.Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", Resources.GetString(Resource.String.str91), Resources.GetString(Resource.String.Global_MSGTitle), true);
            }

        }

        //确定新建界面
        private void BillList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Negative positions are ignored. For a valid pick the handler counts existing bills
            // of that type, inserts a new one only when the count is 0, and then refreshes.
            if (e.Position > -1)
            {
                string mSQLStatement = "";
                // Counting query on the bill table for the selected type code, with single quotes
                // doubled.
                mSQLStatement = Resources.GetString(Resource.String.str109) + this.csBillTableName + Resources.GetString(Resource.String.str110) + this.dt_Bill.Rows[e.Position][this.csBillCodeField].ToString().Replace("'", "''") + GlobalString.SQLStatement.Common_SQL_EndString;
                int iCount = -1;
                try
                {
                    // Any failure in the count query sets iCount to 0, so the code goes on to the
                    // insert.
                    iCount = System.Convert.ToInt32(Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.System, mSQLStatement, true, 60, false, true));
                }
                catch
                {
                    iCount = 0;
                }
                if (iCount > 0)
                {
                    // Shows a message built from str111, the type name and str112, and no row is
                    // inserted.
                    Global_Variables.FunctionSet.MessgeError(this, null, Resources.GetString(Resource.String.str111) + this.dt_Bill.Rows[e.Position][this.csBillName].ToString() + Resources.GetString(Resource.String.str112), "", "", true);
                }
                else
                {
                    // The insert text is assembled from resource fragments. Values come in two
                    // groups: the current time in the str115 format with CommonVariable.OpenName,
                    // then the type code and type name with quotes doubled, and str29 closes the
                    // statement.
                    mSQLStatement = Resources.GetString(Resource.String.str94) + this.csBillTableName + Resources.GetString(Resource.String.str95);
                    mSQLStatement += Resources.GetString(Resource.String.str113);
                    mSQLStatement += Resources.GetString(Resource.String.str114);
                    mSQLStatement = mSQLStatement + GlobalString.SQLStatement.Common_SQL_EndString + System.DateTime.Now.ToString(Resources.GetString(Resource.String.str115)) + Resources.GetString(Resource.String.str26) + CommonVariable.OpenName + Resources.GetString(Resource.String.str96);
                    mSQLStatement = mSQLStatement + GlobalString.SQLStatement.Common_SQL_EndString + this.dt_Bill.Rows[e.Position][this.csBillCodeField].ToString().Replace("'", "''") + Resources.GetString(Resource.String.str26) + this.dt_Bill.Rows[e.Position][this.csBillName].ToString().Replace("'", "''") + Resources.GetString(Resource.String.str96);
                    mSQLStatement += Resources.GetString(Resource.String.str29);
                    // A failed insert is not caught here, so the refresh below is skipped.
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.System, mSQLStatement, true, 60, false, true);
                }

                // Reloads the list so a new bill appears at once.
                BillBtn.CallOnClick();
            }
        }
        #endregion
        #region 控件内容编辑方法
        //点击选择控件的值，不能直接手输，不然会有异常
        private bool datatimeValue = true;
        /// <summary>
        /// The first focus gain only clears datatimeValue and does not open the picker. Every later
        /// focus gain opens it, and a click opens it regardless of the flag.
        /// </summary>
        public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Ignores events that have no sender view.
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus)
            {
                if (!datatimeValue)
                {
                    this.DateTime_OnClick(sender, e);
                }
                this.datatimeValue = false;
            }
        }

        /// <summary>
        /// Hides the soft keyboard, then shows a date picker seeded from the field's current text.
        /// The first button cancels, the second writes today's date, and the third writes the
        /// picked date, both in the str39 format.
        /// </summary>
        public void DateTime_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The sender must be an EditText. If this cast or the date parse throws, the empty
                // catch means no dialog appears and the text stays unchanged.
                EditText EDate = (EditText)sender;
                // 隐藏软键盘
                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(EDate.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                imm.Dispose();
                DatePicker NewDataPicker = new DatePicker(this);
                // Only the spinner-style picker is used, with the calendar view hidden.
                NewDataPicker.CalendarViewShown = false;

                // Parses the text with the current culture. The text must be readable as a date,
                // for example the today value written in OnCreate.
                NewDataPicker.DateTime = System.Convert.ToDateTime(EDate.Text);

                User_Dialog msg = new User_Dialog(this, Resource.Style.MyDialog);
                msg.SetTitle(Resources.GetString(Resource.String.str97));
                msg.SetMessageView(NewDataPicker);
                msg.SetButton1(Resources.GetString(Resource.String.Global_ButtonTextCancel), delegate
                {
                });
                msg.SetButton2(Resources.GetString(Resource.String.str98), delegate
                {
                    // Writes today's date and ignores the picker's value.
                    EDate.Text = System.DateTime.Today.ToString(Resources.GetString(Resource.String.str39));
                });
                msg.SetButton3(Resources.GetString(Resource.String.str99), delegate
                {
                    // Writes the picker's date in the same format as OnCreate, so the next open
                    // can parse it again.
                    EDate.Text = NewDataPicker.DateTime.ToString(Resources.GetString(Resource.String.str39));
                });
                msg.Show();
            }
            catch
            {
            }
        }
        #endregion
    }
}
