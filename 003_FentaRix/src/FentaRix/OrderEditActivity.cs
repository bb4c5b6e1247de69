/*
 * Lets the user reorder the master and slave controls of one order type and writes the new order
 * to two databases. OnCreate reads the order name from the intent and builds two draggable lists,
 * one per tab. BindData looks up the record ID in the shared XML DataSet and fills each list with
 * that record's control rows. Tapping a row opens OrderEditItemActivity for that control. Pressing
 * Back when either list reports IsChange shows a dialog, and one of its buttons calls SaveChanges.
 * SaveOrder writes positions in steps of ten, first to SQL Server and then to the local SQLite
 * database, each in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Mono.Data.Sqlite;
using FentaRix.OrderEdit;

namespace FentaRix
{
    /// <summary>
    /// 单据编辑页面
    /// </summary>
    [Activity(Label = "单据界面编辑")]
    public class OrderEditActivity : Activity
    {
        internal Boolean m_UseSetTitle = true;

        /// <summary>
        /// 字体大小
        /// </summary>
        private float m_FontSizeValue = 20;
        private TextView m_TextViewTitle;
        /// <summary>
        /// Filtered, sorted copy of the master control rows for the current record; BindData builds
        /// it and it feeds the master list adapter.
        /// </summary>
        private DataTable m_MasterTable;
        private DataTable m_SlaveTable;
        /// <summary>
        /// Draggable list for the master tab; its IsChange flag decides whether Back asks before
        /// leaving and whether SaveChanges writes this list.
        /// </summary>
        private DragListView m_MasterListView;
        private DragListView m_SlaveListView;
        private String[] m_ArrayValues;

        /// <summary>
        /// 单据记录ID
        /// </summary>
        private String m_StrRecordValue = "";
        /// <summary>
        /// 单据名称
        /// </summary>
        private String m_OrderNameValue = "";
        /// <summary>
        /// 前一页面传入的单据参数
        /// </summary>
        private String m_RecordNameValue = "";

        /// <summary>
        /// ID
        /// </summary>
        private int mintRecordIDNumber = -1;

        protected override void OnCreate(Bundle bundle)
        {
            ActivityCollector.Instance.AddActivity(this);

            base.OnCreate(bundle);

            //去除标题栏
            RequestWindowFeature(WindowFeatures.NoTitle);
            //设置主窗体的布局
            SetContentView(Resource.Layout.OrderEditFrm);

            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            m_FontSizeValue = 20.0f;

            //获取前一页面传进的参数
            this.m_RecordNameValue = this.Intent.GetStringExtra(DataScreeningID.Order);
            // GetStringExtra returns null when the extra is absent, so the caller must supply
            // OrderName or Trim throws here; this trimmed value is also the key BindData uses for
            // its lookup.
            this.m_OrderNameValue = this.Intent.GetStringExtra(DataScreeningID.OrderName).Trim();

            //设置标题
            this.Title = this.m_OrderNameValue + DataScreeningID.SingleEdit;
            // The same text goes to both the activity title and the layout's title view, because
            // the system title bar is removed above.
            FindViewById<TextView>(Resource.Id.New_OrderEditFrm_Title_TextView).Text = this.m_OrderNameValue + DataScreeningID.SingleEdit;


            //绑定监听
            FindViewById<Button>(Resource.Id.New_OrderEditFrm_BtnLeft).Click += BtnLeft_Click;

            // The lists are created in code rather than from the layout and are added to the tab
            // content layouts further down.
            this.m_MasterListView = new DragListView(this);
            this.m_SlaveListView = new DragListView(this);
            this.m_MasterListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
            this.m_SlaveListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);

            //获取控件
            TabHost tabHost = FindViewById<TabHost>(Resource.Id.OrderEditFrmTabHost);
            LinearLayout linearLayout1 = FindViewById<LinearLayout>(Resource.Id.OrderEditFrmMasterLinearLayout);
            LinearLayout linearLayout2 = FindViewById<LinearLayout>(Resource.Id.OrderEditFrmSalveLinearLayout);

            //其他设置
            tabHost.Setup();
            tabHost.SetBackgroundColor(Color.White);

            // Each tab's content is one of the two LinearLayouts fetched above; master is added
            // first, so it is tab index 0 and slave is index 1.
            TabHost.TabSpec tabs0 = tabHost.NewTabSpec(DataScreeningID.MasterName).SetIndicator(DataScreeningID.MasterTitle).SetContent(Resource.Id.OrderEditFrmMasterLinearLayout);
            TabHost.TabSpec tabs1 = tabHost.NewTabSpec(DataScreeningID.SlaveName).SetIndicator(DataScreeningID.SlaveTitle).SetContent(Resource.Id.OrderEditFrmSalveLinearLayout);
            //添加标头
            tabHost.AddTab(tabs0);
            tabHost.AddTab(tabs1);

            //设置标头的文字大小
            ViewGroup tw = tabHost.TabWidget;
            ((TextView)tw.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextSize(ComplexUnitType.Sp, 18);
            ((TextView)tw.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextSize(ComplexUnitType.Sp, 18);
            ((TextView)tw.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
            ((TextView)tw.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);

            // The master list goes into the master tab's layout and the slave list into the slave
            // tab's layout.
            linearLayout1.AddView(this.m_MasterListView);
            linearLayout2.AddView(this.m_SlaveListView);

            //自定义事件 - 点击
            this.m_MasterListView.ItemClick += this.MasterList_ItemClick;
            this.m_SlaveListView.ItemClick += this.SlaveList_ItemClick;

            //绑定数据
            BindData(this.m_OrderNameValue);
        }

        private void BindData(string strRecord)
        {
            // Takes the ID of the first row whose PFID equals the trimmed order name; if no row
            // matches, indexing [0] throws, so the name must exist in that table.
            this.m_StrRecordValue = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[DataScreeningID.Order_XML_Next].Select(DataScreeningID.PFID + " = '" + strRecord.Trim() + "'")[0][DataScreeningID.ID].ToString();

            m_MasterTable = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[DataScreeningID.OrderMasterControl];
            // The filter and sort are set on the shared global table's DefaultView and stay
            // applied there after this method returns.
            m_MasterTable.DefaultView.RowFilter = DataScreeningID.SelectCondition + this.m_StrRecordValue.Trim() + DataScreeningID.SelectCondition1;
            m_MasterTable.DefaultView.Sort = DataScreeningID.Sort;
            // ToTable copies only the filtered rows in sorted order, so later list changes do not
            // touch the global table.
            m_MasterTable = m_MasterTable.DefaultView.ToTable();

            m_SlaveTable = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[DataScreeningID.OrderSalveControl];
            m_SlaveTable.DefaultView.RowFilter = DataScreeningID.SelectCondition + this.m_StrRecordValue.Trim() + DataScreeningID.SelectCondition1;
            m_SlaveTable.DefaultView.Sort = DataScreeningID.Sort;
            m_SlaveTable = m_SlaveTable.DefaultView.ToTable();

            // Each adapter is tagged with its ControlType so that SaveOrder later knows which
            // table an item belongs to.
            m_MasterListView.Adapter = CreateDragListAdapter(m_MasterTable, ControlType.Master);
            m_SlaveListView.Adapter = CreateDragListAdapter(m_SlaveTable, ControlType.Slave);
        }

        private void BindListView(DataTable dt, ListView list, ControlType type)
        {
            List<OrderEditData> items = new List<OrderEditData>();
            foreach (DataRow row in dt.Rows)
            {
                OrderEditData newData = new OrderEditData();
                newData.ID = row[DataScreeningID.ID].ToString();
                newData.Text = row[DataScreeningID.ControlName].ToString();
                newData.OrderShow = Convert.ToBoolean(row[DataScreeningID.DisplayOrderNumber]);
                newData.CheckerShow = Convert.ToBoolean(row[DataScreeningID.DisplayChecker]);
                newData.ClearContent = Convert.ToBoolean(row[DataScreeningID.ClearButton]);
                newData.ContentIsNotNull = Convert.ToBoolean(row[DataScreeningID.ControlIsNotNull]);

                newData.FontSize = m_FontSizeValue;
                newData.Type = type;
                newData.IsLock = false;

                if (row[DataScreeningID.LockColumn].ToString().Trim() == DataScreeningID.Lock0 || row[DataScreeningID.LockColumn].ToString().Trim() == DataScreeningID.Lock1)
                {
                    newData.IsLock = true;
                }

                items.Add(newData);
            }

            OrderEditAdapter adapter = new OrderEditAdapter(this, items, m_UseSetTitle);
            adapter.ItemClick += new OrderEditItemClickHander(this.OnOrderEditItemClick);
            list.Adapter = adapter;
        }

        /// <summary>
        /// Turns each row into an OrderEditData in row order, so the list starts in the sort order
        /// BindData applied. Convert.ToBoolean throws on DBNull, so the four flag columns must be
        /// filled.
        /// </summary>
        private DragListAdapter CreateDragListAdapter(DataTable dt, ControlType type)
        {
            List<OrderEditData> items = new List<OrderEditData>();
            foreach (DataRow row in dt.Rows)
            {
                OrderEditData newData = new OrderEditData();
                newData.ID = row[DataScreeningID.ID].ToString();
                newData.Text = row[DataScreeningID.ControlName].ToString();
                newData.OrderShow = Convert.ToBoolean(row[DataScreeningID.DisplayOrderNumber]);
                newData.CheckerShow = Convert.ToBoolean(row[DataScreeningID.DisplayChecker]);
                newData.ClearContent = Convert.ToBoolean(row[DataScreeningID.ClearButton]);
                newData.ContentIsNotNull = Convert.ToBoolean(row[DataScreeningID.ControlIsNotNull]);

                newData.FontSize = m_FontSizeValue;
                newData.Type = type;
                newData.IsLock = false;

                // A row counts as locked when its trimmed lock column equals either Lock0 or
                // Lock1; any other value, including empty, leaves IsLock false.
                if (row[DataScreeningID.LockColumn].ToString().Trim() == DataScreeningID.Lock0 || row[DataScreeningID.LockColumn].ToString().Trim() == DataScreeningID.Lock1)
                {
                    newData.IsLock = true;
                }

                items.Add(newData);
            }

            DragListAdapter dragListAdapter = new DragListAdapter(this, items);
            // The adapter raises this event with the tapped OrderEditData as sender, and that is
            // what OnOrderEditItemClick expects.
            dragListAdapter.OrderEditItemClick += OnOrderEditItemClick;

            return dragListAdapter;
        }

        private void OnOrderEditItemClick(object sender, EventArgs e)
        {
            // Senders that are not OrderEditData, including null, are ignored, so a list tap whose
            // entry has another type opens nothing.
            if (sender != null && sender is OrderEditData)
            {
                OrderEditData oerderItemDate = (OrderEditData)sender;
                Intent intent = new Intent(this, typeof(OrderEditItemActivity));
                Bundle bundle = new Bundle();
                // The record ID, not the order name, is passed under the OrderName key.
                bundle.PutString(DataScreeningID.OrderName, m_StrRecordValue);
                bundle.PutString("OrderControlGUID", oerderItemDate.ID);
                bundle.PutString(DataScreeningID.RowName, oerderItemDate.Text);
                // ControlType is sent as its int value, so the receiving activity must cast it
                // back.
                bundle.PutInt("m_OrderType", (int)oerderItemDate.Type);

                intent.PutExtras(bundle);
                // The same bundle is attached to the intent as extras and is also passed as
                // StartActivity's options argument.
                StartActivity(intent, bundle);
            }
        }

        /// <summary>
        /// 当单击设备上的后退按键且列表顺序有改动时，弹出提示框
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Only the key-down Back event is checked, so each press is handled once and not again
            // on release.
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                if ((m_MasterListView.IsChange) || (m_SlaveListView.IsChange))
                {
                    User_Dialog Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    Dialog.SetMessage(DataScreeningID.CloseTab1);
                    Dialog.SetButton1(DataScreeningID.SureButton, new System.EventHandler(DialogSure_Click));
                    Dialog.SetButton2(DataScreeningID.NoButton, new System.EventHandler(DialogNo_Click));
                    Dialog.Show();

                    // Returning true consumes Back so the activity stays open until a dialog
                    // button is chosen; with no changes, the base call below closes it as usual.
                    return true;
                }
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Closes with a Canceled result and does not check IsChange, so unsaved reordering is
        /// dropped without a prompt.
        /// </summary>
        private void BtnLeft_Click(object sender, EventArgs e)
        {
            SetResult(Result.Canceled, Intent);
            Finish();
        }

        private void MasterList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The adapter's m_ArrayTitles entry at the tapped position is passed as sender;
            // navigation only happens when that entry is an OrderEditData.
            OnOrderEditItemClick(((DragListAdapter)m_MasterListView.Adapter).m_ArrayTitles[e.Position], null);
        }

        private void SlaveList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            OnOrderEditItemClick(((DragListAdapter)m_SlaveListView.Adapter).m_ArrayTitles[e.Position], null);
        }

        /// <summary>
        /// The first dialog button closes the activity without saving and without setting a result.
        /// </summary>
        private void DialogSure_Click(object sender, System.EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// The second dialog button saves both changed lists and then closes the activity with a
        /// Canceled result.
        /// </summary>
        private void DialogNo_Click(object sender, System.EventArgs e)
        {
            SaveChanges();

            SetResult(Result.Canceled, Intent);
            Finish();
        }

        private void ShowSaveSucceed()
        {
            // MessgeError is used here to show the success text, not an error.
            Global_Variables.FunctionSet.MessgeError(this, null, DataScreeningID.SaveSucceed, "", "", true);
        }

        /// <summary>
        /// Master and slave are saved by separate SaveOrder calls, each with its own transactions,
        /// so a failure in the slave save does not undo an already committed master save.
        /// </summary>
        private void SaveChanges()
        {
            if (m_MasterListView.IsChange)
            {
                List<OrderEditData> items = ((DragListAdapter)m_MasterListView.Adapter).Items;
                SaveOrder(items);
            }
            if (m_SlaveListView.IsChange)
            {
                List<OrderEditData> items = ((DragListAdapter)m_SlaveListView.Adapter).Items;
                SaveOrder(items);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a single-quoted SQL literal; for
        /// example, a value containing O'Neil becomes O''Neil. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes each item's new position to SQL Server and then to SQLite. Positions come from
        /// list order in steps of ten: items 0, 1 and 2 get 0, 10 and 20. The database connections
        /// must already be open, because BeginTransaction is called outside the try blocks and an
        /// exception there reaches the caller.
        /// </summary>
        private void SaveOrder(List<OrderEditData> items)
        {
            string str = "";
            string recordValue = EscapeSql(this.m_StrRecordValue.Trim());
            // One command is reused for every item; only its CommandText changes inside the loop.
            using (SqlCommand SqlCmd = new SqlCommand(str, Global_Variables.DataBaseConnection.SqlConn))
            {
                using (SqlTransaction Transaction = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction())
                {
                    SqlCmd.Transaction = Transaction;
                    try
                    {
                        int iP = 0;
                        foreach (var itemData in items)
                        {
                            string itemID = EscapeSql(itemData.ID);
                            switch (itemData.Type)
                            {
                                // A None item stops the whole save: the return leaves the using
                                // blocks without Commit, so earlier statements in this transaction
                                // are not committed, and the SQLite step below never runs.
                                case ControlType.None:
                                    Android.Widget.Toast.MakeText(this, DataScreeningID.ControlTypeMsg, ToastLength.Short).Show();
                                    return;
                                case ControlType.Master:
                                    // Each master item gets a batch of four statements built from
                                    // the stored fragments, filled with the escaped record ID, the
                                    // escaped item ID and the current position iP.
                                    str = DataScreeningID.UpdateOrderMaster_StartStr + recordValue + DataScreeningID.InsertOrderMaster_SelectStr + itemID + DataScreeningID.InsertOrderMaster_EndStr + System.Environment.NewLine;
                                    str = str + DataScreeningID.InsertOrderMaster_SelectStr2 + iP + DataScreeningID.InsertOrderMaster_SelectStr3 + recordValue + DataScreeningID.InsertOrderMaster_SelectStr + itemID + DataScreeningID.InsertOrderMaster_EndStr1 + System.Environment.NewLine;
                                    str = str + DataScreeningID.InsertOrderMaster_SelectStr4 + System.Environment.NewLine;
                                    str = str + DataScreeningID.InsertOrderMaster_SelectStr5 + itemID + DataScreeningID.InsertOrderMaster_SelectStr6 + iP + DataScreeningID.InsertOrderMaster_SelectStr6 + recordValue + DataScreeningID.InsertOrderMaster_SelectStr7 + System.Environment.NewLine;
                                    SqlCmd.CommandText = str;
                                    break;
                                case ControlType.Slave:
                                    // The slave batch reuses most of the master fragments and
                                    // differs only in its start, SelectStr2 and SelectStr5 parts.
                                    str = DataScreeningID.UpdateOrderSlave_StartStr + recordValue + DataScreeningID.InsertOrderMaster_SelectStr + itemID + DataScreeningID.InsertOrderMaster_EndStr + System.Environment.NewLine;
                                    str = str + DataScreeningID.InsertOrderSlave_SelectStr2 + iP + DataScreeningID.InsertOrderMaster_SelectStr3 + recordValue + DataScreeningID.InsertOrderMaster_SelectStr + itemID + DataScreeningID.InsertOrderMaster_EndStr1 + System.Environment.NewLine;
                                    str = str + DataScreeningID.InsertOrderMaster_SelectStr4 + System.Environment.NewLine;
                                    str = str + DataScreeningID.InsertOrderSlave_SelectStr5 + itemID + DataScreeningID.InsertOrderMaster_SelectStr6 + iP + DataScreeningID.InsertOrderMaster_SelectStr6 + recordValue + DataScreeningID.InsertOrderMaster_SelectStr7 + System.Environment.NewLine;
                                    SqlCmd.CommandText = str;
                                    break;
                            }
                            SqlCmd.ExecuteNonQuery();

                            // The position advances by ten after each item, so position values
                            // follow the item order in the list.
                            iP = iP + 10;
                        }
                        // Commits only after every item has succeeded, so SQL Server gets either
                        // all the new positions or none.
                        Transaction.Commit();
                    }
                    catch (SqlException ex)
                    {
                        // After a rollback the error is logged and shown, but the method goes on
                        // to the SQLite step, which may still run and show its success message.
                        Transaction.Rollback();
                        Log.Warn(DataScreeningID.DatabaseErrorOK, ex.Message); //记录日志
                        RunOnUiThread(() => Global_Variables.FunctionSet.MessgeError(this, ex, "", DataScreeningID.DatabaseErrorOK, "", true));
                    }
                    catch (Exception ex)
                    {
                        Transaction.Rollback();
                        Log.Warn(DataScreeningID.DatabaseErrorOK, ex.Message); //记录日志
                        RunOnUiThread(() => Global_Variables.FunctionSet.MessgeError(this, ex, "", DataScreeningID.DatabaseErrorOK, "", true));
                    }
                }
            }
            // Repeats the position update in the local SQLite database, using the same list order
            // and step of ten, in a separate transaction.
            using (SqliteTransaction Transaction = Global_Variables.DataBaseConnection.SqliteConnXML.BeginTransaction())
            {
                try
                {
                    using (SqliteCommand Cmd = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConnXML))
                    {
                        int iP = 0;
                        foreach (var itemData in items)
                        {
                            string itemID = EscapeSql(itemData.ID);
                            switch (itemData.Type)
                            {
                                case ControlType.None:
                                    Android.Widget.Toast.MakeText(this, DataScreeningID.ControlTypeMsg, ToastLength.Short).Show();
                                    return;
                                case ControlType.Master:
                                    // SQLite gets a single statement per item, ending with EndStr2
                                    // instead of the multi-statement batch sent to SQL Server.
                                    Cmd.CommandText = DataScreeningID.InsertOrderMaster_SelectStr2 + iP + DataScreeningID.InsertOrderMaster_SelectStr3 + recordValue + DataScreeningID.InsertOrderMaster_SelectStr + itemID + DataScreeningID.InsertOrderMaster_EndStr2;
                                    break;
                                case ControlType.Slave:
                                    Cmd.CommandText = DataScreeningID.InsertOrderSlave_SelectStr2 + iP + DataScreeningID.InsertOrderMaster_SelectStr3 + recordValue + DataScreeningID.InsertOrderMaster_SelectStr + itemID + DataScreeningID.InsertOrderMaster_EndStr2;
                                    break;
                            }
                            Cmd.ExecuteNonQuery();

                            iP = iP + 10;
                        }
                        Transaction.Commit();

                        // The success message is shown only after the SQLite commit; the SQL
                        // Server result has no effect on it.
                        RunOnUiThread(() => ShowSaveSucceed());
                    }
                }
                catch (SqliteException ex)
                {
                    // A failure here rolls back only the SQLite changes; positions already
                    // committed to SQL Server above stay as they are.
                    Transaction.Rollback();
                    Log.Warn(DataScreeningID.DatabaseErrorOK, ex.Message); //记录日志
                    RunOnUiThread(() => Global_Variables.FunctionSet.MessgeError(this, ex, "", DataScreeningID.DatabaseErrorOK, "", true));
                }
                catch (Exception ex)
                {
                    Transaction.Rollback();
                    Log.Warn(DataScreeningID.DatabaseErrorOK, ex.Message); //记录日志
                    RunOnUiThread(() => Global_Variables.FunctionSet.MessgeError(this, ex, "", DataScreeningID.DatabaseErrorOK, "", true));
                }
            }
        }
    }
}
