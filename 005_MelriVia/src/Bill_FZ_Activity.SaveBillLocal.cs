/*
 * Saves the bill on screen into the local SQLite tables. It settles a bill number and a master ID,
 * deletes any stored master, detail and size rows under that ID, then inserts the master row and
 * every detail row. The values come from parameters built from the DataTable columns. All of this
 * runs in one transaction, with hooks from User_ChangeClass, FZ_Class and billExtension between
 * the steps. After the commit it updates a trial counter, tidies rows by their Computer flag, and
 * then either closes the screen or passes copies of the tables on to an upload step. Work that
 * touches the dialog or the activity is posted through RunOnUiThread.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;
using Application = Android.App.Application;
using View = Android.Views.View;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// Reads M_DataTable row 0 as the master record and D_DataTable as the detail rows, and
        /// writes the resulting ID back into the M_Main_ID field. Ac is the activity used for UI
        /// calls and as the context handed to the hooks.
        /// </summary>
        private void SaveBill(Activity Ac)
        {
            // These three strings hold the bracketed column list, the matching "@name" list and
            // the finished INSERT statement. They are filled for the master table first, then
            // cleared and reused for the detail table.
            string Text_Insert_1 = "";
            string Text_Insert_2 = "";
            string Text_Insert_3 = "";
            string NewNo = "";
            // Declared outside the try so both catch blocks can roll it back. It is set to null
            // after a commit or rollback, which marks that no rollback is still due.
            SqliteTransaction SqliteTran = null;
            try
            {
                var MTable = M_DataTable;
                var DTable = D_DataTable;
                // A fresh number is asked for only when the bill-number control exists; otherwise
                // NewNo stays "" unless the next check fills it.
                if (Ctrl_Bill_Number != null)
                {
                    NewNo = User_ChangeClass.NewOrderNo(Ac, BillName, Bill_TypeID,
                        M_BillNo_ColumnName, M_TableName, M_TableName_CE);
                }

                // When AutoBillNumber is set but the master row holds a different bill number, the
                // row's value replaces the generated one. For example, AutoBillNumber "A001" with
                // a row value "B7" gives NewNo "B7".
                if (AutoBillNumber != "")
                {
                    if (MTable.Rows[0][M_BillNo_ColumnName].ToString() != AutoBillNumber)
                    {
                        NewNo = MTable.Rows[0][M_BillNo_ColumnName].ToString();
                    }
                }
                // One command object runs every statement below, so its Parameters collection
                // builds up across the master columns until it is cleared for the details.
                var Parameters_Source = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);
                // The deletes and inserts below run in one transaction, as in the sibling copy
                // (004 Bill_Activity.Save_NewOrder.cs), so a failing step leaves the earlier rows.
                SqliteTran = Global_Variables.DataBaseConnection.SqliteConn.BeginTransaction();
                Parameters_Source.Transaction = SqliteTran;
                #region Ú¬¢5ó˙■8
                // An empty M_Main_ID means the bill has no ID yet. One is found here before
                // anything is deleted or inserted.
                if (M_Main_ID == "")
                {
                    // The comparison ignores case and surrounding spaces. When the ID column is
                    // the bill-number column, the new number is also the ID.
                    if (M_ID_ColumnName.Trim().ToUpper() == M_BillNo_ColumnName.Trim().ToUpper())
                    {
                        M_Main_ID = NewNo;
                    }
                    else
                    {
                        // Otherwise the next ID after the largest existing one (1 on an empty
                        // table), as the check screen and the assembly bill take it. If the query
                        // fails the ID falls back to "0".
                        Parameters_Source.CommandText = "Select ifnull(max(" + M_ID_ColumnName + "),0)+1 From "
                                                        + M_TableName_CE;
                        M_Main_ID = "0";
                        try
                        {
                            // ExecuteScalar returns max+1. For example, a largest ID of 41 gives
                            // "42".
                            M_Main_ID = Parameters_Source.ExecuteScalar().ToString();
                        }
                        catch
                        {
                        }
                    }
                }
                #endregion
                #region úéÚ„π˘¡é
                // Deleting every stored row for this ID before inserting turns the save into a
                // replace, so re-saving an edited bill does not duplicate it. SetSqliteValue turns
                // the ID into a literal that suits M_ID_ColumnType.
                Parameters_Source.CommandText = "Delete from " + M_TableName_CE + " Where " + M_ID_ColumnName +
                                  " = " + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                Parameters_Source.ExecuteNonQuery();
                // Detail rows are matched on D_M_ID_ColumnName, the detail column that carries the
                // master ID.
                Parameters_Source.CommandText = "Delete from " + D_TableName_CE + " Where " + D_M_ID_ColumnName +
                                  " = " + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                Parameters_Source.ExecuteNonQuery();
                // Size rows are removed only when a size privilege object and a size table name
                // exist. An error here is swallowed so that it does not stop the save.
                if (SizeColor_Privilege != null)
                {
                    try
                    {
                        if (SizeColor_Privilege.SizeTableName_CE != "")
                        {
                            Parameters_Source.CommandText = "Delete from " + SizeColor_Privilege.SizeTableName_CE + " Where "
                                                            + SizeColor_Privilege.SizeMIDColumn + " = "
                                                            + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,
                                                                M_ID_ColumnType);
                            Parameters_Source.ExecuteNonQuery();
                        }
                    }
                    catch
                    {

                    }
                }

                #endregion
                // The command, control list and master table are passed by ref, so this hook can
                // add parameters or change them before the master columns are read below.
                User_ChangeClass.Save_PDA_MaterTable(Ac, ref Parameters_Source, BillName, ref M_CtrlList, ref M_DataTable, M_TableName_CE, D_TableName_CE);
                // Every master column is kept except byte[] or image types, a column named
                // PARAMETER and the PDA row-number column, all compared without case. Each kept
                // column adds "[Name]", "@Name" with brackets removed, and a parameter filled from
                // row 0. Columns BillNo and Qty give "[BillNo],[Qty]" and "@BillNo,@Qty".
                for (int i = 0; i < MTable.Columns.Count; i++)
                {
                    if (MTable.Columns[i].DataType.Name.ToUpper() != "BYTE[]".ToUpper()
                        && MTable.Columns[i].DataType.Name.ToUpper() != "IMAGE".ToUpper()
                        && MTable.Columns[i].ColumnName.ToUpper() != "PARAMETER".ToUpper()
                        && MTable.Columns[i].ColumnName.ToUpper() != FentaRix.Global_Variables.CommonVariable.PDA_RowNum.ToUpper())
                    {
                        if (Text_Insert_1 == "")
                        {
                            Text_Insert_1 = "[" + MTable.Columns[i].ColumnName + "]";
                        }
                        else
                        {
                            Text_Insert_1 = Text_Insert_1 + ",[" + MTable.Columns[i].ColumnName + "]";
                        }

                        if (Text_Insert_2 == "")
                        {
                            Text_Insert_2 = "@" + MTable.Columns[i].ColumnName.Replace("[", "").Replace("]", "");
                        }
                        else
                        {
                            Text_Insert_2 = Text_Insert_2 + "," + "@" +
                                            MTable.Columns[i].ColumnName.Replace("[", "").Replace("]", "");
                        }

                        Global_Variables.FunctionSet.SetSqliteParameters(Parameters_Source,
                            MTable.Columns[i].ColumnName.Replace("[", "").Replace("]", ""), MTable.Columns[i].DataType.Name, MTable.Rows[0][i], BillName);
                    }
                }

                Text_Insert_3 = "INSERT INTO " + M_TableName_CE + "(" + Text_Insert_1 +
                                ") VALUES(" + Text_Insert_2 + ")";

                string NewNo_1 = NewNo;
                var DTable1 = DTable;
                try
                {
                    // && binds tighter than ||, so this reads (IsCheck_IsPDA and an ID is set) or
                    // (IsNewBill and an ID is set).
                    if (IsCheck_IsPDA && M_Main_ID != "" || IsNewBill && M_Main_ID != "")
                    {
                        Parameters_Source.CommandText = "Delete From " + M_TableName_CE + " Where " + M_ID_ColumnName +
                                          " = " + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        Parameters_Source.ExecuteNonQuery();
                        Parameters_Source.CommandText = "Delete From " + D_TableName_CE + " Where " + D_M_ID_ColumnName +
                                          " = " + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        Parameters_Source.ExecuteNonQuery();
                        // This size delete needs both the Is_ColorSize switch and a non-blank size
                        // table name.
                        if (FentaRix.Global_Variables.Is_ColorSize && !string.IsNullOrWhiteSpace(SizeColor_Privilege.SizeTableName_CE))
                        {
                            Parameters_Source.CommandText = "Delete from " + SizeColor_Privilege.SizeTableName_CE + " Where "
                                            + SizeColor_Privilege.SizeMIDColumn + " = "
                                            + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,
                                                M_ID_ColumnType);
                            Parameters_Source.ExecuteNonQuery();
                        }
                    }

                    // The INSERT reuses the parameters from the column loop. The values assigned
                    // next replace the row's values for the bill number, ID, type and creator.
                    Parameters_Source.CommandText = Text_Insert_3;
                    // The bill-number parameter takes NewNo_1. When the ID column is the
                    // bill-number column, M_Main_ID follows it so the detail rows link to the same
                    // value.
                    if (M_BillNo_ColumnName != "")
                    {
                        Parameters_Source.Parameters["@" + M_BillNo_ColumnName.Replace("[", "").Replace("]", "")].Value = NewNo_1;
                        if (M_ID_ColumnName.ToUpper() == M_BillNo_ColumnName.ToUpper())
                        {
                            M_Main_ID = NewNo_1;
                        }
                    }

                    // The ID parameter is either overwritten or, when the column loop did not
                    // produce it, added as a string, so the master row always gets M_Main_ID.
                    if (M_ID_ColumnName.ToUpper() != M_BillNo_ColumnName.ToUpper())
                    {
                        if (Parameters_Source.Parameters.Contains("@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")))
                        {
                            Parameters_Source.Parameters["@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = M_Main_ID;
                        }
                        else
                        {
                            Parameters_Source.Parameters.Add(
                                "@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), System.Data.DbType.String)
                                .Value = M_Main_ID;
                        }

                    }

                    // A configured bill-type column must be among the parameters. Otherwise the
                    // exception, which names the column, reaches the inner catch and the
                    // transaction is rolled back. When present, it gets Bill_TypeID.
                    if (Bill_TypeColumnName != "")
                    {
                        if (!Parameters_Source.Parameters.Contains("@" + Bill_TypeColumnName.Replace("[", "").Replace("]", "")))
                        {

                            throw new Exception("--«5÷„á.πˆ‡˘míù](" + Bill_TypeColumnName + ").áé˙Sπé˛¡Ú¬¢í°“õ");
                        }
                        else
                        {
                            Parameters_Source.Parameters["@" + Bill_TypeColumnName.Replace("[", "").Replace("]", "")].Value = Bill_TypeID;
                        }

                    }

                    // The creator column follows the same rule and receives the current OpenID.
                    if (M_Creater_ColumnName != "")
                    {
                        if (!Parameters_Source.Parameters.Contains("@" + M_Creater_ColumnName.Replace("[", "").Replace("]", "")))
                        {

                            throw new Exception("--«5÷„á.πˆ‡˘míù](" + M_Creater_ColumnName + ").áé˙SπéúÂÿ[Ú¬¢í°“õ");
                        }
                        else
                        {
                            Parameters_Source.Parameters[
                                    "@" + M_Creater_ColumnName.Replace("[", "").Replace("]", "")]
                                .Value = Global_Variables.CommonVariable.OpenID;
                        }

                    }

                    Parameters_Source.ExecuteNonQuery();
                    // This hook runs after the master insert. It gets the detail table by ref, so
                    // the loop below works on whatever DTable1 holds after it returns.
                    User_ChangeClass.SavePDA_M_Last(Ac, BillName, ref Parameters_Source,
                            Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName,
                            M_TableName_CE, D_TableName_CE, Bill_TypeID, MTable, ref DTable1,
                            M_CtrlList);
                    // The lists are cleared so the detail INSERT starts from an empty column list.
                    Text_Insert_1 = "";
                    Text_Insert_2 = "";
                    Text_Insert_3 = "";
                    // Each detail row posts a progress message with a 1-based row number to the
                    // dialog, then is inserted with its own parameter set.
                    for (int i = 0; i < DTable1.Rows.Count; i++)
                    {
                        Ac.RunOnUiThread(() =>
                        {
                            UShowDialog.SetMessage("’éúˆ’ˆ–,µ,(’˙$Â&Ù" + (i + 1).ToString() + "π˘,");

                        });
                        // Clearing the parameters drops the master values and the previous row's
                        // values. Unlike the master, a column named PARAMETER is not skipped here.
                        Parameters_Source.Parameters.Clear();
                        for (int j = 0; j < DTable1.Columns.Count; j++)
                        {
                            if (DTable1.Columns[j].DataType.Name.ToUpper() != "BYTE[]".ToUpper()
                                && DTable1.Columns[j].DataType.Name.ToUpper() != "IMAGE".ToUpper()
                                && DTable1.Columns[j].ColumnName.ToUpper() != FentaRix.Global_Variables.CommonVariable.PDA_RowNum.ToUpper())
                            {
                                // The column and parameter lists are built only for row 0 and
                                // reused for later rows, since every row has the same columns.
                                // Parameters are still rebuilt for each row.
                                if (i == 0)
                                {
                                    if (Text_Insert_1 == "")
                                    {
                                        Text_Insert_1 = "[" + DTable1.Columns[j].ColumnName + "]";
                                    }
                                    else
                                    {
                                        Text_Insert_1 = Text_Insert_1 + ",[" + DTable1.Columns[j].ColumnName + "]";
                                    }

                                    if (Text_Insert_2 == "")
                                    {
                                        Text_Insert_2 = "@" +
                                                        DTable1.Columns[j].ColumnName.Replace("[", "")
                                                            .Replace("]", "");
                                    }
                                    else
                                    {
                                        Text_Insert_2 = Text_Insert_2 + "," + "@" +
                                                        DTable1.Columns[j].ColumnName.Replace("[", "")
                                                            .Replace("]", "");
                                    }


                                }

                                Global_Variables.FunctionSet.SetSqliteParameters(Parameters_Source,
                                    DTable1.Columns[j].ColumnName.Replace("[", "").Replace("]", ""),
                                    DTable1.Columns[j].DataType.Name,
                                    DTable1.Rows[i][j], "");
                            }
                        }

                        Text_Insert_3 = "INSERT INTO " + D_TableName_CE + "(" + Text_Insert_1 +
                                        ") VALUES(" + Text_Insert_2 + ")";

                        Parameters_Source.CommandText = Text_Insert_3;
                        // The link column is set to M_Main_ID, which ties each detail row to the
                        // master just inserted.
                        if (D_M_ID_ColumnName != "")
                        {
                            Parameters_Source.Parameters[
                                    "@" + D_M_ID_ColumnName.Replace("[", "").Replace("]", "")]
                                .Value =
                                M_Main_ID;
                        }

                        // The index column is renumbered from 1 in table order and written back
                        // into DTable1, so the later hooks see the same numbers. Three rows get 1,
                        // 2 and 3.
                        if (DTable1.Columns.Contains(D_Index_ColumnName) && D_Index_ColumnName != "")
                        {
                            Parameters_Source.Parameters[
                                    "@" + D_Index_ColumnName.Replace("[", "").Replace("]", "")]
                                .Value = i + 1;
                            DTable1.Rows[i][D_Index_ColumnName] = i + 1;
                        }

                        Parameters_Source.ExecuteNonQuery();
                        // This per-row hook runs after each detail insert, with the row index i.
                        User_ChangeClass.SavePDA_D_OnRow(Ac, BillName, ref Parameters_Source,
                            Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                            M_ID_ColumnName,
                            D_TableName_CE, Bill_TypeID, MTable, DTable1, i);
                    }


                    // Size and colour rows are inserted after all detail rows, still inside the
                    // transaction, followed by the closing detail hook.
                    FZ_Class.SaveColorSize_Insert(ref Parameters_Source,ref SizeColor_Privilege, M_Main_ID);
                    User_ChangeClass.SavePDA_D_Last(Ac, BillName, ref Parameters_Source,
                      Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName,
                      M_TableName_CE, D_TableName_CE, Bill_TypeID, MTable, DTable1);
                    // Errors from the extension's after-save step are swallowed, so they cannot
                    // stop the commit.
                    if (billExtension != null)
                    {
                        try
                        {
                            billExtension.Save_NewOrder_After(Ac, ref Parameters_Source, M_Main_ID, MTable, DTable1, SizeColor_Privilege.GoodsSize_Table);
                        }
                        catch
                        {
                        }
                    }
                    // After the commit, SqliteTran and the command's transaction are cleared, so a
                    // later error in the inner catch skips the rollback and the saved bill stays.
                    SqliteTran.Commit();
                    SqliteTran = null;
                    Parameters_Source.Transaction = null;
                    try
                    {
                        #region ç˝¿ã
                        // For a new bill in trial mode, the next count and the total are joined as
                        // "count-total" (CurrentNumber 4 and ALLNumber 20 give "5-20"). That text
                        // goes through SetPassWord twice and is written as XML to three folders
                        // under Sdcard_Path. Only then is the in-memory count raised. Any failure
                        // is ignored.
                        if (IsNewBill && Global_Variables.Struct_TrialVersion.IsTrial)
                        {
                            int KeyID = Global_Variables.Struct_TrialVersion.CurrentNumber + 1;
                            var PassSource = KeyID.ToString() + "-" +
                                         Global_Variables.Struct_TrialVersion.ALLNumber.ToString();
                            PassSource = Global_Variables.FunctionSet.SetPassWord(PassSource, 963);
                            PassSource = Global_Variables.FunctionSet.SetPassWord(PassSource, 1357);
                            DataTable DT = new DataTable();
                            DT.Columns.Add("Pass", typeof (string));
                            DT.Columns.Add("Remark", typeof (string));
                            DT.Rows.Add(PassSource, Global_Variables.Struct_TrialVersion.Trial_Remark);
                            Global_Variables.FunctionSet.SaveXML(DT, "SoftWare_Trial",
                                Global_Variables.CommonVariable.Sdcard_Path + "SoftWare_Trial\\");
                            Global_Variables.FunctionSet.SaveXML(DT, "SoftWare_Trial",
                                Global_Variables.CommonVariable.Sdcard_Path + "SoftWare_Other\\");
                            Global_Variables.FunctionSet.SaveXML(DT, "SoftWare_Trial",
                                Global_Variables.CommonVariable.Sdcard_Path + "TestPDA_Trial\\");
                            Global_Variables.Struct_TrialVersion.CurrentNumber++;

                            DT.Dispose();
                        }
                        #endregion
                    }
                    catch
                    {
                    }

                    // These four statements run through Sqlite_ExecuteNonQuery on an Auto
                    // connection, outside the committed transaction. Detail and size rows whose
                    // master has Computer='1' are deleted, and those under a master with
                    // Computer='0' get Computer='0'. No ID filter is used, so they touch every
                    // bill in those tables.
                    Parameters_Source.Parameters.Clear();
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Auto,
                        "Delete FROM " + D_TableName_CE + " Where " +
                        " Exists(Select Computer From " + M_TableName_CE + " Where (1>0) AND " +
                        M_TableName_CE + "." + M_ID_ColumnName + "=" + D_TableName_CE + "." + D_M_ID_ColumnName +
                        " AND Computer='1')");
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Auto,
                          "Update " + D_TableName_CE + " set Computer ='0' Where (1>0) AND " +
                        " Exists(Select Computer From " + M_TableName_CE + " Where (1>0) AND " +
                        M_TableName_CE + "." + M_ID_ColumnName + "=" + D_TableName_CE + "." + D_M_ID_ColumnName +
                        " AND Computer='0')");
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Auto,
                        "Delete FROM " + SizeColor_Privilege.SizeTableName_CE + " Where " +
                        " Exists(Select Computer From " + M_TableName_CE + " Where (1>0) AND " +
                        M_TableName_CE + "." + M_ID_ColumnName + "=" + SizeColor_Privilege.SizeTableName_CE + "." + SizeColor_Privilege.SizeMIDColumn +
                        " AND Computer='1')");
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Auto,
                          "Update " + SizeColor_Privilege.SizeTableName_CE + " set Computer ='0' Where (1>0) AND " +
                        " Exists(Select Computer From " + M_TableName_CE + " Where (1>0) AND " +
                        M_TableName_CE + "." + M_ID_ColumnName + "=" + SizeColor_Privilege.SizeTableName_CE + "." + SizeColor_Privilege.SizeMIDColumn +
                        " AND Computer='0')");

                    if (billExtension != null)
                    {
                        // This extension call runs after the data is stored, with true as its last
                        // argument.
                        billExtension.Bill_TemporaryDel_Last(this, BillName, true);
                    }

                    // The command is disposed here, and nothing later uses it.
                    Parameters_Source.Dispose();
                    Global_Variables.FunctionSet.Record_Create_BillNumber(Ac.PackageName, BillName, false);
                    if (Global_Variables.CommonVariable.System_IsPDA)
                    {
                        Ac.RunOnUiThread(() =>
                              {
                                // As in the sibling copy (004 Bill_Activity.Save_NewOrder.cs), the PDA save ends by closing the
                                // progress dialog and the screen.
                                if (UShowDialog != null)
                                {
                                    UShowDialog.CloseDialog();
                                }
                                Finish();
                              });
                    }
                    else {
                        // IsUpdate starts true and the follow-up call can clear it through ref.
                        // The tables are copied so that call works on snapshots; if a copy fails,
                        // an empty table is passed.
                        bool IsUpdate = true;
                        var MTabData1 = new DataTable(); var DTabData1 = new DataTable();
                        try
                        {
                            MTabData1 = MTable.Copy();
                            DTabData1 = DTable1.Copy();
                        }
                        catch
                        {

                        }
                        User_ChangeClass.Save_Bill_Android_After_IsUpdate(Ac, BillName, Bill_XMLID, M_Main_ID,
                                   D_GoodsID_ColumnName, MTabData1, DTabData1, false, ref IsUpdate, true);
                        // When the update is still wanted, the dialog shows a completion text and
                        // Save_Order_UpData continues with the saved ID. It reports back through
                        // SaveComplete or SaveCancel. isFirstLoad is set so the screen reloads.
                        if (IsUpdate)
                        {
                            Ac.RunOnUiThread(() =>
                            {
                                UShowDialog.SetMessage("已完成...");
                            });
                            Save_Bill_FZ_Class.Save_Order_UpData(UShowDialog, Ac, Bill_XMLID,BillName, Bill_TypeID,
                                Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE,
                                D_TableName_CE, M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName,
                                D_ID_ColumnName, D_Index_ColumnName, M_Insert_ColumnList, D_Insert_ColumnList,
                                MasterEnabled, DetailEnabled, SizeColor_Privilege, true, BillData_Column, false,
                                new CompleteHandlers(SaveComplete), new CompleteHandlers(SaveCancel));
                            isFirstLoad = true;
                        }
                        else
                        {
                            // When no update is wanted, the dialog and the activity are closed as
                            // in the PDA branch.
                            Ac.RunOnUiThread(() =>
                            {
                                // As in the sibling copy (004 Bill_Activity.Save_NewOrder.cs), the PDA save ends by closing the
                                // progress dialog and the screen.
                                if (UShowDialog != null)
                                {
                                    UShowDialog.CloseDialog();
                                }
                                Finish();
                            });
                        }
                    }
                }
                catch (Exception er)
                {
                    // The rollback happens only if the commit has not run. Errors after the commit
                    // are just reported, and the stored bill stays. The message is shown as a save
                    // failure.
                    if (SqliteTran != null)
                    {
                        SqliteTran.Rollback();
                        SqliteTran = null;
                    }
                    Ac.RunOnUiThread(() =>
                    {
                        if (UShowDialog != null)
                        {
                            UShowDialog.CloseDialog();
                        }
                        Global_Variables.FunctionSet.MessgeError(this, er, "保存失败", "", BillName, true);
                    });
                }


            }
            catch (Exception er)
            {
                // This outer catch handles failures outside the inner try, such as getting the
                // number, starting the transaction, the first deletes or building the master
                // parameters.
                if (SqliteTran != null)
                {
                    SqliteTran.Rollback();
                }
                Ac.RunOnUiThread(() =>
                {
                    if (UShowDialog != null)
                    {
                        UShowDialog.CloseDialog();
                    }
                    Global_Variables.FunctionSet.MessgeError(this, er, "保存失败", "", BillName, true);
                });
            }
        }
    }
}
