/*
 * Prints a bill in one of two ways. Bluetooth printing loads the bill's master and detail rows and
 * passes both to FunctionSet.Bluetooth_Bill_Print; PC printing sends the bill to the printer
 * numbers picked from CommonVariable.PrintNumberList. Small state holders are linked through Owner
 * fields, and each handler reaches the activity by walking that chain. PrintPcContext must have
 * SeedID, NewOrder and Activity set before ShowPrinterSelection builds the selection objects whose
 * handlers do the sending. The failure classes dismiss the activity's progress dialog, then report
 * the stored exception.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using static FentaRix.Global_Variables;
using FentaRix;
using System.Data.SqlClient;
using System.Data;
using XH_Bill;
using Android.Locations;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
     #region============单据打印方法 
        private sealed partial class PrintHelper
        {
            /// <summary>
            /// Loads the master rows and the detail rows for PrintID, then prints them over
            /// Bluetooth. The source depends on whether this is a PDA, on whether SeedID is set,
            /// and on whether the server query returns data.
            /// </summary>
            internal void PrintBill(object sender, EventArgs e)
            {
                Bill_FZ_Activity activity = Owner.Owner;
                // Both tables start empty. When this is not a PDA and SeedID is "", neither branch
                // runs, and the Bluetooth print receives two empty tables rather than null.
                var M_Data = new System.Data.DataTable();
                var D_Data = new System.Data.DataTable();

                // On a PDA the bill is read only from the local SQLite store.
                if (CommonVariable.System_IsPDA)
                {
                    string M_Table = activity.M_SqlRow["TableName"].ToString();
                    string D_Table = activity.D_SqlRow["TableName"].ToString();

                    // A blank configured table name falls back to the bracketed local name. For
                    // example, with TableName blank and M_TableName_CE equal to X, the query reads
                    // "Select * from [X] where ...".
                    if (string.IsNullOrWhiteSpace(M_Table)) { M_Table = "[" + activity.M_TableName_CE + "]"; }
                    if (string.IsNullOrWhiteSpace(D_Table)) { D_Table = "[" + activity.D_TableName_CE + "]"; }

                    // Detail rows are matched on D_M_ID_ColumnName but formatted with the master's
                    // ID column type, because that column holds the master key PrintID.
                    string M_SQL = "Select * from " + M_Table + " where " + activity.M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);
                    string D_SQL = "Select * from " + D_Table + " where " + activity.D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);

                    M_Data = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.NULL, M_SQL, false, "", 60, false, true);
                    D_Data = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.NULL, D_SQL, false, "", 60, false, true);
                }
                else if (SeedID != "")
                {
                    // On a non-PDA the PrintID_Colmun value from each SQL row is used as the FROM
                    // source of the server query.
                    string M_SQL = "Select * from " + activity.M_SqlRow["PrintID_Colmun"].ToString() + " where " + activity.M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);
                    string D_SQL = "Select * from " + activity.D_SqlRow["PrintID_Colmun"].ToString() + " where " + activity.D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);

                    M_Data = FunctionSet.SqlServer_ExecuteFill(Owner.context, ((SqlConnection)(null)), M_SQL, false, "", 60, false);
                    D_Data = FunctionSet.SqlServer_ExecuteFill(Owner.context, ((SqlConnection)(null)), D_SQL, false, "", 60, false);

                    // If either server result is null, both tables are reloaded from local SQLite.
                    // This keeps master and detail coming from the same source.
                    if (M_Data == null || D_Data == null)
                    {
                        string M_Table = activity.M_SqlRow["TableName"].ToString();
                        string D_Table = activity.D_SqlRow["TableName"].ToString();

                        if (string.IsNullOrWhiteSpace(M_Table)) { M_Table = "[" + activity.M_TableName_CE + "]"; }
                        if (string.IsNullOrWhiteSpace(D_Table)) { D_Table = "[" + activity.D_TableName_CE + "]"; }

                        M_SQL = "Select * from " + M_Table + " where " + activity.M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);
                        D_SQL = "Select * from " + D_Table + " where " + activity.D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);

                        M_Data = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.NULL, M_SQL, false, "", 60, false, true);
                        D_Data = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.NULL, D_SQL, false, "", 60, false, true);
                    }
                }
                // The detail goods column is passed so the print can lay out detail lines by
                // goods.
                FunctionSet.Bluetooth_Bill_Print(Owner.context, activity.BillName, activity.Bill_XMLID, M_Data, D_Data, activity.D_GoodsID_ColumnName, "");
            }
        }

        /// <summary>
        /// Holds the printer checkboxes preset for the PC print path and sends the bill to every
        /// checked PC printer number.
        /// </summary>
        private sealed class PrinterSelection
        {
            /// <summary>
            /// Indexed in parallel with CommonVariable.PrintNumberList: entry i says whether
            /// printer number i is picked.
            /// </summary>
            public bool[] ListSelect;
            /// <summary>
            /// Must start as "". Otherwise the first pick goes to the else branch and the list
            /// begins with a comma.
            /// </summary>
            public string PC_Number_List;
            public PrintHelper Owner;

            internal void SendSelectedPrint(object sender, EventArgs e)
            {
                // Any exception inside is discarded, so a failed send ends with no message.
                try
                {
                    Bill_FZ_Activity activity = Owner.Owner.Owner;
                    // Builds a comma-joined list. For example, with ListSelect {true, false, true}
                    // and PrintNumberList {"A", "B", "C"}, the result is "A,C".
                    for (int i = 0; i < ListSelect.Length; i++)
                    {
                        if (ListSelect[i])
                        {
                            if (PC_Number_List == "")
                            {
                                PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i] ?? "";
                            }
                        }

                    }
                    // Bill_Print_SN is changed only when at least one printer was picked.
                    // Otherwise it keeps its earlier value.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }
                    // IsRes starts true and is passed by ref to the custom hook. The standard PC
                    // print below runs only if the hook leaves it true.
                    bool IsRes = true;
                    // SeedID is passed as both the master ID value and the detail ID value.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, Owner.SeedID, activity.D_M_ID_ColumnName, Owner.SeedID, activity.Bill_XMLID, Owner.NewOrder, ref IsRes);
                    if (IsRes)
                    {
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, Owner.SeedID, activity.D_M_ID_ColumnName, Owner.SeedID, activity.Bill_XMLID, Owner.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same sending steps as PrinterSelection, but it reads the checks from the shown list
        /// dialog and writes the joined numbers into its owner's PC_Number_List.
        /// </summary>
        private sealed class PrinterListDialog
        {
            public User_Dialog ShowList_P;
            public PrinterSelection Owner;

            internal void SendListSelectedPrint(object sender, EventArgs e)
            {
                try
                {
                    // Four Owner steps lead from this dialog state back to the activity.
                    Bill_FZ_Activity activity = Owner.Owner.Owner.Owner;
                    // ListItemChecked is read by the same index as CommonVariable.PrintNumberList,
                    // so both must have matching order.
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            if (Owner.PC_Number_List == "")
                            {
                                Owner.PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                Owner.PC_Number_List = Owner.PC_Number_List + "," + CommonVariable.PrintNumberList[i] ?? "";
                            }
                        }

                    }
                    if (Owner.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = Owner.PC_Number_List;
                    }
                    bool IsRes = true;
                    // The order ID and NewOrder come from the PrintHelper two owners up.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, Owner.Owner.SeedID, activity.D_M_ID_ColumnName, Owner.Owner.SeedID, activity.Bill_XMLID, Owner.Owner.NewOrder, ref IsRes);
                    if (IsRes)
                    {
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, Owner.Owner.SeedID, activity.D_M_ID_ColumnName, Owner.Owner.SeedID, activity.Bill_XMLID, Owner.Owner.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reports an exception raised after a save completes. The owner's progress dialog is
        /// closed first.
        /// </summary>
        private sealed class SaveCompleteFailure
        {
            public Exception ex;
            public AutoUpdateHelper Owner;

            internal void ShowPrintError()
            {
                // Dismiss may fail if the dialog is absent or already closed. Any such failure is
                // ignored so the error message still shows.
                try
                {
                    Owner.Owner.UShowDialog.Dismiss();
                }
                catch
                {
                }
                // ex must be set before this runs, because ex.Message is read directly.
                FunctionSet.MessgeError(Owner.context, ex, ex.Message, LookupStrings.StringLookup.NG7y7jFGA9(2400), Owner.Owner.BillName ?? "", true);
            }
        }

        /// <summary>
        /// Picks PC printers for PrintPcContext and sends the bill. It reads SeedID, NewOrder and
        /// Activity from that context.
        /// </summary>
        private sealed class PcPrintSelectionFromDialog
        {
            public bool[] ListSelect;
            public string PC_Number_List;
            public PrintPcContext Owner;

            internal void SendSelectedPrintFromDialog(object sender, EventArgs e)
            {
                try
                {
                    // Unlike the chained classes, the activity is read directly from the context's
                    // Activity field.
                    Bill_FZ_Activity activity = Owner.Activity;
                    for (int i = 0; i < ListSelect.Length; i++)
                    {
                        if (ListSelect[i])
                        {
                            if (PC_Number_List == "")
                            {
                                PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                PC_Number_List = PC_Number_List + "," + CommonVariable.PrintNumberList[i] ?? "";
                            }
                        }

                    }
                    // An empty pick leaves the previous Struct_Print_Data.Bill_Print_SN in place.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }
                    bool IsRes = true;
                    // The default PC print below runs only if this hook leaves IsRes true.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, Owner.SeedID, activity.D_M_ID_ColumnName, Owner.SeedID, activity.Bill_XMLID, Owner.NewOrder, ref IsRes);
                    if (IsRes)
                    {
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, Owner.SeedID, activity.D_M_ID_ColumnName, Owner.SeedID, activity.Bill_XMLID, Owner.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Carries the bill's SeedID, NewOrder and activity, and decides how the PC printer choice
        /// is offered.
        /// </summary>
        private sealed class PrintPcContext
        {
            public string SeedID;
            public string NewOrder;
            public Bill_FZ_Activity Activity;

            internal void ShowPrinterSelection()
            {
                PcPrintSelectionFromDialog Selection = new PcPrintSelectionFromDialog();
                Selection.Owner = this;
                // The preset printer checks come from FunctionSet.Get_Printer_Select. They serve
                // as the fixed choice on the API path and as the initial checks in the list
                // dialog.
                Selection.ListSelect = FunctionSet.Get_Printer_Select();
                // Starts empty so the first picked number is written without a leading comma.
                Selection.PC_Number_List = "";
                bool IsAPI = false;
                //读取API配置
                System.Data.DataRow Data_R;
                try
                {
                    // The API mode counts as on only when ST_DS_BillSql_API loads and its
                    // BillSql_API field is exactly "Y". A null row or any exception leaves it off.
                    Data_R = FunctionSet.Open_Bill("ST_DS_BillSql_API");
                    if (Data_R != null)
                    {
                        if (Data_R["BillSql_API"].ToString() == "Y")
                        {
                            IsAPI = true;
                        }
                    }
                }
                catch
                {
                }

                // In API mode nothing is chosen in a list. Confirming sends to the printers
                // already preset in ListSelect.
                if (IsAPI)//API打印
                {
                    User_Dialog Use_dialog = new User_Dialog(Activity, Resource.Style.MyDialog);
                    Use_dialog.SetTitle(Resource.String.Str_Hint);
                    Use_dialog.SetMessage("是否需要发送至PC打印服务?\nPC配置信息必须通过API设备保存\n请确认当前的PC服务设备是否有权限读取API设备保存的PC配置信息!");
                    Use_dialog.SetButton1(Resource.String.Str_Cancel, (s, arg) => { });
                    Use_dialog.SetButton2(Resource.String.Str_OK, Selection.SendSelectedPrintFromDialog);
                    Use_dialog.Show();
                }
                else   //PC服务打印
                {
                    // In PC-service mode the printers are offered as a multiselect list,
                    // prechecked from ListSelect.
                    PrinterListFromDialogState ListState = new PrinterListFromDialogState();
                    ListState.Owner = Selection;
                    ListState.ShowList_P = new User_Dialog(Activity, Resource.Style.MyDialog);
                    ListState.ShowList_P.SetTitle(Resource.String.Str_SelectPrinter);
                    // SendListPrintFromDialog is passed as the list's handler, and it reads the
                    // dialog's ListItemChecked at that time.
                    ListState.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, Selection.ListSelect, ListState.SendListPrintFromDialog);
                    ListState.ShowList_P.SetButton1(Resource.String.Str_OK, (s, arg) => { });
                    ListState.ShowList_P.SetButton2(Resource.String.Str_SelectAll, (s, arg) => { });
                    ListState.ShowList_P.Show();
                }
            }
        }

        /// <summary>
        /// List-dialog counterpart of PcPrintSelectionFromDialog. It writes the joined printer
        /// numbers into that selection's PC_Number_List.
        /// </summary>
        private sealed class PrinterListFromDialogState
        {
            public User_Dialog ShowList_P;
            public PcPrintSelectionFromDialog Owner;

            internal void SendListPrintFromDialog(object sender, EventArgs e)
            {
                try
                {
                    Bill_FZ_Activity activity = Owner.Owner.Activity;
                    // Two owner steps lead through the selection and the PrintPcContext to the
                    // activity.
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            if (Owner.PC_Number_List == "")
                            {
                                Owner.PC_Number_List = CommonVariable.PrintNumberList[i] ?? "";
                            }
                            else
                            {
                                // Each later pick is appended after a comma onto whatever the list
                                // already holds.
                                Owner.PC_Number_List = Owner.PC_Number_List + "," + CommonVariable.PrintNumberList[i] ?? "";
                            }
                        }

                    }
                    if (Owner.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = Owner.PC_Number_List;
                    }
                    bool IsRes = true;
                    // SeedID and NewOrder come from the PrintPcContext two owners up.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, Owner.Owner.SeedID, activity.D_M_ID_ColumnName, Owner.Owner.SeedID, activity.Bill_XMLID, Owner.Owner.NewOrder, ref IsRes);
                    if (IsRes)
                    {
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, Owner.Owner.SeedID, activity.D_M_ID_ColumnName, Owner.Owner.SeedID, activity.Bill_XMLID, Owner.Owner.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then prints the bill identified by PrintID over Bluetooth using
        /// the given context and activity.
        /// </summary>
        private sealed class PrintPdaContext
        {
            public Context context;
            public string PrintID;
            public Bill_FZ_Activity Activity;

            /// <summary>
            /// Only the second button runs the print; the first button's handler does nothing.
            /// </summary>
            internal void ShowPrintConfirm()
            {
                User_Dialog Use_dialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                Use_dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                Use_dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18892));
                Use_dialog.SetButton1(Resource.String.Str_SelectAll, (s, arg) => { });
                Use_dialog.SetButton2(Resource.String.Str_OK, PrintBillFromConfirm);
                Use_dialog.Show();
            }

            /// <summary>
            /// Same data loading as PrintBill, except that a non-PDA always tries the server first,
            /// with no check on SeedID.
            /// </summary>
            internal void PrintBillFromConfirm(object sender, EventArgs e)
            {
                var M_Data = new System.Data.DataTable();
                var D_Data = new System.Data.DataTable();

                if (CommonVariable.System_IsPDA)
                {
                    string M_Table = Activity.M_SqlRow["TableName"].ToString();
                    string D_Table = Activity.D_SqlRow["TableName"].ToString();

                    if (string.IsNullOrWhiteSpace(M_Table)) { M_Table = "[" + Activity.M_TableName_CE + "]"; }
                    if (string.IsNullOrWhiteSpace(D_Table)) { D_Table = "[" + Activity.D_TableName_CE + "]"; }

                    string M_SQL = "Select * from " + M_Table + " where " + Activity.M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                    string D_SQL = "Select * from " + D_Table + " where " + Activity.D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);

                    M_Data = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.NULL, M_SQL, false, "", 60, false, true);
                    D_Data = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.NULL, D_SQL, false, "", 60, false, true);
                }
                else
                {
                    // PrintID_Colmun from each SQL row names the server source queried for that
                    // table.
                    string M_SQL = "Select * from " + Activity.M_SqlRow["PrintID_Colmun"].ToString() + " where " + Activity.M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                    string D_SQL = "Select * from " + Activity.D_SqlRow["PrintID_Colmun"].ToString() + " where " + Activity.D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);

                    M_Data = FunctionSet.SqlServer_ExecuteFill(context, ((SqlConnection)(null)), M_SQL, false, "", 60, false);
                    D_Data = FunctionSet.SqlServer_ExecuteFill(context, ((SqlConnection)(null)), D_SQL, false, "", 60, false);

                    // If either server table is null, both are reloaded from local SQLite, so a
                    // mixed source is never printed.
                    if (M_Data == null || D_Data == null)
                    {
                        string M_Table = Activity.M_SqlRow["TableName"].ToString();
                        string D_Table = Activity.D_SqlRow["TableName"].ToString();

                        if (string.IsNullOrWhiteSpace(M_Table)) { M_Table = "[" + Activity.M_TableName_CE + "]"; }
                        if (string.IsNullOrWhiteSpace(D_Table)) { D_Table = "[" + Activity.D_TableName_CE + "]"; }

                        M_SQL = "Select * from " + M_Table + " where " + Activity.M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                        D_SQL = "Select * from " + D_Table + " where " + Activity.D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);

                        M_Data = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.NULL, M_SQL, false, "", 60, false, true);
                        D_Data = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.NULL, D_SQL, false, "", 60, false, true);
                    }
                }
                // The tables may still be the initial empty ones if no load replaced them.
                FunctionSet.Bluetooth_Bill_Print(context, Activity.BillName, Activity.Bill_XMLID, M_Data, D_Data, Activity.D_GoodsID_ColumnName, "");
            }
        }

        /// <summary>
        /// Holds the context and activity used when a bill's save is cancelled, for running the
        /// automatic bill update.
        /// </summary>
        private sealed class SaveCancelContext
        {
            public Context context;
            public Bill_FZ_Activity Activity;

            internal void UpdateBillAutomatically()
            {
                // Runs the automatic bill update with the stored context and true as the second
                // argument.
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void UpdateBillAutomaticallyOnRetry()
            {
                // Makes the same call with the same arguments as UpdateBillAutomatically.
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        /// <summary>
        /// Reports a failure of the automatic update and then returns the activity to a new order.
        /// </summary>
        private sealed class SaveCancelFailure
        {
            public Exception ex;
            public SaveCancelContext Owner;

            internal void ShowAutoUpdateError()
            {
                try
                {
                    // A failed dismiss is ignored so the error report and the reset below still
                    // run.
                    Owner.Activity.UShowDialog.Dismiss();
                }
                catch
                {
                }
                // The message is a looked-up prefix followed by the exception text. The bill name
                // falls back to "" when it is null.
                FunctionSet.MessgeError(Owner.context, ex, LookupStrings.StringLookup.NG7y7jFGA9(18910) + ex.Message, LookupStrings.StringLookup.NG7y7jFGA9(2400), Owner.Activity.BillName ?? "", true);
                // Runs only after the error has been reported. Because the call is outside the try
                // block, an exception here is not caught by this method.
                Owner.Activity.Enter_NewOrderBill();
            }
        }
      #endregion


	}//Class_End
  
}//Namespace_End
