/*
 * Prints bills for the activity through several routes, and each route is started from a
 * confirmation dialog whose button handler does the work. Print_Bill_Confirm calls the PC and PDA
 * print routines, sometimes after Bill_Check supplies a replacement ID. Print_Bill_Form chooses
 * among three routes: a single-bill socket print, a PrintBill call, or a multi-select printer list
 * whose choices are saved to settings. The two Bluetooth methods load a master table and a detail
 * table keyed by PrintID, from SQLite on a PDA or from SQL Server otherwise with SQLite as
 * fallback, and pass both to FunctionSet.Bluetooth_Bill_Print. The handlers read shared activity
 * fields such as M_SqlRow, D_SqlRow, the column names and M_ID_ColumnType, so these must be set
 * before a button runs.
 */
using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    // 单据打印
    public partial class Bill_Activity : Activity
    {
        // 单据打印确认
        private void Print_Bill_Confirm(Context context, bool IsShowMessage, string SeedID, string NewOrder, string PrintID)
        {
            // The work happens in the button handlers, not here: the method returns once the
            // dialog is shown, and both buttons end by calling Print_Bill_PC with SeedID and
            // Print_Bill_PDA with PrintID.
            User_Dialog ShowDialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
            ShowDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
            ShowDialog.SetMessage("PRINT_CONFIRM_MESSAGE");

            ShowDialog.SetButton1("确定", delegate
            {
                Print_Bill_PC(this, IsShowMessage, SeedID, NewOrder);
                Print_Bill_PDA(this, IsShowMessage, PrintID, NewOrder);
            });
            ShowDialog.SetButton2("取消", delegate
            {
                string NewPrintID = "";
                // Bill_Check may return a different ID through NewPrintID; an empty result leaves
                // the captured PrintID and SeedID unchanged, so printing uses the IDs that were
                // passed in.
                User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, PrintID, true, ref NewPrintID);
                if (NewPrintID != "")
                {
                    PrintID = NewPrintID;
                    // SeedID is rebuilt from the new PrintID with the same formatting helper the
                    // queries use, so the PC print and the PDA print point at the same bill.
                    SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                }
                Print_Bill_PC(this, IsShowMessage, SeedID, NewOrder);
                Print_Bill_PDA(this, IsShowMessage, PrintID, NewOrder);
            });
            // Not cancelable, so the dialog can only be closed through one of the two buttons, and
            // both of them print.
            ShowDialog.SetCancelable(false);
            ShowDialog.Show();
        }

        // 单据打印
        private void Print_Bill_Form(bool IsShowMessage, string SeedID, string NewOrder)
        {
            // The incoming SeedID serves as the raw key; each query below formats it again through
            // SetSqliteValue with M_ID_ColumnType.
            string PrintID = SeedID;
            // ListSelect is indexed by the printer number parsed from each PrintNumberList entry,
            // not by list position, and it is written back after edits.
            bool[] ListSelect = FunctionSet.Get_Printer_Select();
            string PC_Number_List = "";

            // StarPrint turns on only when the stored print option row's SeedID equals 逐数打印; a
            // missing row or any read error leaves it false, which sends control to the printer
            // list.
            bool StarPrint = false;
            try
            {
                DataRow rowSys = FunctionSet.Open_Bill("PRINT_OPTION_NAME");
                if (rowSys != null)
                {
                    if (rowSys["SeedID"].ToString() == "逐数打印") StarPrint = true;
                }
            }
            catch { }

            // Three routes: a saved Data-Bill-List value of 只打印当前单 goes to a single-bill socket
            // print; otherwise StarPrint selects PrintBill; otherwise the printer multi-select
            // list is shown.
            if (FunctionSet.ReadFileTxt(this, "Data-Bill-List", "", "") == "只打印当前单")
            {
                try
                {
                    User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowDialog.SetTitle("PRINT_TITLE");
                    ShowDialog.SetMessage("PRINT_MESSAGE");
                    ShowDialog.SetButton1("BUTTON1_TEXT", delegate { });
                    ShowDialog.SetButton2("BUTTON2_TEXT", delegate
                    {
                        // Errors while loading or sending are swallowed, so a failed query prints
                        // nothing and shows no message.
                        try
                        {
                            DataTable M = new DataTable();
                            DataTable D = new DataTable();
                            // SQLite is used when either the system or this bill is flagged as
                            // PDA. The master query filters on M_ID_ColumnName and the detail
                            // query on D_M_ID_ColumnName, both with the same formatted key.
                            if (CommonVariable.System_IsPDA || IsCheck_IsPDA)
                            {
                                // 如果是PDA则默认用sqlite
                                string M_SqlStr = "Select * From " + M_SqlRow["SqliteTable"].ToString() + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                string D_SqlStr = "Select * From " + D_SqlRow["SqliteTable"].ToString() + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                                M = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Normal, M_SqlStr, false, "", 60, false, true);
                                D = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Normal, D_SqlStr, false, "", 60, false, true);
                            }
                            else
                            {
                                string M_SqlStr = "Select * From " + M_SqlRow["SqlServerTable"].ToString() + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                string D_SqlStr = "Select * From " + D_SqlRow["SqlServerTable"].ToString() + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                M = FunctionSet.SqlServer_ExecuteFill(this, null, M_SqlStr, true, "", 60, false);
                                D = FunctionSet.SqlServer_ExecuteFill(this, null, D_SqlStr, true, "", 60, false);
                            }

                            // Master and detail tables are sent together, with the page code, to
                            // the socket print routine.
                            FunctionSet.Socket_Print(this, BillName, M, D, "PAGE_CODE");
                        }
                        catch { }
                    });
                    ShowDialog.Show();
                }
                catch (Exception ex) { FunctionSet.MessgeError(this, ex, "", "", BillName + "打印失败", true); }
            }
            else
            {
                if (StarPrint)
                {
                    User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowDialog.SetTitle("PRINT_TITLE");
                    ShowDialog.SetMessage("PRINT_MESSAGE");
                    ShowDialog.SetButton1("BUTTON1_TEXT", delegate { });
                    // Button2 hands off to PrintBill; Button1 only closes the dialog.
                    ShowDialog.SetButton2("BUTTON2_TEXT", delegate { PrintBill(); });
                    ShowDialog.Show();
                }
                else
                {
                    User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList_P.SetTitle("单据打印");
                    // The handler rebuilds the whole selection from every row on each change, so
                    // the saved string always covers the full list in display order.
                    ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListSelect, delegate (object sender, EventArgs e)
                    {
                        PC_Number_List = "";
                        for (int i = 0; i < CommonVariable.PrintNumberList.Length; i++)
                        {
                            if (ShowList_P.GetListView_CheckBox(i))
                            {
                                // A checked row adds 0#END# and an unchecked row adds 1#END#; for
                                // example, checks on, off, on over three entries give
                                // 0#END#1#END#0#END#. The ListSelect slot is the second
                                // #END#-separated field of the entry, so an entry X#END#2 sets
                                // ListSelect[2].
                                PC_Number_List += "0#END#";
                                ListSelect[int.Parse(CommonVariable.PrintNumberList[i].Split(new string[] { "#END#" }, StringSplitOptions.None)[1])] = true;
                            }
                            else
                            {
                                PC_Number_List += "1#END#";
                                ListSelect[int.Parse(CommonVariable.PrintNumberList[i].Split(new string[] { "#END#" }, StringSplitOptions.None)[1])] = false;
                            }
                        }
                        // The same string is then written under three setting keys, which keeps
                        // all three identical.
                        FunctionSet.Set_Printer_Select(ListSelect);
                        FunctionSet.WriteFileTxt(this, "Set-Bluetooth_PC_Number", PC_Number_List);
                        FunctionSet.WriteFileTxt(this, "Set-Socket_PC_Number", PC_Number_List);
                        FunctionSet.WriteFileTxt(this, "Set-Bluetooth-Association-Number", PC_Number_List);
                    });
                    // Both buttons only close the list, because the change handler has already
                    // saved the selection.
                    ShowList_P.SetButton1("确定", delegate { });
                    ShowList_P.SetButton2("取消", delegate { });
                    ShowList_P.Show();
                }
            }
        }

        // 蓝牙打印
        private void Bluetooth_Bill_Print(Context context, string SeedID, string PrintID)
        {
            // Loading and printing run in Button2; Button1 closes the dialog without printing.
            User_Dialog ShowDialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
            ShowDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
            ShowDialog.SetMessage("您是否要打印『蓝牙打印』单据？");

            ShowDialog.SetButton1("确定", delegate { });
            ShowDialog.SetButton2("取消", delegate
            {
                DataTable M = new DataTable();
                DataTable D = new DataTable();
                // The PDA test here checks only CommonVariable.System_IsPDA, not IsCheck_IsPDA as
                // Print_Bill_Form does.
                if (CommonVariable.System_IsPDA)
                {
                    // 如果是PDA则默认用sqlite
                    string SqliteTable = M_SqlRow["SqliteTable"].ToString();
                    string SqliteTable_D = D_SqlRow["SqliteTable"].ToString();
                    // A blank SQLite table name is replaced by an empty derived table over the CE
                    // table, so the query stays valid SQL and returns no rows instead of breaking
                    // on a missing table name.
                    if (string.IsNullOrWhiteSpace(SqliteTable))
                    {
                        SqliteTable = "(Select * From " + M_TableName_CE + " Where 1=2)";
                    }
                    if (string.IsNullOrWhiteSpace(SqliteTable_D))
                    {
                        SqliteTable_D = "(Select * From " + D_TableName_CE + " Where 1=2)";
                    }
                    string M_SqlStr = "Select * From " + SqliteTable + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    string D_SqlStr = "Select * From " + SqliteTable_D + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                    M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, M_SqlStr, false, "", 60, false, true);
                    D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, D_SqlStr, false, "", 60, false, true);
                }
                else
                {
                    // On a non-PDA device with an empty SeedID nothing is queried, and the two
                    // newly created empty tables are what gets printed.
                    if (SeedID != "")
                    {
                        string M_SqlStr = "Select * From " + M_SqlRow["SqlServerTable"].ToString() + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        string D_SqlStr = "Select * From " + D_SqlRow["SqlServerTable"].ToString() + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        M = FunctionSet.SqlServer_ExecuteFill(context, null, M_SqlStr, false, "", 60, false);
                        D = FunctionSet.SqlServer_ExecuteFill(context, null, D_SqlStr, false, "", 60, false);
                        // If either server result is null, both tables are re-read from the local
                        // SQLite tables with the same blank-name substitution, so a pair with one
                        // server table and one local table is never printed.
                        if (M == null || D == null)
                        {
                            string MobileTable = M_SqlRow["SqliteTable"].ToString();
                            string MobileTable_D = D_SqlRow["SqliteTable"].ToString();
                            if (string.IsNullOrWhiteSpace(MobileTable))
                            {
                                MobileTable = "(Select * From " + M_TableName_CE + " Where 1=2)";
                            }
                            if (string.IsNullOrWhiteSpace(MobileTable_D))
                            {
                                MobileTable_D = "(Select * From " + D_TableName_CE + " Where 1=2)";
                            }

                            M_SqlStr = "Select * From " + MobileTable + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            D_SqlStr = "Select * From " + MobileTable_D + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, M_SqlStr, false, "", 60, false, true);
                            D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, D_SqlStr, false, "", 60, false, true);
                        }
                    }
                }

                // PC_Print_BtnText is passed through here, whereas the select variant passes an
                // empty string.
                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M, D, D_GoodsID_ColumnName, PC_Print_BtnText);
            });
            ShowDialog.Show();
        }
        
        // 蓝牙打印
        private void Bluetooth_Bill_Select_Print(Context context, string SeedID, string PrintID)
        {
            // Same flow as Bluetooth_Bill_Print, except that the server queries can be rewritten
            // before they run and an empty detail result gets a second source.
            User_Dialog ShowDialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
            ShowDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
            ShowDialog.SetMessage("您是否要打印『蓝牙打印』单据？");

            ShowDialog.SetButton1("确定", delegate { });
            ShowDialog.SetButton2("取消", delegate
            {
                DataTable M = new DataTable();
                DataTable D = new DataTable();
                // As in Bluetooth_Bill_Print, only System_IsPDA selects SQLite here.
                if (CommonVariable.System_IsPDA)
                {
                    // 如果是PDA则默认用sqlite
                    string SqliteTable = M_SqlRow["SqliteTable"].ToString();
                    string SqliteTable_D = D_SqlRow["SqliteTable"].ToString();
                    if (string.IsNullOrWhiteSpace(SqliteTable))
                    {
                        SqliteTable = "(Select * From " + M_TableName_CE + " Where 1=2)";
                    }
                    if (string.IsNullOrWhiteSpace(SqliteTable_D))
                    {
                        SqliteTable_D = "(Select * From " + D_TableName_CE + " Where 1=2)";
                    }
                    string M_SqlStr = "Select * From " + SqliteTable + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    string D_SqlStr = "Select * From " + SqliteTable_D + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                    M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, M_SqlStr, false, "", 60, false, true);
                    D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, D_SqlStr, false, "", 60, false, true);
                }
                else if (SeedID != "")
                {
                    string M_SqlStr = "Select * From " + M_SqlRow["SqlServerTable"].ToString() + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    string D_SqlStr = "Select * From " + D_SqlRow["SqlServerTable"].ToString() + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                    // Bluetooth_Bill_Print_SelectSqlStr receives both queries by reference and may
                    // replace them; the SQLite fallback below ignores any change and builds its
                    // own queries.
                    User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr (this, BillName, ref M_SqlStr , ref D_SqlStr , PrintID );

                    M = FunctionSet.SqlServer_ExecuteFill(context, null, M_SqlStr, false, "", 60, false);
                    D = FunctionSet.SqlServer_ExecuteFill(context, null, D_SqlStr, false, "", 60, false);
                    // The fallback replaces both tables whenever either server result is null, and
                    // it uses the same blank-name substitution as the PDA branch.
                    if (M == null || D == null)
                    {
                        string MobileTable = M_SqlRow["SqliteTable"].ToString();
                        string MobileTable_D = D_SqlRow["SqliteTable"].ToString();
                        if (string.IsNullOrWhiteSpace(MobileTable))
                        {
                            MobileTable = "(Select * From " + M_TableName_CE + " Where 1=2)";
                        }
                        if (string.IsNullOrWhiteSpace(MobileTable_D))
                        {
                            MobileTable_D = "(Select * From " + D_TableName_CE + " Where 1=2)";
                        }

                        M_SqlStr = "Select * From " + MobileTable + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        D_SqlStr = "Select * From " + MobileTable_D + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                        M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, M_SqlStr, false, "", 60, false, true);
                        D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Normal, D_SqlStr, false, "", 60, false, true);
                    } 
                    else if (M.Rows.Count > 0 && D.Rows.Count == 0) 
                    {
                        // When the server finds the master row but no detail rows, the detail is
                        // read again from the SvrTable source if one is configured; an empty
                        // SvrTable keeps the empty detail table.
                        string str_D = D_SqlRow["SvrTable"].ToString();
                        if (str_D != "" ) 
                        {
                            D_SqlStr = "Select * From " + str_D + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            D = FunctionSet.SqlServer_ExecuteFill(context, null, D_SqlStr, false, "", 60, false);
                        }
                    }
                }

                // With an empty SeedID on a non-PDA device, the empty tables still reach the
                // printer, as in the other Bluetooth method.
                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M, D, D_GoodsID_ColumnName, "");
            });
            ShowDialog.Show();
        }
    }
}
