/*
 * Holds the small state objects whose methods the activity runs as callbacks for input-row focus,
 * error messages, save progress and completion, and printing. Each object carries what its
 * callback needs, such as the owning activity, an exception, a table or bill ids. Most error and
 * completion callbacks first dismiss the activity's shared progressDialog and then show a message.
 * The print objects are chained: PrintDialogContext reaches the activity through
 * AutoUpdateContext.Owner, and both printer-selection contexts reach it through
 * PrintDialogContext, so those references must be set before any dialog button fires.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;

using System.Data;
using System.Data.SqlClient;

using Microsoft.Win32.SafeHandles;

using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;

using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region 输入行

        private sealed partial class ControlRow
        {
            /// <summary>
            /// Forwards the key-up to the activity's shared selection handler for this row's edit
            /// box, passing null in place of the event args.
            /// </summary>
            internal void OnEditKeyUp(object sender, EventArgs e)
            {
                Activity.SelectText_KeyUpEvent(N_Edit, null);
            }

            /// <summary>
            /// Redraws the row when its edit box gains or loses focus, toggling the action buttons
            /// and resizing the edit box to the space they leave. Any exception is ignored, so a
            /// row missing its column or settings keeps its current look.
            /// </summary>
            internal void OnEditFocusChanged(object sender, View.FocusChangeEventArgs e)
            {
                try
                {
                    int tag = (int)N_Edit.Tag;
                    if (N_Edit.IsFocused)
                    {
                        // Buttons are shown only when the control row's stored flag column
                        // converts to false; a true flag leaves the focused row without buttons.
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                        if (!Convert.ToBoolean(NewCtrl.Ctrl_DataRow[ResourceStrings.ReadStoredString(7614)]))
                        {
                            // The control-type match ignores case because both sides are
                            // upper-cased. Only this type gets the enter and select buttons as
                            // well as delete.
                            if (NewCtrl.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7528).ToUpper())
                            {
                                N_btn_Enter.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Visible;
                                N_btn_del.Visibility = ViewStates.Visible;
                                // The edit box takes what is left after the label, both button
                                // widths and a 5-pixel margin. For example, a 1080 screen, 300
                                // label and two 120 buttons leave 1080-300-120-120-5 = 535.
                                N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth - N_btn_Enter_Width - N_btn_Select_Width - 5;
                            }
                            else
                            {
                                N_btn_del.Visibility = ViewStates.Visible;
                                // Only the delete button is shown here, and the edit box keeps the
                                // full width beside the label.
                                N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth;
                            }
                        }
                    }
                    else
                    {
                        // Losing focus always hides all three buttons and restores the full width,
                        // whatever the control type.
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth;
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Closes the soft keyboard for the window holding this row. The label's window token
            /// is used, which identifies the same window as the edit box.
            /// </summary>
            internal void HideKeyboard(object sender, EventArgs e)
            {
                InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(ResourceStrings.ReadStoredString(4938));
                inputManager.HideSoftInputFromWindow(N_Lab.WindowToken, HideSoftInputFlags.None);
                // Disposes only the managed wrapper returned for the service; the keyboard is
                // already hidden by the previous call.
                inputManager.Dispose();
            }
        }

        #endregion

        #region 错误提示

        /// <summary>
        /// Carries an exception from a check step so the message can be shown later with the owning
        /// activity as context.
        /// </summary>
        private sealed class CheckErrorHolder
        {
            public Exception Error;
            public Bill_SN_Check_Activity Owner;

            /// <summary>
            /// Dismiss is wrapped on its own so that a dialog that cannot be dismissed does not
            /// stop the error message from appearing.
            /// </summary>
            internal void ReportError()
            {
                try
                {
                    Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                FunctionSet.MessgeError(Owner, Error, "", ResourceStrings.ReadStoredString(19278), ResourceStrings.ReadStoredString(14718) + Owner.BillName, true);
            }
        }

        /// <summary>
        /// Carries a database exception and shows it, first trying to restore the shared SQL Server
        /// connection when the message calls for it.
        /// </summary>
        private sealed class ExceptionHolder
        {
            public Exception ex;
            public Bill_SN_Check_Activity Owner;

            internal void ReportSqlError()
            {
                string message = ex.Message;
                // When the helper recognises the message, the global connection is rebuilt and the
                // shown text is replaced by a stored message; otherwise the raw exception message
                // is shown.
                if (FunctionSet.Error_RetSetSql(message))
                {
                    // The connection string is read before Close and Dispose so the new connection
                    // can be built from it after the old object is released and set to null.
                    string connectionString = DataBaseConnection.SqlConn.ConnectionString;
                    try
                    {
                        // Close, dispose and reopen each have their own try, so a failure in one
                        // step still lets the later ones run. If reopening fails, the global
                        // connection may stay a new, unopened object.
                        DataBaseConnection.SqlConn.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        DataBaseConnection.SqlConn.Dispose();
                        DataBaseConnection.SqlConn = null;
                    }
                    catch
                    {
                    }
                    try
                    {
                        DataBaseConnection.SqlConn = new SqlConnection(connectionString);
                        DataBaseConnection.SqlConn.Open();
                    }
                    catch
                    {
                    }
                    message = ResourceStrings.ReadStoredString(19300);
                }
                try
                {
                    Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                // No exception object is passed here, only the message text chosen above, and the
                // bill name is placed before the stored suffix.
                FunctionSet.MessgeError(Owner, null, message, ResourceStrings.ReadStoredString(19278), Owner.BillName + ResourceStrings.ReadStoredString(20136), true);
            }
        }

        #endregion

        #region 保存

        /// <summary>
        /// Holds the page being saved and the save state so the progress text can be updated from
        /// another callback.
        /// </summary>
        private sealed class ProgressUpdateContext
        {
            public int PageIndex;
            public SaveCompleteContext SaveContext;

            internal void UpdateProgressMessage()
            {
                try
                {
                    // The message is built from stored text pieces around a 1-based page number
                    // and the table's row count; PageIndex 2 with 10 rows shows 3 and 10. Errors
                    // are ignored because a dismissed dialog must not break saving.
                    SaveContext.TableData.Owner.progressDialog.SetMessage(ResourceStrings.ReadStoredString(19318) + (PageIndex + 1).ToString() + ResourceStrings.ReadStoredString(19336) + SaveContext.TableData.DTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(19346));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Pairs the table being saved with the activity that owns the progress dialog and bill
        /// settings.
        /// </summary>
        private sealed class DataTableContext
        {
            public DataTable DTable;
            public Bill_SN_Check_Activity Owner;
        }

        private sealed class SaveCompleteContext
        {
            public bool IsShowMessage;
            public DataTableContext TableData;

            /// <summary>
            /// Ends a successful save. IsShowMessage is cleared before SaveComplete runs, and the
            /// activity receives itself, its current main id and an empty string as the argument
            /// array.
            /// </summary>
            internal void OnSaveSuccess()
            {
                try
                {
                    TableData.Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                IsShowMessage = false;
                TableData.Owner.SaveComplete(new object[] { TableData.Owner, TableData.Owner.M_Main_ID, "" });
            }
        }

        /// <summary>
        /// Carries a save exception and the table context so the save error can be reported after
        /// the failing work has ended.
        /// </summary>
        private sealed class ErrorReporter
        {
            public Exception ex;
            public DataTableContext TableData;

            internal void ShowSaveError()
            {
                try
                {
                    TableData.Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                // Uses the same stored prefix plus bill name as the check error, with its own
                // stored title, so the two cases are told apart only by title.
                FunctionSet.MessgeError(TableData.Owner, ex, "", ResourceStrings.ReadStoredString(20146), ResourceStrings.ReadStoredString(14718) + TableData.Owner.BillName, true);
            }
        }

        /// <summary>
        /// Reports an exception that has no table context, using the owner directly and a separate
        /// stored title.
        /// </summary>
        private sealed class FallbackErrorReporter
        {
            public Exception Error;
            public Bill_SN_Check_Activity Owner;

            internal void ShowError()
            {
                try
                {
                    Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                FunctionSet.MessgeError(Owner, Error, "", ResourceStrings.ReadStoredString(20164), ResourceStrings.ReadStoredString(14718) + Owner.BillName, true);
            }
        }

        #endregion

        #region 打印

        /// <summary>
        /// Keeps the context and owning activity that the print dialogs reach through
        /// PrintDialogContext.Owner.
        /// </summary>
        private sealed class AutoUpdateContext
        {
            public Context context;
            public Bill_SN_Check_Activity Owner;

            /// <summary>
            /// Both methods make the same call with the same context and a true flag.
            /// </summary>
            internal void RunAutoUpdate()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void RunAutoUpdateAgain()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        /// <summary>
        /// Holds the ids and flags a print confirmation needs. SeedID is the id formatted by
        /// SetSqliteValue for the PC print path, and PrintID is the plain id used for the PDA print
        /// path and queries.
        /// </summary>
        private sealed class PrintDialogContext
        {
            public bool IsShowMessage;
            public string SeedID;
            public string NewOrder;
            public string PrintID;
            public AutoUpdateContext Owner;
            public EventHandler PrintHandler;
            public EventHandler CheckAndPrintHandler;
            public EventHandler BluetoothPrintHandler;

            internal void ShowPrintConfirm()
            {
                User_Dialog dialog = new User_Dialog(Owner.context, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                dialog.SetMessage(ResourceStrings.ReadStoredString(19372));
                // Handlers are created on first use and cached in the fields, so showing the
                // dialog again reuses the same delegates.
                dialog.SetButton1(ResourceStrings.ReadStoredString(410), PrintHandler ?? (PrintHandler = new EventHandler(PrintToPcAndPda)));
                dialog.SetButton2(ResourceStrings.ReadStoredString(1466), CheckAndPrintHandler ?? (CheckAndPrintHandler = new EventHandler(CheckAndPrint)));
                // The dialog cannot be cancelled, so the user must choose one of the two buttons.
                dialog.SetCancelable(false);
                dialog.Show();
            }

            /// <summary>
            /// Prints without running the check: the PC print gets the formatted SeedID, the PDA
            /// print gets the plain PrintID.
            /// </summary>
            internal void PrintToPcAndPda(object sender, EventArgs e)
            {
                Bill_SN_Check_Activity activity = Owner.Owner;
                activity.Print_Bill_PC(activity, IsShowMessage, SeedID, NewOrder);
                activity.Print_Bill_PDA(activity, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Runs the bill check first. When it returns a non-empty id, printing uses that id,
            /// and SeedID is recomputed from it so both print paths refer to the same bill.
            /// </summary>
            internal void CheckAndPrint(object sender, EventArgs e)
            {
                Bill_SN_Check_Activity activity = Owner.Owner;
                string checkedID = "";
                // checkedID starts empty and is filled only by the check through the ref argument;
                // an empty result keeps the original ids.
                User_ChangeClass.Bill_Check(activity, activity.BillName, activity.M_TableName, activity.D_TableName, activity.Bill_TypeID, PrintID, true, ref checkedID);
                if (checkedID != "")
                {
                    PrintID = checkedID;
                    SeedID = FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);
                }
                activity.Print_Bill_PC(activity, IsShowMessage, SeedID, NewOrder);
                activity.Print_Bill_PDA(activity, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Asks which PC printers should receive the bill. The saved selection from
            /// Get_Printer_Select is the starting state, and a stored bill setting decides between
            /// a plain confirmation and a multi-select list.
            /// </summary>
            internal void ShowPrinterSelect()
            {
                Bill_SN_Check_Activity activity = Owner.Owner;
                PrinterSelectContext selectContext = new PrinterSelectContext();
                selectContext.PrintContext = this;
                selectContext.ListSelect = FunctionSet.Get_Printer_Select();
                selectContext.PC_Number_List = "";

                // If reading the setting throws, or no row is found, the multi-select list is
                // used.
                bool useDefaultPrinter = false;
                try
                {
                    DataRow billRow = FunctionSet.Open_Bill(ResourceStrings.ReadStoredString(15128));
                    if (billRow != null && billRow[ResourceStrings.ReadStoredString(3618)].ToString() == ResourceStrings.ReadStoredString(15156))
                    {
                        useDefaultPrinter = true;
                    }
                }
                catch
                {
                }

                if (useDefaultPrinter)
                {
                    User_Dialog confirmDialog = new User_Dialog(activity, Resource.Style.MyDialog);
                    confirmDialog.SetTitle(ResourceStrings.ReadStoredString(384));
                    confirmDialog.SetMessage(ResourceStrings.ReadStoredString(15162));
                    confirmDialog.SetButton1(ResourceStrings.ReadStoredString(1766), ClickHandlers.CachedHandler16 ?? (ClickHandlers.CachedHandler16 = new EventHandler(ClickHandlers.Instance.NoOpHandler17)));
                    // On this path, export uses the saved selection from Get_Printer_Select, since
                    // no list is shown for the user to change.
                    confirmDialog.SetButton2(ResourceStrings.ReadStoredString(1760), new EventHandler(selectContext.ExportToPc));
                    confirmDialog.Show();
                    // Returning here means the multi-select list is never built when the stored
                    // setting matches.
                    return;
                }

                MultiPrinterContext printerContext = new MultiPrinterContext();
                printerContext.SelectState = selectContext;
                printerContext.ShowList_P = new User_Dialog(activity, Resource.Style.MyDialog);
                printerContext.ShowList_P.SetTitle(ResourceStrings.ReadStoredString(19390));
                // The list shows every entry of the global printer number list, starts with the
                // saved check states, and calls OnPrinterSelected with the dialog's own checked
                // states.
                printerContext.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, selectContext.ListSelect, new EventHandler(printerContext.OnPrinterSelected));
                printerContext.ShowList_P.SetButton1(ResourceStrings.ReadStoredString(410), ClickHandlers.CachedHandler17 ?? (ClickHandlers.CachedHandler17 = new EventHandler(ClickHandlers.Instance.NoOpHandler18)));
                printerContext.ShowList_P.SetButton2(ResourceStrings.ReadStoredString(1466), ClickHandlers.CachedHandler18 ?? (ClickHandlers.CachedHandler18 = new EventHandler(ClickHandlers.Instance.NoOpHandler19)));
                printerContext.ShowList_P.Show();
            }

            /// <summary>
            /// Confirms a Bluetooth print. Only the second button starts it, through a handler
            /// cached like the others.
            /// </summary>
            internal void ShowBluetoothPrint()
            {
                User_Dialog dialog = new User_Dialog(Owner.context, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                dialog.SetMessage(ResourceStrings.ReadStoredString(19426));
                dialog.SetButton1(ResourceStrings.ReadStoredString(410), ClickHandlers.CachedHandler19 ?? (ClickHandlers.CachedHandler19 = new EventHandler(ClickHandlers.Instance.NoOpHandler20)));
                dialog.SetButton2(ResourceStrings.ReadStoredString(1466), BluetoothPrintHandler ?? (BluetoothPrintHandler = new EventHandler(BluetoothPrint)));
                dialog.Show();
            }

            /// <summary>
            /// Loads the bill's master and detail rows and sends them to the Bluetooth printer. On
            /// a PDA the local SQLite copy is read by the current main id. Elsewhere SQL Server is
            /// read by PrintID, with SQLite as the fallback.
            /// </summary>
            internal void BluetoothPrint(object sender, EventArgs e)
            {
                Bill_SN_Check_Activity activity = Owner.Owner;
                DataTable masterTable = new DataTable();
                DataTable detailTable = new DataTable();

                if (CommonVariable.System_IsPDA)
                {
                    string masterSource = activity.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    string detailSource = activity.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    // A blank source column is replaced by a source built from stored text around
                    // the table's CE name, and the same rule applies to the detail side.
                    if (string.IsNullOrWhiteSpace(masterSource))
                    {
                        masterSource = ResourceStrings.ReadStoredString(9098) + activity.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }
                    if (string.IsNullOrWhiteSpace(detailSource))
                    {
                        detailSource = ResourceStrings.ReadStoredString(9098) + activity.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }
                    string masterSql = ResourceStrings.ReadStoredString(9132) + masterSource + ResourceStrings.ReadStoredString(9166) + activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(activity.M_Main_ID, activity.M_ID_ColumnType);
                    // The detail query filters on the detail table's master-id column but formats
                    // the value with the master id's column type, so both queries match the same
                    // bill.
                    string detailSql = ResourceStrings.ReadStoredString(9132) + detailSource + ResourceStrings.ReadStoredString(9166) + activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(activity.M_Main_ID, activity.M_ID_ColumnType);
                    masterTable = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.Default, masterSql, false, "", 60, false, true);
                    detailTable = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.Default, detailSql, false, "", 60, false, true);
                }
                else if (SeedID != "")
                {
                    string masterSql = ResourceStrings.ReadStoredString(9132) + activity.M_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);
                    string detailSql = ResourceStrings.ReadStoredString(9132) + activity.D_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, activity.M_ID_ColumnType);
                    masterTable = FunctionSet.SqlServer_ExecuteFill(Owner.context, null, masterSql, false, "", 60, false);
                    detailTable = FunctionSet.SqlServer_ExecuteFill(Owner.context, null, detailSql, false, "", 60, false);

                    // If either SQL Server result is null, both tables are reloaded from SQLite by
                    // the activity's current main id, not by PrintID.
                    if (masterTable == null || detailTable == null)
                    {
                        string masterSource = activity.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                        string detailSource = activity.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                        if (string.IsNullOrWhiteSpace(masterSource))
                        {
                            masterSource = ResourceStrings.ReadStoredString(9098) + activity.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                        }
                        if (string.IsNullOrWhiteSpace(detailSource))
                        {
                            detailSource = ResourceStrings.ReadStoredString(9098) + activity.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                        }
                        masterSql = ResourceStrings.ReadStoredString(9132) + masterSource + ResourceStrings.ReadStoredString(9166) + activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(activity.M_Main_ID, activity.M_ID_ColumnType);
                        detailSql = ResourceStrings.ReadStoredString(9132) + detailSource + ResourceStrings.ReadStoredString(9166) + activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(activity.M_Main_ID, activity.M_ID_ColumnType);
                        masterTable = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.Default, masterSql, false, "", 60, false, true);
                        detailTable = FunctionSet.Sqlite_ExecuteFill(Owner.context, ConnectionType.Default, detailSql, false, "", 60, false, true);
                    }
                }

                // The goods-id column name tells the print helper which detail column identifies
                // the goods; the final argument is always empty here.
                FunctionSet.Bluetooth_Bill_Print(Owner.context, activity.BillName, activity.Bill_XMLID, masterTable, detailTable, activity.D_GoodsID_ColumnName, "");
            }
        }

        /// <summary>
        /// Builds the printer-number list from the saved selection and sends the bill to PC
        /// printing.
        /// </summary>
        private sealed class PrinterSelectContext
        {
            public bool[] ListSelect;
            public string PC_Number_List;
            public PrintDialogContext PrintContext;

            internal void ExportToPc(object sender, EventArgs e)
            {
                try
                {
                    Bill_SN_Check_Activity activity = PrintContext.Owner.Owner;
                    // Only checked indices are added, in list order. With numbers A, B, C and
                    // indices 0 and 2 checked, the list becomes A, the stored separator, then C.
                    for (int index = 0; index < ListSelect.Length; index++)
                    {
                        if (!ListSelect[index])
                        {
                            continue;
                        }
                        if (PC_Number_List == "")
                        {
                            // A null printer number starts the list as empty, so the next checked
                            // entry is taken as the first item again.
                            PC_Number_List = CommonVariable.PrintNumberList[index] ?? "";
                        }
                        else
                        {
                            PC_Number_List = string.Concat(PC_Number_List, ResourceStrings.ReadStoredString(2780), CommonVariable.PrintNumberList[index]);
                        }
                    }
                    // The global print target is changed only when at least one printer was
                    // picked, so an empty selection keeps the previous value.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }

                    bool printDefault = true;
                    // printDefault starts true and is passed by reference, so the hook can turn
                    // off the default PC print. The formatted SeedID is passed both as the master
                    // id and as the detail link value.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, PrintContext.SeedID, activity.D_M_ID_ColumnName, PrintContext.SeedID, activity.Bill_XMLID, PrintContext.NewOrder, ref printDefault);
                    if (printDefault)
                    {
                        // This path passes false as the last argument, while the multi-select path
                        // passes true.
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, PrintContext.SeedID, activity.D_M_ID_ColumnName, PrintContext.SeedID, activity.Bill_XMLID, PrintContext.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Links the multi-select dialog with the shared selection state, so the chosen printers
        /// are read from the dialog when the user confirms.
        /// </summary>
        private sealed class MultiPrinterContext
        {
            public User_Dialog ShowList_P;
            public PrinterSelectContext SelectState;

            internal void OnPrinterSelected(object sender, EventArgs e)
            {
                try
                {
                    PrintDialogContext printContext = SelectState.PrintContext;
                    Bill_SN_Check_Activity activity = printContext.Owner.Owner;
                    // Reads the dialog's live check states instead of the saved selection. Indices
                    // match the global printer number list that filled the dialog.
                    for (int index = 0; index < ShowList_P.ListItemChecked.Length; index++)
                    {
                        if (!ShowList_P.ListItemChecked[index])
                        {
                            continue;
                        }
                        if (SelectState.PC_Number_List == "")
                        {
                            SelectState.PC_Number_List = CommonVariable.PrintNumberList[index] ?? "";
                        }
                        else
                        {
                            SelectState.PC_Number_List = string.Concat(SelectState.PC_Number_List, ResourceStrings.ReadStoredString(2780), CommonVariable.PrintNumberList[index]);
                        }
                    }
                    // The list is appended to SelectState's field, so any text already in that
                    // field is kept in front of the new entries.
                    if (SelectState.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = SelectState.PC_Number_List;
                    }

                    bool printDefault = true;
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, printContext.SeedID, activity.D_M_ID_ColumnName, printContext.SeedID, activity.Bill_XMLID, printContext.NewOrder, ref printDefault);
                    if (printDefault)
                    {
                        // Same PC print as ExportToPc, except that the last argument is true here.
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, printContext.SeedID, activity.D_M_ID_ColumnName, printContext.SeedID, activity.Bill_XMLID, printContext.NewOrder, true);
                    }
                }
                catch
                {
                }
            }
        }

        private sealed partial class ErrorReporter2
        {
            /// <summary>
            /// Holds an exception together with the AutoUpdateContext that owns it.
            /// </summary>
            public Exception Error;
            public AutoUpdateContext Holder;
        }

        #endregion
    }
}
