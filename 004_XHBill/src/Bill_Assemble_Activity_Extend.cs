/*
 * Drives printing of an assembled bill, either to PC printers or as a distribution slip over
 * Bluetooth. The two PC methods read the saved printer check flags and the "Print_Setting" row. If
 * IsDefault is "1" they only ask whether to use the default printers; otherwise they show a
 * multi-select list. Either path joins the chosen printer numbers into
 * Struct_Print_Data.Bill_Print_SN, then lets User_ChangeClass veto the standard FunctionSet PC
 * print through a ref flag. The Bluetooth path loads master and detail tables for the print ID
 * from SQLite or the server and passes them to FunctionSet.Bluetooth_Bill_Print.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.Graphics;
using Android.Content.PM;
using System.Net.Sockets;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        #region"打印到电脑--选择打印机"
        /// <summary>
        /// 打印到电脑--选择打印机
        /// </summary>
        /// <param name="SeedID">主表ID</param>
        /// <param name="NewOrder">NewOrder</param>
        private void Show_PC_Print_Dialog(string SeedID, string NewOrder)
        {
            // Saved per-printer check flags; index i is read against
            // CommonVariable.PrintNumberList[i], so the two arrays are walked in parallel.
            bool[] ListSelect = FunctionSet.Get_Printer_Select();
            // Captured by both lambdas below, which accumulate the comma-separated printer numbers
            // into it.
            string PC_Number_List = "";
            bool IsDefault_Print = false;
            DataRow Print_Row;
            // A missing row or column throws into the empty catch, leaving IsDefault_Print false
            // so the selection list is shown instead.
            try
            {
                Print_Row = FunctionSet.Open_Bill("Print_Setting");
                // Only the exact text "1" turns on the default-printer prompt.
                if (Print_Row != null && Print_Row["IsDefault"].ToString() == "1") IsDefault_Print = true;
            }
            catch
            {
            }
            if (IsDefault_Print)
            {
                User_Dialog Dialog_Tip = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog_Tip.SetTitle("提示");
                Dialog_Tip.SetMessage("是否使用默认打印机打印？");
                Dialog_Tip.SetButton1("否", delegate { });
                // "Yes" prints to the saved selection without showing the list.
                Dialog_Tip.SetButton2("是", (sender, e) =>
                {
                    try
                    {
                        for (int i = 0; i < ListSelect.Length; i++)
                        {
                            if (ListSelect[i])
                            {
                                // Example: flags [true,false,true] with numbers ["P1","P2","P3"]
                                // build "P1,P3"; the first entry maps null to "".
                                if (PC_Number_List == "") PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                                else PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                            }
                        }
                        // With nothing selected, Bill_Print_SN keeps whatever value it already
                        // held.
                        if (PC_Number_List != "") Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                        // IsDef starts true; the hook may clear it through ref to take over
                        // printing itself.
                        bool IsDef = true;
                        // SeedID is passed twice: as the master ID value and as the detail rows'
                        // master-ID value.
                        User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                        // Runs the standard PC print only if the hook left IsDef true.
                        if (IsDef) FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                    }
                    catch
                    {
                    }
                });
                Dialog_Tip.Show();
                // Return so the selection list is not also opened after the prompt.
                return;
            }
            User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList_P.SetTitle("选择打印机");
            // Printing runs in this list callback, and it reads ListItemChecked rather than
            // ListSelect, so the user's changes to the checks are what get printed.
            ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListSelect, (sender, e) =>
            {
                try
                {
                    // Same joining and hook-then-print sequence as the default path.
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            if (PC_Number_List == "") PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            else PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                        }
                    }
                    if (PC_Number_List != "") Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    bool IsDef = true;
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                    if (IsDef) FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                }
                catch
                {
                }
            });
            ShowList_P.SetButton1("取消", delegate { });
            // Both button handlers are empty; the work is done only in the list callback above.
            ShowList_P.SetButton2("确定", delegate { });
            ShowList_P.Show();
        }
        #endregion
        #region"打印到电脑--选择打印机(确定在前)"
        /// <summary>
        /// 打印到电脑--选择打印机(确定在前)
        /// </summary>
        /// <param name="SeedID">主表ID</param>
        /// <param name="NewOrder">NewOrder</param>
        private void Show_PC_Print_Select(string SeedID, string NewOrder)
        {
            // Same logic as Show_PC_Print_Dialog; only the button order of the list dialog
            // differs.
            bool[] ListSelect = FunctionSet.Get_Printer_Select();
            string PC_Number_List = "";
            bool IsDefault_Print = false;
            DataRow Print_Row;
            try
            {
                Print_Row = FunctionSet.Open_Bill("Print_Setting");
                // Exceptions here also fall back to showing the list.
                if (Print_Row != null && Print_Row["IsDefault"].ToString() == "1") IsDefault_Print = true;
            }
            catch
            {
            }
            if (IsDefault_Print)
            {
                User_Dialog Dialog_Tip = new User_Dialog(this, Resource.Style.MyDialog);
                Dialog_Tip.SetTitle("提示");
                Dialog_Tip.SetMessage("是否使用默认打印机打印？");
                Dialog_Tip.SetButton1("否", delegate { });
                // Identical default-printer branch: saved flags, joined numbers, hook, then print.
                Dialog_Tip.SetButton2("是", (sender, e) =>
                {
                    try
                    {
                        for (int i = 0; i < ListSelect.Length; i++)
                        {
                            if (ListSelect[i])
                            {
                                if (PC_Number_List == "") PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                                else PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                            }
                        }
                        if (PC_Number_List != "") Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                        bool IsDef = true;
                        User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                        if (IsDef) FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                    }
                    catch
                    {
                    }
                });
                Dialog_Tip.Show();
                return;
            }
            User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList_P.SetTitle("选择打印机");
            // List callback performs the print using the user's checked items.
            ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListSelect, (sender, e) =>
            {
                try
                {
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            if (PC_Number_List == "") PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            else PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i];
                        }
                    }
                    if (PC_Number_List != "") Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    bool IsDef = true;
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                    if (IsDef) FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                }
                catch
                {
                }
            });
            // Confirm is button 1 and cancel is button 2 here, the reverse of
            // Show_PC_Print_Dialog.
            ShowList_P.SetButton1("确定", delegate { });
            ShowList_P.SetButton2("取消", delegate { });
            ShowList_P.Show();
        }
        #endregion
        #region"打印配货单--蓝牙打印"
        /// <summary>
        /// 打印配货单--蓝牙打印
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="SeedID">主表ID</param>
        /// <param name="PrintID">子表ID</param>
        private void Show_Bluetooth_Print_Dialog(Context context, string SeedID, string PrintID)
        {
            User_Dialog Dialog_Bluetooth = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
            Dialog_Bluetooth.SetTitle(Android.Resource.String.DialogAlertTitle);
            Dialog_Bluetooth.SetMessage("是否蓝牙打印？");
            Dialog_Bluetooth.SetButton1("取消", delegate { });
            // All loading and printing happen only when the user confirms.
            Dialog_Bluetooth.SetButton2("确定", (sender, e) =>
            {
                // Both tables start empty, so when the device is not a PDA and SeedID is empty,
                // the printer gets empty tables.
                DataTable MDt = new DataTable();
                DataTable DDt = new DataTable();
                // A PDA reads only the local SQLite database.
                if (CommonVariable.System_IsPDA)
                {
                    // SqlString is a query prefix ending in WHERE, and the ID condition is
                    // appended. When it is blank the fallback is "Select * From <table> Where ".
                    // For example, column ID and PrintID 5 give "...Where ID=" plus
                    // SetSqliteValue("5", type).
                    string M_SQL = M_SqlRow["SqlString"].ToString();
                    string D_Sql = D_SqlRow["SqlString"].ToString();
                    if (string.IsNullOrWhiteSpace(M_SQL)) M_SQL = "Select * From " + M_TableName_CE + " Where ";
                    if (string.IsNullOrWhiteSpace(D_Sql)) D_Sql = "Select * From " + D_TableName_CE + " Where ";
                    string M_Select = M_SQL + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    // Detail rows are filtered by their master-ID column, and the value is
                    // formatted with the master ID column type.
                    string D_Select = D_Sql + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    MDt = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Production, M_Select, false, "", 60, false, true);
                    DDt = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Production, D_Select, false, "", 60, false, true);
                }
                else if (SeedID != "")
                {
                    // On a non-PDA device the server prefix is used. Both queries filter on
                    // PrintID; SeedID only decides whether this branch runs.
                    string M_Select = M_SqlRow["SqlString_Server"].ToString() + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    string D_Select = D_SqlRow["SqlString_Server"].ToString() + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    MDt = FunctionSet.SqlServer_ExecuteFill(context, null, M_Select, false, "", 60, false);
                    DDt = FunctionSet.SqlServer_ExecuteFill(context, null, D_Select, false, "", 60, false);
                    // A null from either server query triggers a rerun of both queries against
                    // local SQLite, built the same way as the PDA branch.
                    if (MDt == null || DDt == null)
                    {
                        string M_SQL = M_SqlRow["SqlString"].ToString();
                        string D_Sql = D_SqlRow["SqlString"].ToString();
                        if (string.IsNullOrWhiteSpace(M_SQL)) M_SQL = "Select * From " + M_TableName_CE + " Where ";
                        if (string.IsNullOrWhiteSpace(D_Sql)) D_Sql = "Select * From " + D_TableName_CE + " Where ";
                        M_Select = M_SQL + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        D_Select = D_Sql + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        MDt = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Production, M_Select, false, "", 60, false, true);
                        DDt = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Production, D_Select, false, "", 60, false, true);
                    }
                    else if (MDt.Rows.Count == 0 || DDt.Rows.Count == 0)
                    {
                        // An optional print-specific detail prefix runs against local SQLite, not
                        // the server.
                        string D_Print_Sql = D_SqlRow["SqlString_Print"].ToString();
                        // An empty prefix skips the replacement and keeps the server's DDt.
                        if (D_Print_Sql != "")
                        {
                            D_Select = D_Print_Sql + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            DDt = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Production, D_Select, false, "", 60, false, true);
                        }
                    }
                }
                // Receives whatever tables the branches produced, which may be empty;
                // D_GoodsID_ColumnName is passed through with the tables.
                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, MDt, DDt, D_GoodsID_ColumnName, "");
            });
            Dialog_Bluetooth.Show();
        }
        #endregion
        #region"打印配货单--蓝牙打印确认"
        /// <summary>
        /// 打印配货单--蓝牙打印确认
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="PrintID">子表ID</param>
        private void Show_Bluetooth_Print_Confirm(Context context, string PrintID)
        {
            User_Dialog Dialog_Bluetooth = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
            Dialog_Bluetooth.SetTitle(Android.Resource.String.DialogAlertTitle);
            Dialog_Bluetooth.SetMessage("是否蓝牙打印？");
            Dialog_Bluetooth.SetButton1("取消", delegate { });
            // Confirmation passes only PrintID on to Bluetooth_Print_Bill, with no SeedID check.
            Dialog_Bluetooth.SetButton2("确定", (sender, e) => Bluetooth_Print_Bill(context, PrintID));
            Dialog_Bluetooth.Show();
        }
        #endregion
        #region"打印配货单--错误提示"
        /// <summary>
        /// 打印配货单--错误提示
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="ex">Exception</param>
        private void Show_Print_Error(Context context, Exception ex)
        {
            // The progress dialog may be null or not showing; the error is swallowed so the
            // message below is still shown.
            try
            {
                UShowDialog.Dismiss();
            }
            catch
            {
            }
            // BillName is replaced by an empty string when null; the exception, its message and
            // CommonVariable.Version_Info go to the error dialog.
            FunctionSet.MessgeError(context, ex, ex.Message, CommonVariable.Version_Info, BillName ?? "", true);
        }
        #endregion
    }
}
