/*
 * Handles one bill screen's temporary data, printing, checking and navigation. LoadBillData fills
 * the detail and size tables from SQLite temporary tables, where PDA_RowNum picks the rows. It
 * then takes the master row from SQLite for a new bill, or from SQL Server otherwise, and binds it
 * to the form and grid. SaveTemporaryData writes the same rows to XML files and deletes them. The
 * print and check handlers refuse to run until M_Main_ID is non-empty. LoadBillData sets
 * M_Main_ID, and IsCheck_IsPDA marks bills made on a PDA that must not be checked or PC-printed.
 */
namespace MelriVia
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Runtime.InteropServices;//Marshal

    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    
    public partial class Bill_FZ_Activity : Activity
    {
        //编辑临时表
        void LoadBillData(object sender, EventArgs e)
        {
            try
            {
                // The detail rows come from the temporary table using the PDA_RowNum condition as
                // the WHERE clause. SaveTemporaryData later selects and deletes with the same
                // condition.
                D_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                    "SELECT * FROM " + D_TableName_CE + " WHERE " + FentaRix.Global_Variables.CommonVariable.PDA_RowNum,
                    true, "",
                    60,
                    false, true);
                // The size table is loaded the same way and stored on SizeColor_Privilege, so it
                // is shared outside this class rather than held in a local.
                SizeColor_Privilege.GoodsSize_Table = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                        "SELECT * FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE " + FentaRix.Global_Variables.CommonVariable.PDA_RowNum,
                        true, "",
                        60,
                        false, true);

                // Both marker values come from the first detail row and must be read before their
                // columns are removed below. With zero detail rows, Rows[0] throws and the outer
                // catch shows the error.
                string ID = D_DataTable.Rows[0]["运行ID"].ToString();
                // The flag is parsed from text. A non-numeric or empty value makes Convert.ToInt32
                // throw, which also ends in the outer catch.
                int IsNewBill = Convert.ToInt32(D_DataTable.Rows[0]["是否新单"].ToString());

                //去掉运行序号和新单据标识
                try
                {
                    // The two marker columns are dropped once their values are captured, so the
                    // table later bound to the grid holds only bill columns. Any failure while
                    // removing them is ignored.
                    if (D_DataTable.Columns.Contains("运行ID"))
                    {
                        D_DataTable.Columns.Remove("运行ID");
                    }
                    if (D_DataTable.Columns.Contains("是否新单"))
                    {
                        D_DataTable.Columns.Remove("是否新单");
                    }

                }
                catch
                {
                }
                try
                {
                    // The size table gets the same column clean-up, with errors ignored here too.
                    if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("运行ID"))
                    {
                        SizeColor_Privilege.GoodsSize_Table.Columns.Remove("运行ID");
                    }
                    if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("是否新单"))
                    {
                        SizeColor_Privilege.GoodsSize_Table.Columns.Remove("是否新单");
                    }

                }
                catch
                {
                }
                // Only the value 1 reads the master from the SQLite temporary master table. Any
                // other value, such as 0 or 2, takes the SQL Server branch.
                if (IsNewBill == 1)
                {
                    //生成主表
                    //从SQLITE查找主表临时表
                    M_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                        "SELECT * FROM " + M_TableName_CE + " WHERE " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(ID, M_ID_ColumnType),
                        true, "",
                        60,
                        false, true);
                }
                else
                {
                    // The server table name is M_SqlRow["ItemName"], trimmed. The key is still
                    // formatted by SetSqliteValue with the master ID column type.
                    M_DataTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null,
                        "SELECT * FROM " + M_SqlRow["ItemName"].ToString().Trim() + " WHERE " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(ID, M_ID_ColumnType),
                        true, "", 
                        60, false);
                    // A null or empty result is turned into an exception, so the outer catch
                    // reports it and the form is not bound to a missing row.
                    if (M_DataTable == null) { throw new Exception("从数据库查找不到记录！"); }
                    if (M_DataTable.Rows.Count == 0) { throw new Exception("从数据库查找不到记录！"); }
                    // The outer test accepts either list. However, only M_GuidColumns is acted on
                    // below, so a non-empty D_GuidColumns alone changes nothing here.
                    if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                    {
                        //只有当用到GUID时,一般要求转成STRING，不能为GUID
                        if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                        {
                            //修改GUID
                            string[] GuidColumns = M_GuidColumns.Split(new string[] { "," },StringSplitOptions.None);
                            // A DataColumn's DataType can only be changed while its table holds no
                            // rows. The empty clone is retyped and the rows are copied into it
                            // afterwards.
                            DataTable tempTable = M_DataTable.Clone();
                            bool IsSet = false;
                            foreach(string str in GuidColumns)
                            {
                                if(tempTable.Columns.Contains(str))
                                {
                                    DataColumn dc = tempTable.Columns[str];
                                    // The comparison uses the type's short name in upper case. A
                                    // System.Guid column has the name "Guid" and becomes "GUID",
                                    // so it matches.
                                    if(dc.DataType.Name.ToUpper()==("Guid").ToUpper())     
                                    {
                                        IsSet = true;          //有GUID时,修改数据列的类型
                                        dc.DataType = typeof(string);
                                    }
                                }
                            }
                            // The rows are copied only when at least one column was retyped, and
                            // the clone then replaces M_DataTable. Otherwise the original table is
                            // kept unchanged.
                            if(IsSet)
                            {
                                foreach(DataRow dr in M_DataTable.Rows)
                                {
                                    tempTable.Rows.Add(dr.ItemArray);
                                }
                                M_DataTable = tempTable;
                            }
                        }
                    }
                    // This runs only for bills already on the server. The tables and control lists
                    // are passed by ref, so the call can replace any of them.
                    XH_Bill.User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                }


                // This sets the field this.IsNewBill, which is separate from the local IsNewBill
                // flag that the branches below still test.
                this.IsNewBill = false;             //新建单据为假
                // An existing bill always takes its ID from the master row. A new bill on a PDA
                // also takes the ID but sets IsCheck_IsPDA, which makes CheckBill and the PC print
                // path refuse it. A new bill not on a PDA leaves M_Main_ID unchanged.
                if (IsNewBill == 0)
                {
                    M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                }
                else if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)        //pda新建的单据,不能再联网打印,需要再打开联网的XML才能打印
                {
                    M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                    IsCheck_IsPDA = true;
                }
                // Only the first master row is bound. The SQLite branch has no empty-result check,
                // so a missing master row throws here instead.
                BindRowToControls(M_DataTable.Rows[0]);

                // The global switch picks the grid view or the list adapter. Both are filled from
                // D_DataTable.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false);
                }
                else
                {
                    // The adapter list and the view are cleared first, so reloading does not
                    // append duplicate rows.
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        FentaRix.GridViewType m = new FentaRix.GridViewType();
                        m.SourceRow = D_DataTable.Rows[i];
                        m.CheckedValue = false;
                        NewAdapter.AddItem(m);
                    }
                    NewAdapter.NotifyDataSetChanged();
                }
                // The text is the detail row count, then GoodsSumValue for the quantity column and
                // for the column named in M_SqlRow["jsslID"], separated by spaces. For example,
                // three rows give text starting with "3 ".
                GoodsNumTextView.Text = D_DataTable.Rows.Count + " " + GoodsSumValue(D_Qty_ColumnName, "0") + " " + GoodsSumValue(M_SqlRow["jsslID"].ToString(), "0");

                // The extension hook runs only after everything above has succeeded, because any
                // earlier exception skips it.
                if (billExtension != null)
                {
                    billExtension.Bill_TemporaryFill_Last(this, BillName, false);
                }
            }
            catch (Exception ee)
            {
                // Any failure lands here. Fields assigned before the failure, such as D_DataTable
                // or the shared size table, keep their new values.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ee, "", "", BillName + " 编辑单据页\n编辑临时表时出错", true);
            }
        }
        //保存并清除临时表
        void SaveTemporaryData(object sender, EventArgs e)
        {
            // Each table is written to an XML file named after it before its rows are deleted.
            // Reversing this order would save empty tables.
            FentaRix.Global_Variables.FunctionSet.SaveXML(FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                "SELECT * FROM " + D_TableName_CE + " WHERE " + FentaRix.Global_Variables.CommonVariable.PDA_RowNum,true,"",
                60,
                false,true), D_TableName_CE + ".xml", "");
            FentaRix.Global_Variables.FunctionSet.SaveXML(FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                "SELECT * FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE " + FentaRix.Global_Variables.CommonVariable.PDA_RowNum,true,"",
                60,
                false,true), SizeColor_Privilege.SizeTableName_CE + ".xml", "");
            // The DELETEs take the same rows as the SELECTs above.
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this,FentaRix.ConnectionType.GeneralData,
                "DELETE FROM " + D_TableName_CE + " WHERE " + FentaRix.Global_Variables.CommonVariable.PDA_RowNum,
                false, 60, 
                false, true);
            FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.GeneralData,
                "DELETE FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE " + FentaRix.Global_Variables.CommonVariable.PDA_RowNum,
                false, 60, 
                false, true);
            
            // The extension's delete hook runs after both DELETEs have been issued.
            if (billExtension != null)
            {
                billExtension.Bill_TemporaryDel_Last(this, BillName, false);
            }
        }
        //3 打印单据
        void PrintBill(object sender, EventArgs e)
        {
            try
            {
                // An empty M_Main_ID means LoadBillData did not supply an ID, so there is nothing
                // to print.
                if (M_Main_ID == "") { FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据未保存！", "", "", true); return; }
                if (!User_Privilege.IsPrint) { FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "权限不足，单据打印！", "", "", true); return; }
                DataTable dt1 = new DataTable();
                DataTable dt2 = new DataTable();
                // On a PDA, the bill is read from the local SQLite tables named by ItemName.
                // Otherwise it is read from SQL Server tables named by XMLID.
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    string searchMbill1 = "SELECT * FROM " + M_SqlRow["ItemName"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,M_ID_ColumnType);
                    // The detail rows are matched on D_M_ID_ColumnName, but the value is formatted
                    // with the master ID column type.
                    string searchMbill2 = "SELECT * FROM " + D_SqlRow["ItemName"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    dt1 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                        searchMbill1,
                        false,"",
                        60, false, true);
                    dt2 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                        searchMbill2,
                        false, "",
                        60, false, true);
                }
                else
                {
                    string searchMbill1 = "SELECT * FROM " + M_SqlRow["XMLID"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,M_ID_ColumnType);
                    string searchMbill2 = "SELECT * FROM " + D_SqlRow["XMLID"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    dt1 = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null,
                        searchMbill1,
                        true, "", 
                        60, false);
                    dt2 = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null,
                        searchMbill2,
                        true, "", 
                        60, false);
                }
                // The last argument is empty here. PrintBillWithPrinterSelection passes
                // PC_Print_BtnText in the same position instead.
                FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, dt1, dt2, D_GoodsID_ColumnName, "");
            }
            catch (Exception er)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "", BillName + " 单据打印\n打印单据时出错", true);
            }
        }
      
        //6打印PC配送单
        void PrintBillWithPrinterSelection(object sender, EventArgs e)
        {
            try
            {
                // IsPC_BillPrint chooses the PC printer-selection flow. Otherwise the else branch
                // repeats PrintBill's logic, but passes the button text.
                if (IsPC_BillPrint)
                {
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "PDA不能打印！", "", "", true);
                        return;
                    }
                    // Bills created on a PDA, marked by IsCheck_IsPDA, are treated as unsaved for
                    // PC printing even when M_Main_ID is set.
                    if (M_Main_ID == "" || IsCheck_IsPDA)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "当前单据未保存！", "", "", true);
                        return;
                    }
                    if (!User_Privilege.IsPrint)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "权限不足，单据打印！", "", "", true);
                        return;
                    }
                    // PC_Number_List is captured by the dialog delegates below. The multi-select
                    // callback writes to it, and the confirm button later reads that same
                    // variable.
                    string SeedID = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                        PC_Number_List = "";                         //备用打印机号
                    // The saved printer selection is copied into a list and used as the dialog's
                    // initial check states.
                    List<bool> ListSelect = new List<bool>(FentaRix.Global_Variables.FunctionSet.Get_Printer_Select());
                    DataRow dr_Chick = null;             //是否为同一单据号
                    bool IsListView = false;
                    try
                    {
                        // Any error in the lookup is swallowed, which leaves IsListView false so
                        // the printer-selection dialog is shown.
                        dr_Chick = FentaRix.Global_Variables.FunctionSet.Open_Bill("SELECT TOP 1 * FROM XsdPurPrint WHERE 单据号=");
                        // Only a row whose 温度 value reads exactly "0" takes the split-printing
                        // prompt.
                        if (dr_Chick != null && dr_Chick["温度"].ToString() == "0") { IsListView = true; }
                    }
                    catch
                    {
                    }
                    if (IsListView)    //是配送单时
                    {
                        FentaRix.User_Dialog User_Alert = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        User_Alert.SetTitle("提示信息!");
                        User_Alert.SetMessage("同一单据超出30款 \r\n是否分单打印?");
                        // Confirming hands off to Loging_Bill_Check. Cancelling prints at once
                        // with PC_Number_List, which is still "" in this branch.
                        User_Alert.SetButton1("确　定", delegate { Loging_Bill_Check(); });
                        User_Alert.SetButton2("取　消", new EventHandler(delegate(Object s1, EventArgs s2) { PRINT_PC_PID_FZ(SeedID, PC_Number_List); }));
                        User_Alert.Show();
                    }
                    else
                    {
                        FentaRix.User_Dialog ShowList_P = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        ShowList_P.SetTitle("选择蓝牙打印机");
                        // The callback rebuilds the list from scratch on each change using 1-based
                        // positions, each with a leading comma. For example, checking items 0 and
                        // 2 gives ",1,3".
                        ShowList_P.SetListView_Multiselect(FentaRix.Global_Variables.CommonVariable.PrintNumberList, ListSelect.ToArray(),
                            delegate(object senders, EventArgs es)
                            {
                                PC_Number_List = "";
                                for (int i = 0; i < ShowList_P.CheckItems.Length; i++)
                                {
                                    if (ShowList_P.CheckItems.GetValue(i).ToString() == "True")
                                    {
                                        PC_Number_List = PC_Number_List + "," + (i + 1);
                                    }
                                }

                            }
                            );
                        // Confirming prints with whatever the callback last built. If no check was
                        // changed, the list is still "".
                        ShowList_P.SetButton1("确　定", delegate { PRINT_PC_PID_FZ(SeedID, PC_Number_List); });
                        ShowList_P.SetButton2("取　消", delegate { });
                        ShowList_P.Show();
                    }
                }
                else
                {
                    // This fallback matches PrintBill except for the button-text argument. Its own
                    // catch reports print errors before the outer catch could.
                    try
                    {
                        if (M_Main_ID == "") { FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "单据未保存！", "", "", true); return; }
                        if (!User_Privilege.IsPrint) { FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "权限不足，单据打印！", "", "", true); return; }
                        DataTable dt1 = new DataTable();
                        DataTable dt2 = new DataTable();
                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                        {
                            string searchMbill1 = "SELECT * FROM " + M_SqlRow["ItemName"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,M_ID_ColumnType);
                            string searchMbill2 = "SELECT * FROM " + D_SqlRow["ItemName"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,M_ID_ColumnType);
                            dt1 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                                searchMbill1,
                                false, "",
                                60, false, true);
                            dt2 = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.GeneralData,
                                searchMbill2,
                                false, "",
                                60, false, true);
                        }
                        else
                        {
                            string searchMbill1 = "SELECT * FROM " + M_SqlRow["XMLID"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,M_ID_ColumnType);
                            string searchMbill2 = "SELECT * FROM " + D_SqlRow["XMLID"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID,M_ID_ColumnType);
                            dt1 = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null,
                                searchMbill1,
                                true, "",
                                60, false);
                            dt2 = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null,
                                searchMbill2,
                                true, "", 
                                60, false);
                        }
                        FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, dt1, dt2, D_GoodsID_ColumnName, PC_Print_BtnText);
                    }
                    catch (Exception ee)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ee, "", "", BillName + " 单据打印\n打印单据时出错", true);
                    }
                }
            }
            catch (Exception er)
            {
                // The outer catch covers failures in the PC flow that happen before any dialog is
                // shown. Exceptions thrown later inside the dialog delegates do not pass through
                // here.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "", BillName + " 单据打印\n打印时其他出错!", true);
            }
        }

        //4单据审核
        void CheckBill(object sender, EventArgs e)
        {
            try
            {
                // The checks run in this order: permission first, then the PDA test, then saved
                // status. A PDA user without permission therefore sees the permission message.
                if (!User_Privilege.IsBill_Check)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "权限不足，不允许单据审核！", "", "", true);
                    return;
                }
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "PDA不能直接进行审核,请联网后进入本界面在进行审核！", "", "", true);
                    return;
                }
                if (M_Main_ID == "" || IsCheck_IsPDA)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "当前单据未保存！", "", "", true);
                    return;
                }
                string ErrMessge = "";
                // ErrMessge is passed by ref so Bill_Check can return a message, but this handler
                // does not show it.
                XH_Bill.User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, M_Main_ID, false, ref ErrMessge);
            }
            catch (Exception er)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "", BillName + " 单据审核\n单据审核时出错!", true);
            }
        }

        //切换键盘
        void ToggleSoftKeyboard(object sender, EventArgs e)
        {
            // GetSystemService is cast with "as", so a null manager would throw when used. That
            // error and any other one is silently ignored.
            try
            {
                (this.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, 0);
            }
            catch
            {
            }
        }

        
        /// <summary>
        /// 限扩列表，方便选择单号=================================================
        /// </summary>
        //方便单据操作
        void OpenOrderEditList(object sender, EventArgs e)
        {
            // The list screen receives the bill name and XML ID through the bundle. Its result
            // comes back tagged with request code 88.
            Intent out_intent = new Intent(this, typeof(FentaRix.OrderEdit_Bill_ListActivity));     //模块操作需选择
            Bundle b = new Bundle();
            b.PutString("单据名称", BillName);
            b.PutString("单据XmlID", Bill_XMLID);
            out_intent.PutExtras(b);
            StartActivityForResult(out_intent, 88);
        }


    }
}
