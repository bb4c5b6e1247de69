/*
 * Finishes a bill save on this Activity. After a save it may run a bill check, sends the bill to a
 * PC print path or a Bluetooth print path depending on per-bill login settings and the device
 * type, reports the result, and clears the master and detail entry controls. SaveComplete and
 * SaveCancel take untyped object arrays whose positions carry the context, print ID, order text or
 * exception. Each setting is read with ReadLoginSetValue under BillName plus a suffix, and it acts
 * only when its value equals 是. Print_Bill_PC and Print_Bill_PDA repeat the two print steps of
 * SaveComplete as separate calls, and UI work is posted with RunOnUiThread.
 */
namespace XH_Bill_SN
{
    using System;
    using System.Data;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using FentaRix;
    using static FentaRix.Global_Variables;
    using XH_Bill;

    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Runs after a successful save and reads its arguments by position: index 0 is the
        /// Context, 1 is the saved bill's ID used for printing, and 2 is the order text passed to
        /// the PC print calls. Missing positions leave null or empty strings. The steps run in a
        /// fixed order: check, PC print, Bluetooth print, message, then clearing. An exception not
        /// handled by an inner block re-enables the triggering button or resets the DataControl,
        /// then shows the error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SaveComplete(params object[] sender)
        {
            // Declared outside the try so the catch block can still pass it to MessgeError. It
            // stays null when sender is empty.
            Context context = null;
            try
            {
                if (sender.Length > 0) context = (Context)sender[0];
                string PrintID = "";
                if (sender.Length > 1) PrintID = (string)sender[1];
                string NewOrder = "";
                if (sender.Length > 2) NewOrder = (string)sender[2];
                // Starts true and is turned off by each step that hands over to
                // Sqlite_Bill_Print_Update. The final success message therefore appears only when
                // no such step ran.
                bool IsShowMessage = true;

                // The progress dialog is dismissed before the check and print steps run.
                RunOnUiThread(DismissProgress);
                // The print ID, formatted for the master ID column's type. The PC print calls use
                // this value, and the final message is shown only when it is non-empty.
                string SeedID = Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                // Filled through the ref argument of Bill_Check. A non-empty value replaces
                // PrintID before printing.
                string Online_PrintID = "";

                // Set only when the check step routes to Sqlite_Bill_Print_Update. In that case
                // both print steps below are skipped.
                bool IsCancel = false;
                // The check step runs only on non-PDA devices.
                if (CommonVariable.System_IsPDA == false)
                {

                    try
                    {
                        // A check needs the IsBill_Check privilege. When billCheckHandler is set,
                        // it also needs the handler's jurisdiction approval for this bill. A null
                        // handler leaves the privilege alone to decide.
                        bool IsCheckBill = true;
                        if (!User_Privilege.IsBill_Check)
                        {
                            IsCheckBill = false;
                        }
                        else
                        {
                            if (billCheckHandler != null)
                            {
                                if (!billCheckHandler.IsBill_Check_Jurisdiction(context, BillName))
                                {
                                    IsCheckBill = false;
                                }
                            }
                        }
                        if (IsCheckBill)
                        {
                            // The ER_Bill setting is tested before IsBill_Check. When it is 是, no
                            // check runs here; Sqlite_Bill_Print_Update is posted to the UI thread
                            // instead and printing is cancelled.
                            if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.ER_Bill, "").ToString() == "是")
                            {
                                IsCancel = true;
                                IsShowMessage = false;
                                RunOnUiThread(() =>
                                {
                                    Sqlite_CommonFunction.Sqlite_Bill_Print_Update(context);
                                });
                            }
                            else if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.IsBill_Check, "").ToString() == "是")
                            {
                                // Runs the check against the master and detail tables for this
                                // bill type and may write a replacement ID into Online_PrintID.
                                User_ChangeClass.Bill_Check(context, BillName, this.M_TableName, this.D_TableName, this.Bill_TypeID, PrintID, true, ref Online_PrintID);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failed check is reported but does not stop the method. IsCancel stays
                        // false, so printing still follows.
                        Global_Variables.FunctionSet.MessgeError(context, ex, "", "审核单据内部调用", this.BillName, true);
                    }
                }

