/*
 * Saves a newly entered bill from the in-memory header table M_DataTable and detail table
 * D_DataTable into the temporary _CE SQLite tables, then completes or forwards it. One
 * SqliteCommand on the shared connection carries the main steps: it settles a bill number and
 * header ID, deletes leftover temporary rows for that ID, inserts the header row from named
 * parameters, then inserts each detail row. Hooks in User_ChangeClass, FZ_Class and checkHandler
 * run between these steps and receive the same command. Afterwards old temporary rows are purged,
 * and either the PDA save completes or an update check decides whether Save_Order_UpData runs.
 * Errors reaching either outer handler are shown on progressDialog through RunOnUiThread.
 */
using System;
using System.Data;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using System.Collections.Generic;
using FentaRix;
using static FentaRix.Global_Variables;
using Mono.Data.Sqlite;
using XH_Bill;
namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        //新单保存
        private void SaveBillToDatabase(Activity pActivity)
        {
            // Catches failures before the header insert, such as number generation, the ID lookup,
            // the first deletes or the header column loop.
            try
            {
                // Main_DataTable keeps the header table object as it is now, so if
                // Save_PDA_MaterTable, which receives M_DataTable by ref, replaces that field, the
                // loop below still reads this object.
                DataTable Main_DataTable = M_DataTable;
                DataTable DTable = new DataTable();
                // DTable refers to the D_DataTable object itself, not a copy, so the index values
                // written into it later also appear in that table unless SavePDA_M_Last, which
                // takes DTable by ref, replaces it.
                DTable = D_DataTable;
                // M_Search collects column names and M_Ep_Column collects the matching @parameter
                // placeholders, both comma-separated.
                string MainTable_Insert_SQL = "";
                string M_Search = "";
                string M_Ep_Column = "";
                string BillNo_New = "";
                //单号存在 重抓
                if (Ctrl_Bill_Number != null)
                {
                    // A new number is fetched only when a bill-number control exists; otherwise
                    // BillNo_New stays empty, and that empty value is what gets bound at the
                    // bill-number parameter and used as the ID below.
                    BillNo_New = User_ChangeClass.NewOrderNo(pActivity, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, true);
                }
                // This single command is passed by ref to every hook, so parameters one step adds
                // can still be present when the next step runs.
                SqliteCommand SQLC_PDA = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);
                // An ID that is already set is kept; only an empty one is assigned here.
                if (M_Main_ID == "")
                {
                    // The comparison is trimmed and case-insensitive, so when the ID column is the
                    // bill-number column, the ID is simply the new bill number.
                    if ((M_ID_ColumnName.Trim().ToUpper() == M_BillNo_ColumnName.Trim().ToUpper()))
                        M_Main_ID = BillNo_New;
                    else
                    {
                        // A new numeric ID is taken as max+1 from the temporary header table. If
                        // the query fails, the ID stays "1"; on an empty table, ifnull turns the
                        // missing max into 0, so the ID is 1.
                        SQLC_PDA.CommandText = @" select ifnull(max(" + M_ID_ColumnName + @"),0)+1 from " + M_TableName_CE;
                        M_Main_ID = "1";
                        try
                        {
                            M_Main_ID = SQLC_PDA.ExecuteScalar().ToString();
                        }
                        catch
                        {
                        }
                    }
                }
                // 删除临时表
                SQLC_PDA.CommandText = @" delete from " + M_TableName_CE + @" where " + M_ID_ColumnName + @" = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                SQLC_PDA.ExecuteNonQuery();
                SQLC_PDA.CommandText = @" delete from " + D_TableName_CE + @" where " + D_M_ID_ColumnName + @" = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                SQLC_PDA.ExecuteNonQuery();

                //编码规则
                if (SizeColor_Privilege != null)
                {
                    // Any failure deleting size rows is ignored, so the save continues.
                    try
                    {
                        if (SizeColor_Privilege.SizeTableName_CE != "")
                        {
                            SQLC_PDA.CommandText = @" delete from " + SizeColor_Privilege.SizeTableName_CE + @" where " + SizeColor_Privilege.SizeMIDColumn + @" = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            SQLC_PDA.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                    }
                }

                // 单据属性保存
                User_ChangeClass.Save_PDA_MaterTable(pActivity, ref SQLC_PDA, BillName, ref M_CtrlList, ref M_DataTable, M_TableName_CE, D_TableName_CE);

                // 将 M_DataTable 保存进 表 M_TableName_CE
                for (int i = 0; i < Main_DataTable.Columns.Count; i++)
                {
                    // Skips binary columns and the row-number and label helper columns. Types are
                    // compared by Type.Name, which for List<byte> is "List`1", so any generic List
                    // column also matches.
                    if ((Main_DataTable.Columns[i].DataType).Name.ToUpper() != typeof(System.Collections.Generic.List<byte>).Name.ToUpper()
                        && (Main_DataTable.Columns[i].DataType).Name.ToUpper() != typeof(System.Byte[]).Name.ToUpper() && Main_DataTable.Columns[i].ColumnName.ToUpper() != CommonVariable.PDA_RowNum.ToUpper() && Main_DataTable.Columns[i].ColumnName.ToUpper() != Handheld_LayoutControl.Label.ToUpper())
                    {
                        // Placeholders strip Bill_TableName and "_CE" from the column name; for
                        // example, with Bill_TableName "Bill", column "BillQty_CE" becomes "@Qty".
                        if (M_Search == "")
                            M_Search = "" + Main_DataTable.Columns[i].ColumnName + "";
                        else
                            M_Search = M_Search + "," + Main_DataTable.Columns[i].ColumnName + "";
                        if (M_Ep_Column == "")
                            M_Ep_Column = "@" + Main_DataTable.Columns[i].ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") ?? "";
                        else
                            M_Ep_Column = M_Ep_Column + ",@" + Main_DataTable.Columns[i].ColumnName.Replace(Bill_TableName, "").Replace("_CE", "");

                        // Values come only from row 0, so the header table must hold at least one
                        // row, or the indexer throws into the outer handler.
                        FunctionSet.SetSqliteParameters(SQLC_PDA, Main_DataTable.Columns[i].ColumnName, (Main_DataTable.Columns[i].DataType).Name, Main_DataTable.Rows[0][i], BillName, false);
                    }
                }
                // The statement is only built here; several parameters are overwritten below
                // before it runs.
                MainTable_Insert_SQL = @"insert into " + M_TableName_CE + @"(" + M_Search + @") values (" + M_Ep_Column + @");";
                // Failures from here on are reported by the inner handler with its own message.
                try
                {
                    // 判断是否已经引用
                    if ((IsCheck_IsPDA && M_Main_ID != "" || IsNewBill && M_Main_ID != ""))
                    {
                        SQLC_PDA.CommandText = @" delete from " + M_TableName_CE + @" where " + M_ID_ColumnName + @" = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SQLC_PDA.ExecuteNonQuery();
                        SQLC_PDA.CommandText = @" delete from " + D_TableName_CE + @" where " + D_M_ID_ColumnName + @" = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SQLC_PDA.ExecuteNonQuery();
                        //编码规则
                        if (Global_Variables.Is_ColorSize && !string.IsNullOrWhiteSpace(SizeColor_Privilege.SizeTableName_CE))
                        {
                            SQLC_PDA.CommandText = @" delete from " + SizeColor_Privilege.SizeTableName_CE + @" where " + SizeColor_Privilege.SizeMIDColumn + @" = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            SQLC_PDA.ExecuteNonQuery();
                        }
                    }
                    SQLC_PDA.CommandText = MainTable_Insert_SQL;
                    // When the ID is a separate column, it is bound as Int64, either overwriting
                    // the parameter built from the header columns or adding it.
                    if (M_ID_ColumnName.ToUpper() != M_BillNo_ColumnName.ToUpper())
                    {
                        if (SQLC_PDA.Parameters.Contains("@" + M_ID_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""))
                            SQLC_PDA.Parameters["@" + M_ID_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""].Value = M_Main_ID;
                        else
                            SQLC_PDA.Parameters.Add("@" + M_ID_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + "", DbType.Int64).Value = M_Main_ID;
                    }

                    // The type and creator parameters must already exist from the header columns;
                    // if one is missing, the exception names the column and the whole save stops.
                    if (Bill_TypeColumnName != "")
                    {
                        if (!SQLC_PDA.Parameters.Contains("@" + Bill_TypeColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""))
                        {
                            throw new Exception(Bill_TypeColumnName + "不存在！");
                        }
                        SQLC_PDA.Parameters["@" + Bill_TypeColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""].Value = Bill_TypeID;
                    }
                    if (M_Creater_ColumnName != "")
                    {
                        if (!SQLC_PDA.Parameters.Contains("@" + M_Creater_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""))
                        {
                            throw new Exception(M_Creater_ColumnName + "不存在！");
                        }
                        SQLC_PDA.Parameters["@" + M_Creater_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""].Value = CommonVariable.OpenID;
                    }

                    // Expects the bill-number parameter to exist and binds the new number; when
                    // the ID is that column, M_Main_ID is set to the same value so the detail rows
                    // link to it.
                    if (M_BillNo_ColumnName != "")
                    {
                        SQLC_PDA.Parameters["@" + M_BillNo_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""].Value = BillNo_New;
                        if (M_ID_ColumnName.ToUpper() == M_BillNo_ColumnName.ToUpper())
                        {
                            M_Main_ID = BillNo_New;
                        }
                    }
                    SQLC_PDA.ExecuteNonQuery();

                    //单据属性保存(系统级)
                    User_ChangeClass.SavePDA_M_Last(pActivity, BillName, ref SQLC_PDA, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,M_ID_ColumnType), M_ID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, Main_DataTable, ref DTable, M_CtrlList);

                    // Reset so the detail column and placeholder lists can be rebuilt from
                    // DTable's columns.
                    MainTable_Insert_SQL = "";
                    M_Search = "";
                    M_Ep_Column = "";
                    //保存 DataTable 
                    for (int i = 0; i < DTable.Rows.Count; i++)
                    {
                        RunOnUiThread(() => { progressDialog.SetMessage("正在写入第" + (i + 1).ToString() + "行记录......"); });
                        // Parameters are cleared for each row so every row binds only its own
                        // values; this also drops the header parameters.
                        SQLC_PDA.Parameters.Clear();
                        for (int s = 0; s < DTable.Columns.Count; s++)
                        {
                            // Besides the header exclusions, the detail loop also skips the index
                            // and check-state helper columns.
                            if ((DTable.Columns[s].DataType).Name.ToUpper() != typeof(System.Collections.Generic.List<byte>).Name.ToUpper()
                                && (DTable.Columns[s].DataType).Name.ToUpper() != typeof(System.Byte[]).Name.ToUpper() && DTable.Columns[s].ColumnName.ToUpper() != CommonVariable.PDA_RowNum.ToUpper() && DTable.Columns[s].ColumnName.ToUpper() != Handheld_LayoutControl.IndexColumn.ToUpper() && DTable.Columns[s].ColumnName.ToUpper() != Handheld_LayoutControl.Check_State.ToUpper())
                            {
                                // The column list is built once on the first row and reused, since
                                // every row has the same columns.
                                if (i == 0)
                                {
                                    if (M_Search == "")
                                        M_Search = "" + DTable.Columns[s].ColumnName + "";
                                    else
                                        M_Search = M_Search + "," + DTable.Columns[s].ColumnName + "";
                                    if (M_Ep_Column == "")
                                        M_Ep_Column = "@" + DTable.Columns[s].ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") ?? "";
                                    else
                                        M_Ep_Column = M_Ep_Column + ",@" + DTable.Columns[s].ColumnName.Replace(Bill_TableName, "").Replace("_CE", "");
                                }
                                // Unlike the header loop, the stripped name is passed, so the
                                // parameter names match the placeholders.
                                FunctionSet.SetSqliteParameters(SQLC_PDA, DTable.Columns[s].ColumnName.Replace(Bill_TableName, "").Replace("_CE", ""), (DTable.Columns[s].DataType).Name, DTable.Rows[i][s], "", false);
                            }
                        }

                        //  子表数据插入语句
                        SQLC_PDA.CommandText = @"insert into " + D_TableName_CE + @"(" + M_Search + @") values (" + M_Ep_Column + @");";

                        // Overwrites the row's master-ID value with M_Main_ID, which needs that
                        // column among the saved detail columns.
                        if (D_M_ID_ColumnName != "")
                            SQLC_PDA.Parameters["@" + D_M_ID_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""].Value = M_Main_ID;
                        // Rows are numbered from 1 in table order, both in the insert and back in
                        // DTable, so later hooks see the same numbers; the third row (i = 2) gets
                        // 3.
                        if (DTable.Columns.Contains(D_Index_ColumnName) && D_Index_ColumnName != "")
                        {
                            SQLC_PDA.Parameters["@" + D_Index_ColumnName.Replace(Bill_TableName, "").Replace("_CE", "") + ""].Value = i + 1;
                            DTable.Rows[i][D_Index_ColumnName] = i + 1;
                        }

                        // Each row is inserted before its per-row hook runs, so the hook can rely
                        // on the row being present.
                        SQLC_PDA.ExecuteNonQuery();
                        //单据属性保存(系统级)
                        User_ChangeClass.SavePDA_D_OnRow(pActivity, BillName, ref SQLC_PDA, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, D_TableName_CE, Bill_TypeID,  Main_DataTable, DTable, i);
                    }
                    // Colour/size rows are written once, after all detail rows, under the settled
                    // ID.
                    FZ_Class.SaveColorSize_Insert(ref SQLC_PDA, ref SizeColor_Privilege, M_Main_ID);

                    //单据属性保存(系统级)
                    User_ChangeClass.SavePDA_D_Last(pActivity, BillName, ref SQLC_PDA, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID,  Main_DataTable, DTable);


                    // The post-save hook's errors are swallowed so they cannot undo a save that
                    // has already been written.
                    if (checkHandler != null)
                    {
                        try
                        {
                            checkHandler.Save_NewOrder_After(pActivity, ref SQLC_PDA, M_Main_ID, Main_DataTable, DTable, SizeColor_Privilege.GoodsSize_Table);
                        }
                        catch
                        {
                        }
                    }

                    #region MyRegion

                    // For a new bill in trial mode, the counter plus one is joined with the total
                    // by "||" (count 4 of 50 gives "5||50"), passed through SetPassWord twice, and
                    // written to three XML files in the Trial folder. Failures are ignored.
                    try
                    {
                        if (IsNewBill && Global_Variables.Struct_TrialVersion.IsTrial)
                        {
                            int xint = Global_Variables.Struct_TrialVersion.CurrentNumber + 1;
                            string xint1 = xint.ToString() + @"||" + Global_Variables.Struct_TrialVersion.ALLNumber.ToString();
                            xint1 = FunctionSet.SetPassWord(xint1, 963);
                            xint1 = FunctionSet.SetPassWord(xint1, 1357);
                            DataTable tempdt = new System.Data.DataTable();
                            tempdt.Columns.Add("NumText", typeof(String));
                            tempdt.Columns.Add("TrialContent", typeof(String));
                            tempdt.Rows.Add(new object[] { xint1, Global_Variables.Struct_TrialVersion.Trial_Remark });
                            FunctionSet.SaveXML(tempdt, "EncryptText", CommonVariable.Sdcard_Path + "/XH_Business/Trial");
                            FunctionSet.SaveXML(tempdt, "Trial1", CommonVariable.Sdcard_Path + "/XH_Business/Trial");
                            FunctionSet.SaveXML(tempdt, "Trial2", CommonVariable.Sdcard_Path + "/XH_Business/Trial");
                            // The in-memory counter rises only after all three writes succeed; if
                            // one throws, it keeps its old value.
                            Global_Variables.Struct_TrialVersion.CurrentNumber++;
                            tempdt.Dispose();
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    #region 清除无用数据 DTable

                    // Clears the row parameters before the purge and disposal.
                    SQLC_PDA.Parameters.Clear();
                    // Purges rows whose AtyClearTime is below CommonVariable.ClearTime from the
                    // header, detail and size temporary tables through FunctionSet rather than
                    // SQLC_PDA.
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None, "delete from " + M_TableName_CE + @" where AtyClearTime<" + CommonVariable.ClearTime + @"", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None, "delete from " + D_TableName_CE + @" where AtyClearTime<" + CommonVariable.ClearTime + @"", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None, "delete from " + D_TableName_CE + @" where AtyClearTime<" + CommonVariable.ClearTime + @"", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.None, "delete from " + SizeColor_Privilege.SizeTableName_CE + @" where AtyClearTime<" + CommonVariable.ClearTime + @"", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.None, "delete from " + SizeColor_Privilege.SizeTableName_CE + @" where AtyClearTime<" + CommonVariable.ClearTime + @"", false, 60, false, true);
                    #endregion

                    // Lets the handler drop its own temporary data once the bill is stored.
                    if (checkHandler != null)
                    {
                        checkHandler.Bill_TemporaryDel_Last(this, BillName, true);
                    }
                    // SQLC_PDA is not used after this point.
                    SQLC_PDA.Dispose();

                    FunctionSet.Record_Create_BillNumber(pActivity.PackageName, BillName, true);
                    // Set only after every step above has succeeded.
                    IsShowMessage = true;
                    //如果是PDA 则 保存成功
                    if (CommonVariable.System_IsPDA)
                        RunOnUiThread(() => { getbillData.SaveComplete(this); });
                    else
                    {
                        // 判断是否满足更新的条件
                        bool returnBol = true;
                        // The update check works on copies; if copying fails, it receives the
                        // empty tables created here.
                        DataTable xM_DataTable = new DataTable();
                        DataTable xD_DataTable = new DataTable();
                        try
                        {
                            xM_DataTable = Main_DataTable.Copy();
                            xD_DataTable = DTable.Copy();
                        }
                        catch
                        { }
                        // returnBol starts true, and the check may set it to false through its ref
                        // parameter.
                        User_ChangeClass.Save_Bill_Android_After_IsUpdate(pActivity, BillName, Bill_XMLID, M_Main_ID, D_GoodsID_ColumnName, xM_DataTable, xD_DataTable, true, ref returnBol, true);
                        if (returnBol)
                        {
                            // Code 2 is sent before forwarding; code 3 is sent when the check
                            // refuses the update.
                            RunOnUiThread(() => { getbillData.SenParameters(this, 2, ""); });
                            // Receives progressDialog and the SaveComplete and SaveCancel
                            // callbacks, so completion after forwarding is reported through those.
                            Save_Bill_FZ_Class.Save_Order_UpData(progressDialog, pActivity, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName, M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, SizeColor_Privilege, true, BillData_Column, false, SaveComplete, SaveCancel);
                            this.isReady = true;
                        }
                        else { RunOnUiThread(() => { getbillData.SenParameters(this, 3, ""); }); }
                    }
                }
                catch (Exception exSave)
                {
                    // The error text is posted first and the dismissal second, and the UI thread
                    // runs them in that order.
                    RunOnUiThread(() => { progressDialog.SetMessage("在逆向生成单据时出现错误:" + exSave.Message + ""); });
                    RunOnUiThread(() => { progressDialog.Dismiss(); });

                }
            }
            catch (Exception exOuter)
            {
                // Same reporting as the inner handler, with the general save-error message.
                RunOnUiThread(() => { progressDialog.SetMessage("保存单据时出现错误:" + exOuter.Message + ""); });
                RunOnUiThread(() => { progressDialog.Dismiss(); });
            }
        }
    }
}
