using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of Bill_Activity that its halves call under names no file declares (helper p004e); each forwards to the
    // screen's own step that does the same, or is written from its callers.
    public partial class Bill_Activity : Activity
    {
        /// <summary>单据扩展接口 as LandeRio/Bill_Activity.cs names it (iBillActivity, the IBill_Activity hook).</summary>
        private IBill_Activity BillCommand { get { return iBillActivity; } }

        /// <summary>逐数打印 (Bill_Activity.39.cs): prints the current bill, as the print button does (Print).</summary>
        private void PrintBill()
        {
            Print();
        }

        /// <summary>明细统计 (Bill_Activity.41.cs): the column's total without a label (GoodsSumValue with an empty label).</summary>
        private string GoodsSumValue(string ColumnName)
        {
            return GoodsSumValue(ColumnName, "");
        }

        /// <summary>界面数据赋值 of a loaded bill (Bill_Activity.35.cs): the header row into the header controls.</summary>
        private void DisplayInfo_M(DataRow myrow)
        {
            Show_M_CtrlList_Data(myrow);
        }

        /// <summary>单据管理 (Bill_Activity.36.cs, under the "正在管理单据中" wait dialog): saves the bill (Save_NewOrder).</summary>
        private void Bill_Add(Activity _Activity)
        {
            Save_NewOrder(_Activity);
        }

        /// <summary>自动新单 (Bill_Activity.36.cs Auto_Order_Click): starts a new bill (Enter_NewOrderBill).</summary>
        private void Auto_IntOrder()
        {
            Enter_NewOrderBill();
        }

        /// <summary>
        /// 左侧菜单 (Bill_Activity.5.cs): the saved left-menu items (columns LeftMenu, LeftID, LeftType) kept in
        /// Config/Left_File.dll, read from there when first used.
        /// </summary>
        private DataSet dataset_left
        {
            get
            {
                if (dataset_leftValue == null)
                {
                    DataSet Left = new DataSet();
                    try
                    {
                        string LeftFile = Global_Variables.FunctionSet.GetSaveFolder() + "/Config/Left_File.dll";
                        if (System.IO.File.Exists(LeftFile))
                        {
                            Left.ReadXml(LeftFile);
                        }
                    }
                    catch
                    {
                        Left = new DataSet();
                    }
                    if (Left.Tables.Count == 0)
                    {
                        Left.Tables.Add("Left");
                    }
                    foreach (string Column in new string[] { "LeftMenu", "LeftID", "LeftType" })
                    {
                        if (!Left.Tables[0].Columns.Contains(Column))
                        {
                            Left.Tables[0].Columns.Add(Column, typeof(string));
                        }
                    }
                    dataset_leftValue = Left;
                }
                return dataset_leftValue;
            }
        }

        private DataSet dataset_leftValue;

        /// <summary>提示 of the barcode steps (Bill_Activity.28.cs): a short message on this screen.</summary>
        private MultiTip User_MultiTip_ChangeClass { get { return new MultiTip(this); } }

        private sealed class MultiTip
        {
            private readonly Context Owner;

            public MultiTip(Context owner)
            {
                Owner = owner;
            }

            public void LoadTip_Show(string Message)
            {
                Toast.MakeText(Owner, Message, ToastLength.Short).Show();
            }
        }

        /// <summary>系统消息 box of the save step (Bill_Activity.12.cs): title, message and an OK button that runs Complete.</summary>
        private static class Custom_Android_Message
        {
            public static void ShowMessage(string Title, string Message, Context context, CompleteHandlers Complete, CompleteHandlers Cancel,
                bool IsShowCancel, string CancelText, string OkText, string OtherText)
            {
                User_Dialog MessageDialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                MessageDialog.SetTitle(Title);
                MessageDialog.SetMessage(Message);
                MessageDialog.SetButton1(OkText, (s, e) =>
                {
                    if (Complete != null)
                    {
                        Complete();
                    }
                });
                if (IsShowCancel)
                {
                    MessageDialog.SetButton2(CancelText, (s, e) =>
                    {
                        if (Cancel != null)
                        {
                            Cancel();
                        }
                    });
                }
                MessageDialog.Show();
            }
        }

        /// <summary>确定 of the "保存失败" message (Bill_Activity.12.cs): the save has already ended; the box closes.</summary>
        private void IsYes(params object[] sender)
        {
        }

        /// <summary>商品明细 of the long-pressed row (Bill_Activity.7.cs): the row's values into the detail controls.</summary>
        private void OF4pxXU0y9(DataRow Output_DataRow)
        {
            Fill_D_Ctrl_List_ShowText(Output_DataRow);
        }

        /// <summary>取消 of the goods-detail dialog (Bill_Activity.7.cs): the row is no longer being changed.</summary>
        private void tYkp7mG3tF(object sender, EventArgs e)
        {
            IsChangeGoodsRowIng = false;
        }

        /// <summary>继续录入 after the saved message (Bill_Activity.7.cs): a new bill (Enter_NewOrderBill).</summary>
        private void Y7ypauuHhO(object sender, EventArgs e)
        {
            Enter_NewOrderBill();
        }

        /// <summary>继续修改 (Bill_Activity.7.cs): "会跳转到单据明细页", the detail tab of the screen.</summary>
        private void L5CwUfb8pm(object sender, EventArgs e)
        {
            TabHost tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
            if (tabhost != null)
            {
                tabhost.CurrentTab = 1;
            }
        }

        /// <summary>确定 of "继续录入时不保存此单据" (Bill_Activity.7.cs OnBack): a new bill without saving this one.</summary>
        private void AjLwGygKjd(object sender, EventArgs e)
        {
            Enter_NewOrderBill();
        }

        /// <summary>The loaded bill's header row (Bill_Activity.7.cs checks that its id is still stored).</summary>
        private DataRow DataReturnValue
        {
            get { return M_DataTable.Rows[0]; }
        }

        /// <summary>The detail rows of the given goods (Bill_Activity.7.cs, for the empty-or-zero check before a save).</summary>
        private DataRow[] User_Get_D_CtrlRows_ForGoodsID(string GoodsID)
        {
            System.Collections.Generic.List<DataRow> Rows = new System.Collections.Generic.List<DataRow>();
            foreach (DataRow item in D_DataTable.Rows)
            {
                if (item[D_GoodsID_ColumnName].ToString() == GoodsID)
                {
                    Rows.Add(item);
                }
            }
            return Rows.ToArray();
        }

        /// <summary>
        /// 物联明细选择后 (Bill_Activity.19.cs Goods_SelectMessageComplete, "the overload that takes bool, bool, string"):
        /// fills the detail controls from the picked goods (Fill_DCtrl_Last, which has no other caller); in fast-scan mode
        /// it adds the line at once and returns its message.
        /// </summary>
        public string Goods_SelectMessage(Context context, bool IsReadDetail, bool IsExecuteBarcode, string StrPD_UnitName)
        {
            return Fill_DCtrl_Last(context, IsReadDetail, IsExecuteBarcode, StrPD_UnitName);
        }

        /// <summary>Shows the picked goods in the detail controls (Bill_Activity.19.cs, normal mode, on the UI thread).</summary>
        private void Show_ItemInfo()
        {
            Fill_DCtrl_Last(this, false);
        }

        /// <summary>旨在标记点击的此商品数据操作 (Bill_Activity.19.cs): set while the clicked goods is being handled.</summary>
        public bool GoodsOnSelficeClickFlag = false;

        /// <summary>The operation the screen passes to the goods-click hook (Bill_Activity.19.cs); nothing sets one.</summary>
        public string OperateActionS = "";

        /// <summary>After the goods fill (Bill_Activity.28.cs): the goods list and its count line again (UI_RefashCount).</summary>
        private void DD_H_Bind(Context context)
        {
            UI_RefashCount();
        }

        // ---- Bill_Activity.cs (OnCreate) ----

        /// <summary>新单 button: the new-bill step (OnBack: asks first when lines exist, then Enter_NewOrderBill), as 005's
        /// and 006's copies of this screen wire the same button.</summary>
        private void Bill_Btn_New_New(object sender, EventArgs e)
        {
            OnBack(sender, e);
        }

        /// <summary>The detail group button and its label: shows or hides the detail input (ImageBtn1_Click), as 005's
        /// GroupClick2 and 006's ToggleGroupLayout do for the same button.</summary>
        private void Bill_D_Query_Images(object sender, EventArgs e)
        {
            ImageBtn1_Click(sender, e);
        }

        /// <summary>Reads the bill's settings (Bill_XMLID, M_SqlRow, D_SqlRow, controls, rights: FillDataSet_Create) before the
        /// detail grid or list is built, as 005's and 006's copies call LoadBillData at this place.</summary>
        private void SetDetailControl_IsExtend_Switch()
        {
            FillDataSet_Create();
        }

        /// <summary>The grid's columns were changed by the user: they are stored (GridView_SaveDefSet_Click), as 005's
        /// SaveDetailRow does for the same event.</summary>
        private void GridView1_ChangedColumnList_Event(object sender, EventArgs e)
        {
            GridView_SaveDefSet_Click(sender, e);
        }

        /// <summary>First item-click handler of the grid; the row click itself is Goods_ListView_ItemClick, subscribed after
        /// it (006's copy subscribes an empty handler at this place too).</summary>
        private void TouchListView1_DataListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>新单 backup found, "start anew": the new-bill backup lines are dropped (Clear_Temporary_Click).</summary>
        private void ButtonNew_Click(object sender, EventArgs e)
        {
            Clear_Temporary_Click(sender, e);
        }

        /// <summary>新单 backup found, "restore": the unfinished lines are read back (Import_incomplete_data).</summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            Import_incomplete_data(this);
        }

        /// <summary>Changed-bill backup found, "start anew": the backup is left unread and the screen goes on.</summary>
        private void ButtonNew_ChangeClick(object sender, EventArgs e)
        {
        }

        /// <summary>Changed-bill backup found, "restore": the unfinished lines are read back (Import_incomplete_data).</summary>
        private void ButtonOk_ChangeClick(object sender, EventArgs e)
        {
            Import_incomplete_data(this);
        }

        // ---- Bill_Activity.2.cs (right menu and WeChat pay) ----

        /// <summary>打印/查看: the bill printed on the handheld's printer (Bill_PrintBluetooth_MClick).</summary>
        private void Right_Menu_Button_Onclik(object sender, EventArgs e)
        {
            Bill_PrintBluetooth_MClick(sender, e);
        }

        /// <summary>The PC print button (PC_Print_BtnText): Bill_PrintSocket_MClick.</summary>
        private void Right_Menu_Button_Print_Onclik(object sender, EventArgs e)
        {
            Bill_PrintSocket_MClick(sender, e);
        }

        /// <summary>审核/结账查看 (shown with the check rights): the bill check (Bill_Check_Click).</summary>
        private void New_Check_Print(object sender, EventArgs e)
        {
            Bill_Check_Click(sender, e);
        }

        /// <summary>二维码扫描: the screen's scan entry (FastBarcode_Open_Dialog).</summary>
        private void Right_Menu_Button_Scanning_Print_Onclik(object sender, EventArgs e)
        {
            FastBarcode_Open_Dialog(sender, e);
        }

        /// <summary>The waiting state of a WeChat payment: made before the pay call and stopped when the payment went through.</summary>
        private sealed class PayHandler
        {
            private static PayHandler Current;

            private readonly System.Collections.Generic.Dictionary<int, System.Threading.Timer> Timers =
                new System.Collections.Generic.Dictionary<int, System.Threading.Timer>();

            public readonly Context context;

            private PayHandler(Context context)
            {
                this.context = context;
            }

            /// <summary>A new waiting state for this screen.</summary>
            public static PayHandler CreateHandler(Context context)
            {
                Current = new PayHandler(context);
                return Current;
            }

            /// <summary>The waiting state made last.</summary>
            public static PayHandler CreateHandler()
            {
                return Current ?? (Current = new PayHandler(null));
            }

            /// <summary>Stops the timer of that number, if one runs.</summary>
            public void StopTimer(int Index)
            {
                System.Threading.Timer Timer;
                if (Timers.TryGetValue(Index, out Timer))
                {
                    Timer.Dispose();
                    Timers.Remove(Index);
                }
            }
        }

        /// <summary>设置生成订单 after a payment went through: the bill is saved (Save_M_Sure).</summary>
        private void Go_YH_Order(object sender, EventArgs e)
        {
            RunOnUiThread(() => Save_M_Sure(sender, e));
        }

        /// <summary>The pay result (the pay client passes its message as sender): shown as a toast.</summary>
        private void WxPay_Callback(object sender, EventArgs e)
        {
            RunOnUiThread(() => Toast.MakeText(this, sender == null ? "" : sender.ToString(), ToastLength.Short).Show());
        }

        // ---- Bill_Activity.34.cs (fast barcode entry) ----

        /// <summary>The scan loop of the fast barcode entry, run on its own task (FastBarcode_Add).</summary>
        private void Add_BarCode_And_GoodsList()
        {
            FastBarcode_Add(this);
        }

        /// <summary>录入 button of the fast barcode entry: the typed barcodes of the entry's field are queued.</summary>
        private void Enter_Barcode_Click(object sender, EventArgs e)
        {
            EditText Edit_Barcode = ((View)sender).RootView.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
            Queue_Barcode(Edit_Barcode);
        }

        /// <summary>Enter in the barcode field of the fast barcode entry: its barcodes are queued.</summary>
        private bool Barcode_KeyUpEvent(View v, KeyEvent e)
        {
            if (e != null && e.KeyCode == Keycode.Enter)
            {
                Queue_Barcode(v as EditText);
                return true;
            }
            return false;
        }

        /// <summary>Each non-empty line of the field goes to the end of the barcode list that FastBarcode_Add works
        /// through; the field is emptied for the next scan.</summary>
        private void Queue_Barcode(EditText Edit_Barcode)
        {
            if (Edit_Barcode == null || List_Barcode == null)
            {
                return;
            }
            ComboxItemAdapter Barcode_Adapter = (ComboxItemAdapter)List_Barcode.Adapter;
            foreach (string Line in Edit_Barcode.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Line.Trim() != "")
                {
                    Barcode_Adapter.ListItem.Add(new ComBoxItemData(Line.Trim()));
                }
            }
            Barcode_Adapter.NotifyDataSetChanged();
            Edit_Barcode.Text = "";
        }

        /// <summary>滚动到最后: the fast barcode entry's lists shown at their last rows.</summary>
        private FastBarcodeLists MyThread { get { return new FastBarcodeLists(this); } }

        private sealed class FastBarcodeLists
        {
            private readonly Bill_Activity Owner;

            public FastBarcodeLists(Bill_Activity owner)
            {
                Owner = owner;
            }

            public void GOTO_End()
            {
                foreach (ListView List in new ListView[] { Owner.List_Barcode, Owner.List_Error })
                {
                    if (List != null && List.Adapter != null && List.Adapter.Count > 0)
                    {
                        List.SetSelection(List.Adapter.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// After a stored bill is read again (Bill_Activity.41.cs): its header row into the header controls
        /// (Show_M_CtrlList_Data), as Bill_Activity.35.cs does with DisplayInfo_M at the same step of its load.
        /// </summary>
        private void Set_UnitCalculate(DataRow myrow)
        {
            Show_M_CtrlList_Data(myrow);
        }

        /// <summary>
        /// 预览并打印 (Bill_Activity.34.cs, the 80 mm and 58 mm menu items, run off the UI thread under the "正在导出数据"
        /// dialog): the open bill is turned into its printer text (Lib_System.GetBillData) and shown; "打印" sends it to the
        /// PC's printer (Socket_Print) with the paper width as the print number. Cancel of the waiting dialog
        /// (IsThreadGO false) stops before anything is shown.
        /// </summary>
        private void Preview_Print_FromPC_With_Shop(Context context, User_ProgressBarDialog ShowDialog, int PaperWidth = 80)
        {
            string BillText = "";
            string ErrorText = "";
            try
            {
                if (M_DataTable == null || M_DataTable.Rows.Count == 0)
                {
                    ErrorText = "未读取单据信息，请打开单据后再试！";
                }
                else
                {
                    BillText = Lib_System.GetBillData(context, BillName, M_DataTable, D_DataTable, true);
                }
            }
            catch (Exception ex)
            {
                ErrorText = ex.Message;
            }
            ((Activity)context).RunOnUiThread(() =>
            {
                try
                {
                    ShowDialog.Dismiss();
                }
                catch { }
                if (!IsThreadGO)
                {
                    return;
                }
                if (ErrorText != "")
                {
                    Global_Variables.FunctionSet.MessgeError(context, null, ErrorText, "", BillName ?? "", true);
                    return;
                }
                User_Dialog Preview = new User_Dialog(context, Resource.Style.MyDialog);
                Preview.SetTitle("预览并打印(宽度" + PaperWidth.ToString() + "mm)");
                Preview.SetMessage(BillText);
                Preview.SetButton1("取消", delegate { });
                Preview.SetButton2("打印", delegate
                {
                    Global_Variables.FunctionSet.Socket_Print(context, BillName, M_DataTable, D_DataTable, PaperWidth.ToString());
                });
                Preview.Show();
            });
        }
    }
}
