using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>核对数量 row (Bill_Activity.15.cs Fill_Ctrl_D): its 完成核对 and 选择产品 buttons.</summary>
        protected Button Button_Check_EnterValue, Button_Check_SelectValue;

        /// <summary>单据扩展接口 as Bill_Activity.41.cs names it (iBillActivity, the IBill_Activity hook).</summary>
        private IBill_Activity Select_Bill_Interface { get { return iBillActivity; } }

        /// <summary>
        /// Refreshes the goods-count line after a long-click change or delete of a goods row
        /// (GoodsRowRemover, Bill_Activity.38.cs): the same step as Update_Goods_Count, which nothing
        /// else calls.
        /// </summary>
        private void aeipBcfUMt()
        {
            Update_Goods_Count();
        }

        /// <summary>
        /// Reloads the detail view after a row was added or deleted (Bill_Activity.7.cs): the list
        /// adapter and the count line, as UI_RefashCount does.
        /// </summary>
        private void ReLoad_D()
        {
            UI_RefashCount();
        }

        /// <summary>
        /// Shows the customer's sales record found by SalesRecord_Thread (Bill_Activity.32.cs): the
        /// dialog built by the compiler closure SalesRecordClosure (Bill_Activity.42.cs), whose fields
        /// are this call's arguments.
        /// </summary>
        private void SalesRecord_Show(DataTable Sale_Table, bool IsGoCtrl)
        {
            SalesRecordClosure closure = new SalesRecordClosure();
            closure.Sale_Table = Sale_Table;
            closure.IsGoCtrl = IsGoCtrl;
            closure.activity = this;
            closure.ShowSalesRecordDialog();
        }

        /// <summary>End of the sales-record look-up: closes the activity's wait dialog if one is open.</summary>
        private void SalesRecord_Finish()
        {
            try
            {
                if (UShowDialog != null)
                {
                    UShowDialog.Dismiss();
                }
            }
            catch
            {
            }
        }

        /// <summary>The sales-record look-up failed: closes the wait dialog and reports the error.</summary>
        private void SalesRecord_Error(Exception ex)
        {
            SalesRecord_Finish();
            FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
        }

        /// <summary>
        /// Buttons of the prompts that SaveComplete (Bill_Activity.13.cs) shows after a save; the code
        /// names the prompt and the pressed button tells yes from no:
        /// 0 approval prompt ("是": approve the bill with User_ChangeClass.Bill_Check, as the direct
        ///   "_IsCheck" path does, taking a returned bill number as the one to print; either button then
        ///   prints as Print_Bill_Confirm does, PC receipt and device receipt);
        /// 8 PC print prompt ("打印": print through the PC as the direct PC path does);
        /// 15 Bluetooth print prompt ("打印": Bluetooth receipt of the bill).
        /// Prompts 8 and 15 are given no bill number; they print the bill on screen (M_Main_ID), as the
        /// device print paths of SaveComplete do. "取消" does nothing more than close the prompt.
        /// </summary>
        private class DialogListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private readonly int Code;
            private readonly Bill_Activity Activity;
            private readonly Context Context;
            private string PrintID;
            private readonly string NewOrder;

            public DialogListener(int code, Bill_Activity activity)
                : this(code, activity, activity, activity.M_Main_ID, "")
            {
            }

            public DialogListener(int code, Bill_Activity activity, Context context, string printID, string newOrder)
            {
                Code = code;
                Activity = activity;
                Context = context ?? activity;
                PrintID = printID ?? "";
                NewOrder = newOrder ?? "";
            }

            public void OnClick(IDialogInterface dialog, int which)
            {
                bool yes = which == (int)DialogButtonType.Positive;
                try
                {
                    switch (Code)
                    {
                        case 0:
                            if (yes)
                            {
                                string NewPrintID = "";
                                User_ChangeClass.Bill_Check(Context, Activity.BillName, Activity.M_TableName, Activity.D_TableName, Activity.Bill_TypeID, PrintID, true, ref NewPrintID);
                                if (NewPrintID != "")
                                {
                                    PrintID = NewPrintID;
                                }
                            }
                            string SeedID = FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                            Activity.Print_Bill_PC(Context, true, SeedID, NewOrder);
                            Activity.Print_Bill_PDA(Context, true, PrintID, NewOrder);
                            break;
                        case 8:
                            if (yes)
                            {
                                string PcSeedID = FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                                bool IsDefaultPrint = true;
                                User_ChangeClass.Andriod_To_PC_Print_IsDef(Activity, Activity.BillName, Activity.M_ID_ColumnName, PcSeedID, Activity.D_M_ID_ColumnName, PcSeedID, Activity.Bill_XMLID, NewOrder, ref IsDefaultPrint);
                                if (IsDefaultPrint)
                                {
                                    FunctionSet.Andriod_To_PC_Print(Context, Activity.BillName, Activity.M_ID_ColumnName, PcSeedID, Activity.D_M_ID_ColumnName, PcSeedID, Activity.Bill_XMLID, NewOrder, false);
                                }
                            }
                            break;
                        case 15:
                            if (yes)
                            {
                                Activity.Bluetooth_Bill_Print(Context, FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType), PrintID);
                            }
                            break;
                    }
                }
                catch (Exception Error)
                {
                    FunctionSet.MessgeError(Context, Error, "", "打印失败!", Activity.BillName, true);
                }
            }
        }
    }

    /// <summary>
    /// The toast that shows a custom view while a combo list is filtered (Bill_Activity.25.cs). The two
    /// switches say whether showing it again restarts its display time and re-applies its gravity;
    /// the screen turns both off.
    /// </summary>
    public class teness_Toast : Android.Widget.Toast
    {
        public bool ResetTime = true;
        public bool ResetGravity = true;

        public teness_Toast(Context context) : base(context)
        {
        }

        public void SetResetTime(bool reset)
        {
            ResetTime = reset;
        }

        public void SetResetGravity(bool reset)
        {
            ResetGravity = reset;
        }
    }
}
