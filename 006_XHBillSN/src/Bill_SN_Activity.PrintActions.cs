/*
 * Loads one bill's header and detail rows and sends them to a printer. The rows come from the
 * device's local SQLite store or from SQL Server, and the printer is Bluetooth, socket or PC.
 * PrintActions reads the rows for PrintID. When SQL Server returns no table it falls back to the
 * local store, then hands both tables to the Bluetooth printer. NumberSelection and
 * PrintListContext join the checked print numbers into Struct_Print_Data.Bill_Print_SN before the
 * PC print path runs. BillPrintHandler either prints over a socket or opens a dialog whose
 * handlers lead into that PC path. ErrorContext closes the owner's dialog and reports an
 * exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        private sealed partial class PrintActions
        {
            /// <summary>
            /// Fetches the master and detail rows for PrintID and prints them over Bluetooth,
            /// passing the owner's PC_Print_BtnText as the last argument. The query source depends
            /// on CommonVariable.System_IsPDA and on whether SQL Server answers.
            /// </summary>
            internal void PrintBill(object o, EventArgs e)
            {
                // Both tables start empty rather than null. If no branch below fills them, the
                // print call still gets two valid, row-less tables.
                DataTable OrderDataTable = new DataTable();
                DataTable GoodsDataTable = new DataTable();
                // On a PDA, only the local SQLite store is queried and SQL Server is never tried.
                if (CommonVariable.System_IsPDA)
                {
                    // Each table name is read from a configured column of the owner's M_SqlRow and
                    // D_SqlRow, so the master and detail tables are configured separately.
                    string M_TableName = this.Context.Owner.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    string D_TableName = this.Context.Owner.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    // A blank or whitespace-only configured name is replaced by a name built from
                    // a stored prefix, the owner's M_TableName_CE and a stored suffix. The detail
                    // table is handled the same way with D_TableName_CE.
                    if (string.IsNullOrWhiteSpace(M_TableName))
                    {
                        M_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }
                    if (string.IsNullOrWhiteSpace(D_TableName))
                    {
                        D_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }

                    // Each query joins stored text, the table name, the key column and PrintID.
                    // PrintID is formatted by SetSqliteValue according to M_ID_ColumnType. The
                    // detail query filters on D_M_ID_ColumnName but still formats the value with
                    // the master ID column's type.
                    string Strsql = ResourceStrings.ReadStoredString(9132) + M_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                    string Strsql_Detail = ResourceStrings.ReadStoredString(9132) + D_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                    // The header rows go into OrderDataTable and the line rows into
                    // GoodsDataTable. Both are later passed to the printer together with
                    // D_GoodsID_ColumnName.
                    OrderDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql, false, "", 60, false, true);
                    GoodsDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql_Detail, false, "", 60, false, true);
                }
                else
                {
                    // With an empty SeedID nothing is queried, and the empty tables from the top
                    // are printed. A null SeedID is not equal to "", so it takes this branch.
                    if (this.SeedID != "")
                    {
                        string Strsql = ResourceStrings.ReadStoredString(9132) + this.Context.Owner.M_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                        string Strsql_Detail = ResourceStrings.ReadStoredString(9132) + this.Context.Owner.D_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                        // These queries use a different configured column of the same rows as the
                        // table names. A null second argument is passed instead of a connection
                        // type.
                        OrderDataTable = FunctionSet.SqlServer_ExecuteFill(this.Context.context, null, Strsql, false, "", 60, false);
                        GoodsDataTable = FunctionSet.SqlServer_ExecuteFill(this.Context.context, null, Strsql_Detail, false, "", 60, false);
                        // If either SQL Server result is null, both tables are re-read from the
                        // local store with the PDA naming rules. This replaces even the one that
                        // succeeded, so the master and detail rows always come from the same
                        // source.
                        if (OrderDataTable == null || GoodsDataTable == null)
                        {
                            string M_TableName = this.Context.Owner.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                            string D_TableName = this.Context.Owner.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                            if (string.IsNullOrWhiteSpace(M_TableName))
                            {
                                M_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                            }
                            if (string.IsNullOrWhiteSpace(D_TableName))
                            {
                                D_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                            }

                            Strsql = ResourceStrings.ReadStoredString(9132) + M_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                            Strsql_Detail = ResourceStrings.ReadStoredString(9132) + D_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                            OrderDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql, false, "", 60, false, true);
                            GoodsDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql_Detail, false, "", 60, false, true);
                        }
                    }
                }
                // Printing happens whatever path ran, using the owner's bill name and Bill_XMLID
                // to pick the layout and the goods ID column to match detail rows.
                FunctionSet.Bluetooth_Bill_Print(this.Context.context, this.Context.Owner.BillName, this.Context.Owner.Bill_XMLID, OrderDataTable, GoodsDataTable, this.Context.Owner.D_GoodsID_ColumnName, this.Context.Owner.PC_Print_BtnText);
            }

            /// <summary>
            /// Shows an alert with two buttons. Button one runs a shared static handler. Button two
            /// reprints through PrintBillAlternate.
            /// </summary>
            internal void ShowPrintDialog2()
            {
                User_Dialog User_Dialog1 = new User_Dialog(this.Context.context, FentaRix.Resource.Style.MyDialog);
                User_Dialog1.SetTitle(Android.Resource.String.DialogAlertTitle);
                User_Dialog1.SetMessage(ResourceStrings.ReadStoredString(19426));
                // The ?? assignment creates the static ClickEvent19 delegate on first use and
                // reuses it afterwards, so every dialog shares one handler instance.
                User_Dialog1.SetButton1(ResourceStrings.ReadStoredString(410), ButtonHandlers.ClickEvent19 ?? (ButtonHandlers.ClickEvent19 = new EventHandler(ButtonHandlers.Instance.OnAction17)));
                // ButtonTwoHandler caches the delegate bound to this instance, so repeated dialogs
                // reuse the same handler object.
                User_Dialog1.SetButton2(ResourceStrings.ReadStoredString(1466), this.ButtonTwoHandler ?? (this.ButtonTwoHandler = new EventHandler(this.PrintBillAlternate)));
                User_Dialog1.Show();
            }

            /// <summary>
            /// Follows the same lookup and fallback steps as PrintBill. The only difference is that
            /// it passes an empty string instead of PC_Print_BtnText as the last Bluetooth print
            /// argument.
            /// </summary>
            internal void PrintBillAlternate(object o, EventArgs e)
            {
                DataTable OrderDataTable = new DataTable();
                DataTable GoodsDataTable = new DataTable();
                if (CommonVariable.System_IsPDA)
                {
                    string M_TableName = this.Context.Owner.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    string D_TableName = this.Context.Owner.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    if (string.IsNullOrWhiteSpace(M_TableName))
                    {
                        M_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }
                    if (string.IsNullOrWhiteSpace(D_TableName))
                    {
                        D_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }

                    string Strsql = ResourceStrings.ReadStoredString(9132) + M_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                    string Strsql_Detail = ResourceStrings.ReadStoredString(9132) + D_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                    OrderDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql, false, "", 60, false, true);
                    GoodsDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql_Detail, false, "", 60, false, true);
                }
                else
                {
                    if (this.SeedID != "")
                    {
                        string Strsql = ResourceStrings.ReadStoredString(9132) + this.Context.Owner.M_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                        string Strsql_Detail = ResourceStrings.ReadStoredString(9132) + this.Context.Owner.D_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                        OrderDataTable = FunctionSet.SqlServer_ExecuteFill(this.Context.context, null, Strsql, false, "", 60, false);
                        GoodsDataTable = FunctionSet.SqlServer_ExecuteFill(this.Context.context, null, Strsql_Detail, false, "", 60, false);
                        if (OrderDataTable == null || GoodsDataTable == null)
                        {
                            string M_TableName = this.Context.Owner.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                            string D_TableName = this.Context.Owner.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                            if (string.IsNullOrWhiteSpace(M_TableName))
                            {
                                M_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                            }
                            if (string.IsNullOrWhiteSpace(D_TableName))
                            {
                                D_TableName = ResourceStrings.ReadStoredString(9098) + this.Context.Owner.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                            }

                            Strsql = ResourceStrings.ReadStoredString(9132) + M_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                            Strsql_Detail = ResourceStrings.ReadStoredString(9132) + D_TableName + ResourceStrings.ReadStoredString(9166) + this.Context.Owner.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(this.PrintID, this.Context.Owner.M_ID_ColumnType);
                            OrderDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql, false, "", 60, false, true);
                            GoodsDataTable = FunctionSet.Sqlite_ExecuteFill(this.Context.context, ConnectionType.PDA, Strsql_Detail, false, "", 60, false, true);
                        }
                    }
                }
                // The empty last argument is what sets this print apart from the one started by
                // PrintBill.
                FunctionSet.Bluetooth_Bill_Print(this.Context.context, this.Context.Owner.BillName, this.Context.Owner.Bill_XMLID, OrderDataTable, GoodsDataTable, this.Context.Owner.D_GoodsID_ColumnName, "");
            }
        }

        /// <summary>
        /// Holds the printer choices for a PC print and runs that print when its handler fires. It
        /// reaches the bill and owner through Actions.
        /// </summary>
        private sealed class NumberSelection
        {
            /// <summary>
            /// One flag per entry of CommonVariable.PrintNumberList, matched by index. A true flag
            /// selects that entry.
            /// </summary>
            public bool[] ListSelect;
            /// <summary>
            /// The selected numbers are appended here, so its value before a run is kept as a
            /// prefix. Callers set it to "" first to start a fresh list.
            /// </summary>
            public string PC_Number_List;
            /// <summary>
            /// Supplies SeedID, NewOrder and the owning activity's bill settings for the print
            /// calls.
            /// </summary>
            public PrintActions Actions;

            /// <summary>
            /// Builds the selected number list and stores it for printing. Then it asks the
            /// customization hook whether to run the default PC print.
            /// </summary>
            internal void ExecuteSelectedPrint(object o, EventArgs e)
            {
                try
                {
                    // Example: ListSelect {true, false, true} with numbers {A, B, C} gives A, then
                    // the stored separator, then C.
                    for (int berg = 0; berg < ListSelect.Length; berg++)
                    {
                        if (ListSelect[berg])
                        {
                            // The first selected entry is taken without a separator. A null first
                            // entry becomes "", so the next selected entry is again treated as
                            // first.
                            if (this.PC_Number_List == "")
                            {
                                this.PC_Number_List = CommonVariable.PrintNumberList[berg] ?? "";
                            }
                            else
                            {
                                // Later entries are joined with the stored separator. A null entry
                                // here adds nothing after the separator, because string
                                // concatenation treats null as empty.
                                this.PC_Number_List = this.PC_Number_List + ResourceStrings.ReadStoredString(2780) + CommonVariable.PrintNumberList[berg];
                            }
                        }
                    }
                    // When nothing is selected, Bill_Print_SN keeps whatever value it already had.
                    if (this.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = this.PC_Number_List;
                    }
                    // Have starts true and is passed by ref. The customization call can clear it
                    // to stop the default print below.
                    Boolean Have = true;
                    XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(this.Actions.Context.Owner, this.Actions.Context.Owner.BillName, this.Actions.Context.Owner.M_ID_ColumnName, this.Actions.SeedID, this.Actions.Context.Owner.D_M_ID_ColumnName, this.Actions.SeedID, this.Actions.Context.Owner.Bill_XMLID
                        , this.Actions.NewOrder, ref Have);
                    // Only when the hook leaves Have true does the generic PC print run. It gets
                    // the same master/detail key columns, SeedID for both keys, and NewOrder.
                    if (Have)
                    {
                        FunctionSet.Andriod_To_PC_Print(this.Actions.Context.Owner, this.Actions.Context.Owner.BillName, this.Actions.Context.Owner.M_ID_ColumnName, this.Actions.SeedID, this.Actions.Context.Owner.D_M_ID_ColumnName, this.Actions.SeedID, this.Actions.Context.Owner.Bill_XMLID
                            , this.Actions.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Handles confirmation of the multi-select list dialog. It reads the checked items from
        /// the dialog and writes the result into the shared NumberSelection.
        /// </summary>
        private sealed class PrintListContext
        {
            /// <summary>
            /// The list dialog whose ListItemChecked array gives the user's choices, by index into
            /// CommonVariable.PrintNumberList.
            /// </summary>
            public User_Dialog ShowList_P;
            /// <summary>
            /// Receives the joined number list and supplies the print context through its Actions.
            /// </summary>
            public NumberSelection Selection;

            /// <summary>
            /// Works like NumberSelection.ExecuteSelectedPrint, but takes the checked flags from
            /// the dialog instead of ListSelect. Any exception ends the handler without a message.
            /// </summary>
            internal void ConfirmListSelection(object o, EventArgs e)
            {
                try
                {
                    // The loop length comes from the dialog's checked array, which is built for
                    // CommonVariable.PrintNumberList.
                    for (int berg = 0; berg < ShowList_P.ListItemChecked.Length; berg++)
                    {
                        if (ShowList_P.ListItemChecked[berg])
                        {
                            if (this.Selection.PC_Number_List == "")
                            {
                                this.Selection.PC_Number_List = CommonVariable.PrintNumberList[berg] ?? "";
                            }
                            else
                            {
                                this.Selection.PC_Number_List = this.Selection.PC_Number_List + ResourceStrings.ReadStoredString(2780) + CommonVariable.PrintNumberList[berg];
                            }
                        }
                    }
                    // An empty result leaves the previously stored Bill_Print_SN unchanged.
                    if (this.Selection.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = this.Selection.PC_Number_List;
                    }
                    // As in NumberSelection, the customization hook may set Have to false to skip
                    // the default PC print.
                    Boolean Have = true;
                    XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(this.Selection.Actions.Context.Owner, this.Selection.Actions.Context.Owner.BillName, this.Selection.Actions.Context.Owner.M_ID_ColumnName, this.Selection.Actions.SeedID, this.Selection.Actions.Context.Owner.D_M_ID_ColumnName, this.Selection.Actions.SeedID, this.Selection.Actions.Context.Owner.Bill_XMLID
                        , this.Selection.Actions.NewOrder, ref Have);
                    if (Have)
                    {
                        FunctionSet.Andriod_To_PC_Print(this.Selection.Actions.Context.Owner, this.Selection.Actions.Context.Owner.BillName, this.Selection.Actions.Context.Owner.M_ID_ColumnName, this.Selection.Actions.SeedID, this.Selection.Actions.Context.Owner.D_M_ID_ColumnName, this.Selection.Actions.SeedID, this.Selection.Actions.Context.Owner.Bill_XMLID
                            , this.Selection.Actions.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Pairs an exception with the owning activity's state so the error can be shown later from
        /// a callback.
        /// </summary>
        private sealed class ErrorContext
        {
            /// <summary>
            /// The exception whose message is shown to the user.
            /// </summary>
            public Exception Error;
            /// <summary>
            /// Gives access to the Android context and to the owner whose progress dialog is
            /// closed.
            /// </summary>
            public AutoUpdateContext State;

            /// <summary>
            /// Closes the owner's UShowDialog first, then shows the error dialog with the
            /// exception, its message, a stored title and the bill name.
            /// </summary>
            internal void ShowError()
            {
                // Dismiss runs in its own try, so a missing or already closed dialog cannot stop
                // the error message from appearing.
                try
                {
                    this.State.Owner.UShowDialog.Dismiss();
                }
                catch
                {
                }
                // A null BillName is passed as "", so the error call always receives a string.
                FunctionSet.MessgeError(this.State.context, this.Error, this.Error.Message, ResourceStrings.ReadStoredString(2678), this.State.Owner.BillName ?? "", true);
            }
        }

        private sealed partial class BillPrintHandler
        {
            /// <summary>
            /// Key value of the bill to print. It is appended to the queries in LoadPrintData as it
            /// stands, with no SQLite formatting.
            /// </summary>
            public string SeedID;
            public Context context;
            /// <summary>
            /// Passed through to the PC print calls.
            /// </summary>
            public string NewOrder;
            /// <summary>
            /// The activity that supplies the row configuration, column names, bill name and dialog
            /// owner.
            /// </summary>
            public Bill_SN_Activity Host;
            /// <summary>
            /// Cached handler for the retry dialog's second button, created on first use.
            /// </summary>
            public EventHandler DialogHandler;

            /// <summary>
            /// A stored settings file value decides the mode. A match prints the bill over a
            /// socket. Any other value prepares the printer-number selection and opens either a
            /// confirmation dialog or a multi-select list.
            /// </summary>
            internal void LoadPrintData()
            {
                // The text read from a stored file name is compared with a stored value. Any other
                // result, including an empty one, leads to the selection dialogs.
                if (FunctionSet.ReadFileTxt(this.Host, ResourceStrings.ReadStoredString(9282), "", "") == ResourceStrings.ReadStoredString(9332))
                {
                    try
                    {
                        DataTable OrderDataTable = new DataTable();
                        DataTable GoodsDataTable = new DataTable();
                        // The local SQLite store is used when the system is a PDA or when the
                        // host's IsCheck_IsPDA flag is set.
                        if (CommonVariable.System_IsPDA || this.Host.IsCheck_IsPDA)
                        {
                            // Unlike PrintBill, the configured table name is used as it stands,
                            // even if it is blank, and SeedID is appended without SetSqliteValue.
                            string Strsql = ResourceStrings.ReadStoredString(9132) + this.Host.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Host.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + this.SeedID;
                            string Strsql_Detail = ResourceStrings.ReadStoredString(9132) + this.Host.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Host.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + this.SeedID;
                            OrderDataTable = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.PDA, Strsql, false, "", 60, false, true);
                            GoodsDataTable = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.PDA, Strsql_Detail, false, "", 60, false, true);
                        }
                        else
                        {
                            string Strsql = ResourceStrings.ReadStoredString(9132) + this.Host.M_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Host.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + this.SeedID;
                            string Strsql_Detail = ResourceStrings.ReadStoredString(9132) + this.Host.D_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + this.Host.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + this.SeedID;
                            // The third argument is true here, whereas the fallback-based print
                            // methods above pass false.
                            OrderDataTable = FunctionSet.SqlServer_ExecuteFill(context, null, Strsql, true, "", 60, false);
                            GoodsDataTable = FunctionSet.SqlServer_ExecuteFill(context, null, Strsql_Detail, true, "", 60, false);
                        }

                        // Sends both tables to the socket printer under the host's bill name, with
                        // a stored string as the last argument.
                        FunctionSet.Socket_Print(context, this.Host.BillName, OrderDataTable, GoodsDataTable, ResourceStrings.ReadStoredString(1338));
                    }
                    catch (Exception OpenE)
                    {
                        // Any failure in querying or printing is reported, with the bill name and
                        // a stored suffix as the title.
                        FunctionSet.MessgeError(context, OpenE, "", "", this.Host.BillName + ResourceStrings.ReadStoredString(9352), true);
                    }
                }
                else
                {
                    // The selector links back to this handler so its print callback can reach
                    // SeedID, NewOrder and the host.
                    PrintNumberSelector Selector = new PrintNumberSelector();
                    Selector.PrintContext = this;
                    // The default printer flags come from FunctionSet.Get_Printer_Select. They
                    // pre-check the list dialog and drive the print when no list is shown.
                    Selector.ListSelect = FunctionSet.Get_Printer_Select();
                    // Starting from "" makes the selection handlers build a new list instead of
                    // appending to an earlier one.
                    Selector.PC_Number_List = "";
                    Boolean Mul = false;
                    DataRow sl = null;
                    try
                    {
                        // A bill row looked up by a stored key decides between the two dialogs. A
                        // missing row or any exception leaves Mul false.
                        sl = FunctionSet.Open_Bill(ResourceStrings.ReadStoredString(15128));
                        // Mul becomes true only when the row exists and a stored column holds a
                        // stored value exactly.
                        if (sl != null && sl[ResourceStrings.ReadStoredString(3618)].ToString() == ResourceStrings.ReadStoredString(15156))
                        {
                            Mul = true;
                        }
                    }
                    catch
                    {
                    }

                    // When Mul is true, a confirmation dialog is shown instead of the list.
                    // Printing then uses the default flags unchanged.
                    if (Mul)
                    {
                        User_Dialog User_Dialog1 = new User_Dialog(this.Host, Resource.Style.MyDialog);
                        User_Dialog1.SetTitle(ResourceStrings.ReadStoredString(384));
                        User_Dialog1.SetMessage(ResourceStrings.ReadStoredString(15162));
                        User_Dialog1.SetButton1(ResourceStrings.ReadStoredString(1766), ButtonHandlers.ClickEvent20 ?? (ButtonHandlers.ClickEvent20 = new EventHandler(ButtonHandlers.Instance.OnAction18)));
                        // The second button calls Selector.PrintSelected directly. A new delegate
                        // is bound to this selector each time.
                        User_Dialog1.SetButton2(ResourceStrings.ReadStoredString(1760), new EventHandler(Selector.PrintSelected));
                        User_Dialog1.Show();
                    }
                    else
                    {
                        // The list dialog path links a ListPrintSelector to the same selector, so
                        // the confirmed choices reach its number list.
                        ListPrintSelector ListSelector = new ListPrintSelector();
                        ListSelector.NumberSelector = Selector;
                        ListSelector.ShowList_P = new User_Dialog(this.Host, Resource.Style.MyDialog);
                        ListSelector.ShowList_P.SetTitle(ResourceStrings.ReadStoredString(19390));
                        // Shows CommonVariable.PrintNumberList as checkable items pre-set from
                        // ListSelect. Confirming calls ListSelector.OnConfirm.
                        ListSelector.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListSelector.NumberSelector.ListSelect, new EventHandler(ListSelector.OnConfirm));
                        // Both buttons use lazily created static delegates, shared by every list
                        // dialog shown.
                        ListSelector.ShowList_P.SetButton1(ResourceStrings.ReadStoredString(1466), ButtonHandlers.ClickEvent21 ?? (ButtonHandlers.ClickEvent21 = new EventHandler(ButtonHandlers.Instance.OnAction19)));
                        ListSelector.ShowList_P.SetButton2(ResourceStrings.ReadStoredString(410), ButtonHandlers.ClickEvent22 ?? (ButtonHandlers.ClickEvent22 = new EventHandler(ButtonHandlers.Instance.OnAction20)));
                        ListSelector.ShowList_P.Show();
                    }
                }
            }

            /// <summary>
            /// Shows an alert whose first button runs a shared static handler and whose second
            /// button runs OnPrintClick on this handler.
            /// </summary>
            internal void ShowRetryDialog()
            {
                User_Dialog User_Dialog1 = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                User_Dialog1.SetTitle(Android.Resource.String.DialogAlertTitle);
                User_Dialog1.SetMessage(ResourceStrings.ReadStoredString(19408));
                User_Dialog1.SetButton1(ResourceStrings.ReadStoredString(410), ButtonHandlers.ClickEvent23 ?? (ButtonHandlers.ClickEvent23 = new EventHandler(ButtonHandlers.Instance.OnAction21)));
                // DialogHandler is created once per instance, so repeated retry dialogs reuse the
                // same delegate.
                User_Dialog1.SetButton2(ResourceStrings.ReadStoredString(1466), this.DialogHandler ?? (this.DialogHandler = new EventHandler(this.OnPrintClick)));
                User_Dialog1.Show();
            }
        }
    }
}
