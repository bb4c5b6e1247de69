/*
 * Saves the bill being checked into the local SQLite tables: one master row, one row per detail
 * line and, when SN_Privilege.SN_Type is 1, one row per serial number of each detail line. It
 * settles the bill's main ID, deletes whatever is already stored under that ID, then builds INSERT
 * statements from the DataTable columns on a single shared SqliteCommand whose parameters are
 * cleared between tables. Hooks on User_ChangeClass, SN_ChangeClass and billCheckHandler run at
 * fixed points and receive that same command by ref, so they can change its text or parameters
 * before it runs. Afterwards it purges rows with RowState 2 and records the bill number. It then
 * either shows a toast on PDA builds or passes copies of the tables on to the upload step.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System.Data;
using Mono.Data.Sqlite;

using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// All screen work here is posted through RunOnUiThread, so the method can run off the UI
        /// thread while progressDialog shows progress.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveBillWithSerialNumbers(Activity e)
        {
            try
            {
                // These locals point at the same tables as the fields. Save_PDA_MaterTable gets
                // M_DataTable by ref, so if it assigns a new table, MasterTable still refers to
                // the old one.
                DataTable MasterTable = this.M_DataTable;
                DataTable DTable = this.D_DataTable;
                string IDColumn_List = "", ParameterList = "", InsertSql = "";
                string M_BillNo_Value = "";

                // A new bill number is generated only when a bill number control exists. Otherwise
                // M_BillNo_Value stays "" and that empty string is later written into the
                // bill-number parameter.
                if (this.Ctrl_Bill_Number != null)
                {
                    M_BillNo_Value = XH_Bill.User_ChangeClass.NewOrderNo(e, this.BillName,
                      Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null);
                }

                SqliteCommand SaveCommand = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);

                // An empty M_Main_ID means the bill has no ID yet. When the ID column and the
                // bill-number column are the same (trimmed, case-insensitive), the new bill number
                // also serves as the ID.
                if (M_Main_ID == "")
                {
                    if (M_ID_ColumnName.Trim().ToUpper() == M_BillNo_ColumnName.Trim().ToUpper())
                    {
                        M_Main_ID = M_BillNo_Value;
                    }
                    else
                    {
                        // This gets the ID for a new bill from the local table: one more than
                        // the highest ID of all its rows.
                        SaveCommand.CommandText = "select ifnull(max(" + M_ID_ColumnName + "),0)+1 from " + M_TableName_CE;

                        // This "0" is the fallback when the max query throws, for example when the
                        // table is missing.
                        M_Main_ID = "0";

                        try
                        {
                            // With stored IDs 3 and 7 the query returns 8. On an empty table,
                            // ifnull turns the null max into 0, so it returns 1.
                            M_Main_ID = SaveCommand.ExecuteScalar().ToString();
                        }
                        catch { }
                    }
                }

                // Clearing the master and detail rows under this ID first makes a re-save replace
                // the stored bill instead of duplicating it. The ID is turned into a SQL literal
                // by SetSqliteValue according to M_ID_ColumnType.
                SaveCommand.CommandText = "delete from " + M_TableName_CE + " where " + M_ID_ColumnName + "="
                                  + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                SaveCommand.ExecuteNonQuery();
                SaveCommand.CommandText = "delete from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "="
                                  + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                SaveCommand.ExecuteNonQuery();

                // Failures while deleting serial rows are swallowed, so a missing serial table
                // does not stop the save.
                if (SN_Privilege != null)
                {
                    try
                    {
                        if (SN_Privilege.SN_TableName_CE != "")
                        {
                            SaveCommand.CommandText = "delete from " + SN_Privilege.SN_TableName_CE + " where " + SN_Privilege.MID_Column + "="
                                           + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            SaveCommand.ExecuteNonQuery();
                        }
                    }
                    catch { }
                }
                // This hook runs before the master insert is built and gets the command, the
                // control list and the master table by ref.
                XH_Bill.User_ChangeClass.Save_PDA_MaterTable(e, ref SaveCommand, this.BillName, ref this.M_CtrlList, ref this.M_DataTable, M_TableName_CE, D_TableName_CE);

                // Column names, parameter names and values all come from the first master row. A
                // master table with no rows throws here, and the outer catch handles it.
                for (int j = 0; j < MasterTable.Columns.Count; j++)
                {
                    // Guid and byte[] columns, and the BillData and RowNumber columns, are
                    // compared case-insensitively and skipped, so the insert gives them no value.
                    if (MasterTable.Columns[j].DataType.Name.ToUpper() == "Guid".ToUpper()) continue;
                    if (MasterTable.Columns[j].DataType.Name.ToUpper() == "Byte[]".ToUpper()) continue;
                    if (MasterTable.Columns[j].ColumnName.ToUpper() == "BillData".ToUpper()) continue;
                    if (MasterTable.Columns[j].ColumnName.ToUpper() == "RowNumber".ToUpper()) continue;

                    if (IDColumn_List == "")
                    {
                        IDColumn_List = "(" + MasterTable.Columns[j].ColumnName + ",";
                    }
                    else
                    {
                        IDColumn_List = IDColumn_List + MasterTable.Columns[j].ColumnName + ",";
                    }
                    if (ParameterList == "")
                    {
                        // Square brackets are stripped only from the parameter name. A column
                        // [Qty] stays [Qty] in the column list but binds as @Qty.
                        ParameterList = "@" + MasterTable.Columns[j].ColumnName.Replace("[", "").Replace("]", "");
                    }
                    else
                    {
                        ParameterList += ",@" + MasterTable.Columns[j].ColumnName.Replace("[", "").Replace("]", "");
                    }

                    Global_Variables.FunctionSet.SetSqliteParameters(SaveCommand,
                        MasterTable.Columns[j].ColumnName.Replace("[", "").Replace("]", ""), MasterTable.Columns[j].DataType.Name, MasterTable.Rows[0][j]
                       , BillName, false);
                }

                // Example: with columns Name and [Qty], the list "(Name,[Qty]," gets PDA_RowNum
                // and ")" appended, and the values become "@Name,@Qty,0", so PDA_RowNum is stored
                // as 0.
                InsertSql = "insert into " + M_TableName_CE
                                    + IDColumn_List + CommonVariable.PDA_RowNum + ")"
                                    + " values(" + ParameterList + ",0"
                                    + ")";

                try
                {
                    // && binds tighter than ||, so this reads (IsCheck_IsPDA and an ID is set) or
                    // (IsNewBill and an ID is set).
                    if (this.IsCheck_IsPDA && M_Main_ID != "" || this.IsNewBill && M_Main_ID != "")
                    {
                        SaveCommand.CommandText = "delete from " + M_TableName_CE + " where " + M_ID_ColumnName + "="
                            + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SaveCommand.ExecuteNonQuery();

                        SaveCommand.CommandText = "delete from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "="
                                          + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SaveCommand.ExecuteNonQuery();

                        // Serial rows are deleted here only for serial type 1 with a non-blank
                        // serial table name.
                        if ((this.SN_Privilege.SN_Type == 1) && !string.IsNullOrWhiteSpace(this.SN_Privilege.SN_TableName_CE))
                        {
                            SaveCommand.CommandText = "delete from " + this.SN_Privilege.SN_TableName_CE + " where " + this.SN_Privilege.MID_Column + "="
                                                + FunctionSet.SetSqliteValue(this.M_Main_ID, M_ID_ColumnType);
                            SaveCommand.ExecuteNonQuery();
                        }
                    }

                    //然后建立
                    SaveCommand.CommandText = InsertSql;

                    // When the ID is separate from the bill number, the ID parameter is
                    // overwritten with M_Main_ID. It is added as Int64 if the column loop did not
                    // create it, for example when the master table lacks that column.
                    if (M_ID_ColumnName.ToUpper() != M_BillNo_ColumnName.ToUpper())
                    {
                        if (SaveCommand.Parameters.Contains("@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")))
                        {
                            SaveCommand.Parameters["@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = this.M_Main_ID;
                        }
                        else
                        {
                            SaveCommand.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), DbType.Int64).Value = this.M_Main_ID;
                        }
                    }

                    // The bill-type and creator columns must already have parameters from the
                    // column loop. Otherwise an exception goes to the inner catch before the
                    // insert runs, although the earlier deletes have already happened.
                    if (Bill_TypeColumnName != "")
                    {
                        if (SaveCommand.Parameters.Contains("@" + Bill_TypeColumnName.Replace("[", "").Replace("]", "")) == false)
                        {
                            throw new Exception(Bill_TypeColumnName + "尚存");
                        }
                        else
                        {
                            SaveCommand.Parameters["@" + Bill_TypeColumnName.Replace("[", "").Replace("]", "")].Value = Bill_TypeID;
                        }
                    }

                    if (M_Creater_ColumnName != "")
                    {
                        if (SaveCommand.Parameters.Contains("@" + M_Creater_ColumnName.Replace("[", "").Replace("]", "")) == false)
                        {
                            throw new Exception(M_Creater_ColumnName + "尚存");
                        }
                        else
                        {
                            // The creator column always receives CommonVariable.OpenID, not the
                            // value held in the master row.
                            SaveCommand.Parameters["@" + M_Creater_ColumnName.Replace("[", "").Replace("]", "")].Value = CommonVariable.OpenID;
                        }
                    }

                    if (M_BillNo_ColumnName != "")
                    {
                        // The bill number generated at the start replaces whatever the master row
                        // held.
                        SaveCommand.Parameters["@" + M_BillNo_ColumnName.Replace("[", "").Replace("]", "")].Value = M_BillNo_Value;
                        // When ID and bill number share a column, M_Main_ID is refreshed here, so
                        // the detail and serial rows below link to the new number.
                        if (M_ID_ColumnName.ToUpper() == M_BillNo_ColumnName.ToUpper())
                        {
                            M_Main_ID = M_BillNo_Value;
                        }
                    }

                    SaveCommand.ExecuteNonQuery();

                    // This hook runs after the master insert. It gets DTable by ref, so a table it
                    // assigns there is the one the detail loop reads.
                    XH_Bill.User_ChangeClass.SavePDA_M_Last(e, this.BillName, ref SaveCommand, 
                        FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, MasterTable, ref DTable,
                        M_CtrlList);

                    // Cleared so the same strings can be rebuilt for the detail table.
                    InsertSql = "";
                    IDColumn_List = "";
                    ParameterList = "";

                    #region D_Table
                    //处理子表
                    for (int i = 0; i < DTable.Rows.Count; i++)
                    {
                        RunOnUiThread(() =>
                      {
                          progressDialog.SetMessage("正在新建[" + (i + 1) + "]行");
                      });

                        // Clearing here stops master parameters and the previous row's values from
                        // carrying into this row's insert.
                        SaveCommand.Parameters.Clear();

                        for (int j = 0; j < DTable.Columns.Count; j++)
                        {
                            if (DTable.Columns[j].DataType.Name.ToUpper() == "Guid".ToUpper()) continue;
                            if (DTable.Columns[j].DataType.Name.ToUpper() == "Byte[]".ToUpper()) continue;
                            // PDA_RowNum is skipped because the insert appends it with the
                            // constant 0.
                            if (DTable.Columns[j].ColumnName.ToUpper() == CommonVariable.PDA_RowNum.ToUpper()) continue;
                            if (DTable.Columns[j].ColumnName.ToUpper() == "BillData".ToUpper()) continue;
                            if (DTable.Columns[j].ColumnName.ToUpper() == "RowNumber".ToUpper()) continue;

                            // Column and parameter lists are built only from the first row and
                            // reused for the rest, since every row has the same columns. Values
                            // are still bound for every row.
                            if (i == 0)
                            {
                                if (IDColumn_List == "")
                                {
                                    IDColumn_List = "(" + DTable.Columns[j].ColumnName + ",";
                                }
                                else
                                {
                                    IDColumn_List = IDColumn_List + DTable.Columns[j].ColumnName + ",";
                                }
                                if (ParameterList == "")
                                {
                                    ParameterList = "@" + DTable.Columns[j].ColumnName.Replace("[", "").Replace("]", "");
                                }
                                else
                                {
                                    ParameterList += ",@" + DTable.Columns[j].ColumnName.Replace("[", "").Replace("]", "");
                                }
                            }

                            FunctionSet.SetSqliteParameters(SaveCommand,
                                DTable.Columns[j].ColumnName.Replace("[", "").Replace("]", ""),
                                DTable.Columns[j].DataType.Name, DTable.Rows[i][j]
                             , "", false);

                        }

                        SaveCommand.CommandText = "insert into " + D_TableName_CE
                                            + IDColumn_List + CommonVariable.PDA_RowNum + ")"
                                            + " values(" + ParameterList + ",0"
                                            + ")";

                        // Points the detail row at its master through D_M_ID_ColumnName. This
                        // needs the column in DTable so its parameter exists.
                        if (D_M_ID_ColumnName != "")
                        {
                            SaveCommand.Parameters["@" + D_M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = this.M_Main_ID;
                        }

                        if (DTable.Columns.Contains(D_Index_ColumnName) && D_Index_ColumnName != "")
                        {
                            // The line index is renumbered from the loop position, for example the
                            // third row gets 3. The value goes both into the insert and back into
                            // DTable, so later hooks and the upload see the same numbering.
                            SaveCommand.Parameters["@" + D_Index_ColumnName.Replace("[", "").Replace("]", "")].Value = i + 1;
                            DTable.Rows[i][this.D_Index_ColumnName] = i + 1;
                        }

                        SaveCommand.ExecuteNonQuery();

                        // This per-row hook runs after the detail insert and gets the row index i.
                        XH_Bill.User_ChangeClass.SavePDA_D_OnRow(e, this.BillName, ref SaveCommand,
                            FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName,
                            D_TableName_CE, Bill_TypeID, MasterTable, DTable, i);

                        #region 审核单保存串号
                        if (SN_Privilege.SN_Type == 1)
                        {
                            DataRow CurrentDr = DTable.Rows[i];

                            // Serial rows for this detail line come back as an array. null means
                            // none, and the row then gets no serial inserts.
                            var SN_List = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table, ref CurrentDr);

                            string SN_IDColumn_List_OnMenu = "";
                            string SN_ParameterList_OnMenu = "";

                            if (SN_List != null)
                            {
                                for (int r = 0; r < SN_List.Length; r++)
                                {
                                    // Cleared per serial row so detail parameters do not leak into
                                    // the serial insert.
                                    SaveCommand.Parameters.Clear();

                                    for (int j = 0; j < SN_Privilege.SN_Table.Columns.Count; j++)
                                    {
                                        if (SN_Privilege.SN_Table.Columns[j].DataType.Name.ToUpper() == "Guid".ToUpper()) continue;
                                        if (SN_Privilege.SN_Table.Columns[j].DataType.Name.ToUpper() == "Byte[]".ToUpper()) continue;
                                        if (SN_Privilege.SN_Table.Columns[j].ColumnName.ToUpper() == CommonVariable.PDA_RowNum.ToUpper()) continue;
                                        if (SN_Privilege.SN_Table.Columns[j].ColumnName.ToUpper() == "BillData".ToUpper()) continue;
                                        if (SN_Privilege.SN_Table.Columns[j].ColumnName.ToUpper() == "RowNumber".ToUpper()) continue;

                                        if (r == 0)
                                        {
                                            if (SN_IDColumn_List_OnMenu == "")
                                            {
                                                SN_IDColumn_List_OnMenu = "(" + SN_Privilege.SN_Table.Columns[j].ColumnName + ",";
                                            }
                                            else
                                            {
                                                SN_IDColumn_List_OnMenu = SN_IDColumn_List_OnMenu + SN_Privilege.SN_Table.Columns[j].ColumnName + ",";
                                            }
                                            if (SN_ParameterList_OnMenu == "")
                                            {
                                                // Serial parameter names are upper-cased, unlike the
                                                // master and detail ones, so a column Mid binds as
                                                // @MID. The MID_Column lookup below upper-cases in
                                                // the same way to match.
                                                SN_ParameterList_OnMenu = "@" + SN_Privilege.SN_Table.Columns[j].ColumnName.ToUpper().Replace("[", "").Replace("]", "");
                                            }
                                            else
                                            {
                                                SN_ParameterList_OnMenu += ",@" + SN_Privilege.SN_Table.Columns[j].ColumnName.ToUpper().Replace("[", "").Replace("]", "");
                                            }
                                        }

                                        // SN_List[r][j] is read by SN_Table's column position, so
                                        // each returned row must follow SN_Table's column order.
                                        FunctionSet.SetSqliteParameters(SaveCommand,
                                       SN_Privilege.SN_Table.Columns[j].ColumnName.ToUpper().Replace("[", "").Replace("]", ""),
                                       SN_Privilege.SN_Table.Columns[j].DataType.Name,
                                        SN_List[r][j]
                                       , BillName, false);

                                    }

                                    SaveCommand.CommandText = "insert into " + SN_Privilege.SN_TableName_CE
                                       + SN_IDColumn_List_OnMenu + CommonVariable.PDA_RowNum + ")"
                                       + " values(" + SN_ParameterList_OnMenu + ",0"
                                       + ")";

                                    if (SN_Privilege.MID_Column != "")
                                    {
                                        SaveCommand.Parameters["@" + SN_Privilege.MID_Column.ToUpper().Replace("[", "").Replace("]", "")].Value = M_Main_ID;
                                    }

                                    // This hook sees the finished command before it executes,
                                    // along with the ID, the 1-based line number as text, and the
                                    // master, detail and serial rows.
                                    SN_ChangeClass.Save_SN_Android(e, ref SaveCommand, this.BillName, Bill_TypeID, this.M_Main_ID, (i + 1).ToString(),
                                        MasterTable.Rows[0],
                                        DTable.Rows[i], SN_List[r]);

                                    SaveCommand.ExecuteNonQuery();
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion

                    // Runs once after all detail and serial rows are written.
                    XH_Bill.User_ChangeClass.SavePDA_D_Last(e, BillName, ref SaveCommand, 
                        FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, M_TableName_CE,
                                                  D_TableName_CE, Bill_TypeID, MasterTable, DTable);

                    if (this.billCheckHandler != null)
                    {
                        try
                        {
                            // Exceptions from this hook are swallowed, so it cannot undo or fail a
                            // save that is already written.
                            this.billCheckHandler.Save_NewOrder_After(e,
                                 ref SaveCommand, this.M_Main_ID, MasterTable, DTable, SN_Privilege.SN_Table);
                        }
                        catch { }
                    }

                    #region 记次数
                    // Counting happens only for a new bill on a trial build. Errors are swallowed
                    // because the bill is already saved.
                    try
                    {
                        //记次数（只记测试版，销售版以外的版本记次数无意义）
                        if (this.IsNewBill && Struct_TrialVersion.IsTrial)
                        {
                            var Number = Struct_TrialVersion.CurrentNumber + 1;

                            // Example: CurrentNumber 4 and ALLNumber 50 give "5-50", which then
                            // goes through two SetPassWord passes.
                            var ADate1 = Number + "-" + Struct_TrialVersion.ALLNumber;
                            ADate1 = FunctionSet.SetPassWord(ADate1, 963);
                            ADate1 = FunctionSet.SetPassWord(ADate1, 1357);

                            DataTable ADT = new DataTable();
                            ADT.Columns.Add("ADate1");
                            ADT.Columns.Add("Remark");

                            ADT.Rows.Add(new object[] { ADate1, Struct_TrialVersion.Trial_Remark });

                            // The same one-row table is written to three files under Sdcard_Path +
                            // "Temp/", all with the root name ADate1XT.
                            FunctionSet.SaveXML(ADT,
                                "ADate1XT", CommonVariable.Sdcard_Path + "Temp/ADate1XT.xml");

                            FunctionSet.SaveXML(ADT,
                                 "ADate1XT", CommonVariable.Sdcard_Path + "Temp/XH_AdjustTime.xml");

                            FunctionSet.SaveXML(ADT,
                            "ADate1XT", CommonVariable.Sdcard_Path + "Temp/XH_JiAnD.xml");

                            // The in-memory count goes up only after all three writes succeed, so
                            // a failed write leaves it unchanged.
                            Struct_TrialVersion.CurrentNumber += 1;
                            ADT.Dispose();
                        }
                    }
                    catch { }

                    #endregion

                    // Cleanup runs through Sqlite_ExecuteNonQuery on the LocalMobile connection
                    // rather than through SaveCommand. It removes rows marked RowState=2 from the
                    // master and detail tables.
                    SaveCommand.Parameters.Clear();
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.LocalMobile, "delete from  " + M_TableName_CE + " where RowState=2 ", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.LocalMobile, "delete from  " + D_TableName_CE + " where RowState=2 ", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.LocalMobile, "delete from  " + D_TableName_CE + " where RowState=2 ", false, 60, false, true);

                    if (billCheckHandler != null)
                    {
                        billCheckHandler.Bill_TemporaryDel_Last(this, BillName, true);
                    }

                    // Serial-table cleanup runs only when serial type 1 is active and its table
                    // name is set.
                    if (SN_Privilege != null)
                    {
                        if (SN_Privilege.SN_Type == 1 && SN_Privilege.SN_TableName_CE != "")
                        {
                            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.LocalMobile,
                              "delete from  " + SN_Privilege.SN_TableName_CE + " where RowState=2 ", false, 60, false, true);//新删除主对应数据
                            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.LocalMobile,
                            "delete from  " + SN_Privilege.SN_TableName_CE + " where RowState=2 ", false, 60, false, true);//删除删除的数据
                        }
                    }

                    // The command is no longer needed. Nothing after this uses it, and the upload
                    // call does not receive it.
                    SaveCommand.Dispose();

                    // The generated bill number is recorded under the package name and bill name.
                    FunctionSet.Record_Create_BillNumber(e.PackageName, BillName, true);

                    var IsShowMessage = true;

                    // PDA builds stop after a toast. Other builds check whether the bill qualifies
                    // for upload.
                    if (CommonVariable.System_IsPDA)
                    {
                        RunOnUiThread(() =>
                        {
                            if (IsShowMessage)
                            {
                                Toast.MakeText(this, "单据保存成功!", ToastLength.Short).Show();
                            }
                        });
                    }
                    else//判断是否符合上传需要
                    {
                        // OK1 starts true, and the check below can clear it through ref to block
                        // the upload.
                        var OK1 = true;

                        DataTable DT01 = new DataTable();
                        DataTable DT02 = new DataTable();

                        try
                        {
                            // The check gets copies, so it cannot change the saved tables. If
                            // copying throws, it gets the empty tables created just above.
                            DT01 = MasterTable.Copy();
                            DT02 = DTable.Copy();
                        }
                        catch { }

                        XH_Bill.User_ChangeClass.Save_Bill_Android_After_IsUpdate(e, BillName,
                                      Bill_XMLID, M_Main_ID, D_GoodsID_ColumnName, DT01, DT02, true, ref OK1, true);

                        if (OK1)
                        {
                            // The UI is prepared first. The upload then reports back through
                            // SaveComplete or SaveCancel, and isUploadStarted is set once the call
                            // returns.
                            RunOnUiThread(PrepareUpload);

                            Save_Bill_SN_Class.Save_Order_UpData_SN(progressDialog, e, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName,
                                D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName,
                                D_ID_ColumnName, D_Index_ColumnName, M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity,
                                SN_Privilege, true,
                                BillData_Column, false,
                                SaveComplete, SaveCancel);

                            isUploadStarted = true;
                        }
                        else
                        {
                            // When the bill does not qualify for upload, only the detail inputs
                            // are reset.
                            RunOnUiThread(ResetDetailInputs);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the insert phase trigger AutoUpdateBills before the message.
                    // Errors raised before that phase, in the outer catch, use
                    // AutoUpdateBillsOnResume instead.
                    RunOnUiThread(AutoUpdateBills);

                    RunOnUiThread(() => FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true));
                }
            }
            catch (Exception ex)
            {
                RunOnUiThread(AutoUpdateBillsOnResume);

                RunOnUiThread(() =>
                {
                    FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
                });
            }
        }

    }
}
