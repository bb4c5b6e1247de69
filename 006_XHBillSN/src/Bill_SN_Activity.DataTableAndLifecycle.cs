/*
 * Resets detail-entry controls, builds the bill's master, detail and (for SN type 1) serial-number
 * DataTables from database schemas, and handles the scan and Back keys. It also holds Wi-Fi and
 * partial CPU wake locks, released in OnDestroy. SalesRecord_Thread queries a client's earlier
 * bill records off the UI thread and posts its choice dialog and progress dismissal back through
 * RunOnUiThread. Create_DataTable fills M_DataTable, D_DataTable and SN_Privilege.SN_Table, which
 * other parts of the class use. Clear_D_CtrlListText_Value walks the shared D_CtrlList and ends
 * with ClearValue.
 */
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Content;
using System.Data;
using System.Runtime.CompilerServices;
using System;
using Environment = System.Environment;

using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.Net.Wifi;
using Android.OS;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        //P1102 清空明细的旗下的的数值
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_Value(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            // Every exception, including the one rewrapped from ClearValue, ends in the outer
            // catch and is reported through FunctionSet.MessgeError, so callers never see it.
            try
            {
                // IsBarCodeOrName 0 also drops the stored barcode result. 1 keeps the barcode
                // control and 2 keeps the goods-name control. Any other value clears every control
                // but keeps BarCodeReturnValue.
                if (IsBarCodeOrName == 0)
                {
                    BarCodeReturnValue = null;
                }
                // _FUnitRate goes back to 1 before any control is touched, so it is reset even
                // when the loop below throws.
                _FUnitRate = 1;
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage _CtrlMessage = D_CtrlList[i];
                    // Controls whose config row has Bill_CtrlIsClear true keep their values. A
                    // DBNull in that column makes Convert.ToBoolean throw, which stops the loop
                    // and skips ClearValue.
                    if (!Convert.ToBoolean(_CtrlMessage.Ctrl_DataRow[SqlStr.Bill_CtrlIsClear]))
                    {
                        if (IsBarCodeOrName == 1)
                        {
                            try
                            {
                                // If the comparison throws, the empty catch lets the code fall
                                // through, and this control is cleared like any other.
                                if (_CtrlMessage.Equals(Ctrl_D_BarCode))
                                    continue;
                            }
                            catch { }
                        }
                        if (IsBarCodeOrName == 2)
                        {
                            try
                            {
                                if (_CtrlMessage.Equals(Ctrl_D_GoodsName))
                                    continue;
                            }
                            catch { }
                        }
                        _CtrlMessage.ReturnID = "";
                        _CtrlMessage.ShowText = "";
                        // -1 leaves the combo box with no selected item.
                        _CtrlMessage.ComBoxItem_Index = -1;
                        // Each disposal has its own try, so a failure in one still lets the later
                        // disposal and the nulling of all three fields run. The selected row is
                        // freed by disposing the table that owns it.
                        try
                        {
                            if (_CtrlMessage.ComBoxDataTable != null)
                                _CtrlMessage.ComBoxDataTable.Dispose();
                        }
                        catch { }
                        try
                        {
                            if (_CtrlMessage.Ctrl_SelectDataRow != null)
                                _CtrlMessage.Ctrl_SelectDataRow.Table.Dispose();
                        }
                        catch { }
                        _CtrlMessage.Ctrl_SelectDataRow = null;
                        _CtrlMessage.ComBoxDataTable = null;
                        _CtrlMessage.ComBox_Items = null;
                    }
                }
                try
                {
                    // Runs only after every control is reset. Its error message is prefixed with
                    // "ClearValue" and then reported by the outer catch.
                    ClearValue(false);
                }
                catch (Exception ex)
                {
                    throw new Exception("ClearValue" + Environment.NewLine + ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "ClearSaleRecord", BillName ?? "");
            }
        }

        //P1102 创建DataTable with Bill Data
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Create_DataTable()
        {
            try
            {
                // On a PDA the query names the local table M_TableName_CE. Otherwise it uses the
                // table name stored in M_SqlRow's customer column. ExecuteFill's result replaces
                // the DataTable created here.
                M_DataTable = new DataTable();
                string _SQL = "";
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    _SQL = SqlStr.CommonSQL.Select + M_TableName_CE + SqlStr.CommonSQL.Select_Empty;
                }
                else
                {
                    _SQL = SqlStr.CommonSQL.Select + M_SqlRow[SqlStr.CustomerColumnName.ColumnName].ToString() + SqlStr.CommonSQL.Select_Empty;
                }
                M_DataTable = FunctionSet.ExecuteFill(this, _SQL);
                D_DataTable = new DataTable();
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    _SQL = SqlStr.CommonSQL.Select + D_TableName_CE + SqlStr.CommonSQL.Select_Empty;
                }
                else
                {
                    _SQL = SqlStr.CommonSQL.Select + D_SqlRow[SqlStr.CustomerColumnName.ColumnName].ToString() + SqlStr.CommonSQL.Select_Empty;
                }
                D_DataTable = FunctionSet.ExecuteFill(this, _SQL);
                // PDA_RowNum is an int column that does not come from the query. If the query
                // already returned a column of that name, Columns.Add throws and the error handler
                // below runs.
                D_DataTable.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                // Both lists are comma-separated column names. Names not present in the table are
                // skipped.
                if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                {
                    if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                    {
                        foreach (string _str in M_GuidColumns.Split(new string[] { SqlStr.CommonSQL._Comma }, StringSplitOptions.None))
                        {
                            if (M_DataTable.Columns.Contains(_str))
                            {
                                DataColumn _DataColumn = M_DataTable.Columns[_str];
                                // The CLR type name is compared case-insensitively with the BIGINT
                                // constant. Matching columns become string columns, which ADO.NET
                                // allows only while the column holds no data.
                                if (_DataColumn.DataType.Name.ToUpper() == SqlStr.SqlDataType.BIGINT.ToUpper())
                                {
                                    _DataColumn.DataType = typeof(string);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                    {
                        foreach (string _str in D_GuidColumns.Split(new string[] { SqlStr.CommonSQL._Comma }, StringSplitOptions.None))
                        {
                            if (D_DataTable.Columns.Contains(_str))
                            {
                                DataColumn _DataColumn = D_DataTable.Columns[_str];
                                if (_DataColumn.DataType.Name.ToUpper() == SqlStr.SqlDataType.BIGINT.ToUpper())
                                {
                                    _DataColumn.DataType = typeof(string);
                                }
                            }
                        }
                    }
                }

                //P1102 当SN类型 = SN行
                if (SN_Privilege.SN_Type == 1)
                {
                    // Only SN type 1 gets a serial table. A PDA reads its local table, while other
                    // systems wrap SN_SelectSql between Select_Begin and Select_Empty_End.
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        SN_Privilege.SN_Table = FunctionSet.ExecuteFill(this, SqlStr.CommonSQL.Select + SN_Privilege.SN_TableName_CE + SqlStr.CommonSQL.Select_Empty);
                    }
                    else
                    {
                        SN_Privilege.SN_Table = FunctionSet.ExecuteFill(this, SqlStr.CommonSQL.Select_Begin+ SN_Privilege.SN_SelectSql + SqlStr.CommonSQL.Select_Empty_End);
                    }

                    SN_Privilege.SN_Table.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                }
            }
            catch (Exception ex)
            {
                // A failure midway can leave earlier tables filled and later ones unset, for
                // example M_DataTable built but D_DataTable still the new empty table.
                FunctionSet.MessgeError(this, ex, "", SqlStr.CreateTable, BillName ?? "");
            }
        }

        //P1102 按键按下的方法
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // The scan key is always consumed, returning true even when focus handling throws, so
            // the base class never sees it.
            if (keyCode == CommonVariable.KeyCode_Scanning)
            {
                try
                {
                    View _View = Window.DecorView.FindFocus();
                    if (_View != null)
                    {
                        // With the barcode field already focused, selecting all its text lets the
                        // next scan replace it instead of appending.
                        if (_View.Equals((EditText)Ctrl_D_BarCode.CtrlName))
                            ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                        else if (_View.GetType().Name == SqlStr.SqlDataType.NVARCHAR)
                        {
                            // When the focused view's cursor is hidden, focus moves to the barcode
                            // field with its text selected. A focused view that is not an EditText
                            // makes the cast throw, which the empty catch absorbs.
                            if (!((EditText)_View).IsCursorVisible)
                            {
                                ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                                ((EditText)Ctrl_D_BarCode.CtrlName).Focusable = true;
                                ((EditText)Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                                ((EditText)Ctrl_D_BarCode.CtrlName).RequestFocus();
                            }
                        }
                    }
                }
                catch { }
                return true;
            }
            // Back is intercepted on key-down and never reaches the base class, so the activity
            // only closes through this dialog.
            if ((keyCode == Keycode.Back) && (e.Action == KeyEventActions.Down))
            {
                User_Dialog _User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                _User_Dialog.SetTitle(SqlStr.prompt);
                _User_Dialog.SetMessage(SqlStr.ExitBill);
                // The first button's handler is empty, so only the second button leads to
                // CloseActivity.
                _User_Dialog.SetButton1(SqlStr.enter, (sender, eventArgs) =>
                {
                });

                _User_Dialog.SetButton2(SqlStr.back, CloseActivity);
                _User_Dialog.Show();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        //P1102 WIFI锁定
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AcquireWifiLock()
        {
            try
            {
                // The lock is created once and reused. Because it is not reference-counted,
                // repeated Acquire calls need only one Release.
                if (this.mWifiLock == null)
                {
                    WifiManager _WifiManager = (WifiManager)GetSystemService(Context.WifiService);
                    this.mWifiLock = _WifiManager.CreateWifiLock(SqlStr.EditWaitTime);
                    this.mWifiLock.SetReferenceCounted(false);
                }
                this.mWifiLock.Acquire();
            }
            catch { }
        }

        //P1102 CPU唤醒锁定
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AcquireWakeLock()
        {
            try
            {
                if (this.mWakeLock == null)
                {
                    PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
                    // A partial wake lock keeps the CPU running while the screen may turn off.
                    // Like the Wi-Fi lock it is built once and is not reference-counted.
                    this.mWakeLock = pm.NewWakeLock(WakeLockFlags.Partial, SqlStr.EditWaitTime);
                    this.mWakeLock.SetReferenceCounted(false);
                }
                if (this.mWakeLock != null)
                {
                    this.mWakeLock.Acquire();
                }
            }
            catch { }
        }

        //P1102 释放WIFI屏幕锁
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReleaseLocks()
        {
            try
            {
                // Fields are nulled after release so the next Acquire call builds a new lock. If
                // releasing the wake lock throws, the Wi-Fi lock is left held.
                if (this.mWakeLock != null)
                {
                    this.mWakeLock.Release();
                    this.mWakeLock = null;
                }
                if (this.mWifiLock  != null)
                {
                    this.mWifiLock.Release();
                    this.mWifiLock = null;
                }
            }
            catch { }
        }

        //P1102 退出按下返回键时释放资源
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDestroy()
        {
            try
            {
                // Locks are released before base.OnDestroy. Any exception, including one from the
                // base call, is swallowed.
                this.ReleaseLocks();
                base.OnDestroy();
            }
            catch { }
        }

        //P1102 查询供应商 客户 职员整单汇总汇总记录有关Post方式的线程
        /// <summary>
        /// 查询供应商 客户 职员整单汇总记录有关Post方式的线程 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SalesRecord_Thread(Context context)
        {
            try
            {
                // Without a client control, both the ID and the name stay empty strings and are
                // passed on as such.
                string _Bill_Client_ID = "";
                if (Ctrl_Bill_Client != null)
                {
                    _Bill_Client_ID = Ctrl_Bill_Client.ReturnID;
                }
                string _Bill_Client_Name = "";
                if (Ctrl_Bill_Client != null)
                {
                    // The name is read from the control's configuration row under the User_Name
                    // column, not from the control's shown text.
                    _Bill_Client_Name = Ctrl_Bill_Client.Ctrl_DataRow[SqlStr.DefUser.User_Name].ToString();
                }
                //P1102 判断是否已经进行了本单据的操作
                bool _IsGoCtrl = true;
                //P1102 销售 客户未变化情况 扫瞄选项变化时 数据未加入单据的情况
                string _TypeID_Where = SqlStr.Where + Bill_TypeColumnName + SqlStr.EqualSign
                    + FunctionSet.SetSqliteValue(Bill_TypeID, Bill_TypeID_Type);

                // The WHERE clause limits records to this bill's type, with the value formatted by
                // SetSqliteValue. EndWithDay is converted to a DateTime, which throws on an
                // unparsable string and goes to the catch.
                DataTable _Sale_Table = User_ChangeClass.CustomerSalesRecord_Handle(context, BillName
                    , M_TableName, D_TableName, M_ID_ColumnName, D_ID_ColumnName, D_M_ID_ColumnName
                    , M_ID_ColumnType, _Bill_Client_ID, _Bill_Client_Name, BillData_Column
                    , Convert.ToDateTime(SqlStr.EndWithDay), D_GoodsID_ColumnName, "", _TypeID_Where, ref _IsGoCtrl);
                // A dialog is shown only when records exist. DismissProgressOnly is posted in
                // either case, after the dialog when there is one.
                if (_Sale_Table.Rows.Count > 0)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        ComBoxDg CBDialog = new ComBoxDg((Activity)context, _Sale_Table);
                        CBDialog.SetMultiCheck(false);
                        CBDialog.SetAutoDismiss(true);
                        CBDialog.SetTitle(string.Format("{0}[{1} {2} {3}]", SqlStr.PleaseChoose, Bill_TypeColumnName
                            , SqlStr.EqualSign, Bill_TypeID));
                        CBDialog.SetItemsByList();
                        CBDialog.SetOnCheckedClickListener(null)
                            .SetNegativeButton((Activity)context, (v) =>
                            {
                                _IsGoCtrl = false;
                            });
                        CBDialog.Show();
                    });
                }
                ((Activity)context).RunOnUiThread(DismissProgressOnly);
            }
            catch (Exception ex)
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    // Errors are shown on the UI thread because this method may be running on
                    // another thread.
                    ErrorMessageBox("SalesRecord_Thread", ex, null);
                });
            }
        }
    }
}