                if (IsCancel == false)
                {
                    // Example: if Bill_Check returns "A1" in Online_PrintID, PrintID becomes "A1"
                    // and SeedID is re-formatted from it. Both print steps then use the checked
                    // bill's ID.
                    if (Online_PrintID != "")
                    {
                        PrintID = Online_PrintID;
                        SeedID = Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }

                    // The PC print step needs the print privilege and a non-PDA device. The
                    // Unprint setting is tested before IsPrint, and a match hands over to
                    // Sqlite_Bill_Print_Update without printing.
                    if (User_Privilege.IsPrint && CommonVariable.System_IsPDA == false)
                    {
                        try
                        {
                            if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.Unprint, "").ToString() == "是")
                            {
                                IsShowMessage = false;
                                RunOnUiThread(() =>
                                {
                                    Sqlite_CommonFunction.Sqlite_Bill_Print_Update(context);
                                });
                            }
                            else if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.IsPrint, "").ToString() == "是")
                            {
                                // Starts true. Andriod_To_PC_Print_IsDef can clear it through ref,
                                // and then the default Andriod_To_PC_Print call is skipped.
                                bool isDef = true;
                                // The same SeedID is passed as both the master ID value and the
                                // detail foreign-key value.
                                User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName,
                                  SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder,
                                  ref isDef);
                                if (isDef)
                                {
                                    Global_Variables.FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName,
                                        SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder,
                                        true);//系統默認為打印
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Global_Variables.FunctionSet.MessgeError(context, ex, "", "直接打印单据内部调用", BillName, true);
                        }
                    }
                    // The Bluetooth step runs on both device types whenever the print privilege is
                    // set. On a non-PDA device where both IsPrint and Printable are 是, the bill
                    // goes through both print paths. Disprint is tested before Printable.
                    if (User_Privilege.IsPrint)
                    {
                        try
                        {
                            if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.Disprint, "").ToString() == "是")
                            {
                                IsShowMessage = false;
                                RunOnUiThread(() =>
                                {
                                    Sqlite_CommonFunction.Sqlite_Bill_Print_Update(context);
                                });
                            }
                            else if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.Printable, "").ToString() == "是")
                            {
                                // The empty tables are kept when neither branch below fills them,
                                // as on a non-PDA device with an empty SeedID.
                                // Bluetooth_Bill_Print then receives two empty tables.
                                System.Data.DataTable printMTable = new System.Data.DataTable();
                                System.Data.DataTable printDTable = new System.Data.DataTable();
                                // On a PDA, both tables are read from local SQLite by M_Main_ID
                                // rather than by PrintID.
                                if (CommonVariable.System_IsPDA)
                                {
                                    string M_TabelQuery = M_SqlRow["TabelQuery"].ToString();
                                    string D_TabelQuery = D_SqlRow["TabelQuery"].ToString();
                                    // An empty TabelQuery falls back to the table name plus "
                                    // where ". Example: with M_TableName_CE "T" and
                                    // M_ID_ColumnName "ID", LookQuery becomes "select * from T
                                    // where ID=" followed by the formatted M_Main_ID. A non-empty
                                    // TabelQuery is joined to the column name with no separator,
                                    // so it must end where a condition can follow.
                                    if (string.IsNullOrWhiteSpace(M_TabelQuery))
                                        M_TabelQuery = M_TableName_CE + " where ";
                                    if (string.IsNullOrWhiteSpace(D_TabelQuery))
                                        D_TabelQuery = D_TableName_CE + " where ";
                                    string LookQuery = "select * from " + M_TabelQuery + "" + this.M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                                    string LD_LookQuery = "select * from " + D_TabelQuery + "" + this.D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);

                                    printMTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LookQuery, false, "", 60, false, true);
                                    printDTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LD_LookQuery, false, "", 60, false, true);
                                }
                                else if (SeedID != "")
                                {
                                    // Off a PDA, the server is queried by PrintID, and TabelQuery
                                    // is used as stored, with no fallback for an empty value.
                                    string LookQuery = "select * from " + M_SqlRow["TabelQuery"].ToString() + "" + this.M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                    string LD_LookQuery = "select * from " + D_SqlRow["TabelQuery"].ToString() + "" + this.D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                                    printMTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, LookQuery, false, "", 60, false);
                                    printDTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, LD_LookQuery, false, "", 60, false);
                                    // If either server read returns null, both tables are re-read
                                    // from local SQLite by M_Main_ID, using the same empty-query
                                    // fallback as the PDA branch.
                                    if (printMTable == null || printDTable == null)
                                    {
                                        string M_TabelQuery = M_SqlRow["TabelQuery"].ToString();
                                        string D_TabelQuery = D_SqlRow["TabelQuery"].ToString();
                                        if (string.IsNullOrWhiteSpace(M_TabelQuery))
                                            M_TabelQuery = M_TableName_CE + " where ";
                                        if (string.IsNullOrWhiteSpace(D_TabelQuery))
                                            D_TabelQuery = D_TableName_CE + " where ";
                                        LookQuery = "select * from " + M_TabelQuery + "" + this.M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                                        LD_LookQuery = "select * from " + D_TabelQuery + "" + this.D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);

                                        printMTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LookQuery, false, "", 60, false, true);
                                        printDTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LD_LookQuery, false, "", 60, false, true);
                                    }
                                }

                                // D_GoodsID_ColumnName is passed along with both tables and the
                                // bill's XML ID.
                                Global_Variables.FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, printMTable, printDTable, D_GoodsID_ColumnName,"");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A Bluetooth print failure is reported, and execution still continues
                            // to the message and clearing steps.
                            Global_Variables.FunctionSet.MessgeError(context, ex, "", "蓝牙打印单据内部调用", BillName, true);
                        }
                    }
                }

                // Off a PDA the fixed save-success text is shown. On a PDA the bill number is
                // built from PrintID, which the check step cannot replace there.
                if (CommonVariable.System_IsPDA == false)
                {
                    if (IsShowMessage && SeedID != "")
                        Global_Variables.FunctionSet.MessgeError(context, null, "保存成功！", "", "", true);
                }
                else
                {
                    if (IsShowMessage && SeedID != "")
                        Global_Variables.FunctionSet.MessgeError(context, null, "单据编号：" + PrintID, "", "", true);
                }

                // Views must be cleared on the main thread. Off it, ClearDetailAndMaster is
                // posted. On it, the detail values, the detail UI and then the master controls are
                // cleared directly.
                if (Looper.MyLooper() != Looper.MainLooper)
                {
                    RunOnUiThread(ClearDetailAndMaster);
                }
                else
                {
                    Clear_D_CtrlListText_Value(false);
                    Clear_D_CtrlListText_UI(false);
                    Clear_M_CtrlListText(false);
                }
                // The final UI action depends on the shape of sender. A DataControl at index 0 is
                // passed to a SaveComplete call taking that control. A null, empty or other sender
                // gets a MessgeError call with empty text.
                RunOnUiThread(() =>
                {
                    if (sender == null)
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "", "", "", true);
                    }
                    else if (sender.Length == 0)
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "", "", "", true);
                    }
                    else if (sender[0] is DataControl)
                    {
                        SaveComplete((DataControl)sender[0]);
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "", "", "", true);
                    }
                });
            }
            catch (System.Exception ex)
            {
                // Restoring the triggering control is posted first: a Button is re-enabled, and a
                // DataControl gets MakeSureFalse. A second post then shows the exception, so
                // restoration runs before the error report.
                RunOnUiThread(() =>
                {
                    if (sender.Length == 0)
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "", "", "", true);
                    }
                    else if (sender[0] is Android.Widget.Button)
                    {
                        ((Android.Widget.Button)sender[0]).Enabled = true;
                    }
                    else if (sender[0] is DataControl)
                    {
                        ((DataControl)sender[0]).MakeSureFalse();
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "", "", "", true);
                    }
                });
                RunOnUiThread(() =>
                {
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "", BillName, true);
                });
            }
        }

        //打印PC单据
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Print_Bill_PC(Context context, bool IsShowMessage,String SeedID, String NewOrder)
        {

            // The PC print step of SaveComplete as a separate call. The caller supplies SeedID
            // already formatted and NewOrder directly, with no check step or ID replacement. The
            // outer catch silently discards any exception that the inner handler does not catch.
            try
            {
                // Runs only with the print privilege on a non-PDA device, so on a PDA this call
                // does nothing.
                if (User_Privilege.IsPrint && CommonVariable.System_IsPDA == false)
                {
                    try
                    {
                        // Unprint is tested before IsPrint. A match posts Sqlite_Bill_Print_Update
                        // and sends nothing to the PC.
                        if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.Unprint, "").ToString() == "是")
                        {
                            IsShowMessage = false;
                            RunOnUiThread(() =>
                            {
                                Sqlite_CommonFunction.Sqlite_Bill_Print_Update(context);
                            });
                        }
                        else if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.IsPrint, "").ToString() == "是")
                        {
                            // Andriod_To_PC_Print_IsDef may clear this flag through ref to
                            // suppress the default print call below.
                            bool isDef = true;
                            User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName,
                              SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder,
                              ref isDef);
                            if (isDef)
                            {
                                Global_Variables.FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName,
                                    SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder,
                                    true);//系統默認為打印
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The failure is reported under the PC print label.
                        Global_Variables.FunctionSet.MessgeError(context, ex, "", "直接打印单据内部调用", BillName, true);
                    }
                }
            }
            catch { }
        }


        //蓝牙打印
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Print_Bill_PDA(Context context, bool IsShowMessage,String PrintID, String NewOrder) {
            // The Bluetooth print step of SaveComplete as a separate call. Unlike SaveComplete,
            // the non-PDA branch queries the server even when PrintID is empty. There is no outer
            // catch, so only errors raised inside the try are reported.
            if (User_Privilege.IsPrint)
            {
                try
                {
                    // Disprint is tested before Printable. A match posts Sqlite_Bill_Print_Update
                    // and prints nothing.
                    if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.Disprint, "").ToString() == "是")
                    {
                        IsShowMessage = false;
                        RunOnUiThread(() =>
                        {
                            Sqlite_CommonFunction.Sqlite_Bill_Print_Update(context);
                        });
                    }
                    else if (Global_Variables.FunctionSet.ReadLoginSetValue(context, BillName + Sqlite_CommonFunction.Printable, "").ToString() == "是")
                    {
                        System.Data.DataTable printMTable = new System.Data.DataTable();
                        System.Data.DataTable printDTable = new System.Data.DataTable();
                        // On a PDA, both tables come from local SQLite by M_Main_ID, and PrintID
                        // is not used.
                        if (CommonVariable.System_IsPDA)
                        {
                            // An empty TabelQuery becomes the table name plus " where ", so the
                            // column condition can be appended directly.
                            string M_TabelQuery = M_SqlRow["TabelQuery"].ToString();
                            string D_TabelQuery = D_SqlRow["TabelQuery"].ToString();
                            if (string.IsNullOrWhiteSpace(M_TabelQuery))
                                M_TabelQuery = M_TableName_CE + " where ";
                            if (string.IsNullOrWhiteSpace(D_TabelQuery))
                                D_TabelQuery = D_TableName_CE + " where ";
                            string LookQuery = "select * from " + M_TabelQuery + "" + this.M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                            string LD_LookQuery = "select * from " + D_TabelQuery + "" + this.D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);

                            printMTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LookQuery, false, "", 60, false, true);
                            printDTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LD_LookQuery, false, "", 60, false, true);
                        }
                        else
                        {
                            // The server query is built from the stored TabelQuery and PrintID,
                            // formatted for the master ID column's type.
                            string LookQuery = "select * from " + M_SqlRow["TabelQuery"].ToString() + "" + this.M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            string LD_LookQuery = "select * from " + D_SqlRow["TabelQuery"].ToString() + "" + this.D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            printMTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, LookQuery, false, "", 60, false);
                            printDTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, LD_LookQuery, false, "", 60, false);
                            // A null result from either server read switches both tables to local
                            // SQLite, keyed by M_Main_ID.
                            if (printMTable == null || printDTable == null)
                            {
                                string M_TabelQuery = M_SqlRow["TabelQuery"].ToString();
                                string D_TabelQuery = D_SqlRow["TabelQuery"].ToString();
                                if (string.IsNullOrWhiteSpace(M_TabelQuery))
                                    M_TabelQuery = M_TableName_CE + " where ";
                                if (string.IsNullOrWhiteSpace(D_TabelQuery))
                                    D_TabelQuery = D_TableName_CE + " where ";
                                LookQuery = "select * from " + M_TabelQuery + "" + this.M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                                LD_LookQuery = "select * from " + D_TabelQuery + "" + this.D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);

                                printMTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LookQuery, false, "", 60, false, true);
                                printDTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.未定义, LD_LookQuery, false, "", 60, false, true);
                            }
                        }

                        // The prints use whatever tables were read, including empty ones.
                        Global_Variables.FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, printMTable, printDTable, D_GoodsID_ColumnName,"");
                    }
                }
                catch (System.Exception ex)
                {
                    // The failure is reported under the Bluetooth print label.
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "蓝牙打印单据内部调用", BillName, true);
                }
            }
        }

        /// <summary>
        /// Runs when a save is cancelled or fails. Index 0 is the Context and index 3 an optional
        /// exception; indexes 1 and 2 are read into block-local strings. If an exception is
        /// supplied, it is wrapped and thrown so the catch path restores the control and reports
        /// it. Otherwise a Button is re-enabled, a DataControl is left as it is, and any other
        /// sender gets a MessgeError call with empty text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SaveCancel(params object[] sender)
        {
            Context context = null;
            try
            {
                if (sender.Length > 0) context = (Context)sender[0];
                if (sender.Length > 1)
                {
                    string BillName = (string)sender[1];
                }
                if (sender.Length > 2)
                {
                    string M_Main_ID = (string)sender[2];
                }
                System.Exception ex = null;
                if (sender.Length > 3) ex = (System.Exception)sender[3];
                // DismissProgressSafely is posted here before any branching, so the dialog is
                // dismissed on both the error and non-error paths.
                RunOnUiThread(DismissProgressSafely);
                if (ex != null)
                {
                    // The new exception keeps the original message and holds the original as
                    // InnerException.
                    throw new System.Exception(ex.Message, ex);
                }
                // On this non-error path a DataControl sender is left untouched, unlike the catch
                // block below.
                RunOnUiThread(() =>
                {
                    if (sender.Length == 0)
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "", "", "", true);
                    }
                    else if (sender[0] is Android.Widget.Button)
                    {
                        ((Android.Widget.Button)sender[0]).Enabled = true;
                    }
                    else if (sender[0] is DataControl)
                    {
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "", "", "", true);
                    }
                });
            }
            catch (System.Exception ex)
            {
                // On the error path a DataControl is reset with MakeSureFalse, and an empty sender
                // gets no restoring action before the error is shown.
                RunOnUiThread(() =>
                {
                    if (sender.Length == 0)
                    {
                    }
                    else if (sender[0] is Android.Widget.Button)
                    {
                        ((Android.Widget.Button)sender[0]).Enabled = true;
                    }
                    else if (sender[0] is DataControl)
                    {
                        ((DataControl)sender[0]).MakeSureFalse();
                    }
                });
                RunOnUiThread(() =>
                {
                    // Uses the activity's BillName field, since the strings read from sender are
                    // local to their own blocks.
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "", BillName, true);
                });
            }
        }

        /// <summary>
        /// Click handler that forwards to billCheckHandler with this activity. It does nothing when
        /// no handler is set and silently discards any exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GoodsNumber_LableOnClick(object sender, System.EventArgs e)
        {
            try
            {
                if (billCheckHandler != null)
                {
                    billCheckHandler.GoodsNumber_Lable_OnClick(this);
                }
            }
            catch
            {
            }
        }


    }
}
