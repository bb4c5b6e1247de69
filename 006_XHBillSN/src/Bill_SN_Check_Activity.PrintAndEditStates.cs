/*
 * Holds the small state objects behind the bill serial-number check screen's dialogs; each object
 * carries the fields that one dialog callback needs. ShowPrintSelection builds a
 * PrintConfirmState, then either asks a question that leads to OnPrintConfirmed or shows a printer
 * multiselect list that leads to OnPrinterChecked. Both paths join the chosen printer numbers into
 * Struct_Print_Data.Bill_Print_SN and send the bill to PC printing when Andriod_To_PC_Print_IsDef
 * leaves isPrint true. PrintPdaState loads the bill's header and detail rows from SQLite or SQL
 * Server and passes them to Bluetooth printing. The other classes report errors, clear inputs,
 * change row backgrounds on focus, and forward key-up and goods lookups to the activity.
 */
using Android.App;//Activity
using Android.Views;//View
using Android.Widget;//TextView...
using Android.Content;//Context
using System;

using System.Data;

using static FentaRix.Global_Variables;

using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        private sealed partial class ErrorReporter2
        {
            /// <summary>
            /// Closes the owner's progress dialog, then shows Error through MessgeError with its
            /// message and the owner's bill name.
            /// </summary>
            internal void DismissAndReportError()
            {
                try
                {
                    // Any exception from Dismiss is ignored, for example when the dialog is not
                    // showing, so the error message below is still shown.
                    Holder.Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                // A null BillName is passed as an empty string.
                FunctionSet.MessgeError(Holder.context, Error, Error.Message, ResourceStrings.ReadStoredString(2678), Holder.Owner.BillName ?? "", true);
            }
        }

        /// <summary>
        /// Shared by the confirm dialog and the printer list. ListSelect holds which printers are
        /// selected, and PC_Number_List builds up the joined printer numbers.
        /// </summary>
        private sealed class PrintConfirmState
        {
            /// <summary>
            /// The indexes line up with CommonVariable.PrintNumberList, so this array must not be
            /// longer than that list.
            /// </summary>
            public bool[] ListSelect;
            public string PC_Number_List;
            public PrintPcState Owner;

            /// <summary>
            /// Runs when the confirm button is pressed; it uses the preselected ListSelect flags
            /// and does not ask the user again.
            /// </summary>
            internal void OnPrintConfirmed(object sender, EventArgs e)
            {
                try
                {
                    // Example: ListSelect [true, false, true] with PrintNumberList [A, B, C] gives
                    // "A", then A, separator, C.
                    for (int index = 0; index < ListSelect.Length; index++)
                    {
                        if (!ListSelect[index])
                        {
                            continue;
                        }
                        // The first chosen number gets no separator before it, and a null entry
                        // becomes "".
                        if (PC_Number_List == "")
                        {
                            PC_Number_List = CommonVariable.PrintNumberList[index] ?? "";
                        }
                        else
                        {
                            PC_Number_List = string.Concat(PC_Number_List, ResourceStrings.ReadStoredString(2780), CommonVariable.PrintNumberList[index]);
                        }
                    }
                    // Bill_Print_SN changes only when at least one printer was chosen; otherwise
                    // it keeps its earlier value.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }
                    // Starts as true, and Andriod_To_PC_Print_IsDef can clear it through ref to
                    // stop the print below.
                    bool isPrint = true;
                    Bill_SN_Check_Activity activity = Owner.Activity;
                    // SeedID is passed both as the master id and as the detail's master id.
                    XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, Owner.SeedID, activity.D_M_ID_ColumnName, Owner.SeedID, activity.Bill_XMLID, Owner.NewOrder, ref isPrint);
                    if (isPrint)
                    {
                        // The last argument is false here, while the list path passes true.
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, Owner.SeedID, activity.D_M_ID_ColumnName, Owner.SeedID, activity.Bill_XMLID, Owner.NewOrder, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds the record id, order value and activity that both print paths need once the user
        /// confirms.
        /// </summary>
        private sealed class PrintPcState
        {
            public string SeedID;
            public string NewOrder;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// The outcome of Open_Bill decides whether the user gets a single confirm dialog or a
            /// printer list to choose from.
            /// </summary>
            internal void ShowPrintSelection()
            {
                PrintConfirmState confirmState = new PrintConfirmState();
                confirmState.Owner = this;
                confirmState.ListSelect = FunctionSet.Get_Printer_Select();
                // Starts empty so the join loops know that the first chosen number needs no
                // separator.
                confirmState.PC_Number_List = "";
                bool useDefaultPrinters = false;
                try
                {
                    // If the lookup throws or returns null, useDefaultPrinters stays false and the
                    // list dialog is shown.
                    DataRow billRow = FunctionSet.Open_Bill(ResourceStrings.ReadStoredString(15128));
                    if (billRow != null && billRow[ResourceStrings.ReadStoredString(3618)].ToString() == ResourceStrings.ReadStoredString(15156))
                    {
                        useDefaultPrinters = true;
                    }
                }
                catch
                {
                }
                if (useDefaultPrinters)
                {
                    FentaRix.User_Dialog askDialog = new FentaRix.User_Dialog(Activity, Resource.Style.MyDialog);
                    askDialog.SetTitle(ResourceStrings.ReadStoredString(384));
                    askDialog.SetMessage(ResourceStrings.ReadStoredString(15162));
                    // The handler is stored in a static field the first time and reused after
                    // that.
                    askDialog.SetButton1(ResourceStrings.ReadStoredString(1766), ClickHandlers.CachedHandler20 ?? (ClickHandlers.CachedHandler20 = ClickHandlers.Instance.NoOpHandler21));
                    askDialog.SetButton2(ResourceStrings.ReadStoredString(1760), confirmState.OnPrintConfirmed);
                    askDialog.Show();
                    // Returning here stops the printer list from also being shown.
                    return;
                }
                // Shares confirmState, so the list callback writes into the same PC_Number_List
                // and reads the same Owner.
                PrintListState listState = new PrintListState();
                listState.Selection = confirmState;
                listState.ShowList_P = new FentaRix.User_Dialog(Activity, Resource.Style.MyDialog);
                listState.ShowList_P.SetTitle(ResourceStrings.ReadStoredString(19390));
                // ListSelect supplies the initial checked state of each printer.
                listState.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, listState.Selection.ListSelect, listState.OnPrinterChecked);
                listState.ShowList_P.SetButton1(ResourceStrings.ReadStoredString(1466), ClickHandlers.CachedHandler21 ?? (ClickHandlers.CachedHandler21 = ClickHandlers.Instance.NoOpHandler22));
                listState.ShowList_P.SetButton2(ResourceStrings.ReadStoredString(410), ClickHandlers.CachedHandler22 ?? (ClickHandlers.CachedHandler22 = ClickHandlers.Instance.NoOpHandler23));
                listState.ShowList_P.Show();
            }
        }

        /// <summary>
        /// Ties the printer list dialog to the shared selection state.
        /// </summary>
        private sealed class PrintListState
        {
            public FentaRix.User_Dialog ShowList_P;
            public PrintConfirmState Selection;

            /// <summary>
            /// Reads the dialog's ListItemChecked, not ListSelect, so the user's final ticks decide
            /// which printers are used.
            /// </summary>
            internal void OnPrinterChecked(object sender, EventArgs e)
            {
                try
                {
                    // Uses the same index into PrintNumberList, so ListItemChecked must not be
                    // longer than that list.
                    for (int index = 0; index < ShowList_P.ListItemChecked.Length; index++)
                    {
                        if (!ShowList_P.ListItemChecked[index])
                        {
                            continue;
                        }
                        if (Selection.PC_Number_List == "")
                        {
                            Selection.PC_Number_List = CommonVariable.PrintNumberList[index] ?? "";
                        }
                        else
                        {
                            Selection.PC_Number_List = string.Concat(Selection.PC_Number_List, ResourceStrings.ReadStoredString(2780), CommonVariable.PrintNumberList[index]);
                        }
                    }
                    if (Selection.PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = Selection.PC_Number_List;
                    }
                    bool isPrint = true;
                    PrintPcState pcState = Selection.Owner;
                    Bill_SN_Check_Activity activity = pcState.Activity;
                    XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(activity, activity.BillName, activity.M_ID_ColumnName, pcState.SeedID, activity.D_M_ID_ColumnName, pcState.SeedID, activity.Bill_XMLID, pcState.NewOrder, ref isPrint);
                    if (isPrint)
                    {
                        // The last argument is true on this path.
                        FunctionSet.Andriod_To_PC_Print(activity, activity.BillName, activity.M_ID_ColumnName, pcState.SeedID, activity.D_M_ID_ColumnName, pcState.SeedID, activity.Bill_XMLID, pcState.NewOrder, true);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds the context, record id and activity needed to print one bill over Bluetooth.
        /// </summary>
        private sealed class PrintPdaState
        {
            public Context context;
            public string PrintID;
            public Bill_SN_Check_Activity Activity;
            /// <summary>
            /// Holds the PrintBill delegate after its first use, so every later prompt uses the
            /// same instance.
            /// </summary>
            public EventHandler PrintHandler;

            /// <summary>
            /// Asks for confirmation; PrintBill runs only when Button2 is pressed.
            /// </summary>
            internal void ShowPrintPrompt()
            {
                //蓝牙打印
                FentaRix.User_Dialog NewUser_Dialog_2 = new FentaRix.User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                NewUser_Dialog_2.SetTitle(Android.Resource.String.DialogAlertTitle);
                NewUser_Dialog_2.SetMessage(ResourceStrings.ReadStoredString(19426));
                NewUser_Dialog_2.SetButton1(ResourceStrings.ReadStoredString(410), ClickHandlers.CachedHandler23 ?? (ClickHandlers.CachedHandler23 = ClickHandlers.Instance.NoOpHandler24));
                NewUser_Dialog_2.SetButton2(ResourceStrings.ReadStoredString(1466), PrintHandler ?? (PrintHandler = PrintBill));
                NewUser_Dialog_2.Show();
            }

            /// <summary>
            /// Fills header and detail tables for PrintID and hands both tables to
            /// Bluetooth_Bill_Print.
            /// </summary>
            internal void PrintBill(object sender, EventArgs e)
            {
                DataTable Upload_M_Print = new DataTable();
                DataTable Upload_D_Print = new DataTable();
                // On a PDA, both tables come only from the local SQLite database.
                if (CommonVariable.System_IsPDA)
                {//Sqlite
                    // A blank configured table name falls back to a name built as prefix +
                    // M_TableName_CE + suffix, and the detail table does the same with
                    // D_TableName_CE.
                    string tableName_M = Activity.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    string tableName_D = Activity.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                    if (string.IsNullOrWhiteSpace(tableName_M))
                    {
                        tableName_M = ResourceStrings.ReadStoredString(9098) + Activity.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }
                    if (string.IsNullOrWhiteSpace(tableName_D))
                    {
                        tableName_D = ResourceStrings.ReadStoredString(9098) + Activity.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                    }
                    // The query is stored text + table + stored text + id column + stored text +
                    // PrintID as formatted by SetSqliteValue. The detail query filters on
                    // D_M_ID_ColumnName but still formats with the master column type.
                    string Sql_Sqlite_M = ResourceStrings.ReadStoredString(9132) + tableName_M + ResourceStrings.ReadStoredString(9166) + Activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                    string Sql_Sqlite_D = ResourceStrings.ReadStoredString(9132) + tableName_D + ResourceStrings.ReadStoredString(9166) + Activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                    Upload_M_Print = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.SqliteCon, Sql_Sqlite_M, false, "", 60, false, true);
                    Upload_D_Print = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.SqliteCon, Sql_Sqlite_D, false, "", 60, false, true);
                }
                else
                {//SqlServer
                    // The server queries read their table names from a different M_SqlRow/D_SqlRow
                    // column than the SQLite path does.
                    string Sql_SqlServer_M = ResourceStrings.ReadStoredString(9132) + Activity.M_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + Activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                    string Sql_SqlServer_D = ResourceStrings.ReadStoredString(9132) + Activity.D_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + ResourceStrings.ReadStoredString(9166) + Activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                    Upload_M_Print = FunctionSet.SqlServer_ExecuteFill(context, null, Sql_SqlServer_M, false, "", 60, false);
                    Upload_D_Print = FunctionSet.SqlServer_ExecuteFill(context, null, Sql_SqlServer_D, false, "", 60, false);
                    // If either server result is null, both queries are run again against SQLite,
                    // so header and detail always come from the same source.
                    if (Upload_M_Print == null || Upload_D_Print == null)
                    {
                        string tableName_M = Activity.M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                        string tableName_D = Activity.D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString();
                        if (string.IsNullOrWhiteSpace(tableName_M))
                        {
                            tableName_M = ResourceStrings.ReadStoredString(9098) + Activity.M_TableName_CE + ResourceStrings.ReadStoredString(8590);
                        }
                        if (string.IsNullOrWhiteSpace(tableName_D))
                        {
                            tableName_D = ResourceStrings.ReadStoredString(9098) + Activity.D_TableName_CE + ResourceStrings.ReadStoredString(8590);
                        }
                        Sql_SqlServer_M = ResourceStrings.ReadStoredString(9132) + tableName_M + ResourceStrings.ReadStoredString(9166) + Activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                        Sql_SqlServer_D = ResourceStrings.ReadStoredString(9132) + tableName_D + ResourceStrings.ReadStoredString(9166) + Activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                        Upload_M_Print = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.SqliteCon, Sql_SqlServer_M, false, "", 60, false, true);
                        Upload_D_Print = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.SqliteCon, Sql_SqlServer_D, false, "", 60, false, true);
                    }
                }

                // Both tables are handed to Bluetooth printing along with the goods id column
                // name.
                FunctionSet.Bluetooth_Bill_Print(context, Activity.BillName,
                                Activity.Bill_XMLID, Upload_M_Print, Upload_D_Print, Activity.D_GoodsID_ColumnName,
                                "");
            }
        }

        /// <summary>
        /// Both methods make the same Auto_UpdateBill call with true.
        /// </summary>
        private sealed class AutoUpdateContext2
        {
            public Context context;
            public Bill_SN_Check_Activity Activity;

            internal void AutoUpdateAfterConfirm()
            {
                XH_Bill.Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void AutoUpdateAfterDismiss()
            {
                XH_Bill.Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        /// <summary>
        /// Handles a failed auto update: it reports the error and then resets the screen's inputs.
        /// </summary>
        private sealed class ErrorHandlerContext
        {
            public Exception Error;
            public AutoUpdateContext2 Owner;

            internal void DismissAndResetControls()
            {
                try
                {
                    // Exceptions are ignored so that the error report still runs.
                    Owner.Activity.progressDialog.Dismiss();
                }
                catch
                {
                }
                // The message is a stored prefix followed by the exception text.
                FunctionSet.MessgeError(Owner.context, Error, ResourceStrings.ReadStoredString(19444) + Error.Message, ResourceStrings.ReadStoredString(2678), Owner.Activity.BillName ?? "", true);
                try
                {
                    // Clears detail values, detail UI, the detail message and then master
                    // controls. If any step throws, the steps after it are skipped.
                    Owner.Activity.Clear_D_CtrlListText_Value(false, 0);
                    Owner.Activity.Clear_D_CtrlListText_UI(false, 0);
                    Owner.Activity.Clear_D_Message();
                    Owner.Activity.Clear_M_CtrlListText(false);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Clears an edit box together with its CtrlMessage, so the shown text and the returned id
        /// stay consistent.
        /// </summary>
        private sealed class EditClearContext
        {
            public EditText N_Edit;
            public CtrlHolder Holder;

            internal void ClearEditAndCtrl(object sender, EventArgs e)
            {
                try
                {
                    N_Edit.Text = "";
                    // Emptying ReturnID as well stops a stale id from being kept after the text is
                    // cleared.
                    Holder.NewCtrl.ShowText = "";
                    Holder.NewCtrl.ReturnID = "";
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The field is read when the callback runs, so the callback uses whatever NewCtrl holds at
        /// that time.
        /// </summary>
        private sealed class CtrlHolder
        {
            public FentaRix.Struct_Class.CtrlMessage NewCtrl;
        }

        /// <summary>
        /// Two edit boxes, each paired with its own CtrlMessage; each clear method resets only its
        /// own pair.
        /// </summary>
        private sealed class DoubleControlHolder
        {
            public EditText N_Edit1;
            public FentaRix.Struct_Class.CtrlMessage NewCtrl_1;
            public EditText N_Edit2;
            public FentaRix.Struct_Class.CtrlMessage NewCtrl_2;

            internal void ClearFirstInput(object sender, EventArgs e)
            {
                try
                {
                    N_Edit1.Text = "";
                    NewCtrl_1.ShowText = "";
                    NewCtrl_1.ReturnID = "";
                }
                catch
                {
                }
            }

            internal void ClearSecondInput(object sender, EventArgs e)
            {
                try
                {
                    N_Edit2.Text = "";
                    NewCtrl_2.ShowText = "";
                    NewCtrl_2.ReturnID = "";
                }
                catch
                {
                }
            }
        }

        private sealed class NumberFocusContext
        {
            public EditText N_Edit_Number;
            public TableRow tableRow_Number;

            /// <summary>
            /// Switches the row background between the focused and normal drawables.
            /// </summary>
            internal void OnNumberFocusChanged(object tabsender, View.FocusChangeEventArgs e)
            {
                try
                {
                    // Reads N_Edit_Number.IsFocused directly instead of the event arguments.
                    if (N_Edit_Number.IsFocused)
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    }
                    else
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                    }
                }
                catch
                {
                }
            }
        }

        private sealed class EditControlState
        {
            public EditText N_Edit;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// Passes N_Edit as the sender and null arguments to the activity's handler.
            /// </summary>
            internal void OnGoodsNumberKeyUp(object sender, EventArgs e)
            {
                Activity.GoodsNumber_KeyUpEvent(N_Edit, null);
            }

            internal void OnSelectTextKeyUp(object sender, EventArgs e)
            {
                Activity.SelectText_KeyUpEvent(N_Edit, null);
            }
        }

        private sealed class BarCodeClosure
        {
            public Context context;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// Looks up goods by the trimmed barcode text, passing true.
            /// </summary>
            internal string GetGoodsSelectMessage()
            {
                return Activity.Goods_SelectMessage(context, true, Activity.EText_Barcode.Text.Trim(), "", ResourceStrings.ReadStoredString(1338));
            }
        }

        private sealed class GoodsClosure
        {
            public Context context;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// Same lookup as the barcode version, but passes false with an empty barcode.
            /// </summary>
            internal string GetNoBarcodeSelectMessage()
            {
                return Activity.Goods_SelectMessage(context, false, "", "", ResourceStrings.ReadStoredString(1338));
            }
        }

        private sealed partial class BarCodeRequest
        {
            /// <summary>
            /// Inserted into the error message shown by ShowBarcodeError.
            /// </summary>
            public string BarCode_String;
            public DataTable BarCode_Table;
            public SelectState Owner;
            public EventHandler<DialogClickEventArgs> OnDialogClick;

            /// <summary>
            /// Signals a rejected barcode with sound, vibration and a message, then empties the
            /// barcode box.
            /// </summary>
            internal void ShowBarcodeError()
            {
                Bill_SN_Check_Activity activity = Owner.Activity;
                FunctionSet.Play_Error_Sound(activity, ResourceStrings.ReadStoredString(10586));
                FunctionSet.Start_Vibration(activity);
                FunctionSet.MessgeError(activity, null, ResourceStrings.ReadStoredString(4546) + BarCode_String + ResourceStrings.ReadStoredString(10758), "", "", true);
                activity.EText_Barcode.Text = "";
                // Selecting all on focus means the next entry replaces the old text instead of
                // adding to it.
                activity.EText_Barcode.SetSelectAllOnFocus(true);
            }
        }
    }
}
