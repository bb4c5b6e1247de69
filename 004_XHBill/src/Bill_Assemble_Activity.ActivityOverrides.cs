/*
 * Sets up the bill-assembly screen's empty header and detail tables, handles the scanner and Back
 * keys, and holds Wi-Fi and CPU wake locks until the activity is destroyed. It also runs a
 * track-barcode dialog: the Enter button adds each typed or scanned barcode to the barcode
 * adapter, and FastBarcode_Add, on a background task, takes the adapter's first ListItem every 300
 * ms, looks the goods up through Goods_SelectMessage and posts any error text to the error list.
 * Two background loops and the dialogs share the Is_FastBarcode and IsThreadGO flags:
 * Is_FastBarcode keeps the polling loop alive, and the dialog buttons clear IsThreadGO. The
 * options menu shows a progress dialog and runs Goto_Preset_Goods_Activity on a task, which checks
 * the network and setup tables before starting the preset-goods activity for result code 88.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Media;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Service.Wallpapers;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    /// <summary>
    /// 装配单据
    /// </summary>
    public partial class Bill_Assemble_Activity : Activity
    {
        #region "公用函数"

        #region "添加表结构"

        /// <summary>
        /// 添加表结构
        /// </summary>
        public void Create_DataTable()
        {
            // Builds schema-only copies of the header (M_) and detail (D_) tables so that later
            // code can add rows with matching columns; it must run before any row is added,
            // because the column retyping below needs empty tables.
            try
            {
                M_DataTable = new DataTable();
                string SqlStr = "";
                if (CommonVariable.System_IsPDA == true)
                {
                    // The condition 1!=1 matches no row, so the fill returns only the column
                    // layout; on a PDA the table name comes from M_TableName_CE, otherwise from
                    // the TableName column of M_SqlRow.
                    SqlStr = "select * from " + M_TableName_CE + " where 1!=1";
                }
                else
                {
                    SqlStr = "select * from " + M_SqlRow["TableName"].ToString() + " where 1!=1";
                }
                // The table returned by ExecuteFill replaces the empty DataTable created just
                // above.
                M_DataTable = FunctionSet.ExecuteFill(this, SqlStr, null, true, false);

                D_DataTable = new DataTable();
                if (CommonVariable.System_IsPDA == true)
                {
                    SqlStr = "select * from " + D_TableName_CE + " where 1!=1";
                }
                else
                {
                    SqlStr = "select * from " + D_SqlRow["TableName"].ToString() + " where 1!=1";
                }
                D_DataTable = FunctionSet.ExecuteFill(this, SqlStr, null, true, false);
                // Only the detail table gets the extra integer PDA_RowNum column, and because the
                // clones below are taken afterwards, D_DataTable2 and both old copies carry it
                // too.
                D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));

                // The GUID column lists are comma-separated names; a column whose type is
                // System.Char (Type.Name "Char", upper-cased "CHAR") is switched to string, which
                // ADO.NET allows only while the table holds no rows, as it does here.
                if (string.IsNullOrWhiteSpace(this.M_GuidColumns) == false || (string.IsNullOrWhiteSpace(this.D_GuidColumns)) == false)
                {
                    if (string.IsNullOrWhiteSpace(this.M_GuidColumns) == false)
                    {
                        // StringSplitOptions.None keeps empty entries, so "A,,B" yields an empty
                        // name that matches no column and is skipped, just like any name the table
                        // lacks.
                        foreach (string StrColumns in this.M_GuidColumns.Split(new string[] { "," }, StringSplitOptions.None))
                        {
                            if (M_DataTable.Columns.Contains(StrColumns) == true)
                            {
                                DataColumn col = M_DataTable.Columns[StrColumns];
                                if (col.DataType.Name.ToUpper() == "CHAR")
                                {
                                    col.DataType = typeof(string);
                                }
                            }
                        }
                    }
                    // Same retyping for the detail table, run independently of the header list.
                    if (string.IsNullOrWhiteSpace(this.D_GuidColumns) == false)
                    {
                        foreach (string StrColumns in this.D_GuidColumns.Split(new string[] { "," }, StringSplitOptions.None))
                        {
                            if (D_DataTable.Columns.Contains(StrColumns) == true)
                            {
                                DataColumn col = D_DataTable.Columns[StrColumns];
                                if (col.DataType.Name.ToUpper() == "CHAR")
                                {
                                    col.DataType = typeof(string);
                                }
                            }
                        }
                    }
                }

                //***外挂处理***
                D_DataTable2 = D_DataTable.Clone();
                // D_DataTable2 is cloned before the hook runs, so the hook receives two tables
                // with the same columns and may replace or change either through the ref
                // parameters.
                if (this.User_Change != null)
                {
                    User_Change.Create_DataTable_after(this, BillName, ref D_DataTable, ref D_DataTable2);
                }
                //-----
                D_DataTable_old = D_DataTable.Clone();
                // The old copies are cloned only after the hook, so they follow whatever column
                // changes the hook made to D_DataTable and D_DataTable2.
                D_DataTable_old2 = D_DataTable2.Clone();
            }
            catch (Exception ex)
            {
                // Any failure is reported through MessgeError and the method returns, leaving the
                // table fields as far as they had been set.
                FunctionSet.MessgeError(this, ex, "", "单据装配", this.BillName ?? "", true);
            }
        }

        #endregion "添加表结构"

        #region "重写OnKeyDown事件"

        /// <summary>
        /// 重写OnKeyDown事件
        /// </summary>
        /// <param name="keyCode"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnKeyDown([GeneratedEnum] Android.Views.Keycode keyCode, KeyEvent e)
        {
            // The scanner key is always consumed by returning true, whether or not the focus
            // handling inside succeeds, so the base activity never sees it.
            if (keyCode == CommonVariable.KeyCode_Scanning)//扫描手持器
            {
                //***扫描事件***
                try
                {
                    View CView = this.Window.DecorView.FindFocus();
                    if (CView != null)
                    {
                        // When the barcode field already has focus, its text is selected so that
                        // the next scan replaces it instead of appending.
                        if (CView.Equals(Ctrl_D_BarCode.CtrlName) == true)
                        {
                            EditText ctrlEditText = (EditText)Ctrl_D_BarCode.CtrlName;
                            ctrlEditText.SelectAll();
                        }
                        else
                        {
                            // GetType().Name matches only the exact EditText class, not
                            // subclasses; when such a field with a hidden cursor has focus, focus
                            // moves to the barcode field so the scan lands there.
                            if (CView.GetType().Name == "EditText" && ((EditText)CView).IsCursorVisible == false)
                            {
                                EditText ctrlEditText = (EditText)Ctrl_D_BarCode.CtrlName;
                                ctrlEditText.SelectAll();
                                ctrlEditText.Focusable = true;
                                ctrlEditText.FocusableInTouchMode = true;
                                ctrlEditText.RequestFocus();
                            }
                        }
                    }
                }
                catch
                { }
                //-----
                return true;
            }
            else if (keyCode == Keycode.Back && e.Action == Android.Views.KeyEventActions.Down)
            {
                // Back on key-down opens a confirmation instead of closing; returning true stops
                // the base class from finishing the activity, and only the second button calls
                // Finish.
                User_Dialog Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog.SetTitle("系统提示");
                Dialog.SetMessage("确定要退出界面吗？");
                Dialog.SetButton1("取消", new EventHandler(delegate
                {
                }));
                Dialog.SetButton2("确认", new EventHandler(delegate
                {
                    Finish();
                }));
                Dialog.Show();
                return true;
            }
            // Every other key keeps the default Activity handling.
            return base.OnKeyDown(keyCode, e);
        }

        #endregion "重写OnKeyDown事件"

        #region "硬件锁定"

        #region "锁定WiFi硬件"

        /// <summary>
        /// 锁定WiFi硬件
        /// </summary>
        private void LockWiFiLock()
        {
            try
            {
                // The lock is created once and made non-reference-counted, so repeated Acquire
                // calls are undone by a single Release.
                if (mWifiLock == null)
                {
                    WifiManager manager = (WifiManager)GetSystemService(Context.WifiService);
                    mWifiLock = manager.CreateWifiLock("XH_Mouldle");
                    mWifiLock.SetReferenceCounted(false);
                }
                // Acquire runs on every call, including calls after the lock already exists.
                mWifiLock.Acquire();
            }
            catch
            {
            }
        }

        #endregion "锁定WiFi硬件"

        #region "锁定CPU硬件"

        /// <summary>
        /// 锁定CPU硬件
        /// </summary>
        private void GetWakeLock()
        {
            try
            {
                // A partial wake lock keeps the CPU running while the screen may turn off; like
                // the Wi-Fi lock, it is not reference-counted.
                if (mWakeLock == null)
                {
                    PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
                    mWakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "XH_Mouldle");
                    mWakeLock.SetReferenceCounted(false);
                }
                if (mWakeLock != null)
                {
                    mWakeLock.Acquire();
                }
            }
            catch
            {
            }
        }

        #endregion "锁定CPU硬件"

        #region "解除硬件锁定"

        /// <summary>
        /// 解除硬件锁定
        /// </summary>
        private void ReleaseWiFi_CPU()
        {
            try
            {
                // Each lock is released and its field set to null, so a later LockWiFiLock or
                // GetWakeLock call creates a fresh lock; if the wake-lock release throws, the
                // Wi-Fi lock is left held because both share one catch.
                if (mWakeLock != null)
                {
                    mWakeLock.Release();
                    mWakeLock = null;
                }
                if (mWifiLock != null)
                {
                    mWifiLock.Release();
                    mWifiLock = null;
                }
            }
            catch
            { }
        }

        #endregion "解除硬件锁定"

        #endregion "硬件锁定"

        #region "OnDestroy事件"

        /// <summary>
        /// 重写OnDestroy事件
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                // Locks are released before base.OnDestroy, and any exception from either call is
                // swallowed.
                ReleaseWiFi_CPU();
                base.OnDestroy();
            }
            catch
            { }
        }

        #endregion "OnDestroy事件"

        #region "轨迹条码"

        /// <summary>
        /// 轨迹条码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Check_Barcode_Track(object sender, EventArgs e)
        {
            // Runs only when the checkbox has just become checked; unchecking does nothing here.
            if (Check_Barcode.Checked == false)
            {
                return;
            }
            // The feature is gated by the login setting BillName + ".是否启用轨迹条码": only the exact
            // value "是" continues, and any other value, including the empty default, returns
            // before anything is cleared.
            try
            {
                //***判断是否启用***
                if ((FunctionSet.ReadLoginSetValue(this, BillName + ".是否启用轨迹条码", "").ToString() == "是" ? 1 : 0) == 0)
                {
                    return;
                }
                //-----

                //***清理单据***
                Clear_D_CtrlListText_Value(false, 0);
                // The detail fields are cleared in their values first, then in the UI, before the
                // dialog opens.
                Clear_D_CtrlListText_UI(false, 0);
                //-----

                Is_FastBarcode = true;
                // Is_FastBarcode keeps FastBarcode_Add looping; IsThreadGO is also raised here and
                // later set by the dialog's button.
                IsThreadGO = true;

                //***弹出窗口界面***
                LinearLayout Mainlayout = new LinearLayout(this);//***主界面***
                // The layout is inflated against Mainlayout only to resolve its layout parameters,
                // because attachToRoot is false, and is then handed to the dialog as its content
                // view.
                View childView = LayoutInflater.Inflate(Resource.Layout.Fast_Barcode, Mainlayout, false);//***引入界面***
                LinearLayout Parentlayout = childView.FindViewById<LinearLayout>(Resource.Id.Fast_Barcode_LinearLayout11);
                EditText EText_Barcode = childView.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
                List_Barcode = childView.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewBarcode);
                List_Error = childView.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewError);
                Button Btn_Enter = childView.FindViewById<Button>(Resource.Id.Fast_Barcode_ButtonEnter);
                EText_Barcode.SetSingleLine(false);
                List_Barcode.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                List_Error.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                //***创建错误显示模块***
                List<ComBoxItemData> SetErrorList = new List<ComBoxItemData>();
                // Both lists start empty with 16-sized text; later code reaches them through
                // List_Error.Adapter and List_Barcode.Adapter, cast back to ComboxItemAdapter.
                ComboxItemAdapter SetErrorAdapter = new ComboxItemAdapter(this, SetErrorList);
                SetErrorAdapter.Text_Size = 16;
                List_Error.Adapter = SetErrorAdapter;
                //-----

                //***创建条码显示模块***
                List<ComBoxItemData> ComBoxItemDataList = new List<ComBoxItemData>();
                ComboxItemAdapter Barcode_Adapter = new ComboxItemAdapter(this, ComBoxItemDataList);
                Barcode_Adapter.Text_Size = 16;
                List_Barcode.Adapter = Barcode_Adapter;
                //-----

                //***添加事件***
                Btn_Enter.Click += delegate
                {
                    // An empty entry is ignored and focus stays in the input box.
                    if (EText_Barcode.Text == "")
                    {
                        EText_Barcode.RequestFocus();
                        return;
                    }
                    // A barcode equal to the newest displayed entry is dropped as a repeat; only
                    // the first item is compared, so scanning A, B, A accepts the second A.
                    if (Barcode_Adapter.List_DisPlayItem.Count > 0 && Barcode_Adapter.List_DisPlayItem[0].ItemText.ToString() == EText_Barcode.Text)
                    {
                        EText_Barcode.Text = "";
                        EText_Barcode.RequestFocus();
                        return;
                    }
                    // An entry equal to the text of the newest error row is also dropped.
                    if (((ComboxItemAdapter)List_Error.Adapter).ListItem.Count > 0)
                    {
                        if (((ComboxItemAdapter)List_Error.Adapter).ListItem[0].ItemText == EText_Barcode.Text)
                        {
                            EText_Barcode.Text = "";
                            EText_Barcode.RequestFocus();
                            return;
                        }
                    }
                    // New barcodes go to the front, so index 0 always holds the most recent entry,
                    // which the repeat check above relies on.
                    Barcode_Adapter.List_DisPlayItem.Insert(0, new ComBoxItemData(EText_Barcode.Text, "2"));
                    EText_Barcode.Text = "";
                    EText_Barcode.RequestFocus();
                    // The barcode list is resized only while the error list is empty; its height
                    // grows with the item count, e.g. three items give 3 × StringToPixels(88), and
                    // RequestLayout runs even if sizing throws.
                    if (((ComboxItemAdapter)List_Error.Adapter).ListItem.Count <= 0)
                    {
                        try
                        {
                            IListAdapter ChildAdapter = List_Barcode.Adapter;  //子列表对象
                            View CItem = ChildAdapter.GetView(0, null, List_Barcode); //第0个子列表项是父级列表的item视图
                            CItem.Measure(0, 0); //计算子项View的宽高，否则得到的高度多数为0
                            LinearLayout.LayoutParams Listparams = new LinearLayout.LayoutParams(FunctionSet.StringToDpi(this, 463), FunctionSet.StringToPixels(this, 88) * Barcode_Adapter.List_DisPlayItem.Count);
                            List_Barcode.LayoutParameters = Listparams;
                        }
                        catch { };
                        List_Barcode.RequestLayout();
                    }
                };
                EditTextKeyListener mKeyListener = new EditTextKeyListener();
                // On key-up of Enter the button click is simulated; returning false leaves the key
                // event unconsumed.
                mKeyListener.KeyUpEvent += delegate (View keysender, KeyEvent keye)
                {
                    if ((Keys)keye.KeyCode == Keys.Enter)
                    {
                        Btn_Enter.PerformClick();
                    }
                    return false;
                };
                EText_Barcode.SetOnKeyListener(mKeyListener);
                //-----
                //***创建对话框***
                User_Dialog Dialog_Fast_Barcode = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog_Fast_Barcode.SetMessageView(childView);
                Dialog_Fast_Barcode.SetTitle("== 轨迹条码 ==");
                // The single button stops the polling loop by clearing Is_FastBarcode.
                Dialog_Fast_Barcode.SetButton1("轨迹条码处理完毕", new EventHandler(delegate
                {
                    //***结束轨迹条码***
                    Is_FastBarcode = false;
                    // While the button still shows the text set above, IsThreadGO is cleared; any
                    // other button text sets it to true.
                    if (Dialog_Fast_Barcode.GetButton1().Text == "轨迹条码处理完毕")
                    {
                        IsThreadGO = false;
                    }
                    else
                    {
                        IsThreadGO = true;
                    }
                    //-----
                }));
                Dialog_Fast_Barcode.SetCancelable(false);
                Dialog_Fast_Barcode.Show();
                //-----
                //-----

                //***开启线程***
                Task.Factory.StartNew(() =>
                {
                    // The polling loop runs on a thread-pool task, so it must touch the adapters
                    // only through RunOnUiThread, as FastBarcode_Add does; exceptions from the
                    // setup above are swallowed.
                    FastBarcode_Add(this);
                });
                //-----
            }
            catch
            { }
        }

        /// <summary>
        /// 添加轨迹条码线程方法
        /// </summary>
        /// <param name="context"></param>
        public void FastBarcode_Add(Context context)
        {
            // Polls the barcode adapter until Is_FastBarcode is cleared, sleeping 300 ms per pass;
            // any exception ends the loop with no message.
            try
            {
                while (Is_FastBarcode == true)
                {
                    if (Is_FastBarcode == false)
                    {
                        break;
                    }
                    //***获取条码并储存***
                    if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                    {
                        // Index 0 is the newest entry; its removal is posted to the UI thread, and
                        // the barcode text is kept locally for the checks below.
                        ComBoxItemData BarItem = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0];
                        string BarCode = BarItem.ItemText.ToString();
                        string ErrorBarcode = "";
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Remove(BarItem);
                        });
                        // Scan_BarCode holds the barcode now being processed, for use by the
                        // lookup code.
                        Scan_BarCode = BarCode;

                        //***判断是否已存在条码***
                        if (User_Privilege.IsBarCodeOnly && this.Add_BarCodeList.Contains(BarCode))
                        {
                            ErrorBarcode = "存在相同条码：" + BarCode + "。请重新扫码。";
                        }
                        //-----

                        //***获取物料信息***
                        if (ErrorBarcode == "")
                        {
                            // When User_Change is set, the goods lookup runs only if
                            // Select_BarCode_Before returns true. If it returns false,
                            // ErrorBarcode keeps whatever that call wrote into it, and that text
                            // is shown as the error.
                            if (User_Change != null)
                            {
                                if (User_Change.Select_BarCode_Before(context, true, BarCode, ref ErrorBarcode) == true)
                                {
                                    // Goods_SelectMessage returns an empty string on success; any
                                    // non-empty result is treated as the error text to show.
                                    ErrorBarcode = this.Goods_SelectMessage(context, true, BarCode, "", "0", null);
                                }
                            }
                            else
                            {
                                ErrorBarcode = this.Goods_SelectMessage(context, true, BarCode, "", "0", null);
                            }
                        }
                        //-----

                        //***显示错误信息***
                        if (ErrorBarcode != "")
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                ComboxItemAdapter SetErrorAdapter = (ComboxItemAdapter)List_Error.Adapter;
                                SetErrorAdapter.ListItem.Insert(0, new ComBoxItemData(ErrorBarcode));
                                int DisHeight = FunctionSet.StringToPixels(context, 55) * SetErrorAdapter.ListItem.Count;
                                LinearLayout.LayoutParams InsetParams = new LinearLayout.LayoutParams(FunctionSet.StringToDpi(context, 503), DisHeight);
                                List_Error.LayoutParameters = InsetParams;
                            });
                        }
                        //-----
                    }
                    //-----
                    Java.Lang.Thread.Sleep(300);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 添加多物料线程方法
        /// </summary>
        /// <param name="context"></param>
        public void Select_DoubleGoods_Add(Context context, User_ProgressBarDialog BarDialog)
        {
            // Adds each row picked in Struct_SelectData.SelectDataTable to the bill, updating the
            // progress dialog as it goes; Is_FastBarcode is raised only when more than one row was
            // picked and is cleared at the end on every path.
            try
            {
                if (Struct_SelectData.SelectDataTable.Rows.Count > 1)//***物料大于一条开启极速条码***
                {
                    Is_FastBarcode = true;
                }
                for (int i = 0; i < Struct_SelectData.SelectDataTable.Rows.Count; i++)//***遍历数据源***
                {
                    ((Activity)context).RunOnUiThread(() => { BarDialog.SetMessage("数据读取" + i + "条（已读" + (i + 1) + "条）"); });
                    // The barcode is read from the column named by the first comma-separated entry
                    // of the goods control's CE_DATA, e.g. "A,B" reads column A.
                    string BarCode = Struct_SelectData.SelectDataTable.Rows[i][Ctrl_D_GoodsName.Ctrl_DataRow["CE_DATA"].ToString().Split(new char[] { ',' })[0]].ToString();
                    string ctrlNum = "0";
                    // BillNum is optional; a missing column, a null or an empty value all become
                    // "0".
                    try
                    {
                        ctrlNum = Struct_SelectData.SelectDataTable.Rows[i]["BillNum"].ToString();
                    }
                    catch { }
                    if (ctrlNum == null)
                    {
                        ctrlNum = "";
                    }
                    if (ctrlNum == "")
                    {
                        ctrlNum = "0";
                    }
                    // Each row is passed with its quantity; the first non-empty error throws, so
                    // the remaining rows are skipped and the error is reported in the catch below.
                    string ErrorMsg = this.Goods_SelectMessage(context, false, "", BarCode, ctrlNum, Struct_SelectData.SelectDataTable.Rows[i]);
                    Java.Lang.Thread.Sleep(300);
                    if (ErrorMsg != "")
                    {
                        throw new Exception(ErrorMsg);
                    }
                    // Clearing IsThreadGO, for example from a dialog's cancel button, stops the
                    // loop after the current row has been added.
                    if (IsThreadGO == false)
                    {
                        break;
                    }
                }
                // The selection table is cleared, disposed and nulled only when the loop ends
                // without an error; on the error path it is left in place.
                Struct_SelectData.SelectDataTable.Clear();
                Struct_SelectData.SelectDataTable.Dispose();
                Struct_SelectData.SelectDataTable = null;
                IsThreadGO = false;
                ((Activity)context).RunOnUiThread(() => { BarDialog.Dismiss(); });
            }
            catch (Exception ex)
            {
                // The error is reported and the progress dialog is dismissed, the same as on the
                // normal path.
                FunctionSet.MessgeError(context, ex, "", "", this.BillName ?? "", true);
                ((Activity)context).RunOnUiThread(() => { BarDialog.Dismiss(); });
            }
            // These resets run after both the normal and the error path.
            Struct_SelectData.IsShowCheckBox = false;
            Is_FastBarcode = false;
        }

        #endregion "轨迹条码"

        #region "倒扫出库"

        /// <summary>
        /// 创建倒扫出库菜单
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Preset_IsShow decides whether any menu entries are offered; each entry then also
            // depends on a form definition row whose IsChildForm value is "否".
            bool IsShow = false;
            User_ChangeClass.Preset_IsShow(this, BillName, ref IsShow);
            if (IsShow == true)
            {
                bool IsChildForm = false;
                try
                {
                    // A missing row, a missing column or any exception leaves the flag false,
                    // hiding that entry.
                    string FormsNumPK = "tie525546322";
                    DataRow DefSqlRow = FunctionSet.Open_Bill(FormsNumPK);
                    if (DefSqlRow != null && DefSqlRow["IsChildForm"].ToString() == "否")
                    {
                        IsChildForm = true;
                    }
                }
                catch { }
                bool IsPresetForm = false;
                try
                {
                    string FormsNumPK = "tie10970";
                    DataRow DefSqlRow = FunctionSet.Open_Bill(FormsNumPK);
                    if (DefSqlRow != null && DefSqlRow["IsChildForm"].ToString() == "否")
                    {
                        IsPresetForm = true;
                    }
                }
                catch { }

                // Both entries appear only on non-PDA builds; item ids 1 and 2 are matched in
                // OnOptionsItemSelected.
                if (IsChildForm == true && CommonVariable.System_IsPDA == false)
                {
                    menu.AddSubMenu(1, 1, 0, "倒扫出库");
                }
                if (IsPresetForm == true && CommonVariable.System_IsPDA == false)
                {
                    menu.AddSubMenu(2, 2, 0, "装配出库");
                }
            }
            // Returning true displays the menu even when no entry was added.
            return true;
        }

        /// <summary>
        /// 菜单按下事件
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Item 1 opens the preset screen with IsAdd false; a PDA build gets a message
                // instead.
                case 1:
                    {
                        try
                        {
                            if (CommonVariable.System_IsPDA == true)
                            {
                                FunctionSet.MessgeError(this, null, "PDA 版本不支持该项操作。", "", "", true);
                                return true;
                            }

                            // The progress dialog is not cancelable, and its Cancel button clears
                            // IsThreadGO for background work that watches that flag.
                            User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                            this.IsThreadGO = true;
                            NewShowDialog.SetTitle("系统提示");
                            NewShowDialog.SetMessage("稍等...");
                            NewShowDialog.SetButton("取消", (s, e) =>
                            {
                                IsThreadGO = false;
                            });
                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();

                            // The network and database checks run off the UI thread;
                            // Goto_Preset_Goods_Activity dismisses the dialog itself.
                            Task.Factory.StartNew(() =>
                            {
                                Goto_Preset_Goods_Activity(this, false, NewShowDialog);
                            });
                        }
                        catch
                        { }
                        return true;
                    }
                // Item 2 opens the same screen with IsAdd true and has no PDA check of its own,
                // relying on the menu adding it only for non-PDA builds.
                case 2:
                    {
                        try
                        {
                            User_ProgressBarDialog NewShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                            this.IsThreadGO = true;
                            NewShowDialog.SetTitle("系统提示");
                            NewShowDialog.SetMessage("稍等...");
                            NewShowDialog.SetButton("取消", (s, e) =>
                            {
                                IsThreadGO = false;
                            });
                            NewShowDialog.SetCancelable(false);
                            NewShowDialog.Show();

                            Task.Factory.StartNew(() =>
                            {
                                Goto_Preset_Goods_Activity(this, true, NewShowDialog);
                            });
                        }
                        catch { }
                        return true;
                    }

                default:
                    break;
            }
            // Unhandled ids return false so the normal menu processing continues.
            return false;
        }

        /// <summary>
        /// 转到倒扫界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsAdd"></param>
        public void Goto_Preset_Goods_Activity(Context context, bool IsAdd, User_ProgressBarDialog PBar)
        {
            // Runs on a background task; every exit path dismisses the progress dialog through
            // RunOnUiThread, and exceptions are swallowed.
            try
            {
                // A failed ping to the configured SQL Server address and port stops the whole
                // operation before any query is run.
                if (FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false) == false)
                {
                    FunctionSet.MessgeError(this, null, "网络连接失败", "", "", true);
                    try
                    {
                        ((Activity)context).RunOnUiThread(() => { PBar.Dismiss(); });
                    }
                    catch { }
                    return;
                }
                // With IsAdd true, the connection is reset and CREATE TABLE statements are sent
                // for tie69134 and tie153313 whenever their count query returns 0.
                if (IsAdd == true)//***如果不是PDA版本也走此处***
                {
                    FunctionSet.ReSet_SqlServer_Connection();
                    Object Ret = FunctionSet.SqlServer_ExecuteScalar(this, null, "SELECT count(*) from tie69134", true, 60, false);
                    if (Ret != null && Convert.ToInt32(Ret) == 0)
                    {
                        FunctionSet.SqlServer_ExecuteNonQuery(this, null, "CREATE TABLE tie69134(" +
                                                                                            "SeqID              CHAR(8)              not null," +
                                                                                            "SN                 INTEGER         	not null, " +
                                                                                            "FieldCName         CHAR(30)        null                 default '', " +
                                                                                            "FieldEName         CHAR(30)        null                 default '', " +
                                                                                            "DataShow           INTEGER         null                 default 0, " +
                                                                                            "InitWidth          CHAR(15)        null                 default '30', " +
                                                                                            "FieldWidth         CHAR(10)        null                 default '0', " +
                                                                                            "FieldHeight        CHAR(10)        null                 default '0', " +
                                                                                            "DefValue           CHAR(254)       null                 default '0', " +
                                                                                            "Alignment          CHAR(15)        null                 default '左', " +
                                                                                            "CommField          CHAR(100)       null                 default '', " +
                                                                                            "MaximumValue       CHAR(15)        null                 default '0', " +
                                                                                            "MinimumValue       CHAR(15)        null                 default '0', " +
                                                                                            "IsDecimal          INTEGER         null                 default 0, " +
                                                                                            "ChangeUpDown       INTEGER         null                 default 0, " +
                                                                                            "ChangeCase         INTEGER         null                 default 0, " +
                                                                                            "InPut              INTEGER         null                 default 1, " +
                                                                                            "FormatType         CHAR(30)        null                 default '', " +
                                                                                            "MainPackage        CHAR(15)        null                 default '', " +
                                                                                            "FieldGUI           CHAR(36)        null                 default '', " +
                                                                                            "InPutControl       CHAR(254)       null                 default '', " +
                                                                                            "CreateOperator     CHAR(64)        null                 default '', " +
                                                                                            "IsVisible          INTEGER         null                 default 1, " +
                                                                                            "GridViewIsOrder    INTEGER         null                 default 1, " +
                                                                                            "CreateDateTime     DATETIME        null                 default ''," +
                                                                                            "UpdateKey          TEXT            null                 default ''" +
                                                                                            ")", true, 60, false);
                    }
                    Object Ret2 = FunctionSet.SqlServer_ExecuteScalar(this, null, "SELECT count(*) from tie153313", true, 60, false);
                    if (Ret2 != null && Convert.ToInt32(Ret2) == 0)
                    {
                        FunctionSet.SqlServer_ExecuteNonQuery(this, null, @"
CREATE TABLE [tie153313]
(
    [CreateDateTime] [datetime] NULL,
    [UpdateKey] [text] NOT NULL,
    [Remark] [varchar](MAX) NOT NULL,
    [GoodsID] [bigint] NOT NULL,
    [PackageGoodsID] [bigint] NOT NULL,
    [ChangeRate] [int] NOT NULL,
    [SN] [int] NOT NULL,
    [MainSpecID] [bigint] NOT NULL,
    [UserID] [bigint] NOT NULL,
    [WareHouseId] [bigint] NOT NULL,
    [IsDefault] [int] NOT NULL default 0,
    [IsVaild] [int] NOT NULL default 0
)", true, 60, false);
                    }
                }
                else//***如果不是PDA版本也走此处***
                {
                    // With IsAdd false on a non-PDA build, a count of 0 shows a toast and stops,
                    // and a null result stops silently; PDA builds skip these checks.
                    if (CommonVariable.System_IsPDA == false)
                    {
                        Object Ret = FunctionSet.SqlServer_ExecuteScalar(this, null, "SELECT count(*) from tie69134", true, 60, false);
                        if (Ret != null)
                        {
                            if (Convert.ToInt32(Ret) == 0)
                            {
                                Android.Widget.Toast toast = Android.Widget.Toast.MakeText(Android.App.Application.Context, "不存在倒扫界面设置表（tie69134），请先在PC端进行界面设置。", Android.Widget.ToastLength.Short);
                                toast.Show();

                                try
                                {
                                    ((Activity)context).RunOnUiThread(() => { PBar.Dismiss(); });
                                }
                                catch { }
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                ((Activity)context).RunOnUiThread(() => { PBar.Dismiss(); });
                            }
                            catch { }
                            return;
                        }
                    }
                }

                // The preset screen receives the detail goods-ID column name, the bill name and
                // the IsAdd mode; request code 88 identifies its result when it returns.
                Bundle mybundle = new Bundle();
                mybundle.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);
                mybundle.PutString("BillName", BillName);
                mybundle.PutBoolean("IsAdd", IsAdd);
                Intent PresetIntent = new Intent(this, typeof(XH_Bill.Preset_Goods.Preset_Goods_Activity));
                PresetIntent.PutExtras(mybundle);
                StartActivityForResult(PresetIntent, 88);
            }
            catch { };
            // After a successful start, or after an exception in the block above, the progress
            // dialog is still dismissed here.
            try
            {
                ((Activity)context).RunOnUiThread(() => { PBar.Dismiss(); });
            }
            catch { }
        }

        #endregion "倒扫出库"

        #endregion "公用函数"
    }
}
