/*
 * Restores a saved bill into the activity, archives and clears its local work tables, and prints
 * the current bill. LoadBillDetails reads the detail rows from local SQLite and uses their first
 * row to pick whether the header comes from SQLite or from SQL Server. It then fills the header
 * controls and the detail grid or list. ArchiveTemporaryTables writes the detail and serial-number
 * tables to XML before emptying them. PrintBill needs M_Main_ID, which LoadBillDetails sets,
 * before it can print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using FentaRix;
using XH_Bill;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;


namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Matches the EventHandler signature so it can be attached to an event. Any failure,
        /// including an empty detail table, ends in the catch below and shows an error instead of
        /// crashing the activity.
        /// </summary>
        private void LoadBillDetails(object e, EventArgs i)
        {
            try
            {
                D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.WMS_Client, "Select * From " + D_TableName_CE + " Where " + CommonVariable.PDA_RowNum, true);
                // Every detail row carries the header key and the temporary flag, so row 0 is read
                // for both. An empty result makes Rows[0] throw, which lands in the catch.
                string ID_ColumnValue = D_DataTable.Rows[0]["Main_ID_ColumnValue"].ToString();
                int IsTemporary = Convert.ToInt32(D_DataTable.Rows[0]["Main_IsTemporary"].ToString());
                // These two columns are dropped so the detail table holds only detail fields when
                // bound to the grid or list.
                D_DataTable.Columns.Remove("Main_ID_ColumnValue");
                D_DataTable.Columns.Remove("Main_IsTemporary");
                if (!D_DataTable.Columns.Contains(CommonVariable.PDA_RowNum))
                {
                    D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                }
                // Renumbers rows by position, so three loaded rows get 0, 1 and 2, whatever values
                // they had before.
                for (int RowIndex = 0; RowIndex < D_DataTable.Rows.Count; RowIndex++)
                {
                    D_DataTable.Rows[RowIndex][CommonVariable.PDA_RowNum] = RowIndex;
                }
                // The serial-number table is reloaded only when the privilege object exists and
                // its type is not None.
                if (SN_Privilege != null && SN_Privilege.SN_Type != UniqueSN_Type.None)
                {
                    SN_Privilege.SN_Table = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.WMS_Client, "Select * From " + SN_Privilege.SN_TableName_CE + " Where " + CommonVariable.PDA_RowNum, true);
                }
                // A flag of exactly 1 reads the header from the local copy. Any other value, such
                // as 0 or 2, queries the server instead.
                if (IsTemporary == 1)
                {
                    M_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.WMS_Client, "Select * From " + M_TableName_CE + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(ID_ColumnValue, M_ID_ColumnType), true);
                }
                else
                {
                    M_DataTable = FunctionSet.SqlServer_ExecuteFill(this, null, "Select * From " + M_SqlRow["CE_TableName"].ToString().Trim() + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(ID_ColumnValue, M_ID_ColumnType), true);
                    // A null table and an empty table both throw the same message. Either way the
                    // header row that later steps read as row 0 is missing.
                    if (M_DataTable == null)
                    {
                        throw new Exception("网络断开或数据库走忙,无法读取远程服务器的表数据");
                    }
                    else if (M_DataTable.Rows.Count == 0)
                    {
                        throw new Exception("网络断开或数据库走忙,无法读取远程服务器的表数据");
                    }

                    // Guid columns are named as a list separated by "|". Only the header list is
                    // acted on here.
                    if (string.IsNullOrWhiteSpace(M_GuidColumns)==false|| string.IsNullOrWhiteSpace(D_GuidColumns) == false)
                    {
                        if (string.IsNullOrWhiteSpace(M_GuidColumns) == false)
                        {
                            string[] ML = M_GuidColumns.Split(new string[] { "|" }, StringSplitOptions.None);
                            // Clone copies the schema without rows, so column types can still be
                            // changed before any data is added.
                            DataTable NewTable = M_DataTable.Clone();
                            bool IsChange = false;
                            foreach (string ColumnName in ML)
                            {
                                if (NewTable.Columns.Contains(ColumnName))
                                {
                                    DataColumn C = NewTable.Columns[ColumnName];
                                    // Compares type names case-insensitively, so only columns
                                    // whose type is Guid are switched to string.
                                    if(C.DataType.Name.ToUpper()==typeof(Guid).Name.ToUpper())
                                    {
                                        IsChange=true;
                                        C.DataType=typeof(string);
                                    }
                                }
                            }
                            // Rows are copied into the retyped clone only if at least one column
                            // changed. Otherwise the original table is kept.
                            if(IsChange==true)
                            {
                                foreach(DataRow DR in M_DataTable.Rows)
                                {
                                    NewTable.Rows.Add(DR.ItemArray);
                                }
                                M_DataTable=NewTable;
                            }
                        }
                    }

                    // Runs only on the server path. The tables and control lists are passed by
                    // ref, so the call may replace or change them.
                    User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                }
                IsNewBill = false;

                // With a flag of 0 the id comes from the server header row. With any other flag it
                // is set only on a PDA, which also sets IsCheck_IsPDA. A temporary bill on a
                // non-PDA device keeps its previous M_Main_ID.
                if (IsTemporary == 0)
                {
                    M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                }
                else
                {
                    if (CommonVariable.System_IsPDA == true)
                    {
                        M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                        IsCheck_IsPDA = true;
                    }
                }

                LoadRowIntoControls(M_DataTable.Rows[0]);


                // The global setting decides the display. Either the grid takes the table
                // directly, or the list adapter is rebuilt with one unchecked item per detail row.
                if (Global_Variables.Is_DataGridView == true)
                {
                    GridView1.Set_SourceDataTable(D_DataTable);
                }
                else
                {
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    for (int ItemIndex = 0; ItemIndex < D_DataTable.Rows.Count; ItemIndex++)
                    {
                        GridViewType D_Item = new GridViewType();
                        D_Item.SourceRow = D_DataTable.Rows[ItemIndex];
                        D_Item.CheckedValue = false;
                        NewAdapter.AddItem(D_Item);
                    }
                    NewAdapter.NotifyDataSetChanged();
                }

                // The status line shows the detail row count followed by two values from
                // GoodsSumValue, one for the quantity column and one for the column named in
                // CE_BoxColumnName.
                GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "行," + GoodsSumValue(D_Qty_ColumnName, "数量:") + "行," + GoodsSumValue(M_SqlRow["CE_BoxColumnName"].ToString(), "箱数:");
                // The handler hook runs only after all loading and display steps have finished.
                if (billHandler != null)
                {
                    billHandler.Bill_TemporaryFill_Last(this, BillName, false);
                }
            }
            catch (Exception Exc)
            {
                FunctionSet.MessgeError(this, Exc, "", "", BillName + "填充错误", true);
            }
        }


        /// <summary>
        /// Has no try/catch, so a failing query, save or delete is not handled here. The XML saves
        /// come before the deletes so the rows are written out before the tables are emptied.
        /// </summary>
        private void ArchiveTemporaryTables(object e, EventArgs i)
        {
            // The file name is the table name plus ".Xml", so each save replaces the earlier
            // archive of that table.
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.WMS_Client, "Select * From " + D_TableName_CE + " Where " + CommonVariable.PDA_RowNum, true), D_TableName_CE + ".Xml", "");
            if (SN_Privilege != null && SN_Privilege.SN_Type != UniqueSN_Type.None)
            {
                FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.WMS_Client, "Select * From " + SN_Privilege.SN_TableName_CE + " Where " + CommonVariable.PDA_RowNum, true), SN_Privilege.SN_TableName_CE + ".Xml", "");
            }

            // The Delete has no Where clause, so it removes every row of the detail table.
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.WMS_Client, "Delete From " + D_TableName_CE + "", false);
            if (SN_Privilege != null && SN_Privilege.SN_Type != UniqueSN_Type.None)
            {
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.WMS_Client, "Delete From " + SN_Privilege.SN_TableName_CE + "", false);
            }
            if (billHandler != null)
            {
                billHandler.Bill_TemporaryDel_Last(this, BillName, false);
            }

        }


        /// <summary>
        /// Printing needs both a loaded bill and print permission. Each check shows its own message
        /// and returns before any query runs.
        /// </summary>
        private void PrintBill(object e, EventArgs i)
        {
            try
            {
                // M_Main_ID is set by LoadBillDetails. An empty value means no bill has been
                // loaded yet.
                if (M_Main_ID == "")
                {
                    FunctionSet.MessgeError(this, null, "请锁定一张单据后才可以打印", "", "", true);
                    return;
                }
                if (Bill_SN_Activity.User_Privilege.IsPrint == false)
                {
                    FunctionSet.MessgeError(this, null, "你没有单据打印权限", "", "", true);
                    return;
                }

                DataTable MDataTable = new DataTable(); ;
                DataTable DDataTable = new DataTable();
                // A PDA reads header and detail from the local tables named in
                // SelectPDA_TableName. Other devices read from the server tables named in
                // SelectLK_TableName.
                if (CommonVariable.System_IsPDA == true)
                {
                    string sqlite_M = "Select * From " + M_SqlRow["SelectPDA_TableName"].ToString() + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    // Detail rows are matched on their header-id column and use the header id's
                    // column type for quoting.
                    string sqlite_D = "Select * From " + D_SqlRow["SelectPDA_TableName"].ToString() + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    MDataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.WMS_Client, sqlite_M, false);
                    DDataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.WMS_Client, sqlite_D, false);
                }
                else
                {
                    string Sql_M = "Select * From " + M_SqlRow["SelectLK_TableName"].ToString() + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string Sql_D = "Select * From " + D_SqlRow["SelectLK_TableName"].ToString() + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    MDataTable = FunctionSet.SqlServer_ExecuteFill(this, null, Sql_M, true);
                    DDataTable = FunctionSet.SqlServer_ExecuteFill(this, null, Sql_D, true);
                }
                // The header table, the detail table and the goods-id column name are passed
                // together to the Bluetooth print call.
                FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, MDataTable, DDataTable, D_GoodsID_ColumnName, "");
            }
            catch (Exception Exc)
            {
                FunctionSet.MessgeError(this, Exc, "", "", BillName + "Print错误", true);
            }
        }

    }
}
