/*
 * Handles the click and focus events of the bill-checking screen. The two menu handlers reset and
 * then flip Bill_Container's side-panel flags. Other buttons save a grid column layout into the
 * bill's settings row, run a sync or a cache read in the background behind UShowDialog, archive
 * and then delete temporarily stored bill rows, or print and check the loaded bill. Printing and
 * checking need a loaded bill (M_Main_ID not empty) and the matching User_Privilege flag.
 * CommonVariable.System_IsPDA decides where the bill is read: local SQLite tables named by the
 * "BillNo" column, or SQL Server tables named by "BillNo_PC".
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;

using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
		/// <summary>
		/// Hides the soft keyboard and then flips AnimatedLeftOpened, so one click opens and the
		/// next closes. Before flipping, it checks where the content view sits on screen. If its
		/// left edge is at x = 0, it clears rightOpened and leftOpened and sets contentX to 0, so
		/// the toggle starts from a closed state. If the content has been shifted, for example to x
		/// = 240, those flags are left as they are.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Mainmenu_Click(object sender, EventArgs e)
        {
            // If the keyboard can't be hidden, the error is swallowed so the panel toggle still
            // runs.
            try { ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(Window.DecorView.WindowToken, 0); } catch { }
            try
            {
                int[] location = new int[2];
                Bill_Container.MainContentView.GetLocationOnScreen(location);        //获取在屏幕中的绝对坐标
                // location[0] is the x coordinate filled in by GetLocationOnScreen; only exactly 0
                // counts as unshifted.
                if (location[0] == 0)
                {
                    Bill_Container.rightOpened = false;
                    Bill_Container.leftOpened = false;
                    Bill_Container.contentX = 0;
                }
            }
            catch { }
            // This runs even if reading the location threw, because that exception is caught
            // above.
            Bill_Container.AnimatedLeftOpened = !Bill_Container.AnimatedLeftOpened;
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Bill_Check_Activity_Click(object sender, EventArgs e)
        {
            // Follows the same steps as Mainmenu_Click (hide keyboard, reset flags when content is
            // at x = 0), but at the end flips AnimatedRightOpened.
            try { ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(Window.DecorView.WindowToken, 0); } catch { }
            try
            {
                int[] location = new int[2];
                Bill_Container.MainContentView.GetLocationOnScreen(location);        //获取在屏幕中的绝对坐标
                if (location[0] == 0)
                {
                    Bill_Container.rightOpened = false;
                    Bill_Container.leftOpened = false;
                    Bill_Container.contentX = 0;
                }
            }
            catch { }
            Bill_Container.AnimatedRightOpened = !Bill_Container.AnimatedRightOpened;
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Btn_exit_Click(object sender, EventArgs e)
        {
            // Closes the activity at once, with no save or confirmation in this handler.
            Finish();
        }
        //============ 表格描述生效
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Btn_export_Click(object sender, System.EventArgs e)
        {
            // Saves the grid's current column layout. Def_Set_String is applied to GridView1_Old
            // and stored in D_SqlRow's "Number" column, then an encrypted copy of the row is
            // written to the XML settings database.
            try
            {
                string DefSet_String = GridView1.Def_Set_String;
                // An empty layout string means there is nothing to store, so both the grid and the
                // row stay unchanged.
                if (DefSet_String == "") { return; }
                GridView1_Old.SetDataGroidColumn(DefSet_String);
                // BeginEdit/EndEdit commit the plain-text value to the in-memory row, which later
                // reads of D_SqlRow will see.
                D_SqlRow.BeginEdit();
                D_SqlRow["Number"] = DefSet_String;
                D_SqlRow.EndEdit();
                // The values are copied column by column into a new row of the same table. Encrypt
                // then works on that copy, and D_SqlRow keeps the unencrypted value.
                DataRow tempRow = D_SqlRow.Table.NewRow();
                for (int i = 0; i < D_SqlRow.Table.Columns.Count; i++) { tempRow[i] = D_SqlRow[i]; }
                FDataEncrypt.Encrypt(tempRow, FDataEncrypt.IsNewSqlite_PWType);
                // The condition OLD_ID = Bill_XMLID limits the update to this bill's settings
                // record. Any failure in these steps is dropped by the empty catch.
                FunctionSet.Sqlite_UpdateDataRow(this, DataBaseConnection.SqliteConnXML, tempRow, "@Number", "OLD_ID = " + Bill_XMLID);
            }
            catch { }
        }

		/// <summary>
		/// Starts a full bill sync, but first deals with the automatic background thread. If
		/// AutoThread_IsRun is nonzero, it sets AutoThread_IsStop and calls Auto_UpdateBill(this,
		/// false).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Btn_Isexpand_Click(object sender, System.EventArgs e)
        {
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                Auto_Bill_Class.AutoThread_IsStop = true;
                Auto_Bill_Class.Auto_UpdateBill(this, false);
            }
            // The run flag is read again after the stop attempt. If it is still nonzero, a notice
            // is posted on the UI thread and the method returns, so no manual sync starts while
            // the automatic one reports running.
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        User_Dialog User_Prompt1 = new User_Dialog(this, Resource.Style.MyDialog);
                        User_Prompt1.SetMessage("守护线程正在运行...\n今日请求次数1999次");
                        User_Prompt1.SetButton1("马上停止", delegate
                        {
                            // This button sets the same stop flag that was already set above.
                            Auto_Bill_Class.AutoThread_IsStop = true;
                        });
                        User_Prompt1.SetButton1("知道了", delegate { });
                        User_Prompt1.Show();

                    }
                    catch { }
                });
                return;
            }
            // The progress dialog is created and shown on the UI thread before the task starts,
            // with IsShowBtn false. Sync_Bill_Data then runs on a thread-pool task and receives
            // the activity so it can work with the dialog and views.
            UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "正在同步单据", "同步数据需要较长时间(预计30秒)\n请耐心等待...");
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();
            Task.Factory.StartNew(() => { Sync_Bill_Data(this); });
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Btn_ReadCache_Click(object sender, EventArgs e)
        {
            // Uses the same progress-dialog-then-task pattern as the sync button, but the worker
            // calls Read_Cache_Data, and the automatic thread is not checked first.
            UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "正在同步单据", "正在读取缓存数据...");
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();
            Task.Factory.StartNew(() => { Read_Cache_Data(this); });
        }

		/// <summary>
		/// Focus handler that restores the goods row colour and then clears IsChangeGoodsRowIng.
		/// The colour restore runs while the flag is still set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void ViewSetFocus(object sender, EventArgs e)
        {
            Restore_GoodsRow_Color();
            IsChangeGoodsRowIng = false;
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void ViewSetFocus1(object sender, EventArgs e)
        {
            // Focus handler whose only action is Import_Bill_AutoTask_KCInfo.
            Import_Bill_AutoTask_KCInfo();
        }
        //============ 删除暂存
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Ctrl_Bill_Temporary_Click(object sender, EventArgs e)
        {
            // Archives, then deletes, the temporarily stored bill data. The header snapshot keeps
            // rows where IsMobilePhone and IsExport are both 'False' and is saved as the "_Old"
            // XML. The saves must run before the deletes below, or there would be nothing left to
            // read.
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.留空, "SELECT * FROM " + M_TableName_CE + " WHERE IsMobilePhone = 'False' AND IsExport = 'False';", true), M_TableName_CE + "_Old", "");
            // Detail rows are split at CommonVariable.PDA_RowNum: those below it go to "_Old" and
            // those above it go to "_New". A row whose RowNum equals the threshold is in neither
            // snapshot.
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.留空, "SELECT * FROM " + D_TableName_CE + " WHERE RowNum < " + CommonVariable.PDA_RowNum, true), D_TableName_CE + "_Old", "");
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.留空, "SELECT * FROM " + D_TableName_CE + " WHERE RowNum > " + CommonVariable.PDA_RowNum, true), D_TableName_CE + "_New", "");
            // Header deletion uses the same filter as the header snapshot, so the deleted header
            // rows are the ones that were just saved.
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.留空, "DELETE FROM " + M_TableName_CE + " WHERE IsMobilePhone = 'False' AND IsExport = 'False';");
            // These two deletes split at the literal 50000, not at PDA_RowNum, so a row with
            // RowNum exactly 50000 survives both.
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.留空, "DELETE FROM " + D_TableName_CE + " WHERE RowNum < 50000;");
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.留空, "DELETE FROM " + D_TableName_CE + " WHERE RowNum > 50000;");
            // Bill_Check_Event is told twice, first with false and then with true. Each call is
            // skipped when no handler object is set.
            if (Bill_Check_Event != null) { Bill_Check_Event.Bill_TemporaryDel_Last(this, BillName, false); }
            if (Bill_Check_Event != null) { Bill_Check_Event.Bill_TemporaryDel_Last(this, BillName, true); }
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Num_ClcikToCode(object sender, EventArgs e)
        {
            // Makes the bill-number field editable when tapped. Only if its InputType is 0 (no
            // input type) does it show the cursor and switch to plain text input. A field that
            // already has an input type is left alone, and a cast failure is swallowed.
            try
            {
                if (((EditText)Ctrl_Bill_Number.CtrlName).InputType == 0)
                {
                    ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(true);
                    ((EditText)Ctrl_Bill_Number.CtrlName).InputType = InputTypes.ClassText;
                }
            }
            catch { }
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void ShowPrintForm_Click(object sender, EventArgs e)
        {
            // Prints the loaded bill over Bluetooth after two guards, checked in order: a bill
            // must be loaded, and the user must hold IsPrint. Each failed guard shows a message
            // and returns before any query runs.
            try
            {
                if (M_Main_ID == "")
                {
                    FunctionSet.MessgeError(this, null, "对不起!请先录入一张单据！", "", "");
                    return;
                }
                if (User_Privilege.IsPrint == false)
                {
                    FunctionSet.MessgeError(this, null, "对不起!您没有权限打印！请联系上级");
                    return;
                }
                //===
                DataTable tempTable = new DataTable(), tempTable1 = new DataTable();
                // Both the header and detail queries filter on M_Main_ID, formatted by
                // SetSqliteValue for M_ID_ColumnType. The header is matched on M_ID_ColumnName and
                // the details on D_M_ID_ColumnName. PDA mode reads SQLite; otherwise the query
                // goes to SQL Server.
                if (CommonVariable.System_IsPDA)
                {
                    string M_Sql = "SELECT * FROM " + M_SqlRow["BillNo"].ToString() + " WHERE " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string D_Sql = "SELECT * FROM " + D_SqlRow["BillNo"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    tempTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.留空, M_Sql, false);
                    tempTable1 = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.留空, D_Sql, false);
                }
                else
                {
                    string M_Sql = "SELECT * FROM " + M_SqlRow["BillNo_PC"].ToString() + " WHERE " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string D_Sql = "SELECT * FROM " + D_SqlRow["BillNo_PC"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    tempTable = FunctionSet.SqlServer_ExecuteFill(this, null, M_Sql, true);
                    tempTable1 = FunctionSet.SqlServer_ExecuteFill(this, null, D_Sql, true);
                }
                // The header table, the detail table and the goods-ID column name go to the
                // printer routine together with BillName and Bill_XMLID.
                FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, tempTable, tempTable1, D_GoodsID_ColumnName);
            }
            catch (Exception Err)
            {
                // Any failure in the queries or the print is reported with BillName plus "-打印" as
                // its context tag.
                FunctionSet.MessgeError(this, Err, "", "", BillName + "-打印");
            }
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void ShowList_PC_Click(object sender, System.EventArgs e)
        {
            // IsPC_BillPrint picks between two modes: a printer-selection dialog, or a direct
            // Bluetooth print.
            try
            {
                // PC mode refuses to run in PDA mode. It also refuses when no bill is loaded or
                // IsCheck_IsPDA is set, and it requires IsPrint. The multiselect list starts with
                // the checks returned by Get_Printer_Select.
                if (IsPC_BillPrint)
                {
                    if (CommonVariable.System_IsPDA) { FunctionSet.MessgeError(this, null, "对不起!不能在PDA模式下打印PC单据！"); return; }
                    if (M_Main_ID == "" || IsCheck_IsPDA) { FunctionSet.MessgeError(this, null, "对不起!打印PC单据必须是验单状态！"); return; }
                    if (User_Privilege.IsPrint == false) { FunctionSet.MessgeError(this, null, "对不起!您没有权限打印！请联系上级"); return; }
                    string SeedID = FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string PC_Number_List = "";
                    bool[] CheckValue = FunctionSet.Get_Printer_Select();
                    User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList_P.SetTitle("请选择打印机");
                    ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, CheckValue, delegate
                    {
                        // The dialog reports which item indexes were added and which were removed.
                        // Removed printer names are cut out of PC_Number_List with Replace, and
                        // added ones are appended. For example, starting from an empty list and
                        // checking items 0 and 2 gives PrintNumberList[0] followed by
                        // PrintNumberList[2].
                        int[] AddInt, DelInt;
                        Boolean[] CheckValue2 = ShowList_P.Get_ListView_Multiselect(out AddInt, out DelInt);
                        foreach (int di in DelInt) { PC_Number_List = PC_Number_List.Replace(CommonVariable.PrintNumberList[di], ""); }
                        foreach (int ai in AddInt) { PC_Number_List = PC_Number_List + CommonVariable.PrintNumberList[ai]; }
                    });
                    // Both buttons take their captions from FunctionSet.dialog_btn and run empty
                    // handlers.
                    ShowList_P.SetButton1(FunctionSet.dialog_btn[4], delegate { });
                    ShowList_P.SetButton2(FunctionSet.dialog_btn[0], delegate { });
                    ShowList_P.Show();
                }
                else
                {
                    // Direct mode repeats ShowPrintForm_Click's guards and queries, and also
                    // passes PC_Print_BtnText to the print routine.
                    try
                    {
                        if (M_Main_ID == "") { FunctionSet.MessgeError(this, null, "对不起!请先录入一张单据！", "", ""); return; }
                        if (User_Privilege.IsPrint == false) { FunctionSet.MessgeError(this, null, "对不起!您没有权限打印！请联系上级"); return; }
                        DataTable tempTable = new DataTable(), tempTable1 = new DataTable();
                        if (CommonVariable.System_IsPDA)
                        {
                            string M_Sql = "SELECT * FROM " + M_SqlRow["BillNo"].ToString() + " WHERE " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string D_Sql = "SELECT * FROM " + D_SqlRow["BillNo"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            tempTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.留空, M_Sql, false);
                            tempTable1 = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.留空, D_Sql, false);
                        }
                        else
                        {
                            string M_Sql = "SELECT * FROM " + M_SqlRow["BillNo_PC"].ToString() + " WHERE " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string D_Sql = "SELECT * FROM " + D_SqlRow["BillNo_PC"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            tempTable = FunctionSet.SqlServer_ExecuteFill(this, null, M_Sql, true);
                            tempTable1 = FunctionSet.SqlServer_ExecuteFill(this, null, D_Sql, true);
                        }
                        FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, tempTable, tempTable1, D_GoodsID_ColumnName, PC_Print_BtnText);
                    }
                    catch (Exception Err)
                    {
                        FunctionSet.MessgeError(this, Err, "", "", BillName + "-打印");
                    }
                }
            }
            catch (Exception Err)
            {
                // The outer catch reports errors from the PC-mode branch under the "-PC打印" tag.
                // The inner catch above handles errors from the direct-print branch.
                FunctionSet.MessgeError(this, Err, "", "", BillName + "-PC打印");
            }
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Check_Bill(object sender, EventArgs e)
        {
            // Runs User_ChangeClass.Bill_Check on the loaded bill after three guards, checked in
            // order: the IsBill_Check privilege, not being in PDA mode, and a loaded bill with
            // IsCheck_IsPDA false.
            try
            {
                if (User_Privilege.IsBill_Check == false)
                {
                    FunctionSet.MessgeError(this, null, "对不起!您没有权限验单！\n请联系上级");
                    return;
                }
                if (CommonVariable.System_IsPDA)
                {
                    FunctionSet.MessgeError(this, null, "对不起!PDA模式无法使用该功能");
                    return;
                }
                if (M_Main_ID == "" || IsCheck_IsPDA)
                {
                    FunctionSet.MessgeError(this, null, "对不起!打印PC单据必须是验单状态！");
                    return;
                }
                //============
                string Error_String = "";
                // Error_String starts empty and is passed by ref, so Bill_Check can write into it.
                User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, M_Main_ID, false, ref Error_String);
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", "", BillName + ":Check_Bill");
            }

        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Restore_Data_Click(object sender, EventArgs e)
        {
            // Asks for confirmation before restoring data. SetCancelable(false) stops the back key
            // or an outside touch from closing the dialog, so the user has to choose a button.
            // dialog_local[1] runs Restore_Data_Confirm, and dialog_local[2] does nothing.
            User_Dialog User_Prompt = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
            User_Prompt.SetTitle("提示");
            User_Prompt.SetMessage("反应异常相应数据，是否还原...");
            User_Prompt.SetButton2(FunctionSet.dialog_local[1], Restore_Data_Confirm);
            User_Prompt.SetButton1(FunctionSet.dialog_local[2], delegate { });
            User_Prompt.SetCancelable(false);
            User_Prompt.Show();
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void Restore_Data_Confirm(object sender, EventArgs e)
        {
            // Calls Import_incomplete_data on the thread that raised the button event. Any
            // exception is shown through MessgeError with BillName as context.
            try
            {
                Import_incomplete_data(this);
            }
            catch (Exception Err)
            {
                FunctionSet.MessgeError(this, Err, "", "", BillName + "-打印");
            }
        }
        //============
		[MethodImpl(MethodImplOptions.NoInlining)]
private void DisU_Click_Icon(object sender, EventArgs e)
        {
            // Toggles the soft keyboard with ShowFlags.Forced, the opposite of the hide calls in
            // the menu handlers. Any failure is ignored.
            try
            {
                ((InputMethodManager)GetSystemService(Context.InputMethodService)).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            }
            catch { }
        }
    }
}
