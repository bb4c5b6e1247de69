/*
 * Builds the main menu screen. It wires menu labels, menu images, titles, a list and a grid to
 * click handlers, and may hold wake and Wi-Fi locks. It also registers a broadcast receiver and
 * starts a background task that loads settings. SyncTableRows keeps per-bill-type button counters
 * in step between a SQLite table and the in-memory XML message dataset. It writes those changes
 * through Sqlite_UpdateDataRow, which builds a parameterized UPDATE from the non-null columns of a
 * row.
 */
using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using Android.Content.PM;
using FentaRix;
using XH_Bill;
using XH_Login;
using Android.Net.Wifi;
using Android.Views.InputMethods;
using Android.Graphics;


namespace XH_Login
{
    [Activity(Label = "Main2018")]
    public partial class Main_Frm : Activity
    {
        /// <summary>
        /// Stays null until a back key press is recorded, so a first press can be told apart from a
        /// quick second one.
        /// </summary>
        public DateTime? lastBackKeyDownTime = null;
        protected GridView GridView1;
        protected ListView ListView1;
        protected TextView LeftTitle;
        protected TextView RightTitle;
        protected TextView Main_state;

        protected TextView MenuTxt1;
        protected TextView MenuTxt2;
        protected TextView MenuTxt3;
        protected TextView MenuTxt4;

        protected ImageView MenuImageView1;
        protected ImageView MenuImageView2;
        protected ImageView MenuImageView3;
        protected ImageView MenuImageView4;

        protected ImageView MenuImageViewCore;


        ProgressDialog progressDialog;
        ReGO_broadcastreceiver receiver;
        /// <summary>
        /// Static, so one value is shared by every instance of this activity.
        /// </summary>
        public static bool isBackground = false;
        public WifiManager.WifiLock mWifiLock;
        public PowerManager.WakeLock mWakeLock;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The login dialog is shown before base.OnCreate and before the layout is set.
            LoginDialogs.DialogHelper.ShowDialog(this);

            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Main_layout2018);
            // Locks this activity to portrait.
            RequestedOrientation = ScreenOrientation.Portrait;//指定此Activity是竖屏方式
   
            // Must be set before SyncTableRows runs, because that method does nothing while
            // IsReady is false.
            IsReady = true;
            // A failed view lookup is swallowed here. The field then stays null, and the event
            // subscriptions further down would throw.
            try
            {
                Main_state = FindViewById<TextView>(Resource.Id.Main_State);
                GridView1 = FindViewById<GridView>(Resource.Id.Main_centerGView);
                ListView1 = FindViewById<ListView>(Resource.Id.Main_centerLView);
                LeftTitle = FindViewById<TextView>(Resource.Id.Main_LeftTitle);
                RightTitle = FindViewById<TextView>(Resource.Id.Main_RightTitle);

                MenuTxt1 = FindViewById<TextView>(Resource.Id.Main_djgltxt);
                MenuTxt2 = FindViewById<TextView>(Resource.Id.Main_djzxtxt);
                MenuTxt3 = FindViewById<TextView>(Resource.Id.Main_bbcytxt);
                MenuTxt4 = FindViewById<TextView>(Resource.Id.Main_xtsztxt);

                MenuImageView1 = FindViewById<ImageView>(Resource.Id.djglpng);
                MenuImageView2 = FindViewById<ImageView>(Resource.Id.djzxpng);
                MenuImageView3 = FindViewById<ImageView>(Resource.Id.bbcypng);
                MenuImageView4 = FindViewById<ImageView>(Resource.Id.xtszpng);

                MenuImageViewCore = FindViewById<ImageView>(Resource.Id.cycdpng);

                ListView1.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                GridView1.SetSelector(Resource.Drawable.CSS_ListView_Selector);
            }
            catch
            {
            }

            try
            {
                // The activity registers itself globally only if it implements IMainActivity. The
                // dormancy check below depends on that registration.
                if (this is IMainActivity)
                {
                    Global_Variables.IMain = (IMainActivity)this;
                }

                // Reads a file named by a decoded prefix plus the configured database name. Any
                // failure leaves PendingText unchanged.
                PendingText = Global_Variables.FunctionSet.ReadFileTxt(this, SecureResources.ResourceStrings.DecodeString(5478) + Global_Variables.Struct_SqlMessage.Sql_DataBase, "", "");

    
            }
            catch
            {
            }
            // On a PDA the state label is replaced with a fixed caption.
            if (Global_Variables.CommonVariable.System_IsPDA)
            {
                Main_state.Text = "业务选项";
            }

            MenuTxt1.Click += new EventHandler(OnMenuTextClick);
            MenuTxt2.Click += new EventHandler(OnMenuTextClick);
            MenuTxt3.Click += new EventHandler(OnMenuTextClick);
            MenuTxt4.Click += new EventHandler(OnMenuTextClick);



