/*
 * Runs fast barcode entry and stock lookup for a bill screen. A checkbox handler opens a dialog
 * that queues typed or scanned codes in a list. A pool-thread worker polls that list every 300 ms
 * and resolves the head code through Goods_SelectMessage. Select_DoubleGoods_Add resolves every
 * row of the shared selection table the same way and then releases it. Stock lookup splits its
 * work the same way: a click shows a progress dialog, a dedicated thread runs the query, and the
 * result dialog is built back on the UI thread. Is_FastBarcode and IsThreadGO are plain flags
 * shared across these threads, and clearing them is how the dialogs stop the workers.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// The handler acts only when the checkbox becomes checked and the stored login setting for
        /// this bill equals the fixed code; otherwise it returns with nothing changed. It clears
        /// the detail control values and UI, raises both flags, builds the dialog, and starts
        /// FastBarcode_Add, whose loop lasts while Is_FastBarcode is true. Any exception during
        /// setup is swallowed, so a failed setup leaves no dialog open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFastBarcodeCheckChanged(object e, EventArgs i)
        {
            if (!Check_Barcode.Checked)
            {
                return;
            }
            try
            {
                // The key is the bill name plus a fixed suffix, and the default is empty. A
                // missing setting therefore fails the comparison below, and the dialog never
                // opens.
                string text = Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + Encoding.Default.GetString(Convert.FromBase64String("5b+r6YCf5p+l6K6i")), "").ToString();
                string text2 = "1326";
                if (!(text == text2))
                {
                    return;
                }
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);
                // The flag must be true before the worker starts, because FastBarcode_Add's loop
                // exits at once when it is false.
                Is_FastBarcode = true;
                IsThreadGO = true;
                LinearLayout container = new LinearLayout(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Fast_Barcode, container, false);
                view.FindViewById<LinearLayout>(Resource.Id.Fast_Barcode_LinearLayout11);
                EditText edit_Barcode = view.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
                List_Barcode = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewBarcode);
                List_Error = view.FindViewById<ListView>(Resource.Id.Fast_Barcode_ListViewError);
                Button btn_Enter = view.FindViewById<Button>(Resource.Id.Fast_Barcode_ButtonEnter);
                edit_Barcode.SetSingleLine(true);
                List_Barcode.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                List_Error.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                // Each list gets a fresh adapter. The barcode adapter's ListItem is the queue
                // shared between this dialog, which appends on the UI thread, and the worker,
                // which reads the head and has it removed.
                List<ComBoxItemData> list = new List<ComBoxItemData>();
                ComboxItemAdapter comboxItemAdapter = new ComboxItemAdapter(this, list);
                comboxItemAdapter.Text_Size = 16;
                List_Error.Adapter = comboxItemAdapter;
                List<ComBoxItemData> list2 = new List<ComBoxItemData>();
                ComboxItemAdapter Barcode_Adapter = new ComboxItemAdapter(this, list2);
                Barcode_Adapter.Text_Size = 16;
                List_Barcode.Adapter = Barcode_Adapter;
                // The box is emptied before branching, so the next scan starts clean. Non-blank
                // text is trimmed, queued and scrolled into view. A blank entry with a non-empty
                // queue starts the batch selection instead, and a blank entry with an empty queue
                // does nothing. Example: " A7 " queues "A7"; pressing Enter again on the empty box
                // with one queued item runs Select_DoubleGoods_Add. Exceptions are swallowed, and
                // the dialog stays open.
                btn_Enter.Click += delegate (object sender, EventArgs args)
                {
                    try
                    {
                        string text4 = edit_Barcode.Text;
                        text4 = text4.Trim();
                        edit_Barcode.Text = "";
                        if (text4 != "")
                        {
                            Barcode_Adapter.ListItem.Add(new ComBoxItemData(text4));
                            Barcode_Adapter.NotifyDataSetChanged();
                            List_Barcode.SmoothScrollToPosition(Barcode_Adapter.ListItem.Count - 1);
                        }
                        else if (Barcode_Adapter.ListItem.Count > 0)
                        {
                            // Select_DoubleGoods_Add leaves Is_FastBarcode on when it was on at
                            // entry, so the polling worker stays alive until the dialog is closed.
                            // The batch runs on a pool thread so its sleeps do not block the UI.
                            Task.Factory.StartNew(delegate
                            {
                                Select_DoubleGoods_Add(this, null);
                            });
                        }
                    }
                    catch
                    {
                    }
                };
                EditTextKeyListener editTextKeyListener = new EditTextKeyListener();
                // Enter key-up is routed through the button click, so keyboard and scanner input
                // take one path. Returning false leaves the key event to the view's default
                // handling.
                editTextKeyListener.KeyUpEvent += delegate (View keyView, KeyEvent keyEvent)
                {
                    try
                    {
                        if (keyEvent.KeyCode == Keycode.Enter)
                        {
                            btn_Enter.PerformClick();
                        }
                    }
                    catch
                    {
                    }
                    return false;
                };
                edit_Barcode.SetOnKeyListener(editTextKeyListener);
                // The dialog cannot be cancelled, so its only exit is the first button. That
                // button clears both flags, which stops the worker at its next loop check, and
                // then recalculates totals. The catch also clears the flags, so a failing SumValue
                // still stops the worker before Dismiss runs.
                User_Dialog Dialog_Fast_Barcode = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog_Fast_Barcode.SetMessageView(view);
                Dialog_Fast_Barcode.SetTitle(Encoding.Default.GetString(Convert.FromBase64String("5b+r6YCf5ZCE56CB")));
                Dialog_Fast_Barcode.SetButton1(Encoding.Default.GetString(Convert.FromBase64String("6L+U5Zue")), delegate (object sender, EventArgs args)
                {
                    try
                    {
                        IsThreadGO = false;
                        Is_FastBarcode = false;
                        SumValue();
                    }
                    catch
                    {
                        IsThreadGO = false;
                        Is_FastBarcode = false;
                    }
                    Dialog_Fast_Barcode.Dismiss();
                });
                Dialog_Fast_Barcode.SetCancelable(false);
                Dialog_Fast_Barcode.Show();
                // The worker starts after Show on a pool thread and does not block the UI.
                Task.Factory.StartNew(delegate
                {
                    FastBarcode_Add(this);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// The loop works the barcode queue one code at a time while Is_FastBarcode is true. For
        /// each code it sets currentBarcode, rejects a repeat when the privilege allows each
        /// barcode once, and otherwise resolves the code through Goods_SelectMessage, gated by
        /// billExtension when one exists. A non-empty result goes to a non-cancelable dialog on the
        /// UI thread. The worker does not wait for that dialog and keeps polling. Any exception
        /// ends the loop silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FastBarcode_Add(Context context)
        {
            try
            {
                while (Is_FastBarcode)
                {
                    if (!Is_FastBarcode)
                    {
                        break;
                    }
                    // The count and the head are read on this worker thread, while appends happen
                    // on the UI thread.
                    if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                    {
                        // Only the head of the queue is read here; its removal is posted to the UI
                        // thread, so the adapter list is changed only there, and this worker waits
                        // for the removal before going on.
                        string val = ((ComboxItemAdapter)List_Barcode.Adapter).ListItem[0].ItemText.ToString();
                        // A fresh event is made for each item. Set runs in finally, so Wait below
                        // returns even if the removal throws.
                        ManualResetEventSlim headRemoved = new ManualResetEventSlim(false);
                        ((Activity)context).RunOnUiThread(delegate
                        {
                            try
                            {
                                ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.RemoveAt(0);
                                ((ComboxItemAdapter)List_Barcode.Adapter).NotifyDataSetChanged();
                            }
                            finally
                            {
                                headRemoved.Set();
                            }
                        });
                        headRemoved.Wait();
                        string result = "";
                        currentBarcode = val;
                        // Example: with IsBarCodeOnly true and Add_BarCodeList holding "A7",
                        // scanning "A7" again sets the duplicate message and skips the lookup.
                        if (Bill_FZ_Activity.User_Privilege.IsBarCodeOnly && Add_BarCodeList.Contains(val))
                        {
                            result = "条码重复,条码" + val + "已存在!";
                        }
                        if (result == "")
                        {
                            // With an extension present, the lookup runs only when
                            // Select_BarCode_Before returns true. The hook can also fill result
                            // through its ref argument, and that text is then shown like a lookup
                            // message.
                            if (billExtension != null)
                            {
                                if (billExtension.Select_BarCode_Before(context, true, EText_Barcode.Text, ref result))
                                {
                                    result = Goods_SelectMessage(context, true, val, "", "1326");
                                }
                            }
                            else
                            {
                                result = Goods_SelectMessage(context, true, val, "", "1326");
                            }
                        }
                        // Any non-empty text counts as a message for the user. The message
                        // dialog's button sets Is_FastBarcode to true and recalculates totals.
                        if (result != "")
                        {
                            ((Activity)context).RunOnUiThread(delegate
                        {
                            User_Dialog user_Dialog = new User_Dialog(context);
                            user_Dialog.SetCancelable(false);
                            user_Dialog.SetMessage(result);
                            user_Dialog.SetButton("下一个", delegate (object sender, DialogClickEventArgs args)
                            {
                                try
                                {
                                    Is_FastBarcode = true;
                                    SumValue();
                                }
                                catch
                                {
                                }
                            });
                            user_Dialog.Show();
                        });
                        }
                    }
                    // The sleep runs whether or not an item was handled, so an idle queue is
                    // checked about three times a second.
                    Thread.Sleep(300);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves each row of the shared selection table in order. It passes Goods_SelectMessage
        /// the row's goods value and a per-row code, then pauses 300 ms. The first non-empty
        /// message is thrown, reported through MessgeError, and ends the batch. A cleared
        /// IsThreadGO ends it after the current row. After full success the table is cleared,
        /// disposed and set to null, and IsThreadGO is cleared. BarDialog may be null, in which
        /// case the progress text and the dismissal are skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Select_DoubleGoods_Add(Context context, User_ProgressBarDialog BarDialog)
        {
            bool wasFastBarcode = Is_FastBarcode;
            try
            {
                // Example: a single-row table leaves the flag as it was, while three rows raise it
                // to true for the duration of the batch.
                if (Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count > 1)
                {
                    Is_FastBarcode = true;
                }
                for (int i = 0; i < Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count; i++)
                {
                    ((Activity)context).RunOnUiThread(delegate
                    {
                        try
                        {
                            int height = 40;
                            if (BarDialog != null)
                            {
                                BarDialog.SetMessage(string.Concat(new string[]
                                {
                                    Global_Variables.CommonVariable.SpanScript_Start,
                                    Encoding.Default.GetString(Convert.FromBase64String("5q2j5ZyoOiA=")),
                                    Global_Variables.FunctionSet.HTTP_Get_Height(height, 0),
                                    "初始化资料...",
                                    Encoding.Default.GetString(Convert.FromBase64String("44CA5q2j5Zyo5L+d5a2Y5b2T5YmN6LWE5paZ77yM6K+35LiN6KaB5pON5L2c5omL5py65LiO55S16ISR77yM5Lul5YWN5pWw5o2u5Li65oiQ5LiA5Liq5pW057uE5o2f5Y+9"))
                                    + Global_Variables.FunctionSet.HTTP_Get_Height(height, 0) 
                                    , Global_Variables.CommonVariable.SpanScript_End
                                }));
                            }
                        }
                        catch
                        {
                        }
                    });
                    // The goods column is the first comma-separated name in the goods control's
                    // linkage setting. For example, a setting "GoodsID,GoodsName" reads column
                    // "GoodsID".
                    string Goods = Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][Ctrl_D_GoodsName.Ctrl_DataRow["单据关联列名"].ToString().Split(new char[]
                    {
                        ','
                    })[0]].ToString();
                    // The code starts at the fixed default and is then read from a second column.
                    // A missing column throws and is ignored, and null or empty values fall back
                    // to the default, so Goods_SelectMessage never gets an empty code.
                    string a = "1326";
                    try
                    {
                        a = Global_Variables.Struct_SelectData.SelectDataTable.Rows[i][Encoding.Default.GetString(Convert.FromBase64String("Qk/ljZXkvY0="))].ToString();
                    }
                    catch
                    {
                    }
                    if (a == null)
                    {
                        a = "";
                    }
                    if (a == "")
                    {
                        a = "1326";
                    }
                    string text = Goods_SelectMessage(context, false, "", Goods, a);
                    Thread.Sleep(300);
                    // Throwing jumps to the catch. The rows after the failing one are not
                    // resolved, and the table is neither cleared nor nulled.
                    if (text != "")
                    {
                        throw new Exception(text);
                    }
                    // The cancel flag is checked only after a row has been added, so cancelling
                    // takes effect between rows.
                    if (!IsThreadGO)
                    {
                        break;
                    }
                }
                // The shared table is released only after every row has succeeded, and afterwards
                // its reference is null.
                Global_Variables.Struct_SelectData.SelectDataTable.Clear();
                Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                Global_Variables.Struct_SelectData.SelectDataTable = null;
                IsThreadGO = false;
                ((Activity)context).RunOnUiThread(delegate
                {
                    if (BarDialog != null)
                    {
                        BarDialog.Dismiss();
                    }
                });
            }
            catch (Exception ex)
            {
                // On failure the error is shown with its message and the table is kept. The
                // progress dialog is still dismissed on the UI thread.
                Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "选货数据显示界面出错!!", true);
                ((Activity)context).RunOnUiThread(delegate
                {
                    if (BarDialog != null)
                    {
                        BarDialog.Dismiss();
                    }
                });
            }
            // Runs on every path, success or failure, so checkbox mode always ends here and
            // fast-barcode mode ends unless it was on at entry.
            Global_Variables.Struct_SelectData.IsShowCheckBox = false;
            // Example: a flag that was false at entry and raised for a 3-row batch ends false; a
            // flag that was true at entry stays true unless something cleared it during the batch.
            Is_FastBarcode = wasFastBarcode && Is_FastBarcode;
            // SumValue runs last, in its own try, so a totals failure does not disturb the flags
            // already set.
            try
            {
                SumValue();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The handler toggles the global dialog-state flag. If a dialog is already marked open, it
        /// only clears the flag. Otherwise it marks the state open, requires a warehouse ID
        /// whenever a warehouse control exists, shows a progress dialog with a cancel button, and
        /// starts SelectSizeColor_StockNumber on a dedicated thread. With no selected row, nothing
        /// happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void StockNumber_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (SelectRow == null)
                {
                    return;
                }
                if (Global_Variables.CommonVariable.System_IsDialogState)
                {
                    Global_Variables.CommonVariable.System_IsDialogState = false;
                }
                else
                {
                    Global_Variables.CommonVariable.System_IsDialogState = true;
                    string text = "";
                    // The detail-level warehouse wins over the bill-level one here, as in
                    // SelectSizeColor_StockNumber, so the check and the query use the same ID.
                    if (Ctrl_D_Stock != null)
                    {
                        text = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        text = Ctrl_Bill_Stock.ReturnID;
                    }
                    // The empty-ID error fires only when at least one warehouse control exists.
                    // With neither control, the query runs with an empty warehouse ID. The error
                    // path resets the dialog state so the next click retries.
                    if (Ctrl_D_Stock != null || Ctrl_Bill_Stock != null)
                    {
                        if (text == "")
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, Encoding.Default.GetString(Convert.FromBase64String("5Ye654mp5ZOB56ym5Y+35LiN6IO95Li656m677yM6K+36YCJ5oup5Ye654mp5ZOB56ym5Y+35bel5L2c55Sw")), "", "", true);
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                    }
                    UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                    IsThreadGO = true;
                    UShowDialog.SetTitle("加载...");
                    UShowDialog.SetMessage("正在获取有效库存...");
                    // Cancel only clears the flags. The worker sees IsThreadGO at its next check
                    // and never builds the result dialog.
                    UShowDialog.SetButton("取消", delegate (object buttonSender, EventArgs args)
                    {
                        try
                        {
                            IsThreadGO = false;
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                        }
                        catch
                        {
                            IsThreadGO = false;
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                        }
                    });
                    UShowDialog.SetCancelable(false);
                    UShowDialog.Show();
                    // A new thread starts when there is none or the previous one is not in the
                    // Running state. A click while a query is still running starts nothing new.
                    if (backgroundThread != null)
                    {
                        if (backgroundThread.ThreadState != System.Threading.ThreadState.Running)
                        {
                            backgroundThread = new Thread(SelectSizeColor_StockNumber);
                            backgroundThread.Start();
                        }
                    }
                    else
                    {
                        backgroundThread = new Thread(SelectSizeColor_StockNumber);
                        backgroundThread.Start();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs off the UI thread. It picks the warehouse ID with the same precedence as the click
        /// handler and queries stock for the selected row's goods ID. Then, on the UI thread, it
        /// turns each returned row into one list entry and shows the list in a dialog. IsThreadGO
        /// is checked before the query, after it, and again on the UI thread. A cancel at either of
        /// the first two checks throws, and the error is shown on the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectSizeColor_StockNumber()
        {
            try
            {
                string ctrlWarehouseID = "";
                if (Ctrl_D_Stock != null)
                {
                    ctrlWarehouseID = Ctrl_D_Stock.ReturnID;
                }
                else if (Ctrl_Bill_Stock != null)
                {
                    ctrlWarehouseID = Ctrl_Bill_Stock.ReturnID;
                }
                if (!IsThreadGO)
                {
                    throw new Exception("操作取消!");
                }
                DataTable Table_StockNum = SizeColor_ChangeClass.Get_GoodsColor_StockNum(null, BillName, ctrlWarehouseID, SelectRow[D_GoodsID_ColumnName].ToString(), "", "");
                if (!IsThreadGO)
                {
                    throw new Exception("操作取消!");
                }
                base.RunOnUiThread(delegate
                {
                    try
                    {
                        if (IsThreadGO)
                        {
                            View view = LayoutInflater.Inflate(Resource.Layout.SelectSizeColor_StockNumber, null);
                            ListView listView = view.FindViewById<ListView>(Resource.Id.SelectColorSize_StockNumber_ListView);
                            ListViewAdapter listViewAdapter = new ListViewAdapter(this);
                            listViewAdapter.ListItem = new List<ListViewData>();
                            // Each entry joins every column as "name : value" followed by the
                            // fragment from HTTP_Get_Height(25, 0). An empty value gets only the
                            // fragment. Example: columns Color and Qty with values Red and 5 give
                            // "Color : Red" + fragment + "Qty : 5" + fragment.
                            for (int i = 0; i < Table_StockNum.Rows.Count; i++)
                            {
                                string text = "";
                                for (int j = 0; j < Table_StockNum.Columns.Count; j++)
                                {
                                    text = text + Table_StockNum.Columns[j].ColumnName + " : ";
                                    if (Table_StockNum.Rows[i][j].ToString() == "")
                                    {
                                        text += Global_Variables.FunctionSet.HTTP_Get_Height(25, 0);
                                    }
                                    else
                                    {
                                        text = text + Table_StockNum.Rows[i][j].ToString() + Global_Variables.FunctionSet.HTTP_Get_Height(25, 0);
                                    }
                                }
                                listViewAdapter.ListItem.Add(new ListViewData
                                {
                                    Value1 = text
                                });
                            }
                            // The progress dialog is dismissed only on this success path. Clearing
                            // System_IsDialogState after the result dialog shows means the next
                            // click runs a new query instead of only clearing the flag.
                            UShowDialog.Dismiss();
                            listView.Adapter = listViewAdapter;
                            listView.ScrollBarSize = 5;
                            listView.IsScrollContainer = true;
                            listView.ScrollBarStyle = ScrollbarStyles.InsideInset;
                            User_Dialog stockDialog = new User_Dialog(this, Resource.Style.MyDialog)
                            {
                                DialogMessage = view,
                                DialogTitle_View = "库存数量"
                            };
                            stockDialog.SetButton("返回", delegate (object sender, DialogClickEventArgs args)
                            {
                                stockDialog.Dismiss();
                            });
                            stockDialog.Show();
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch (Exception ex)
            {
                RunOnUiThread(delegate
                {
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "库存数量界面显示出错!!", true);
                });
            }
        }

        protected bool IsPC_BillPrint = true;

        protected string PC_Print_BtnText = "网页打印";

        protected string M_GuidColumns = "";

        protected string D_GuidColumns = "";

        protected SizeColor_Class SizeColor_Privilege = new SizeColor_Class();

        private List<string> ColumnNameList = new List<string>();

        private string ColumnListText = "";

        private string CodeColumnName = "";

        private string selectedSizeName = "";

        protected string AutoBillNumber = "";

        protected bool IsNewBill = true;

        /// <summary>
        /// FastBarcode_Add checks this list for the once-only rule. When IsBarCodeOnly is set, a
        /// code already in the list is rejected before any lookup.
        /// </summary>
        protected List<string> Add_BarCodeList = new List<string>();

        public short Ctrl_TextSize = 16;

        public short Ctrl_Hight = 50;

        protected List<CtrlMessage> M_CtrlList = new List<CtrlMessage>();

        protected List<CtrlMessage> D_CtrlList = new List<CtrlMessage>();

        protected string BillName = "";

        protected string Bill_XMLID = "";

        protected string BillData_Column = "";

        protected string M_TableName = "";

        protected string D_TableName = "";

        protected string M_TableName_CE = "";

        protected string D_TableName_CE = "";

        protected string Bill_TypeID = "";

        protected string Bill_TypeID_Type = "1";

        protected string Bill_TypeColumnName = "";

        protected string M_ID_ColumnName = "";

        protected string M_ID_ColumnType = "";

        protected string D_M_ID_ColumnName = "";

        protected string D_ID_ColumnName = "";

        protected string D_Index_ColumnName = "";

        protected string D_Qty_ColumnName = "";

        protected string D_Price_ColumnName = "";

        protected string M_Creater_ColumnName = "";

        protected string M_Checker_ColumnName = "";

        protected string M_BillNo_ColumnName = "";

        protected string D_GoodsID_ColumnName = "";

        protected string M_Insert_ColumnList = "";

        protected string M_Update_ColumnList = "";

        protected string D_Insert_ColumnList = "";

        protected string ShowGoodsList = "";

        protected DataTable M_DataTable = new DataTable();

        protected DataTable D_DataTable = new DataTable();

        protected DataTable D_DataTable_old = new DataTable();

        protected string M_Main_ID = "";

        private string MasterExtraColumns = "";

        private string PriceColumnName = Encoding.Default.GetString(Convert.FromBase64String("5L2c6ICF"));

        private string ColorColumnName = Encoding.Default.GetString(Convert.FromBase64String("5a6h5qC46ICF"));

        private string SizeColumnName = Encoding.Default.GetString(Convert.FromBase64String("55m76K6w5pel5pyf"));

        public bool GroupState1 = true;

        public bool GroupState2 = true;

        public bool GroupState3 = true;

        protected List<GridViewType> GoodsListView = new List<GridViewType>();

        protected List<string> GoodsShowCSS = new List<string>();

        protected bool IsShowMasterMessage = true;

        public int Right_Menu_Ctrl_Height = 60;

        public List<object> Right_Menu_CtrlList = new List<object>();

        private DataSet selectDataSet = new DataSet();

        public int SetLabel_Width = 130;

        public Color HintTextColor = new Color(155, 155, 155);

        /// <summary>
        /// The worker sets this to the code being resolved, before the duplicate check and the
        /// lookup.
        /// </summary>
        private string currentBarcode = "";

        protected DataSet Goods_Select_DataSet = new DataSet();

        /// <summary>
        /// This is the cancel flag for the worker threads. Dialog buttons clear it, and
        /// FastBarcode_Add's dialog and StockNumber_OnClick raise it again.
        /// </summary>
        public bool IsThreadGO = true;

        private bool isFirstLoad = true;

        public List<string[]> FormulaList = new List<string[]>();

        private int SelectedItemIndex = -1;

        protected double _FUnitRate = 1.0;

        /// <summary>
        /// The soft keyboard is hidden first, and a failure to hide it is ignored. If the main
        /// content sits at screen x 0, both open flags and the content offset are reset so the
        /// container state matches a closed layout before the left animated state is flipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleLeftMenu(object e, EventArgs i)
        {
            try
            {
                ((InputMethodManager)GetSystemService(Encoding.Default.GetString(Convert.FromBase64String("SW5wdXRNZXRob2RNYW5hZ2Vy")))).HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.None);
            }
            catch
            {
            }
            try
            {
                int[] array = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(array);
                if (array[0] == 0)
                {
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch
            {
            }
            billContainer.AnimatedLeftOpened = !billContainer.AnimatedLeftOpened;
        }

        /// <summary>
        /// Mirrors ToggleLeftMenu, including the reset when the content sits at x 0, but flips the
        /// right animated state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleRightMenu(object e, EventArgs i)
        {
            try
            {
                ((InputMethodManager)GetSystemService(Encoding.Default.GetString(Convert.FromBase64String("SW5wdXRNZXRob2RNYW5hZ2Vy")))).HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.None);
            }
            catch
            {
            }
            try
            {
                int[] array = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(array);
                if (array[0] == 0)
                {
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch
            {
            }
            billContainer.AnimatedRightOpened = !billContainer.AnimatedRightOpened;
        }

        /// <summary>
        /// The grid's default setting string is written into the "编号" column of D_SqlRow; an empty
        /// string saves nothing. The row's values are copied into a new row of the same table, and
        /// only that copy is passed to FDataEncrypt.Encrypt. The copy then updates tsetupd where
        /// guid equals Bill_XMLID. Errors are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveDetailRow(object e, EventArgs i)
        {
            try
            {
                string def_Set_String = GridView1.Def_Set_String;
                if (def_Set_String == "")
                {
                    return;
                }
                D_SqlRow.BeginEdit();
                D_SqlRow["编号"] = def_Set_String;
                D_SqlRow.EndEdit();
                DataRow dataRow = D_SqlRow.Table.NewRow();
                for (int j = 0; j < D_SqlRow.Table.Columns.Count; j++)
                {
                    dataRow[j] = D_SqlRow[j];
                }
                FDataEncrypt.Encrypt(dataRow, FDataEncrypt.IsNewSqlite_PWType, "");
                Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, Global_Variables.DataBaseConnection.SqliteConnXML, dataRow, "tsetupd", "guid='" + Bill_XMLID + "'");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts a new order bill, then reloads the detail and size temporary tables. Both queries
        /// select rows whose itype is null, plus the PDA_RowNum clause. The ckey and ikey columns
        /// are dropped, and either the grid or the list adapter is rebound. The count label reads
        /// row count; quantity sum; style sum, so 3 rows show "3; " followed by the two sums. Any
        /// failure is reported with the bill name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReloadDetailData(object e, EventArgs i)
        {
            try
            {
                Enter_NewOrderBill();
                D_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.NULL, "select * from " + D_TableName_CE + " where " + "itype is null" + Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true);
                SizeColor_Privilege.GoodsSize_Table = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.NULL, "select * from " + SizeColor_Privilege.SizeTableName_CE + " where " + "itype is null" + Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true);
                try
                {
                    // The ckey and ikey columns are removed before binding. A failure here is
                    // ignored, and binding still goes ahead.
                    if (D_DataTable.Columns.Contains("ckey"))
                    {
                        D_DataTable.Columns.Remove("ckey");
                    }
                    if (D_DataTable.Columns.Contains("ikey"))
                    {
                        D_DataTable.Columns.Remove("ikey");
                    }
                }
                catch
                {
                }
                try
                {
                    if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("ckey"))
                    {
                        SizeColor_Privilege.GoodsSize_Table.Columns.Remove("ckey");
                    }
                    if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("ikey"))
                    {
                        SizeColor_Privilege.GoodsSize_Table.Columns.Remove("ikey");
                    }
                }
                catch
                {
                }
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                }
                else
                {
                    // The list path clears the adapter and the GoodsListView list, then adds one
                    // unchecked entry per detail row in table order.
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    for (int j = 0; j < D_DataTable.Rows.Count; j++)
                    {
                        GridViewType gridViewType = new GridViewType();
                        gridViewType.SourceRow = D_DataTable.Rows[j];
                        gridViewType.CheckedValue = false;
                        NewAdapter.AddItem(gridViewType);
                    }
                    NewAdapter.NotifyDataSetChanged();
                }
                GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "; " + GoodsSumValue(D_Qty_ColumnName, "数量") + "; " + GoodsSumValue(M_SqlRow["款数"].ToString(), "款数");
                if (billExtension != null)
                {
                    billExtension.Bill_TemporaryFill_Last(this, BillName, true);
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + "临时数据读取出错!!", true);
            }
        }

        /// <summary>
        /// Each temporary table is saved to XML under its table name plus a suffix before its rows
        /// are deleted. The backup keeps only rows whose itype is null, while the delete removes
        /// every row. Reversing the order would back up empty tables. The extension hook runs last,
        /// after both tables are emptied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveTemporaryTables(object e, EventArgs i)
        {
            Global_Variables.FunctionSet.SaveXML(Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.NULL, "select * from " + D_TableName_CE + " where " + "itype is null" + Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true), D_TableName_CE + "备份", "");
            Global_Variables.FunctionSet.SaveXML(Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.NULL, "select * from " + SizeColor_Privilege.SizeTableName_CE + " where " + "itype is null" + Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true), SizeColor_Privilege.SizeTableName_CE + "备份", "");
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.NULL, "Delete from " + D_TableName_CE + " where 1=1", false, 60, false, true);
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.NULL, "Delete from " + SizeColor_Privilege.SizeTableName_CE + " where 1=1", false, 60, false, true);
            if (billExtension != null)
            {
                billExtension.Bill_TemporaryDel_Last(this, BillName, true);
            }
        }
    }
}
