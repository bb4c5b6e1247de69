/*
 * Runs the step after a bill is saved and checked. It reads an optional context, print number and
 * new-order value from the params array, and refreshes the changed-status of empty master and
 * detail grids. It then works through a chain of per-bill login settings. These decide whether to
 * only announce the found number, to run Bill_Check through User_ChangeClass (which can return a
 * replacement number), or to print. Printing goes either through the PC print calls or to
 * Bluetooth_Bill_Print, which needs master and detail DataTables. A completion message follows
 * unless an earlier branch already showed the number. Finally the input controls are cleared and
 * the activity is shown again, or Bill_Preview runs.
 */
namespace XH_Bill
{
    using Mono.Data.Sqlite;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using FentaRix;
    using static FentaRix.Global_Variables;

    /// <summary>
    /// 单据引用 
    /// </summary>
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 保存完成，并新建单据 
        /// </summary>
        /// <param name="sender"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SaveComplete(params Object[] sender)
        {

            // Declared outside the try so the whole method can use it. It stays null when sender
            // is empty, and then every FunctionSet call below receives a null context and the
            // final reopen step is skipped.
            Context context = null;
            try
            {

                // Arguments are positional: index 0 is the context, 1 is PrintID and 2 is
                // NewOrder. Missing ones keep their defaults, and a value of the wrong type throws
                // a cast exception that the outer catch handles.
                if (sender.Length > 0) { context = (Context)sender[0]; }
                string PrintID = "";
                if (sender.Length > 1) { PrintID = (string)sender[1]; }
                string NewOrder = "";
                if (sender.Length > 2) { NewOrder = (string)sender[2]; }
                // Any branch that already shows the found number to the user clears this. That
                // keeps the final completion message from appearing on top of it.
                bool IsShowMessage = true;
                // When SaveComplete runs off the UI thread this block is queued, so it is not
                // ordered against the reads and prints below.
                this.RunOnUiThread(() =>
                {
                    // A grid is refreshed only when it reports no cells. The refresh uses the key
                    // column values from GetKeyColumnValueList against the unified SQLite
                    // database.
                    if (gv_CheckList_M.CellsCount <= 0)
                    {
                        gv_CheckList_M.RefreshChangedStatus(CommonVariable.UnifiedDataBase_Sqlite, M_TableName,
                            GetKeyColumnValueList());
                    }
                    if (gv_CheckList_D.CellsCount <= 0)
                    {
                        gv_CheckList_D.RefreshChangedStatus(CommonVariable.UnifiedDataBase_Sqlite, D_TableName,
                            GetKeyColumnValueList());
                    }
                });
                // SeedID is PrintID formatted by SetSqliteValue for the master ID column type.
                // Later steps treat an empty SeedID as having no bill number: they skip the server
                // reads and the completion message.
                string SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                string forbidden_PrintID = "";
                // Becomes true only when the pre-check setting takes over. When it is true, all
                // print handling below is skipped.
                bool Is_PC_Check = false;
                // Only non-PDA systems evaluate the check privilege and the pre-check settings.
                if (!CommonVariable.System_IsPDA)
                {
                    try
                    {
                        // The privilege needs IsBill_Check and, when a Bill_Check_Event handler is
                        // attached, its approval for this BillName. A null handler counts as
                        // approval.
                        bool Is_PC_Check_Privilege = true;
                        if (!User_Privilege.IsBill_Check)
                        {
                            Is_PC_Check_Privilege = false;
                        }
                        else
                        {
                            if (Bill_Check_Event != null
                                && !Bill_Check_Event.IsBill_Check_Jurisdiction(context, BillName))
                            {
                                Is_PC_Check_Privilege = false;
                            }
                        }
                        // The two pre-check settings are tested in order, and the first one that
                        // equals "是" wins. If neither does, nothing happens in this block.
                        if (Is_PC_Check_Privilege)
                        {
                            //验单前
                            if (FunctionSet.ReadLoginSetValue(context,
                                this.BillName + "验单前处理方式") == "是")
                            {
                                // The number is shown here, so the final message is suppressed and
                                // the print steps are bypassed.
                                IsShowMessage = false;
                                Is_PC_Check = true;
                                this.RunOnUiThread(() =>
                                {
                                    FunctionSet.MessgeError(context, null, "查找到的单号：" + PrintID, "", "");
                                });
                            }
                            else if (FunctionSet.ReadLoginSetValue(context,
                                this.BillName + "验单前单号重新生成") == "是")
                            {
                                //电脑验单引用
                                User_ChangeClass.Bill_Check(context, this.BillName,
                                    this.M_TableName, this.D_TableName,
                                    this.Bill_TypeID, PrintID, true, ref forbidden_PrintID);
                            }
                        }
                    }
                    catch (Exception exx)
                    {
                        // The error is reported and the flow goes on to the print steps with
                        // Is_PC_Check still false.
                        FunctionSet.MessgeError(context, exx, "", "验证在线权限错误", this.BillName);
                    }
                }
                if (!Is_PC_Check)
                {
                    // A returned number replaces both PrintID and SeedID, so every later read and
                    // message uses it. For example, if Bill_Check sets forbidden_PrintID to "A2",
                    // the server queries below filter on A2.
                    if (forbidden_PrintID != "")
                    {
                        PrintID = forbidden_PrintID;
                        SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }
                    // First print block, run before the post-print settings. It needs the IsPrint
                    // privilege.
                    if (User_Privilege.IsPrint)
                    {
                        // On non-PDA systems this always runs. On a PDA it runs only when
                        // IsPC_BillPrint is false.
                        if (!CommonVariable.System_IsPDA || !this.IsPC_BillPrint)
                        {
                            try
                            {
                                // This first setting only announces the number. PC-print bills use
                                // MessgeError; the rest use ShowMessage.
                                if (FunctionSet.ReadLoginSetValue(context,
                                this.BillName + "Android打印引擎前处理方式") == "是")
                                {
                                    IsShowMessage = false;
                                    if (this.IsPC_BillPrint)
                                    {
                                        this.RunOnUiThread(() =>
                                        {
                                            FunctionSet.MessgeError(context, null, "查找到的单号：" + PrintID, "", "");
                                        });
                                    }
                                    else
                                    {
                                        this.RunOnUiThread(() =>
                                        {
                                            ShowMessage("查找到的单号：" + PrintID);
                                        });
                                    }
                                }
                                else if (FunctionSet.ReadLoginSetValue(context,
                                this.BillName + "Android打印引擎前重新生成单号") == "是")
                                {
                                    // For the PC path, Andriod_To_PC_Print_IsDef may set
                                    // Is_Bill_PrintCancel to false through ref. The default
                                    // Andriod_To_PC_Print runs only while it stays true. SeedID is
                                    // passed as the key value for both master and detail.
                                    if (this.IsPC_BillPrint)
                                    {
                                        bool Is_Bill_PrintCancel = true;
                                        User_ChangeClass.Andriod_To_PC_Print_IsDef(this,
                                            this.BillName,
                                            this.M_ID_ColumnName, SeedID,
                                            this.D_M_ID_ColumnName, SeedID,
                                            this.Bill_XMLID, NewOrder,
                                            ref Is_Bill_PrintCancel);
                                        if (Is_Bill_PrintCancel)
                                        {
                                            FunctionSet.Andriod_To_PC_Print(context,
                                                this.BillName,
                                                this.M_ID_ColumnName, SeedID,
                                                this.D_M_ID_ColumnName, SeedID,
                                                this.Bill_XMLID, NewOrder);
                                        }
                                    }
                                    else
                                    {
                                        // Both tables start empty, so Bluetooth_Bill_Print still
                                        // receives tables when no read runs.
                                        DataTable Bill_Main = new DataTable();
                                        DataTable Bill_Detail = new DataTable();
                                        // On a PDA, data comes from local SQLite and is keyed by
                                        // M_Main_ID, not by PrintID.
                                        if (CommonVariable.System_IsPDA)
                                        {
                                            // FromName can be blank. Then the table name is built
                                            // from the CE name; for example, an M_TableName_CE of
                                            // "Order" gives "[#Order#]".
                                            string Bill_Main_FormName = M_SqlRow["FromName"].ToString();
                                            string Bill_Detail_FormName = D_SqlRow["FromName"].ToString();
                                            if (String.IsNullOrWhiteSpace(Bill_Main_FormName))
                                            {
                                                Bill_Main_FormName = @"[#" + this.M_TableName_CE + "#]";
                                            }
                                            if (String.IsNullOrWhiteSpace(Bill_Detail_FormName))
                                            {
                                                Bill_Detail_FormName = @"[#" + this.D_TableName_CE + "#]";

                                            }
                                            // Builds "Select * From <table> Where <key
                                            // column>=<value>", with the value formatted by
                                            // SetSqliteValue for the master ID column type. The
                                            // detail query filters its own master-ID column by the
                                            // same value.
                                            string Mian_SQL = @"Select * From " + Bill_Main_FormName
                                                + @" Where " + M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                            string Detail_SQL = @"Select * From " + Bill_Detail_FormName
                                                + @" Where " + D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                            Bill_Main = FunctionSet
                                                .Sqlite_ExecuteFill(context,
                                                    ConnectionType.NULL, Mian_SQL);
                                            Bill_Detail = FunctionSet
                                                .Sqlite_ExecuteFill(context,
                                                ConnectionType.NULL, Detail_SQL);
                                        }
                                        else if (SeedID != "")
                                        {
                                            // On non-PDA systems with a number, both tables are
                                            // read from the server, using the FromIDName sources
                                            // and filtering by PrintID.
                                            string Mian_SQL = @"Select * From " + M_SqlRow["FromIDName"].ToString()
                                                + @" Where " + M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, this.M_ID_ColumnType);
                                            string Detail_SQL = @"Select * From " + D_SqlRow["FromIDName"].ToString()
                                                + @" Where " + D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, this.M_ID_ColumnType);
                                            Bill_Main = FunctionSet
                                                .SqlServer_ExecuteFill(context, null, Mian_SQL);
                                            Bill_Detail = FunctionSet
                                                .SqlServer_ExecuteFill(context, null, Detail_SQL);
                                            // If either server read returns null, both tables are
                                            // read again from local SQLite by M_Main_ID, as on the
                                            // PDA path. A server result for only one of the two
                                            // tables is therefore discarded.
                                            if (Bill_Main == null
                                                || Bill_Detail == null)
                                            {
                                                string Bill_Main_FormName = M_SqlRow["FromName"].ToString();
                                                string Bill_Detail_FormName = D_SqlRow["FromName"].ToString();
                                                if (String.IsNullOrWhiteSpace(Bill_Main_FormName))
                                                {
                                                    Bill_Main_FormName = @"[#" + this.M_TableName_CE + "#]";
                                                }
                                                if (String.IsNullOrWhiteSpace(Bill_Detail_FormName))
                                                {
                                                    Bill_Detail_FormName = @"[#" + this.D_TableName_CE + "#]";

                                                }
                                                Mian_SQL = @"Select * From " + Bill_Main_FormName
                                                    + @" Where " + M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                                Detail_SQL = @"Select * From " + Bill_Detail_FormName
                                                    + @" Where " + D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                                Bill_Main = FunctionSet
                                                    .Sqlite_ExecuteFill(context,
                                                        ConnectionType.NULL, Mian_SQL);
                                                Bill_Detail = FunctionSet
                                                    .Sqlite_ExecuteFill(context,
                                                        ConnectionType.NULL, Detail_SQL);
                                            }
                                        }
                                        // Runs after whichever load applied. On a non-PDA system
                                        // with an empty SeedID, no load runs and the two empty
                                        // tables are passed. PC_Print_BtnText is passed here; the
                                        // post-print call below passes "".
                                        FunctionSet.Bluetooth_Bill_Print(context,
                                            this.BillName,
                                            this.Bill_XMLID,
                                            Bill_Main, Bill_Detail, this.D_GoodsID_ColumnName, this.PC_Print_BtnText);
                                    }
                                }
                            }
                            catch (Exception exx)
                            {
                                // The failure is reported, and the post-print block below still
                                // runs, so one save can reach both blocks.
                                FunctionSet.MessgeError(context, exx, "", "电脑打印前处理方式错误", this.BillName);
                            }
                        }
                    }
                    // Second print block, checked on its own. A bill can be printed here as well
                    // as in the block above.
                    if (User_Privilege.IsPrint)
                    {
                        try
                        {
                            // As in the first block, the first setting only shows the number. Here
                            // it always uses ShowMessage.
                            if (FunctionSet.ReadLoginSetValue(context,
                                this.BillName + "打印完成仅验证打印单号") == "是")
                            {
                                IsShowMessage = false;
                                this.RunOnUiThread(() =>
                                {
                                    ShowMessage("查找到的单号：" + PrintID);
                                });
                            }
                            else if (FunctionSet.ReadLoginSetValue(context,
                                this.BillName + "打印完成自动打印引擎") == "是")
                            {
                                // The load matches the pre-print one. The difference is that the
                                // server queries can be rewritten before they run.
                                DataTable Bill_Main = new DataTable();
                                DataTable Bill_Detail = new DataTable();
                                // PDA path: local SQLite by M_Main_ID, with the same FromName
                                // fallback to the "[#…#]" CE names.
                                if (CommonVariable.System_IsPDA)
                                {
                                    string Bill_Main_FormName = M_SqlRow["FromName"].ToString();
                                    string Bill_Detail_FormName = D_SqlRow["FromName"].ToString();
                                    if (String.IsNullOrWhiteSpace(Bill_Main_FormName))
                                    {
                                        Bill_Main_FormName = @"[#" + this.M_TableName_CE + "#]";
                                    }
                                    if (String.IsNullOrWhiteSpace(Bill_Detail_FormName))
                                    {
                                        Bill_Detail_FormName = @"[#" + this.D_TableName_CE + "#]";

                                    }
                                    string Mian_SQL = @"Select * From " + Bill_Main_FormName
                                        + @" Where " + M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                    string Detail_SQL = @"Select * From " + Bill_Detail_FormName
                                        + @" Where " + D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                    Bill_Main = FunctionSet
                                        .Sqlite_ExecuteFill(context,
                                        ConnectionType.NULL, Mian_SQL);
                                    Bill_Detail = FunctionSet
                                        .Sqlite_ExecuteFill(context,
                                        ConnectionType.NULL, Detail_SQL);
                                }
                                else if (SeedID != "")
                                {

                                    // Server queries keyed by PrintID, built before the rewrite
                                    // hook gets them.
                                    string Mian_SQL = @"Select * From " + M_SqlRow["FromIDName"].ToString()
                                        + @" Where " + M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, this.M_ID_ColumnType);
                                    string Detail_SQL = @"Select * From " + D_SqlRow["FromIDName"].ToString()
                                        + @" Where " + D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(PrintID, this.M_ID_ColumnType);

                                    // Both SQL strings are passed by ref, so this hook can replace
                                    // either query for this BillName and PrintID before the server
                                    // reads run.
                                    User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr(this,
                                        this.BillName,
                                        ref Mian_SQL,
                                        ref Detail_SQL, PrintID);
                                    Bill_Main = FunctionSet
                                        .SqlServer_ExecuteFill(context, null, Mian_SQL);
                                    Bill_Detail = FunctionSet
                                        .SqlServer_ExecuteFill(context, null, Detail_SQL);
                                    // Either server result being null sends both tables back to
                                    // the local SQLite read by M_Main_ID.
                                    if (Bill_Main == null
                                        || Bill_Detail == null)
                                    {
                                        // Same blank-name fallback as the PDA branch above.
                                        string Bill_Main_FormName = M_SqlRow["FromName"].ToString();
                                        string Bill_Detail_FormName = D_SqlRow["FromName"].ToString();
                                        if (String.IsNullOrWhiteSpace(Bill_Main_FormName))
                                        {
                                            Bill_Main_FormName = @"[#" + this.M_TableName_CE + "#]";
                                        }
                                        if (String.IsNullOrWhiteSpace(Bill_Detail_FormName))
                                        {
                                            Bill_Detail_FormName = @"[#" + this.D_TableName_CE + "#]";

                                        }
                                        Mian_SQL = @"Select * From " + Bill_Main_FormName
                                            + @" Where " + M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                        Detail_SQL = @"Select * From " + Bill_Detail_FormName
                                            + @" Where " + D_M_ID_ColumnName + @"=" + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                                        Bill_Main = FunctionSet
                                        .Sqlite_ExecuteFill(context,
                                        ConnectionType.NULL, Mian_SQL);
                                        Bill_Detail = FunctionSet
                                            .Sqlite_ExecuteFill(context,
                                            ConnectionType.NULL, Detail_SQL);
                                    }
                                }
                                // Prints with whatever tables were loaded. They can be empty when
                                // SeedID is empty on a non-PDA system.
                                FunctionSet.Bluetooth_Bill_Print(context,
                                this.BillName,
                                this.Bill_XMLID,
                                Bill_Main, Bill_Detail, this.D_GoodsID_ColumnName, "");
                            }
                        }
                        catch (Exception exx)
                        {
                            // The error is reported, and the clearing and reopen steps below still
                            // run.
                            FunctionSet.MessgeError(context, exx, "", "打印完成自动打印引擎错误", this.BillName);
                        }
                    }
                }
                // The completion text differs between PDA and non-PDA systems. In both cases it
                // needs IsShowMessage to still be true and a non-empty SeedID.
                if (!CommonVariable.System_IsPDA)
                {
                    if (IsShowMessage && SeedID != "")
                    {
                        FunctionSet.MessgeError(context, null, "验单完成。", "", "");
                    }
                }
                else
                {
                    if (IsShowMessage && SeedID != "")
                    {
                        FunctionSet.MessgeError(context, null, "验单完成，单号已生成。", "", "");
                    }
                }
                // Clearing touches the UI, so it runs directly when already on the main looper and
                // is posted otherwise. The order is detail values, then detail UI, then master
                // controls.
                if (Looper.MyLooper() != Looper.MainLooper)
                {
                    this.RunOnUiThread(() =>
                    {
                        Clear_D_CtrlListText_Value(false);
                        Clear_D_CtrlListText_UI(false);
                        Clear_M_CtrlListText(false);
                    });
                }
                else
                {
                    Clear_D_CtrlListText_Value(false);
                    Clear_D_CtrlListText_UI(false);
                    Clear_M_CtrlListText(false);
                }
                //保存完毕开启一个新窗体
                this.RunOnUiThread(() =>
                {
                    // Reopens only when the context's class has the same simple name as this
                    // activity. Callers passing a different activity, or no context, skip this
                    // step.
                    if (context != null
                        && this.GetType().Name.ToString() == context.GetType().Name.ToString())
                    {
                        // Preview applications go to Bill_Preview instead of ShowActivity.
                        if (c_ApplicationType
                            != FentaRix.Global_Variables.ApplicationType.BillPreview)
                        {
                            this.dJxcManager.ShowActivity(this, null, null, true);
                        }
                        else
                        {
                            Bill_Preview();
                        }
                    }
                });
            }
            catch (System.Exception MySQLEX)
            {
                // Any exception in the flow above leads to two queued os_Action calls, first with
                // true and then with false, in that order. The exception itself is not reported.
                this.RunOnUiThread(() =>
                {
                    os_Action(new FBBtnEnableEventArgs(true));
                });
                this.RunOnUiThread(() =>
                {
                    os_Action(new FBBtnEnableEventArgs(false));
                });
            }
        }

    }
}
