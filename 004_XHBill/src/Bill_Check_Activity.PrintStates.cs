using System;
using System.Data;
using System.Data.SqlClient;

using Mono.Data.Sqlite;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Telephony;
using Android.Media;
using Android.Content.PM;
using Android.Locations;

using Java.Util;
using Java.IO;
using Java.Net;


using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

using Resource = FentaRix.Resource;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using MD5 = FentaRix.BaseMath.MD5;
#endif
using Android.Webkit;
using System.Data.Common;

using Java;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
    [Activity(Label = "验单引用",
           Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_Check_Activity : Activity
    {
#if REPEATED_MEMBER // kept: PrintNumberSelection.PrintNumbers_Click below (the same handler, on the object the print flow creates; nothing creates ct)
        private sealed partial class ct
        {
            /// <summary>
            /// Builds the print-number list from the ticked rows of the printer dialog, joining
            /// them with a separator, then hands the bill to the PC print path. PC_Number_List must
            /// start as an empty string; the first ticked entry is taken without a separator.
            /// </summary>
            internal void PrintNumbers_Click(object sender, EventArgs args)
            {
                try
                {
                    for (int index = 0; index < ShowList_P.ListItemChecked.Length; index++)
                    {
                        if (!ShowList_P.ListItemChecked[index])
                        {
                            continue;
                        }
                        if (PC_Number_List == "")
                        {
                            // A null printer entry becomes an empty string here only for the first
                            // pick; later picks are appended as they stand.
                            PC_Number_List = CommonVariable.PrintNumberList[index] ?? "";
                        }
                        else
                        {
                            PC_Number_List = PC_Number_List + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7326) + CommonVariable.PrintNumberList[index];
                        }
                    }
                    // With nothing ticked, Bill_Print_SN keeps whatever value it had before, so an
                    // earlier selection can carry over into this print.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }

                    Bill_Check_Activity bill = acd.abq.Screen;
                    bool useDefaultPrint = true;
                    // The custom hook may clear useDefaultPrint to take over printing; the default
                    // PC print runs only while it stays true.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(bill, bill.BillName, bill.M_ID_ColumnName, acd.SeedID, bill.D_M_ID_ColumnName, acd.SeedID, bill.Bill_XMLID, acd.NewOrder, ref useDefaultPrint);
                    if (useDefaultPrint)
                    {
                        // The seed ID is passed twice, once as the master key value and once as
                        // the detail link value, since both columns hold the same bill ID.
                        FunctionSet.Andriod_To_PC_Print(bill, bill.BillName, bill.M_ID_ColumnName, acd.SeedID, bill.D_M_ID_ColumnName, acd.SeedID, bill.Bill_XMLID, acd.NewOrder, true);
                    }
                }
                catch
                {
                }
            }
        }
#endif

        /// <summary>
        /// Shows an exception raised during a bill operation, after first trying to close the
        /// progress dialog.
        /// </summary>
        private sealed class ErrorDisplay
        {
            public Exception ex;
            public ErrorContext Owner;

            internal void ShowError()
            {
                // Dismiss is guarded because the dialog may already be closed or never shown; a
                // failure here must not stop the error message.
                try
                {
                    Owner.Screen.UShowDialog.Dismiss();
                }
                catch
                {
                }
                FunctionSet.MessgeError(Owner.context, ex, ex.Message, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3380), Owner.Screen.BillName ?? "", true);
            }
        }

        /// <summary>
        /// State for the printer multi-select dialog. It is created fresh for each dialog, so
        /// PC_Number_List starts empty every time.
        /// </summary>
        private sealed class PrintNumberSelection
        {
            public FentaRix.User_Dialog ShowList_P;
            public string PC_Number_List;
            public BillPrintState Printing;

            /// <summary>
            /// Same flow as the handler above, but it takes the owner, seed ID and order from the
            /// BillPrintState that opened the dialog.
            /// </summary>
            internal void PrintNumbers_Click(object sender, EventArgs args)
            {
                try
                {
                    for (int index = 0; index < ShowList_P.ListItemChecked.Length; index++)
                    {
                        if (!ShowList_P.ListItemChecked[index])
                        {
                            continue;
                        }
                        // The first ticked printer is taken without a separator, so the list never
                        // starts with one.
                        if (PC_Number_List == "")
                        {
                            PC_Number_List = CommonVariable.PrintNumberList[index] ?? "";
                        }
                        else
                        {
                            PC_Number_List = PC_Number_List + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7326) + CommonVariable.PrintNumberList[index];
                        }
                    }
                    // If nothing is ticked, the previous Bill_Print_SN is left unchanged.
                    if (PC_Number_List != "")
                    {
                        Struct_Print_Data.Bill_Print_SN = PC_Number_List;
                    }

                    Bill_Check_Activity bill = Printing.Owner;
                    bool useDefaultPrint = true;
                    // The hook can set useDefaultPrint to false to skip the default PC print
                    // below.
                    User_ChangeClass.Andriod_To_PC_Print_IsDef(bill, bill.BillName, bill.M_ID_ColumnName, Printing.SeedID, bill.D_M_ID_ColumnName, Printing.SeedID, bill.Bill_XMLID, Printing.NewOrder, ref useDefaultPrint);
                    if (useDefaultPrint)
                    {
                        FunctionSet.Andriod_To_PC_Print(bill, bill.BillName, bill.M_ID_ColumnName, Printing.SeedID, bill.D_M_ID_ColumnName, Printing.SeedID, bill.Bill_XMLID, Printing.NewOrder, true);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Print context for one bill: its seed ID and order, plus the activity that owns the
        /// column and table settings.
        /// </summary>
        private sealed class BillPrintState
        {
            public string SeedID;
            public string NewOrder;
            public Context context;
            public Bill_Check_Activity Owner;

            /// <summary>
            /// Opens a multi-select list of office printers, pre-ticked from the saved printer
            /// selection.
            /// </summary>
            internal void ShowPrinterSelect()
            {
                PrintNumberSelection selection = new PrintNumberSelection();
                selection.Printing = this;
                // The returned flags line up by index with CommonVariable.PrintNumberList, and the
                // click handler relies on that match.
                bool[] selectedPrinters = FunctionSet.Get_Printer_Select();
                selection.PC_Number_List = "";
                selection.ShowList_P = new FentaRix.User_Dialog(Owner, Resource.Style.MyDialog);
                selection.ShowList_P.SetTitle(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(82966));
                selection.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, selectedPrinters, selection.PrintNumbers_Click);
                selection.ShowList_P.SetButton1(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4276), Close_Handlers.Instance.PrinterSelect_Ok_Click);
                selection.ShowList_P.SetButton2(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), Close_Handlers.Instance.PrinterSelect_Cancel_Click);
                selection.ShowList_P.Show();
            }

            /// <summary>
            /// Asks for confirmation before a Bluetooth print; printing starts only from the second
            /// button.
            /// </summary>
            internal void ConfirmBluetoothPrint()
            {
                FentaRix.User_Dialog confirmDialog = new FentaRix.User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                confirmDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                confirmDialog.SetMessage(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(83390));
                confirmDialog.SetButton1(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), Close_Handlers.Instance.BillPrint_Cancel_Click);
                confirmDialog.SetButton2(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4276), BluetoothPrint_Click);
                confirmDialog.Show();
            }

            /// <summary>
            /// Loads the master and detail rows of the bill and sends them to the Bluetooth
            /// printer. On a PDA it reads only the local SQLite database. Otherwise it queries the
            /// server first and falls back to SQLite when either result is null.
            /// </summary>
            internal void BluetoothPrint_Click(object sender, EventArgs args)
            {
                DataTable masterTable = new DataTable();
                DataTable detailTable = new DataTable();
                // The ID is formatted to suit the key column's type before it is put into the
                // WHERE text.
                string idValue = FunctionSet.SetSqliteValue(SeedID, Owner.M_ID_ColumnType);

                if (CommonVariable.System_IsPDA)
                {
                    string masterSource = Owner.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                    string detailSource = Owner.D_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                    // With no source set in the row, the query falls back to a source built from
                    // the device-side table name.
                    if (string.IsNullOrWhiteSpace(masterSource))
                    {
                        masterSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.M_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                    }
                    if (string.IsNullOrWhiteSpace(detailSource))
                    {
                        detailSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                    }
                    string masterSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + masterSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    string detailSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + detailSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.D_M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    masterTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, masterSql, false, "", 60, false, true);
                    detailTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, detailSql, false, "", 60, false, true);
                }
                else if (SeedID != "")
                {
                    string masterSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + Owner.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4574)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    string detailSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + Owner.D_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4574)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.D_M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    // A null connection leaves FunctionSet to choose its own server connection.
                    // The timeout is 60 seconds.
                    masterTable = FunctionSet.SqlServer_ExecuteFill(context, (SqlConnection)null, masterSql, false, "", 60, false);
                    detailTable = FunctionSet.SqlServer_ExecuteFill(context, (SqlConnection)null, detailSql, false, "", 60, false);

                    // A null table marks a failed server read. Both tables are then reloaded from
                    // local storage, so master and detail always come from the same database.
                    if (masterTable == null || detailTable == null)
                    {
                        string masterSource = Owner.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                        string detailSource = Owner.D_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                        if (string.IsNullOrWhiteSpace(masterSource))
                        {
                            masterSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.M_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                        }
                        if (string.IsNullOrWhiteSpace(detailSource))
                        {
                            detailSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                        }
                        masterSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + masterSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                        detailSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + detailSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.D_M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                        masterTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, masterSql, false, "", 60, false, true);
                        detailTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, detailSql, false, "", 60, false, true);
                    }
                }
                // The owner's print button text goes to the printer routine. The record variant
                // below passes an empty string instead.
                FunctionSet.Bluetooth_Bill_Print(context, Owner.BillName, Owner.Bill_XMLID, masterTable, detailTable, Owner.D_GoodsID_ColumnName, Owner.PC_Print_BtnText);
            }
        }

        /// <summary>
        /// Print context for a printed record identified by PrintID, not by the current bill's seed
        /// ID.
        /// </summary>
        private sealed class PrintRecordState
        {
            public Context context;
            public string PrintID;
            public Bill_Check_Activity Owner;

            internal void ConfirmBluetoothPrint()
            {
                FentaRix.User_Dialog confirmDialog = new FentaRix.User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                confirmDialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                confirmDialog.SetMessage(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(82984));
                confirmDialog.SetButton1(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2498), Close_Handlers.Instance.RecordPrint_Cancel_Click);
                confirmDialog.SetButton2(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4276), BluetoothPrint_Click);
                confirmDialog.Show();
            }

            /// <summary>
            /// Works like BillPrintState.BluetoothPrint_Click, but always queries when not on a
            /// PDA, even if PrintID is empty, and lets a hook rewrite the server SQL.
            /// </summary>
            internal void BluetoothPrint_Click(object sender, EventArgs args)
            {
                DataTable masterTable = new DataTable();
                DataTable detailTable = new DataTable();
                string idValue = FunctionSet.SetSqliteValue(PrintID, Owner.M_ID_ColumnType);

                if (CommonVariable.System_IsPDA)
                {
                    string masterSource = Owner.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                    string detailSource = Owner.D_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                    if (string.IsNullOrWhiteSpace(masterSource))
                    {
                        masterSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.M_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                    }
                    if (string.IsNullOrWhiteSpace(detailSource))
                    {
                        detailSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                    }
                    string masterSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + masterSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    string detailSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + detailSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.D_M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    masterTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, masterSql, false, "", 60, false, true);
                    detailTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, detailSql, false, "", 60, false, true);
                }
                else
                {
                    string masterSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + Owner.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4574)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    string detailSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + Owner.D_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4574)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.D_M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                    // The hook may replace both SQL strings by reference before they run. The
                    // SQLite fallback rebuilds its own SQL and ignores these changes.
                    User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr(Owner, Owner.BillName, ref masterSql, ref detailSql, PrintID);
                    masterTable = FunctionSet.SqlServer_ExecuteFill(context, (SqlConnection)null, masterSql, false, "", 60, false);
                    detailTable = FunctionSet.SqlServer_ExecuteFill(context, (SqlConnection)null, detailSql, false, "", 60, false);

                    // A failed server read for either table falls back to reading both tables from
                    // local storage.
                    if (masterTable == null || detailTable == null)
                    {
                        string masterSource = Owner.M_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                        string detailSource = Owner.D_SqlRow[eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4452)].ToString();
                        if (string.IsNullOrWhiteSpace(masterSource))
                        {
                            masterSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.M_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                        }
                        if (string.IsNullOrWhiteSpace(detailSource))
                        {
                            detailSource = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12252) + Owner.D_TableName_CE + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2556);
                        }
                        masterSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + masterSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                        detailSql = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4418) + detailSource + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(4504) + Owner.D_M_ID_ColumnName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3036) + idValue;
                        masterTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, masterSql, false, "", 60, false, true);
                        detailTable = FunctionSet.Sqlite_ExecuteFill(context, FentaRix.ConnectionType.None, detailSql, false, "", 60, false, true);
                    }
                }
                FunctionSet.Bluetooth_Bill_Print(context, Owner.BillName, Owner.Bill_XMLID, masterTable, detailTable, Owner.D_GoodsID_ColumnName, "");
            }
        }

        private sealed class AutoUpdateState
        {
            public Context context;
            public Bill_Check_Activity Owner;

            /// <summary>
            /// Both entry points make the same call with the flag set to true.
            /// </summary>
            internal void AutoUpdateBill1()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void AutoUpdateBill2()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        /// <summary>
        /// Reports a failed auto-update and then resets the screen, so no partly loaded bill stays
        /// visible.
        /// </summary>
        private sealed class AutoUpdateError
        {
            public Exception ex;
            public AutoUpdateState State;

            internal void ShowError()
            {
                try
                {
                    // Guarded because the progress dialog may already be gone.
                    State.Owner.UShowDialog.Dismiss();
                }
                catch
                {
                }
                FunctionSet.MessgeError(State.context, ex, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(83002) + ex.Message, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3380), State.Owner.BillName ?? "", true);
                // The detail values are cleared before the detail UI, and the master fields last.
                // Failures here are ignored so that the error shown above stands on its own.
                try
                {
                    State.Owner.Clear_D_CtrlListText_Value(false, 0);
                    State.Owner.Clear_D_CtrlListText_UI(false, 0);
                    State.Owner.Clear_D_Message();
                    State.Owner.Clear_M_CtrlListText(false);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Clears one selector field. The backing CtrlMessage is cleared too, so the shown text and
        /// the returned ID cannot disagree with the empty box.
        /// </summary>
        private sealed class ClearSingleEdit
        {
            public EditText N_Edit;
            public ControlHolder Control;

            internal void Clear_Click(object sender, EventArgs args)
            {
                try
                {
                    N_Edit.Text = "";
                    Control.NewCtrl.ShowText = "";
                    Control.NewCtrl.ReturnID = "";
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holder for a CtrlMessage, so the click handler reads whatever control is stored at click
        /// time.
        /// </summary>
        private sealed class ControlHolder
        {
            public CtrlMessage NewCtrl;
        }

        /// <summary>
        /// Clear handlers for the two fields of a range pair. Each one clears only its own box and
        /// its own CtrlMessage.
        /// </summary>
        private sealed class ClearRangeEdits
        {
            public EditText N_Edit1;
            public CtrlMessage NewCtrl_1;
            public EditText N_Edit2;
            public CtrlMessage NewCtrl_2;

            internal void Clear1_Click(object sender, EventArgs args)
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

            internal void Clear2_Click(object sender, EventArgs args)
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

        private sealed class NumberFocusState
        {
            public EditText N_Edit_Number;
            public TableRow tableRow_Number;

            /// <summary>
            /// Reads IsFocused instead of the event's focus flag and colours the whole row, not
            /// just the edit box.
            /// </summary>
            internal void NumberEdit_FocusChange(object tabsender, View.FocusChangeEventArgs e)
            {
                try
                {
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

        private sealed class BarcodeLookup
        {
            public Context context;
            public Bill_Check_Activity Owner;

            /// <summary>
            /// Looks up goods by the trimmed barcode text as it stands at the time of the call.
            /// </summary>
            internal string SelectByBarcode()
            {
                return Owner.Goods_SelectMessage(context, true, Owner.EText_Barcode.Text.Trim(), "", eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6136), "", "", "", null);
            }
        }

        private sealed class GoodsLookup
        {
            public Context context;
            public string GoodsNumber;
            public DataRow Bill_Select_DataRow;
            public Bill_Check_Activity Owner;

            /// <summary>
            /// Looks up goods by number and passes the selected bill row along as context.
            /// </summary>
            internal string SelectByNumber()
            {
                return Owner.Goods_SelectMessage(context, false, "", "", GoodsNumber, "", "", "", Bill_Select_DataRow);
            }
        }

        private sealed partial class dh
        {
            public string ErrorStr;
            public di State;
        }
    }
}
