using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using FentaRix;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_Check_Activity : Activity
    {
        #region 主方法
        void Check_Bill_Click(object sender, EventArgs e)
        {
            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
            {
                FentaRix.Global_Variables.FunctionSet.Progress_Sqlite(this, false, "正在验单", "请稍后...", (Bill_Check_Thread_PDA), null);
            }
            else
            {
                FentaRix.Global_Variables.FunctionSet.Progress_SqlServer(this, false, "正在验单", "请稍后...", (Bill_Check_Thread), null);
            }
        }
        #endregion

        #region 子方法
        void Check_Message_Completed(object sender, EventArgs e)
        {
            try
            {
                // The progress dialog may already be gone, so a failure to dismiss it is ignored.
                UShowDialog.Dismiss();
            }
            catch { }

            if ((SuccessNum + ExistNum) == M_IDList.Length && Error_M_IDList.Count == 0)
            {
                FentaRix.Global_Variables.FunctionSet.Message(this, "检查结果", "共检查：" + M_IDList.Length + "张 " + BillName + "\n    成功：" + SuccessNum.ToString() + " 张！\n    已存在明细：" + ExistNum.ToString() + " 张！\n\n如若修改，请重新进入保存！");
            }
            else if (Error_M_IDList.Count == 0)
            {
                // With no errors, the total comes from SelectCount, not from any list held here.
                FentaRix.Global_Variables.FunctionSet.Message(this, "检查结果", "共检查：" + Total + "张 " + BillName + "\n    成功：" + SuccessNum.ToString() + " 张！\n    已存在明细：" + ExistNum.ToString() + " 张！\n\n如若修改，请重新进入保存！");
            }
            else
            {
                string Error_M_IDList_Str = "";
                for (int i = 0; i < Error_M_IDList.Count; i++)
                {
                    // Error entries are numbered after the passed and existing ones. With 3 passed
                    // and 1 existing, the first error is numbered 5.
                    Error_M_IDList_Str = Error_M_IDList_Str + "    " + (i + SuccessNum + ExistNum + 1).ToString() + " 凭证号：" + Error_M_IDList[i] + "\n";
                    // Every failed ID is written to the work record with the same Error_Str.
                    FentaRix.Global_Variables.FunctionSet.Update_WorkRecord("单据验单", BillName + " 凭证号：" + Error_M_IDList[i], Error_Str);
                }
                FentaRix.Global_Variables.FunctionSet.Message(this, "检查结果", "共检查：" + Total + "张 " + BillName + "\n成功：" + SuccessNum.ToString() + " 张！\n已存在明细：" + ExistNum.ToString() + " 张！\n错误：" + Error_M_IDList.Count.ToString() + " 张！\n以下为验单错误的单据凭证号：\n" + Error_M_IDList_Str + "\n请重新保存，检查！如果重新保存出现该错误，请联系技术人员修改单据！");
            }
        }
        #endregion

        #region 子线程方法
        /// <summary>
        /// 验单PC版
        /// </summary>
        void Bill_Check_Thread(object arg)
        {
            try
            {
                SqlConnection Thread_SqlConn = new SqlConnection(FentaRix.Global_Variables.DataBaseConnection.Str_Route);
                Thread_SqlConn.Open();

                SqlCommand M_Update_Command = Thread_SqlConn.CreateCommand();
                M_Update_Command.CommandTimeout = 800;
                for (int i = 0; i < M_IDList.Length;)
                {
                    // The builder receives the current ID by ref and may replace it in M_IDList
                    // before the command runs, so later logging and error lists use the replaced
                    // ID. The flag passed in is the inverse of IsShowMessage.
                    M_Update_Command.CommandText = ExecuteSQL.BillSubmit_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, M_IDList[i], !IsShowMessage, ref M_IDList[i]);
                    try
                    {
                        M_Update_Command.ExecuteNonQuery();
                        SuccessNum = SuccessNum + 1;
                    }
                    catch (Exception ex)
                    {
                        // A duplicate-detail failure is matched by its message text anywhere in
                        // ex.ToString(), inner exceptions included, and counts as already
                        // existing, not as an error.
                        if (ex.ToString().Contains("该帐单明细已存在,不能重复生成"))
                        {
                            ExistNum++;
                        }
                        else if (Error_M_IDList.Contains(M_IDList[i]))
                        {
                            string e = ex.Message;
                            // When Error_RetSetSql accepts the message, the shared global
                            // connection is rebuilt from its own connection string. This thread
                            // keeps using its own Thread_SqlConn, which is not rebuilt.
                            if (FentaRix.Global_Variables.FunctionSet.Error_RetSetSql(e))
                            {
                                // Route stays empty if the old connection string cannot be read.
                                // In that case the new connection is built from an empty string
                                // and its Open failure is swallowed.
                                string Route = "";
                                try
                                {
                                    Route = FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString;
                                }
                                catch { }
                                try
                                {
                                    FentaRix.Global_Variables.DataBaseConnection.SqlConn.Close();
                                }
                                catch { }
                                try
                                {
                                    FentaRix.Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(Route);
                                    FentaRix.Global_Variables.DataBaseConnection.SqlConn.Open();
                                }
                                catch { }
                            }
                            FentaRix.Global_Variables.FunctionSet.Update_WorkRecord("单据验单", BillName + " 凭证号：" + M_IDList[i], ex.ToString());
                        }
                        else
                        {
                            // Only the text of the most recent new error is kept in Error_Str. The
                            // summary logs that one text against every failed ID.
                            Error_M_IDList.Add(M_IDList[i]);
                            Error_Str = ex.ToString();
                        }
                    }
                    // i is advanced before the progress call so the count shows finished vouchers.
                    // For example, after 2 of 8 the bar shows 25.
                    i++;
                    // The percentage uses M_IDList.Length but the label shows Total. The two
                    // numbers differ if Total is not the list length.
                    delay((int)((double)i / M_IDList.Length * 100), "正在验单第" + i + "张 共" + Total.ToString() + "张");
                }
                // Dialogs and SaveComplete touch views, so they run on the UI thread after the
                // loop ends.
                RunOnUiThread(() =>
                {
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch { }
                    // IsShowMessage is cleared before SaveComplete so whatever runs next sees it
                    // as false.
                    IsShowMessage = false;
                    SaveComplete(this, M_Main_ID, "");
                });
            }
            catch (Exception ex)
            {
                // Failures outside the per-voucher catch stop the whole batch, for example when
                // the connection cannot be opened. The counters keep whatever was reached.
                RunOnUiThread(() =>
                {
                    string e = ex.Message;
                    if (FentaRix.Global_Variables.FunctionSet.Error_RetSetSql(e))
                    {
                        string Route = FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString;
                        try
                        {
                            FentaRix.Global_Variables.DataBaseConnection.SqlConn.Close();
                        }
                        catch { }
                        try
                        {
                            FentaRix.Global_Variables.DataBaseConnection.SqlConn.Dispose();
                            FentaRix.Global_Variables.DataBaseConnection.SqlConn = null;
                        }
                        catch { }
                        try
                        {
                            FentaRix.Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(Route);
                            FentaRix.Global_Variables.DataBaseConnection.SqlConn.Open();
                        }
                        catch { }
                        // After a reconnect the raw error is replaced with a prompt to run the
                        // check again, because the batch did not finish.
                        e = "数据库连接已重新建立，请重新验单！";
                    }
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch { }
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, e, "验单出错", BillName + "检查出错", true);
                });
            }
        }

        /// <summary>
        /// 验单PDA版
        /// </summary>
        void Bill_Check_Thread_PDA(object arg)
        {
            try
            {
                // This version works on the handheld's local SQLite copy. It uses the row
                // definitions M_T_SqlRow and D_T_SqlRow that the server version does not take.
                SqliteConnection Thread_SqlConn = new SqliteConnection(FentaRix.Global_Variables.FunctionSet.Set_PCRoute());
                Thread_SqlConn.Open();

                SqliteCommand M_Update_Command = Thread_SqlConn.CreateCommand();
                M_Update_Command.CommandTimeout = 800;
                for (int i = 0; i < M_IDList.Length;)
                {
                    M_Update_Command.CommandText = ExecuteSQL.BillSubmit_Check_PDA(this, BillName, M_T_SqlRow, D_T_SqlRow, M_TableName, D_TableName, Bill_TypeID, M_IDList[i], !IsShowMessage, ref M_IDList[i]);
                    try
                    {
                        M_Update_Command.ExecuteNonQuery();
                        SuccessNum = SuccessNum + 1;
                    }
                    catch (Exception ex)
                    {
                        // Same duplicate-detail rule as the server version.
                        if (ex.ToString().Contains("该帐单明细已存在,不能重复生成"))
                        {
                            ExistNum++;
                        }
                        else if (Error_M_IDList.Contains(M_IDList[i]))
                        {
                            string e = ex.Message;
                            // The reconnect still targets the global SqlServer connection, not the
                            // SQLite one opened above.
                            if (FentaRix.Global_Variables.FunctionSet.Error_RetSetSql(e))
                            {
                                string Route = "";
                                try
                                {
                                    Route = FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString;
                                }
                                catch { }
                                try
                                {
                                    FentaRix.Global_Variables.DataBaseConnection.SqlConn.Close();
                                }
                                catch { }
                                try
                                {
                                    FentaRix.Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(Route);
                                    FentaRix.Global_Variables.DataBaseConnection.SqlConn.Open();
                                }
                                catch { }
                            }
                            FentaRix.Global_Variables.FunctionSet.Update_WorkRecord("单据验单", BillName + " 凭证号：" + M_IDList[i], ex.ToString());
                        }
                        else
                        {
                            Error_M_IDList.Add(M_IDList[i]);
                            Error_Str = ex.ToString();
                        }
                    }
                    i++;
                    delay((int)((double)i / M_IDList.Length * 100), "正在验单第" + i + "张 共" + Total.ToString() + "张");
                }
                RunOnUiThread(() =>
                {
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch { }
                    IsShowMessage = false;
                    SaveComplete(this, M_Main_ID, "");
                });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch { }
                    // Unlike the server version, the exception object itself is passed on and no
                    // reconnect is tried.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "验单出错", "验单出错：" + BillName, true);
                });
            }
        }
        #endregion

        #region 销售打印
        private void btnPrint_PC_Click(object sender, EventArgs e)
        {
            try
            {
                //提示框
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList.SetTitle(Android.Resource.String.DialogAlertTitle);
                ShowList.SetMessage("打印前先保存，\n是否继续打印？");
                ShowList.SetButton1("确定", (PrintPC_Click));
                ShowList.SetButton2("取消", delegate { ShowList.Dismiss(); });
                ShowList.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "打印出错", true);
            }
        }

        private void PrintPC_Click(object sender, EventArgs e)
        {
            try
            {
                // This local IsShowMessage hides the field of the same name, so both print calls
                // receive false whatever the field holds.
                bool IsShowMessage = false;
                string SeedID = "";
                string NewOrder = "";

                User_Dialog ShowList = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                ShowList.SetTitle(Android.Resource.String.DialogAlertTitle);
                ShowList.SetMessage("部分单据打印后会自动检查，\n是否继续打印？");
                // Confirm prints right away without checking. SeedID is still empty on this path.
                ShowList.SetButton1("确定", delegate
                {
                    Print_Bill_PC(this, IsShowMessage, SeedID, NewOrder);
                    // Both the server and the handheld print routines run, one after the other.
                    Print_Bill_PDA(this, IsShowMessage, PrintID, NewOrder);
                });
                ShowList.SetButton2("取消", delegate
                {
                    string NewBillIDValue = "";
                    // Cancel checks the bill first. A non-empty NewBillIDValue means the check
                    // produced a new ID, which then replaces PrintID before printing.
                    User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, PrintID, true, ref NewBillIDValue);
                    if (NewBillIDValue != "")
                    {
                        PrintID = NewBillIDValue;
                        // SeedID is the ID formatted for the column type. It is set only when the
                        // check returned a new ID.
                        SeedID = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }
                    Print_Bill_PC(this, IsShowMessage, SeedID, NewOrder);
                    Print_Bill_PDA(this, IsShowMessage, PrintID, NewOrder);
                });
                ShowList.SetCancelable(false);
                ShowList.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "打印出错", true);
            }
        }

        void btnPrint_PDA_Click(object sender, EventArgs e)
        {
            try
            {
                //提示框
                User_Dialog ShowList = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                ShowList.SetTitle(Android.Resource.String.DialogAlertTitle);
                ShowList.SetMessage("打印前先保存，\n是否继续打印？");
                ShowList.SetButton1("确定", (PrintPDA_Click));
                ShowList.SetButton2("取消", delegate { ShowList.Dismiss(); });
                ShowList.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "打印出错", true);
            }
        }

        private void PrintPDA_Click(object sender, EventArgs e)
        {
            DataTable M_SqlTable_PDA_PCID = new DataTable();
            DataTable D_SqlTable_PDA_PCID = new DataTable();
            // An empty SeedID skips the server query below, and the print then gets two empty
            // tables.
            string SeedID = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
            {
                // On the handheld the print tables come from PDA_PrintTable. If that is blank, the
                // name "PC_" + table name + "_ID" is used instead.
                string M_Table_PCID = M_SqlRow["PDA_PrintTable"].ToString();
                string D_Table_PCID = D_SqlRow["PDA_PrintTable"].ToString();
                if (string.IsNullOrWhiteSpace(M_Table_PCID))
                {
                    M_Table_PCID = "PC_" + M_TableName_CE + "_ID";
                }
                if (string.IsNullOrWhiteSpace(D_Table_PCID))
                {
                    D_Table_PCID = "PC_" + D_TableName_CE + "_ID";
                }
                string M_PrintSqlStr = "SELECT * FROM " + M_Table_PCID + " WHERE " + M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                string D_PrintSqlStr = "SELECT * FROM " + D_Table_PCID + " WHERE " + D_M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                M_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, M_PrintSqlStr, false, "", 60, false, true);
                D_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, D_PrintSqlStr, false, "", 60, false, true);
            }
            else
            {
                if (SeedID != "")
                {
                    string M_PrintSqlStr = "SELECT * FROM " + M_SqlRow["PC_PrintTable"].ToString() + " WHERE " + M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    string D_PrintSqlStr = "SELECT * FROM " + D_SqlRow["PC_PrintTable"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    M_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, M_PrintSqlStr, false, "", 60, false);
                    D_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, D_PrintSqlStr, false, "", 60, false);
                    // A null result from either server query means both tables are reloaded from
                    // the local SQLite copy.
                    if (M_SqlTable_PDA_PCID == null || D_SqlTable_PDA_PCID == null)
                    {
                        string M_Table_PCID = M_SqlRow["PDA_PrintTable"].ToString();
                        string D_Table_PCID = D_SqlRow["PDA_PrintTable"].ToString();
                        if (string.IsNullOrWhiteSpace(M_Table_PCID))
                        {
                            M_Table_PCID = "PC_" + M_TableName_CE + "_ID";
                        }
                        if (string.IsNullOrWhiteSpace(D_Table_PCID))
                        {
                            D_Table_PCID = "PC_" + D_TableName_CE + "_ID";
                        }
                        M_PrintSqlStr = "SELECT * FROM " + M_Table_PCID + " WHERE " + M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        D_PrintSqlStr = "SELECT * FROM " + D_Table_PCID + " WHERE " + D_M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        M_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, M_PrintSqlStr, false, "", 60, false, true);
                        D_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, D_PrintSqlStr, false, "", 60, false, true);
                    }
                }
            }

            // The tables may be empty but are never null here unless the SQLite fill itself
            // returns null.
            FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, M_SqlTable_PDA_PCID, D_SqlTable_PDA_PCID, D_GoodsID_ColumnName, PC_Print_BtnText);
        }

        void btnPrint_PDA_Main_Click(object sender, EventArgs e)
        {
            try
            {
                //提示框
                User_Dialog ShowList = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                ShowList.SetTitle(Android.Resource.String.DialogAlertTitle);
                ShowList.SetMessage("打印前先保存，\n是否继续打印？");
                ShowList.SetButton1("确定", (PrintPDA_Main_Click));
                ShowList.SetButton2("取消", delegate { ShowList.Dismiss(); });
                ShowList.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "打印出错", true);
            }
        }

        private void PrintPDA_Main_Click(object sender, EventArgs e)
        {
            DataTable M_SqlTable_PDA_PCID = new DataTable();
            DataTable D_SqlTable_PDA_PCID = new DataTable();
            string SeedID = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
            {
                string M_Table_PCID = M_SqlRow["PDA_PrintTable"].ToString();
                string D_Table_PCID = D_SqlRow["PDA_PrintTable"].ToString();
                if (string.IsNullOrWhiteSpace(M_Table_PCID))
                {
                    M_Table_PCID = "PC_" + M_TableName_CE + "_ID";
                }
                if (string.IsNullOrWhiteSpace(D_Table_PCID))
                {
                    D_Table_PCID = "PC_" + D_TableName_CE + "_ID";
                }
                // The handheld branch filters on M_Main_ID, while the server branch below filters
                // on PrintID.
                string M_PrintSqlStr = "SELECT * FROM " + M_Table_PCID + " WHERE " + M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                string D_PrintSqlStr = "SELECT * FROM " + D_Table_PCID + " WHERE " + D_M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                M_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, M_PrintSqlStr, false, "", 60, false, true);
                D_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, D_PrintSqlStr, false, "", 60, false, true);
            }
            else if (SeedID != "")
            {
                string M_PrintSqlStr = "SELECT * FROM " + M_SqlRow["PC_PrintTable"].ToString() + " WHERE " + M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                string D_PrintSqlStr = "SELECT * FROM " + D_SqlRow["PC_PrintTable"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                // The helper may rewrite both query strings for this bill before they run.
                User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr(this, BillName, ref M_PrintSqlStr, ref D_PrintSqlStr, PrintID);
                M_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, M_PrintSqlStr, false, "", 60, false);
                D_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, D_PrintSqlStr, false, "", 60, false);
                if (M_SqlTable_PDA_PCID == null || D_SqlTable_PDA_PCID == null)
                {
                    string M_Table_PCID = M_SqlRow["PDA_PrintTable"].ToString();
                    string D_Table_PCID = D_SqlRow["PDA_PrintTable"].ToString();
                    if (string.IsNullOrWhiteSpace(M_Table_PCID))
                    {
                        M_Table_PCID = "PC_" + M_TableName_CE + "_ID";
                    }
                    if (string.IsNullOrWhiteSpace(D_Table_PCID))
                    {
                        D_Table_PCID = "PC_" + D_TableName_CE + "_ID";
                    }
                    // The local fallback filters on M_Main_ID, not PrintID.
                    M_PrintSqlStr = "SELECT * FROM " + M_Table_PCID + " WHERE " + M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    D_PrintSqlStr = "SELECT * FROM " + D_Table_PCID + " WHERE " + D_M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    M_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, M_PrintSqlStr, false, "", 60, false, true);
                    D_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, D_PrintSqlStr, false, "", 60, false, true);
                }
                else if (M_SqlTable_PDA_PCID.Rows.Count > 0 && D_SqlTable_PDA_PCID.Rows.Count == 0)
                {
                    string D_Table_PCID = D_SqlRow["PDA_PrintTable_D"].ToString();
                    if (D_Table_PCID != "")
                    {
                        D_PrintSqlStr = "SELECT * FROM " + D_Table_PCID + " WHERE " + D_M_ID_ColumnName + " = " + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                        D_SqlTable_PDA_PCID = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Sqlite, D_PrintSqlStr, false, "", 60, false, true);
                    }
                }
            }

            // An empty button text is passed here, where the other print path passes
            // PC_Print_BtnText.
            FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, M_SqlTable_PDA_PCID, D_SqlTable_PDA_PCID, D_GoodsID_ColumnName, "");
        }

        void Prints_Click(object sender, EventArgs e)
        {
            try
            {
                // The saved printer choices set which items start ticked.
                bool[] PrintNumber_Check = FentaRix.Global_Variables.FunctionSet.Get_Printer_Select();
                string PC_Number_List = "";
                User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList_P.SetTitle("选择打印机");
                ShowList_P.SetListView_Multiselect(FentaRix.Global_Variables.CommonVariable.PrintNumberList, PrintNumber_Check, delegate (object ItemSender, EventArgs ItemArgs)
                {
                    if (ItemArgs is Android.Content.DialogClickEventArgs ClickArgs)
                    {
                        // Each ticked index is appended with a trailing comma. Ticking 0 and 2
                        // gives "0,2,". An item ticked twice is appended twice.
                        PC_Number_List = PC_Number_List + ClickArgs.Which + ",";
                    }
                });

                ShowList_P.SetButton1("确定", delegate
                {
                    // The list is the printers ticked now, as the dialog keeps them in ListItemChecked;
                    // it raises the handler above once, after this one, with no click arguments.
                    PC_Number_List = "";
                    for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
                    {
                        if (ShowList_P.ListItemChecked[i])
                        {
                            PC_Number_List = PC_Number_List + i + ",";
                        }
                    }
                    ShowList_P.Dismiss();
                    // The all-printers marker is set to "全部" before the selection list is saved.
                    FentaRix.Global_Variables.CommonVariable.Print_PC_PrintNumberAll = "全部";
                    FentaRix.Global_Variables.CommonVariable.Print_PC_PrintNumberList = PC_Number_List;
                    // The selection is stored so it is pre-ticked next time.
                    FentaRix.Global_Variables.FunctionSet.Save_Printer_Select(PC_Number_List);
                    if (FentaRix.Global_Variables.CommonVariable.Print_PC_PrintNumberAll == "" && FentaRix.Global_Variables.CommonVariable.Print_PC_PrintNumberList == "")
                    {
                        PrintBill_Click(null, null);
                        return;
                    }
                    PrintBill_Click(null, null);
                });
                ShowList_P.SetButton2("取消", delegate { ShowList_P.Dismiss(); });
                ShowList_P.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.Update_WorkRecord("单据打印(PC)", BillName, ex.ToString());
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "打印出错", true);
            }
        }

        /// <summary>
        /// Two dialogs are built. Cancel on the second one opens the first, and confirm on either
        /// starts the print.
        /// </summary>
        void PrintBill_Click(object sender, EventArgs e)
        {
            User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList_P.SetTitle(Android.Resource.String.DialogAlertTitle);
            ShowList_P.SetMessage(BillName + "打印前先保存，\n是否继续检查？");
            ShowList_P.SetButton1("确定", CheckSubmitPrint);

            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList.SetTitle(Android.Resource.String.DialogAlertTitle);
            ShowList.SetMessage(BillName + "部分单据如果已经验单，\n是否需要检查其他单据？");
            ShowList.SetButton1("确定", CheckSubmitPrint);
            ShowList.SetButton2("取消", delegate
            {
                ShowList_P.Show();
            });
            ShowList.Show();

            // This local function is shared by both confirm buttons.
            void CheckSubmitPrint(object seder, EventArgs args)
            {
                // Printing always runs under the SQLite progress wrapper, whichever database is in
                // use.
                FentaRix.Global_Variables.FunctionSet.Progress_Sqlite(this, true, BillName + "打印", "请稍后...", (PrintBill_Thread), null);
            }
        }

        void PrintBill_Thread(object arg)
        {
            Bill_Print(this);
        }
        #endregion
    }
}
