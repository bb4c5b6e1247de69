/*
 * Builds the master, detail and goods-size DataTables whose columns the bill screen works with,
 * and handles the activity's key presses, its wifi and partial wake locks, and a customer
 * sales-record lookup. Create_DataTable fills M_DataTable, D_DataTable and
 * SizeColor_Privilege.GoodsSize_Table from local tables in PDA mode, or takes only the column
 * layout from server queries otherwise, then turns the listed Guid columns into string columns.
 * AcquireWifiLock and AcquireWakeLock create their locks lazily into mWifiLock and mWakeLock, and
 * ReleaseLocks, called from OnDestroy, releases them and clears both fields. SalesRecord_Thread
 * does its lookup on the calling thread and posts every control change back through RunOnUiThread.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Media;
using Android.Net.Wifi;
using Android.Net;
using Android.Content.PM;
using Android.Text;
using Android.Text.Style;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Create_DataTable()
        {
            try
            {
                string SqlStr = "";
                // Any failure from here on goes to the catch, so later steps are skipped and the
                // tables built so far stay as they are.
                M_DataTable = new DataTable();
                if (CommonVariable.System_IsPDA == true)
                {
                    // In PDA mode the filter 1 = 1 restricts nothing, so every row of the local
                    // table is selected.
                    SqlStr = "SELECT * FROM " + M_TableName_CE + " WHERE 1 = 1";
                }
                else
                {
                    // On the server path the filter 1 = 0 matches no row, so the result carries
                    // only the column layout of the bill's master source, with the SQL Server
                    // NOLOCK hint.
                    SqlStr = "SELECT * FROM " + M_SqlRow["Bills_M_Sel_Sql"].ToString() + " WITH(NOLOCK) WHERE 1 = 0";
                }
                M_DataTable = FunctionSet.ExecuteFill(this, SqlStr, null, true);
                D_DataTable = new DataTable();
                if (CommonVariable.System_IsPDA == true)
                {
                    SqlStr = "SELECT * FROM " + D_TableName_CE + " WHERE 1 = 1";
                }
                else
                {
                    SqlStr = "SELECT * FROM " + D_SqlRow["Bills_D_Sel_Sql"].ToString() + " WITH(NOLOCK) WHERE 1 = 0";
                }
                D_DataTable = FunctionSet.ExecuteFill(this, SqlStr, null, true);
                #region
                // Adds the integer row-number column to the detail table; DataColumnCollection.Add
                // throws if a column of that name already exists, which would end the method in
                // the catch.
                D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                if (CommonVariable.System_IsPDA == true)
                {
                    SizeColor_Privilege.GoodsSize_Table = FunctionSet.ExecuteFill(this, "SELECT * FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE 1 = 1", null, true);
                }
                else
                {
                    // The size query is wrapped as a derived table named TAB, so the 1 = 0 filter
                    // applies to whatever GoodsSize_SelectSql returns.
                    SizeColor_Privilege.GoodsSize_Table = FunctionSet.ExecuteFill(this, "SELECT * FROM(" + SizeColor_Privilege.GoodsSize_SelectSql + ") TAB WITH(NOLOCK) WHERE 1 = 0", null, true);
                }
                #endregion =================
                // The size table is kept without the row-number column, the opposite of the detail
                // table above.
                if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains(CommonVariable.PDA_RowNum) == true)
                {
                    SizeColor_Privilege.GoodsSize_Table.Columns.Remove(CommonVariable.PDA_RowNum);
                }
                #region *****修改列表类型*****
                // Guid columns are retyped to string; a .NET DataColumn rejects a DataType change
                // once the table holds data, so this step depends on the tables being empty here.
                if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                {
                    if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                    {
                        // String.Split with a char array treats each character of Ym_Fgf as its
                        // own delimiter; names with no matching column are skipped.
                        string[] GuidBC_MarrayModel = M_GuidColumns.Split(CommonVariable.Ym_Fgf.ToCharArray());
                        foreach (string List_str in GuidBC_MarrayModel)
                        {
                            if (M_DataTable.Columns.Contains(List_str) == true)
                            {
                                DataColumn Dc = M_DataTable.Columns[List_str];
                                // Compares the CLR type name, "Guid" for System.Guid,
                                // case-insensitively; columns of any other type keep their type.
                                if (Dc.DataType.Name.ToUpper() == "Guid".ToUpper())
                                {
                                    Dc.DataType = typeof(string);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                    {
                        string[] D_GuidBC_MarrayModel = D_GuidColumns.Split(CommonVariable.Ym_Fgf.ToCharArray());
                        foreach (string List_str in D_GuidBC_MarrayModel)
                        {
                            if (D_DataTable.Columns.Contains(List_str) == true)
                            {
                                DataColumn Dc = D_DataTable.Columns[List_str];
                                if (Dc.DataType.Name.ToUpper() == "Guid".ToUpper())
                                {
                                    Dc.DataType = typeof(string);
                                }
                            }
                        }
                    }
                }
                #endregion ==================
            }
            catch (Exception ex)
            {
                // BillName may be null here, so an empty string is passed in its place.
                FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
            }
        }
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="keyCode"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Scanner key: makes sure the scan lands in the detail barcode field.
            if (keyCode == CommonVariable.KeyCode_Scanning)
            {
                try
                {
                    View CurrentFocus = this.Window.DecorView.FindFocus();
                    if (CurrentFocus != null)
                    {
                        // When the barcode field already has focus, its text is selected so the
                        // next scan replaces it instead of being appended.
                        if (CurrentFocus.Equals(Ctrl_D_BarCode.CtrlName))
                        {
                            ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                        }
                        else if (CurrentFocus.GetType().Name == "EditText")
                        {
                            // Only a view whose runtime type is exactly EditText matches the name
                            // test above. Such a field with a hidden cursor gives focus to the
                            // barcode field, while one with a visible cursor keeps it.
                            if (((EditText)CurrentFocus).IsCursorVisible == false)
                            {
                                ((EditText)Ctrl_D_BarCode.CtrlName).SelectAll();
                                ((EditText)Ctrl_D_BarCode.CtrlName).Focusable = true;
                                ((EditText)Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                                ((EditText)Ctrl_D_BarCode.CtrlName).RequestFocus();
                            }
                        }
                    }
                }
                catch
                {
                }
                // The scan key is consumed in every case, even when the focus handling throws.
                return true;
            }
            else if ((keyCode == Keycode.Back) && (e.Action == KeyEventActions.Down))
            {
                // Back on key-down asks for confirmation; returning true keeps the base class from
                // handling Back.
                User_Dialog userDialog = new User_Dialog(this, Resource.Style.MyDialog);
                userDialog.SetTitle(BillName);
                userDialog.SetMessage("是否退出当前界面?");
                userDialog.SetButton1("确定", (s, ev) =>
                {
                });
                // The cancel button is wired to ExitDialog_Button2_Click.
                userDialog.SetButton2("取消", new EventHandler(ExitDialog_Button2_Click));
                userDialog.Show();
                return true;
            }
            // Any other key, and Back on an action other than Down, goes to the default handling.
            return base.OnKeyDown(keyCode, e);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void AcquireWifiLock()
        {
            //获取wifi锁/解锁
            try
            {
                // The lock is created once and reused until ReleaseLocks clears the field.
                if (mWifiLock == null)
                {
                    // The "wifi" string is the value of Context.WifiService.
                    WifiManager wifiManager = (WifiManager)GetSystemService("wifi");//获取Wifi服务
                    mWifiLock = wifiManager.CreateWifiLock("My Wifi");//获取Wifi管理的权限锁
                    // With reference counting off, one Release undoes any number of Acquire calls,
                    // so calling this method repeatedly is harmless.
                    mWifiLock.SetReferenceCounted(false);
                }
                // Failures, such as a missing permission, are swallowed and the method simply
                // returns.
                mWifiLock.Acquire();//获取锁
            }
            catch { }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void AcquireWakeLock()
        {
            //获取电源管理器对象,电量锁
            try
            {
                if (mWakeLock == null)
                {
                    PowerManager pManager = (PowerManager)GetSystemService(Context.PowerService);
                    // A partial wake lock keeps the CPU running while the screen may turn off.
                    mWakeLock = pManager.NewWakeLock(WakeLockFlags.Partial, "My Wifi");
                    // Not reference counted, so one Release in ReleaseLocks frees it however often
                    // it was acquired.
                    mWakeLock.SetReferenceCounted(false);
                }
                if (mWakeLock != null)
                {
                    mWakeLock.Acquire();
                }
            }
            catch { }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ReleaseLocks()
        {
            try
            {
                // The wake lock is released first; both releases share one try, so if it throws,
                // the wifi lock is left held and its field is not cleared.
                if (mWakeLock != null)
                {
                    mWakeLock.Release();//释放电源管理器
                    // Clearing the field makes the next acquire build a new lock.
                    mWakeLock = null;
                }
                if (mWifiLock != null)
                {
                    mWifiLock.Release();//释放wifi网络管理权限
                    mWifiLock = null;
                }
            }
            catch { }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected override void OnDestroy()
        {
            try
            {
                // Locks are freed before base.OnDestroy; an exception from either call is
                // swallowed.
                ReleaseLocks();
                base.OnDestroy();
            }
            catch { }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SalesRecord_Thread(Context context)
        {
            try
            {
                // Without a client control the supplier ID and short name stay empty strings.
                string SupID = "";
                if (Ctrl_Bill_Client != null)
                {
                    SupID = Ctrl_Bill_Client.ReturnID;
                }
                string ClientShortName = "";
                if (Ctrl_Bill_Client != null)
                {
                    ClientShortName = Ctrl_Bill_Client.Ctrl_DataRow["ClientShortName"].ToString();
                }
                // Passed by ref, so the handler can report false to stop the screen's flow.
                bool IsGoCtrl = true;
                // The lookup starts at the first day of the current year, built as the text
                // year-01-01. Its extra condition reads " And " plus the bill-type column, "=",
                // and the type ID as formatted by SetSqliteValue for its type.
                DataTable Sale_Table = User_ChangeClass.CustomerSalesRecord_Handle(
                    context,
                   BillName,
                   M_TableName,
                   D_TableName,
                   M_ID_ColumnName,
                   D_ID_ColumnName,
                   D_M_ID_ColumnName,
                   M_ID_ColumnType,
                   SupID,
                   ClientShortName,
                   BillData_Column,
                   Convert.ToDateTime(DateTime.Now.Year + "-01-01"),
                   D_GoodsID_ColumnName,
                    "",
                    " And " + Bill_TypeColumnName + "=" + FunctionSet.SetSqliteValue(Bill_TypeID, Bill_TypeID_Type),
                    ref IsGoCtrl
                    );
                // Rows are highlighted only when the lookup returned any. A null table would throw
                // and be reported by the catch.
                if (Sale_Table.Rows.Count > 0)
                {
                    #region *****新增或修改控件*****
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        User_ChangeClass.SetColor(
                        context,
                        BillName,
                        M_TableName,
                        Sale_Table,
                        D_TableName,
                        M_ID_ColumnName,
                        D_ID_ColumnName,
                        D_M_ID_ColumnName,
                        M_ID_ColumnType);
                        // A false flag from the lookup clears IsGo and calls Page_Index on the UI
                        // thread.
                        if (IsGoCtrl == false)
                        {
                            IsGo = false;
                            Page_Index();
                        }
                    });
                    #endregion ************
                }
                #region *****HTTP网络异常时需要执行此控件状态,如果上传完成原位置控件状态是正常的*****
                ((Activity)context).RunOnUiThread(() =>
                {
                    if (CommonVariable.System_IsPDA == false)
                    {
                        // Only GPRS and Wifi communication modes touch ImgBlu; any other mode only
                        // clears the upload-time text.
                        if (
                            CommonVariable.Now_Mac == CommonVariable.CommunicationModel_GPRS
                            ||
                            CommonVariable.Now_Mac == CommonVariable.CommunicationModel_Wifi)
                        {
                            // When System_IsWSSF is false, ImgBlu is shown and both status texts
                            // are cleared.
                            if (CommonVariable.System_IsWSSF == false)
                            {
                                if (ImgBlu.Visibility != ViewStates.Visible)
                                {
                                    Log.Debug("001-1", "ImgBlu失败连接");
                                    ImgBlu.Visibility = ViewStates.Visible;
                                }
                                if (string.IsNullOrWhiteSpace(UpToTimeCtrl.Text) == false)
                                {
                                    Log.Debug("001-3", "UpToTimeCtrl失败连接");
                                    UpToTimeCtrl.Text = "";
                                }
                                if (string.IsNullOrWhiteSpace(ThreadCtrl.Text) == false)
                                {
                                    Log.Debug("001-4", "ThreadCtrl失败连接");
                                    ThreadCtrl.Text = "";
                                }
                            }
                            else
                            {
                                // Invisible hides ImgBlu but keeps its layout space; the server
                                // time is then fetched through GetServerTime.
                                if (ImgBlu.Visibility != ViewStates.Invisible)
                                {
                                    Log.Debug("001-2", "ImgBlu无连接");
                                    ImgBlu.Visibility = ViewStates.Invisible;
                                }
                                GetServerTime();
                                if (string.IsNullOrWhiteSpace(ThreadCtrl.Text) == false)
                                {
                                    Log.Debug("001-5", "ThreadCtrl有数据");
                                    ThreadCtrl.Text = "";
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(UpToTimeCtrl.Text) == false)
                            {
                                Log.Debug("001-6", "UpToTimeCtrl有数据");
                                UpToTimeCtrl.Text = "";
                            }
                        }
                    }
                    else
                    {
                        // In PDA mode both status texts are simply cleared.
                        if (string.IsNullOrWhiteSpace(ThreadCtrl.Text) == false)
                        {
                            Log.Debug("001-7", "ThreadCtrl有数据");
                            ThreadCtrl.Text = "";
                        }
                        if (string.IsNullOrWhiteSpace(UpToTimeCtrl.Text) == false)
                        {
                            Log.Debug("001-8", "UpToTimeCtrl有数据");
                            UpToTimeCtrl.Text = "";
                        }
                    }
                });
                #endregion ==============================
            }
            catch (Exception ex)
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    // The error is shown from the UI thread because this method may run off it.
                    FunctionSet.MessgeError(context, ex, "", "", BillName);
                });
            }
        }
    }
}