            // Each image carries the text of its matching menu label as its Tag, so
            // OnMenuImageClick can treat an image click like a label click. These tags copy
            // whatever the labels hold at this point.
            MenuImageView1.Tag = MenuTxt1.Text;
            MenuImageView2.Tag = MenuTxt2.Text;
            MenuImageView3.Tag = MenuTxt3.Text;
            MenuImageView4.Tag = MenuTxt4.Text;
            // The core image has no label, so it gets a fixed tag string instead.
            MenuImageViewCore.Tag = "离线□云单缓存";

            MenuImageView1.Click += new EventHandler(OnMenuImageClick);
            MenuImageView2.Click += new EventHandler(OnMenuImageClick);
            MenuImageView3.Click += new EventHandler(OnMenuImageClick);
            MenuImageView4.Click += new EventHandler(OnMenuImageClick);
            MenuImageViewCore.Click += new EventHandler(OnMenuImageClick);


            LeftTitle.Click += new EventHandler(OnTitleClick);
            RightTitle.Click += new EventHandler(OnTitleClick);


            ListView1.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(OnListItemClick);
            GridView1.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(OnGridItemClick);

            try
            {
                if (Global_Variables.IMain != null)
                {
                    // Wake and Wi-Fi locks are taken only when IsNotDormancy returns false.
                    // Nothing is taken when IMain was never set.
                    if (Global_Variables.IMain.IsNotDormancy(this) == false)
                    {
                        try
                        {
                            AcquireWakeLock();

                            AcquireWifiLock();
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

            try
            {
                // The receiver listens only for the single custom action added here.
                IntentFilter intentFilter = new IntentFilter();
                intentFilter.AddAction("com.XH_NET.ConnectHighVoltage");
                receiver = new ReGO_broadcastreceiver();
                this.RegisterReceiver(receiver, intentFilter);
            }
            catch
            {
            }


            try
            {
                // The host owns the task. LoadSettings runs as the background step, and
                // OnTaskCompleted runs when the task finishes. Progress updates go to a handler
                // that does nothing. IsWaitShow is set before Execute.
                BackgroundTaskHost host = new BackgroundTaskHost();
                host.Owner = this;
                host._Task = new Generic_Int_Task(this, true, false);
                host._Task.IsWaitShow = true;
                host._Task.Event_RunInBackground += new EventHandler(host.LoadSettings);
                host._Task.Event_PostExecute_Event += new EventHandler(host.OnTaskCompleted);
                host._Task.Event_PublishProgress_Event += new EventHandler(ClickHandlers.Instance.HandleNoOp1);

                host._Task.Execute();
                // This tag is set after the task has been started.
                GridView1.Tag = "IsNotUpdateData";

            }
            catch
            {
            }
        }

        /// <summary>
        /// Only runs when the device is not a PDA and IsReady is true. Any exception is reported
        /// through MessgeError instead of being thrown.
        /// </summary>
        private void SyncTableRows(string BillType)
        {
            try
            {
                if (!Global_Variables.CommonVariable.System_IsPDA && IsReady)
                {
                    string Sql = "";
                    // Quotes in BillType are doubled, and null is treated as an empty string.
                    string Sql_SelectCount = "Select Count(*) Count From BillButtonType Where BillType='" + (BillType ?? "").Replace("'", "''") + "'";
                    // If no counter row exists yet, one is inserted with every counter at 0. No
                    // syncing happens on that call.
                    if (Convert.ToInt32(Global_Variables.FunctionSet.ExecuteScalar(null, Sql_SelectCount)) == 0)
                    {
                        Sql = "INSERT INTO BillButtonType(BillType,Message_ZT_Num,Query_ZT_Num,Message_KJ_Num,Query_KJ_Num,Message_X_Num,Query_X_Num,Message_Code_Num,Query_Code_Num,Message_BC_Num)";
                        Sql += "select '" + (BillType ?? "").Replace("'", "''") + "' AS BillType,0 AS Message_ZT_Num,0 AS Query_ZT_Num,0 AS Message_KJ_Num,0 AS Query_KJ_Num,0 AS Message_X_Num,0 AS Query_X_Num,0 AS Message_Code_Num,0 AS Query_Code_Num,0 AS Message_BC_Num";
                        Global_Variables.FunctionSet.ExecuteNonQuery(null, Sql);
                    }
                    else
                    {
                        // Unlike the count query, BillType is appended here as it stands.
                        string lsSQL = SecureResources.ResourceStrings.DecodeString(6264) + BillType;
                        DataTable dtButton = Global_Variables.FunctionSet.ExecuteFill(null, lsSQL);
                        foreach (DataRow ls_Row in dtButton.Rows)
                        {
                            // The new row starts with every column DBNull. Only the columns copied
                            // below get values, so Sqlite_UpdateDataRow writes only those.
                            DataRow ls_SaveRow = dtButton.NewRow();
                            // Finds the in-memory row of table BillType with the same Message1 and
                            // BillNo, with quotes doubled in both values.
                            DataRow[] dr = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[BillType].Select("Message1='" + Convert.ToString(ls_Row["Message1"]).Replace("'", "''") + "' And BillNo='" + Convert.ToString(ls_Row["BillNo"]).Replace("'", "''") + "'");
                            if (dr.Length > 0)
                            {
                                // Each of the six decoded column names is copied only when the
                                // source value is neither DBNull nor null. The value goes both
                                // into the in-memory row and into the row that gets saved.
                                foreach (int columnId in new int[] { 6364, 6382, 6398, 6416, 6434, 6452 })
                                {
                                    string column = SecureResources.ResourceStrings.DecodeString(columnId);
                                    if (ls_Row[column] != System.DBNull.Value && ls_Row[column] != null)
                                    {
                                        dr[0][column] = ls_Row[column];
                                        ls_SaveRow[column] = ls_Row[column];
                                    }
                                }
                            }
                            // This runs even when no match was found. In that case the save row is
                            // all DBNull, so no UPDATE is issued. The filter is made from decoded
                            // text fragments around BillNo and Message1.
                            Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, ls_SaveRow, BillType, SecureResources.ResourceStrings.DecodeString(6480) + Convert.ToString(ls_Row["BillNo"]).Replace("'", "''") + SecureResources.ResourceStrings.DecodeString(6512) + Convert.ToString(ls_Row["Message1"]).Replace("'", "''") + SecureResources.ResourceStrings.DecodeString(3140));

                        }
                    }


                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "更新按钮显示出错", "", true);
            }

        }
        /// <summary>
        /// Updates _TableName with the non-null values of SaveRow inside a transaction. It returns
        /// true after commit, or false after rollback and error reporting. Filer is appended to the
        /// SQL verbatim, so the caller must supply the whole filter clause. A null connection falls
        /// back to the global one, and a closed connection is opened here.
        /// </summary>
        public static bool Sqlite_UpdateDataRow(Context context, SqliteConnection _SqliteConn, DataRow SaveRow, string _TableName, string Filer)
        {
            if (_SqliteConn == null)
            {
                _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
            }
            if (_SqliteConn.State == ConnectionState.Closed)
            {
                _SqliteConn.Open();
            }
            SqliteCommand Command = new SqliteCommand("", _SqliteConn);
            Command.Transaction = _SqliteConn.BeginTransaction();
            string Sql = "";
            try
            {
                Command.Parameters.Clear();
                for (int j = 0; j < SaveRow.Table.Columns.Count; j++)
                {
                    // DBNull columns are left out, so their stored values are kept.
                    if (SaveRow[j] != System.DBNull.Value)
                    {
                        // Columns whose type is byte[] or Boolean are never written, whatever
                        // their value.
                        if (SaveRow.Table.Columns[j].DataType.Name.ToUpper() != "byte[]".ToUpper() && SaveRow.Table.Columns[j].DataType.Name.ToUpper() != "Boolean".ToUpper())
                        {
                            // Example: with columns A=5, B=DBNull and C="x", Sql becomes " A=@A
                            // ,C=@C ", and each name gets a matching parameter.
                            if (Sql == "")
                            {
                                Sql = " " + SaveRow.Table.Columns[j].ColumnName + "=@" + SaveRow.Table.Columns[j].ColumnName + " ";
                            }
                            else
                            {
                                Sql = Sql + "," + SaveRow.Table.Columns[j].ColumnName + "=@" + SaveRow.Table.Columns[j].ColumnName + " ";
                            }
                            Global_Variables.FunctionSet.SetSqliteParameters(Command, SaveRow.Table.Columns[j].ColumnName, SaveRow.Table.Columns[j].DataType.Name, SaveRow[j], "", false);
                        }
                    }
                }
                // With no writable column, nothing runs, but the empty transaction is still
                // committed and true is returned.
                if (Sql != "")
                {
                    Command.CommandText = "Update " + _TableName + " set " + Sql + " " + Filer + "";
                    Command.ExecuteNonQuery();
                }
                Command.Transaction.Commit();
                Command.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                // Any error during parameter setup or the UPDATE rolls back the transaction. It is
                // then reported with the table name, and the method returns false.
                Command.Transaction.Rollback();
                Command.Dispose();
                Global_Variables.FunctionSet.MessgeError(context, ex, "", "更新数据行出错", _TableName, false);
                return false;
            }
        }
    }
}
