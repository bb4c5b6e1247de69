using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    /// <summary>
    /// Fields, handlers and steps of the FZ check screen that its halves call by name: column names, values and flags;
    /// the delete, dialog and right-menu handlers; the colour/size display, save and print steps that run the objects
    /// of .ButtonHandlers.cs, .ColorSizeDialog.cs, .LongClickAndSaveHandlers.cs and .PrintAndControlHandlers.cs; and the header look-up, line picks and save results. Each does what the code around it and
    /// its comments say.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        // ---- Fields and dialog handlers ----
        /// <summary>Column names of columnFilterText, upper-cased (.LoadBillData.cs); the lines copy these columns from the old row (.AddGoodsList.cs).</summary>
        protected List<string> columnFilterList = new List<string>();

        /// <summary>Select column of the inquiry-object search; empty hides the inquiry checkbox (.Right_Menu_Set.cs) and turns the barcode search off (.Goods_SelectMessage.cs).</summary>
        protected string Inquire_ColumnName = "";

        /// <summary>Set together with Is_FastBarcode when a fast-barcode run starts and cleared when a check run starts.</summary>
        protected bool Is_FastBarcodeRun = false;

        /// <summary>"Cancel" of the rename dialog of a header label (.ButtonHandlers.cs): the keyboard that the dialog opened is toggled back.</summary>
        internal void LabelEdit_Cancel(object sender, EventArgs e)
        {
            try
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            }
            catch
            { }
        }

        /// <summary>"Cancel" of the colour/size quantity dialog (.ColorSizeDialog.cs): nothing is saved.</summary>
        internal void ColorSizeQty_Cancel(object sender, EventArgs e)
        {
        }

        // ---- Column names, values and flags; the ColumnType values of the line-info controls follow the detail column
        // types of D_CtrlSetting ----
        /// <summary>Name of the table of the left-menu settings file, and the prefix stripped from column names for SQL parameters.</summary>
        protected const string Bill_TableName = "Bill_Table";
        /// <summary>Separator of the GuidColumns list.</summary>
        protected const string M_DelimitStr = ",";
        /// <summary>File of the user's left-menu settings.</summary>
        protected const string Path_User = "UserSet.xml";

        // columns of the batch list of Ctrl_D_BatchNo
        protected const string Batch_No_ColumnName = "BatchNo";
        protected const string Batch_ProductDate_ColumnName = "ProductDate";
        protected const string Batch_ValidDate_ColumnName = "ValidDate";

        // columns and values of the goods-number control's settings row that pick its keyboard
        protected const string Col_DataType = "DataType";
        protected const string Col_NumberType = "NumberType";
        protected const string DataType_Decimal = "Decimal";
        protected const string DataType_Number = "Number";
        protected const string DataType_Date = "Date";
        protected const string NumberType_Decimal = "Decimal";
        protected const string NumberType_Integer = "Integer";

        // unit-rate columns of a unit control's settings row
        protected const string URate_ColumnSet = "URate_ColumnSet";
        protected const string URate_ColumnDesc = "URate_ColumnDesc";

        // ColumnType values of the line-info controls
        protected const string InfoType_Unit = D_CtrlSetting.UnitName;
        protected const string InfoType_GoodsNumber = D_CtrlSetting.GoodsNumber;
        protected const string InfoType_Stock = D_CtrlSetting.Stock;
        protected const string InfoType_Location = D_CtrlSetting.Stock_Position;
        protected const string InfoType_Stock_Shelf = "D_Stock_Shelf";
        protected const string InfoType_Color = D_CtrlSetting.Goods_Color;
        protected const string InfoType_Size = D_CtrlSetting.Goods_Size;
        protected const string InfoType_BatchNo = D_CtrlSetting.BatchNo;
        protected const string InfoType_Specialty = "D_Specialty";

        /// <summary>Line number of a source line, in the source table and in the goods row.</summary>
        protected const string G_LineNum_ColumnName = "D_SourceRowNum";
        protected const string D_GoodLineNum_ColumnName = "D_SourceRowNum";

        /// <summary>CtrlType of the detail row that shows the totals.</summary>
        protected const string SUMTotal = "SUMTotal";

        /// <summary>Columns compared when a line is checked against its source.</summary>
        protected List<string> D_CheckColumnNames = new List<string>();

        /// <summary>Label of the inquiry object (the part of XConstraint before '|').</summary>
        protected string NameLabel = "";
        protected string VoucherNoteText = "";
        protected bool Is_OnlyFill = false;
        protected bool IsShowMessage = true;
        protected const string ErrorStr_Save = "保存单据出错";

        protected partial class User_Privilege
        {
            /// <summary>Columns summed for the quantity and amount totals of the tool bar (.AddGoodsList.cs); empty until the rights are read.</summary>
            public static string SumAmont_Column = "";
            public static string SumCount_Column = "";

            /// <summary>Whether the price look-up searches outgoing prices (.FieldsAndMenuClicks.cs).</summary>
            public static bool SqlSearch_IsPrice_out = false;
        }

        // ---- Handlers ----
        /// <summary>"是" of "delete this bill?" (.Left_Btn_Click.cs, shown while the bill has no lines): the
        /// bill's temporary rows are deleted, as the save prompt's "取消" does (.PrivilegeAndSteps.cs), and the
        /// form starts over.</summary>
        private void DeleteBill()
        {
            DeleteTemporaryTables(this, EventArgs.Empty);
            ResetBill();
        }

        /// <summary>"我知道了" of the "no connection to the server" notice: the notice closes (User_Dialog closes itself).</summary>
        private void Check_Y(object sender, EventArgs e)
        {
        }

        // ---- The colour/size display that a tap on a goods line (.SaveCheckAndGoodsList.cs) runs on a worker task; the work is done by
        // GoodsItemClickState of .ButtonHandlers.cs/.ColorSizeDialog.cs ----
        private void ShowColorSizeFromDataGrid(AdapterView.ItemClickEventArgs e)
        {
            GoodsItemClickState state = new GoodsItemClickState();
            state.ClickArgs = e;
            state.Activity = this;
            state.ShowColorSizeFromDataGrid();
        }

        private void ShowColorSizeFromList(AdapterView.ItemClickEventArgs e)
        {
            GoodsItemClickState state = new GoodsItemClickState();
            state.ClickArgs = e;
            state.Activity = this;
            state.ShowColorSizeFromList();
        }

        // ---- Steps that SaveComplete/SaveCancel (.SaveCompleteAndPrint.cs) post to the UI thread by name ----
        /// <summary>Resets the form after a save, as SaveComplete does directly on the UI thread.</summary>
        private void Clear_Bill_Interface()
        {
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            Clear_M_CtrlListText(false);
        }

        /// <summary>Closes the save progress dialog.</summary>
        private void ServiceDialogBarDismiss()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch { }
        }

        /// <summary>Shows (true) or closes (false) the save progress dialog.</summary>
        private void Save_Dialog(Context context, bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    progressDialog.Show();
                }
                else
                {
                    progressDialog.Dismiss();
                }
            }
            catch { }
        }

        /// <summary>Reports a failed save with the bill name.</summary>
        private void ErrorException(Exception ex)
        {
            Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
        }

        // ---- The print steps that SaveComplete, Print_Bill_PC and Print_Bill_PDA (.SaveCompleteAndPrint.cs) call by name. The dialogs
        // themselves are PrintDialogHandler's (.LongClickAndSaveHandlers.cs/.PrintAndControlHandlers.cs), as Bill_FZ_Activity's are its PrintHelper's; these fill a
        // handler with the values of the call and run it. The caller has just cleared its IsShowMessage, because the
        // dialog takes over ----
        private PrintDialogHandler NewPrintDialogHandler(Context context, string PrintID, string SeedID, string NewOrder)
        {
            AutoUpdateHandler parent = new AutoUpdateHandler();
            parent.context = context;
            parent.Owner = this;
            PrintDialogHandler handler = new PrintDialogHandler();
            handler.Parent = parent;
            handler.IsShowMessage = false;
            handler.PrintID = PrintID;
            handler.SeedID = SeedID;
            handler.NewOrder = NewOrder;
            return handler;
        }

        /// <summary>Automatic audit: asks whether to audit before printing (PC and Bluetooth).</summary>
        private void ServiceDialogBarShow(Context context, string PrintID, string SeedID, string NewOrder)
        {
            NewPrintDialogHandler(context, PrintID, SeedID, NewOrder).ShowPrintPrompt();
        }

        /// <summary>Automatic PC print: lets the user pick the PC printers.</summary>
        private void ServicePrintDialogBarShow(Context context, string SeedID, string NewOrder)
        {
            NewPrintDialogHandler(context, "", SeedID, NewOrder).ShowPrinterSelection();
        }

        /// <summary>Automatic Bluetooth print: asks whether to print, then prints over Bluetooth.</summary>
        private void ServiceBluePrintDialogBarShow(Context context, string PrintID, string NewOrder)
        {
            NewPrintDialogHandler(context, PrintID, "", NewOrder).ShowPrintConfirm();
        }

        // ---- The header look-up, the line picks, the right menu and the save results ----
        /// <summary>The bill's header table, whose local copy (+ "_Temp") a header look-up reads (.Fill_Ctrl_M.cs).</summary>
        private string BillTable
        {
            get { return M_TableName; }
        }

        /// <summary>
        /// The bill's header ("底单") that a header look-up (.Fill_Ctrl_M.cs) copies its found row into:
        /// M_DataTable, in its DataSet.
        /// </summary>
        private DataSet ReturnRow
        {
            get
            {
                if (M_DataTable.DataSet != null)
                {
                    return M_DataTable.DataSet;
                }
                DataSet ds = new DataSet();
                ds.Tables.Add(M_DataTable);
                return ds;
            }
        }

        /// <summary>The line list's adapter (.AddGoodsList.cs refreshes it after an add).</summary>
        private GridViewAdapter GoodsImageTextAdapter
        {
            get { return NewAdapter; }
        }

        /// <summary>
        /// Save steps called after the local save (.SaveBillToDatabase.cs): the PDA save ends the screen, an upload
        /// shows its state.
        /// </summary>
        private static class getbillData
        {
            /// <summary>The PDA save is done: the progress closes and so does the screen.</summary>
            internal static void SaveComplete(Bill_FZ_Check_Activity activity)
            {
                if (activity.progressDialog != null)
                {
                    activity.progressDialog.Dismiss();
                }
                activity.Finish();
            }

            /// <summary>
            /// State of the upload after the local save: 2 the upload starts (the progress says
            /// so); 3 the update check stopped it, so only the local save stands and the screen
            /// closes, as the FZ bill screen does at the same point (Bill_FZ_Activity.SaveBillLocal.cs).
            /// </summary>
            internal static void SenParameters(Bill_FZ_Check_Activity activity, int State, string Message)
            {
                if (State == 2)
                {
                    if (activity.progressDialog != null)
                    {
                        activity.progressDialog.SetMessage(Message == "" ? "已完成..." : Message);
                    }
                }
                else
                {
                    SaveComplete(activity);
                }
            }
        }

        /// <summary>"设置为1秒内连续点击两次无效" of the right menu (.Right_Menu_Set.cs): saved as this bill's setting.</summary>
        private void Button_1TimeClick_Click(object sender, EventArgs e)
        {
            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "1TimeClick", "是", true, "");
            Toast.MakeText(this, ((Button)sender).Text, ToastLength.Short).Show();
        }

        /// <summary>"设置为检查隔位不打印" of the right menu (.Right_Menu_Set.cs): saved as this bill's setting.</summary>
        private void Button_Skip_Set_Click(object sender, EventArgs e)
        {
            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Skip_Set", "是", true, "");
            Toast.MakeText(this, ((Button)sender).Text, ToastLength.Short).Show();
        }

        /// <summary>A scanned colour or size did not match (.FillCtrlValues.cs): the colour/size picker of the goods opens.</summary>
        private void SelectSizeColor(Context context)
        {
            Goods_ListView_ItemClick_ShowColorSize(context, SelectRow);
        }

        /// <summary>Shows the filled line values in their fields (.FillCtrlValues.cs, outside fast-barcode mode): the end of
        /// a look-up, so the scan's wait dialog closes.</summary>
        private void ShowSet(Context context)
        {
            ((Activity)context).RunOnUiThread(() => FZ_Class.Show_FilledFields(progressDialog, D_CtrlList));
        }

        /// <summary>
        /// The colour/size quantities of a source line (.Left_Btn_Click.cs), shown as the colour/size
        /// availability dialog (ColorSizeHandler, .ButtonHandlers.cs) shows them.
        /// </summary>
        private void Show_GoodsSizeDialog(Context context, DataTable Curr_ColorTable, DataTable Curr_SizeTable, bool IsTwoColumn, int ColCounns, DataTable DTable, DataRow Goods_SelectRow)
        {
            ColorSizeHandler handler = new ColorSizeHandler();
            handler.OwnerActivity = this;
            handler.Curr_ColorTable = Curr_ColorTable;
            handler.Curr_SizeTable = Curr_SizeTable;
            handler.Goods_SelectRow = Goods_SelectRow;
            handler.AccurateCheck = FunctionSet.ReadLoginSetValue(this, BillName + Struct_Class.csAccurateCheck, "").ToString();
            handler.ShowColorSizeDialog();
        }

        /// <summary>
        /// Whether the picked line is a catalogue category rather than goods (.Left_Btn_Click.cs): a row that
        /// carries no goods ID.
        /// </summary>
        private bool JudgmentIf_Exist_NoListCategory()
        {
            return SelectRow != null && SelectRow.Table.Columns.Contains(D_GoodsID_ColumnName)
                && SelectRow[D_GoodsID_ColumnName].ToString().Trim() == "";
        }

        /// <summary>
        /// The colour/size quantity dialog of a line (.SaveCheckAndGoodsList.cs), shown by ColorSizeHandler (.ButtonHandlers.cs)
        /// with the goods' lists and the size check setting.
        /// </summary>
        private sealed class Search_GoodsSizeColorDialog
        {
            private readonly Bill_FZ_Check_Activity Owner;
            public DataRow Goods_SelectRow;
            public string StockId;
            public string IsAccurateCheck;
            public DataTable Curr_SizeTable;
            public DataTable Curr_ColorTable;

            public Search_GoodsSizeColorDialog(Bill_FZ_Check_Activity owner)
            {
                Owner = owner;
            }

            public void Show()
            {
                ColorSizeHandler handler = new ColorSizeHandler();
                handler.OwnerActivity = Owner;
                handler.Curr_ColorTable = Curr_ColorTable;
                handler.Curr_SizeTable = Curr_SizeTable;
                handler.Goods_SelectRow = Goods_SelectRow;
                handler.AccurateCheck = IsAccurateCheck;
                handler.ShowColorSizeDialog();
            }
        }

        /// <summary>The text box of a right-menu setting (.MenuControls.cs): typed in a dialog, written back to the box.</summary>
        private static class Select_IB
        {
            internal static void ShowInputBox(EditText Target, Context context)
            {
                EditText input = new EditText(context);
                input.Text = Target.Text;
                User_Dialog dialog = new User_Dialog(context, Resource.Style.MyDialog);
                dialog.SetTitle("请输入");
                dialog.SetMessageView(input);
                dialog.SetButton1("确定", (s, e) => { Target.Text = input.Text; });
                dialog.SetButton2("取消", (s, e) => { });
                dialog.Show();
            }
        }

        /// <summary>The fixed message for a goods row without the goods column (.FieldsAndMenuClicks.cs).</summary>
        private static class Address
        {
            public const string Error_IndexOutOfRange = "商品资料中没有所需的列！";
        }
    }
}
