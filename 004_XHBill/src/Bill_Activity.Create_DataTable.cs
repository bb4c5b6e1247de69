namespace XH_Bill
{
    using Android.App;
    using Android.Content;
    using Android.Views;
    using Android.Widget;
    using System;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using static FentaRix.Global_Variables;
    using static FentaRix.Struct_Class;
    using FentaRix;

#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Activity.cs
    [Android.App.Activity(Label="单据管理", Icon="@drawable/Bill")]
#endif
    public partial class Bill_Activity : Activity
    {
#if REPEATED_MEMBER // declared in Bill_Activity.cs and Bill_Activity.FastBarcodeAndMenus.cs
        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Client;
        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_BarCode;
        public Android.Net.Wifi.WifiManager.WifiLock mWifiLock;
        public Android.OS.PowerManager.WakeLock mWakeLock;
        protected string M_GuidColumns;
        protected string D_GuidColumns;
        protected string BillName;
        protected string BillData_Column;
        protected string M_TableName;
        protected string D_TableName;
        protected string M_TableName_CE;
        protected string D_TableName_CE;
        protected string Bill_TypeID;
        protected string Bill_TypeID_Type;
        protected string Bill_TypeColumnName;
        protected string M_ID_ColumnName;
        protected string M_ID_ColumnType;
        protected string D_M_ID_ColumnName;
        protected string D_ID_ColumnName;
        protected string D_GoodsID_ColumnName;
        protected System.Data.DataRow M_SqlRow;
        protected System.Data.DataRow D_SqlRow;
        public System.Data.DataTable M_DataTable;
        public System.Data.DataTable D_DataTable;
#endif

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Create_DataTable()
        {
            try
            {
                this.M_DataTable = new System.Data.DataTable();
                string sqlStr = "";
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    // The condition 1=2 matches no rows, so the fill returns only the column
                    // schema as an empty table for entering the new document.
                    sqlStr = "Select * From " + this.M_TableName_CE + " Where 1=2";
                }
                else
                {
                    // The table name is read from the row's "TalbeColumn" field. The query returns
                    // the schema only, so the ordering has no rows to act on.
                    sqlStr = "Select * From " + this.M_SqlRow["TalbeColumn"].ToString() + " Where 1=2 Order By RowID Desc";
                }
                // The fill result replaces the empty table created above.
                this.M_DataTable = FunctionSet.ExecuteFill(this, sqlStr, null, true, false);
                this.D_DataTable = new System.Data.DataTable();
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    sqlStr = "Select * From " + this.D_TableName_CE + " Where 1=2";
                }
                else
                {
                    sqlStr = "Select * From " + this.D_SqlRow["TalbeColumn"].ToString() + " Where 1=2 Order By RowID Desc";
                }
                this.D_DataTable = FunctionSet.ExecuteFill(this, sqlStr, null, true, false);
                // This extra int column is added after the fill, so it exists only in memory and
                // not in the database table.
                this.D_DataTable.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                if (!string.IsNullOrWhiteSpace(this.M_GuidColumns) || !string.IsNullOrWhiteSpace(this.D_GuidColumns))
                {
                    if (!string.IsNullOrWhiteSpace(this.M_GuidColumns))
                    {
                        // The list is separated by "|". Empty entries and names not in the table
                        // are kept by the split but skipped by the Contains check.
                        foreach (string str2 in this.M_GuidColumns.Split(new string[] { "|" }, StringSplitOptions.None))
                        {
                            if (this.M_DataTable.Columns.Contains(str2))
                            {
                                DataColumn column = this.M_DataTable.Columns[str2];
                                // The type name is compared without regard to case. Only Guid
                                // columns become string, and columns of any other type keep their
                                // database type.
                                if (column.DataType.Name.ToUpper() == "Guid".ToUpper())
                                {
                                    // A column's DataType can only be changed while the table
                                    // holds no data. The query above guarantees that here, so this
                                    // conversion must stay before any rows are added.
                                    column.DataType = typeof(string);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(this.D_GuidColumns))
                    {
                        foreach (string str3 in this.D_GuidColumns.Split(new string[] { "|" }, StringSplitOptions.None))
                        {
                            if (this.D_DataTable.Columns.Contains(str3))
                            {
                                DataColumn column2 = this.D_DataTable.Columns[str3];
                                if (column2.DataType.Name.ToUpper() == "Guid".ToUpper())
                                {
                                    column2.DataType = typeof(string);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // On failure the error is reported under the "创建数据表" operation. Tables already
                // assigned before the failure keep whatever state they had reached.
                FunctionSet.MessgeError(this, exception, "", "创建数据表", this.BillName ?? "", true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void create_WifiLock()
        {
            try
            {
                if (this.mWifiLock == null)
                {
                    Android.Net.Wifi.WifiManager systemService = (Android.Net.Wifi.WifiManager)GetSystemService("wifi");
                    this.mWifiLock = systemService.CreateWifiLock("leak_wifi");
                    // A lock that is not reference counted is freed by a single Release no matter
                    // how many times Acquire ran, so calling this method repeatedly needs no
                    // matching releases.
                    this.mWifiLock.SetReferenceCounted(false);
                }
                this.mWifiLock.Acquire();
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void create_WakeLock()
        {
            try
            {
                if (this.mWakeLock == null)
                {
                    Android.OS.PowerManager manager = (Android.OS.PowerManager)GetSystemService("power");
                    this.mWakeLock = manager.NewWakeLock(Android.OS.WakeLockFlags.Partial, "leak_wifi");
                    // The reason given for the Wi-Fi lock applies here too. One Release in
                    // destroy_WakeLock frees all earlier Acquire calls.
                    this.mWakeLock.SetReferenceCounted(false);
                }
                if (this.mWakeLock != null)
                {
                    this.mWakeLock.Acquire();
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void destroy_WakeLock()
        {
            try
            {
                if (this.mWakeLock != null)
                {
                    this.mWakeLock.Release();
                    // Clearing the field makes the next create call build a new lock instead of
                    // reusing a released one.
                    this.mWakeLock = null;
                }
                if (this.mWifiLock != null)
                {
                    this.mWifiLock.Release();
                    this.mWifiLock = null;
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDestroy()
        {
            try
            {
                // The locks are released before base.OnDestroy so the device does not stay awake
                // after the screen closes.
                this.destroy_WakeLock();
                base.OnDestroy();
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // The scan key is always consumed, even when an error occurs, so it never reaches the
            // base handler.
            if (keyCode == FentaRix.Global_Variables.CommonVariable.KeyCode_Scanning)
            {
                try
                {
                    View view = base.Window.DecorView.FindFocus();
                    if (view != null)
                    {
                        // When the barcode field already has focus, its text is selected so the
                        // next scan replaces it.
                        if (view.Equals(this.Ctrl_D_BarCode.CtrlName))
                        {
                            ((EditText)this.Ctrl_D_BarCode.CtrlName).SelectAll();
                        }
                        else if ((view.GetType().Name == "EditText") && !((EditText)view).IsCursorVisible)
                        {
                            ((EditText)this.Ctrl_D_BarCode.CtrlName).SelectAll();
                            ((EditText)this.Ctrl_D_BarCode.CtrlName).Focusable = true;
                            ((EditText)this.Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                            ((EditText)this.Ctrl_D_BarCode.CtrlName).RequestFocus();
                        }
                    }
                    return true;
                }
                catch
                {
                    return true;
                }
            }
            // Back is consumed, and the screen closes only through the confirm handler of the
            // dialog.
            if ((keyCode == Keycode.Back) && (e.Action == KeyEventActions.Down))
            {
                User_Dialog dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle("提示");
                dialog.SetMessage("确定结束当前单据的制单吗？");
                EventHandler handler = new EventHandler(ConfirmExit_Click);
                dialog.SetButton1("确定", handler);
                EventHandler cancelHandler = new EventHandler(this.CancelExit_Click);
                dialog.SetButton2("取消", cancelHandler);
                dialog.Show();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Runs off the UI thread, so every UI change is posted with RunOnUiThread.
        /// SalesRecord_Finish is posted whether or not rows were found, and SalesRecord_Error is
        /// posted instead when an exception occurs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SalesRecord_Thread(Context context)
        {
            try
            {
                // The ID stays empty when there is no client control.
                string userID = "";
                if (this.Ctrl_Bill_Client != null)
                {
                    userID = this.Ctrl_Bill_Client.ReturnID;
                }
                string userName = "";
                if (this.Ctrl_Bill_Client != null)
                {
                    userName = this.Ctrl_Bill_Client.Ctrl_DataRow["zhongwenming"].ToString();
                }
                bool isGoCtrl = true;
                string filterStr = "";
                // Builds a filter of the form "column = value", with the value formatted by
                // SetSqliteValue according to Bill_TypeID_Type.
                filterStr = "" + this.Bill_TypeColumnName + " = " + FunctionSet.SetSqliteValue(this.Bill_TypeID, this.Bill_TypeID_Type);
                // isGoCtrl is passed by ref, so the handler may change it before it is passed on
                // to SalesRecord_Show.
                DataTable saleTable = User_ChangeClass.CustomerSalesRecord_Handle(context, this.BillName, this.M_TableName, this.D_TableName, this.M_ID_ColumnName, this.D_ID_ColumnName, this.D_M_ID_ColumnName, this.M_ID_ColumnType, userID, userName, this.BillData_Column, Convert.ToDateTime("1900-01-01"), this.D_GoodsID_ColumnName, "", filterStr, ref isGoCtrl);
                if (saleTable.Rows.Count > 0)
                {
                    ((Activity)context).RunOnUiThread(() => this.SalesRecord_Show(saleTable, isGoCtrl));
                }
                ((Activity)context).RunOnUiThread(new Action(this.SalesRecord_Finish));
            }
            catch (Exception exception)
            {
                ((Activity)context).RunOnUiThread(() => this.SalesRecord_Error(exception));
            }
        }
    }
}
