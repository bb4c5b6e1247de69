using Android.Content;

namespace XH_Bill
{
    /// <summary>
    /// 保存后直接审核 (Bill_Assemble_Activity.SaveCompleteAndPrint.cs, setting Bill_IsCheckBill_Modify): the bill check of the saved
    /// bill, as the setting's Ask variant does through User_ChangeClass.Bill_Check; IsCancelling (a cancel of the save is
    /// still running) skips it.
    /// </summary>
    public static class Bill_Assemble_Activity_Print_DisSave
    {
        public static void Bill_Check(Context context, string BillName, string M_TableName, string D_TableName, string Bill_Type, string M_ID, bool IsCancelling)
        {
            if (IsCancelling)
            {
                return;
            }
            string New_ID = "";
            User_ChangeClass.Bill_Check(context, BillName, M_TableName, D_TableName, Bill_Type, M_ID, true, ref New_ID);
        }
    }
}
