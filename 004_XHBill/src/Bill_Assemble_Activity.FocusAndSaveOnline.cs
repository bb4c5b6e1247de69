/*
 * Resizes and restyles a bill-entry row when its editor gains or loses focus, and writes an edited
 * bill back to SQL Server. The focus handler finds the row's CtrlMessage from the editor's tag. It
 * then shows or hides the Enter, Del and extra buttons and recomputes the editor width from the
 * screen width, the margins and the space the buttons take. Save_Change_Online first lets
 * User_ChangeClass handle the whole save; otherwise it updates the header row, replaces the detail
 * rows from both detail tables, runs hooks and commits everything in one transaction. UI work is
 * posted with RunOnUiThread, so the save can run off the UI thread.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Database;
using Android.Database.Sqlite;
using Android.Runtime;
using Android.Util;
using Android.Support;
using Android.Support.V7;
using Android.Support.Design;
using Android.Widget;
using Android.Views;
using static FentaRix.Global_Variables;
using FentaRix;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// Focus handler shared by master and detail editors. Any exception, including a tag that
        /// is not a valid index, is swallowed, so a focus change never raises from here.
        /// </summary>
        public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null) { return; }
            try
            {
                EditText New_Edit_Control = (EditText)sender;
                // A tag of 0 or more indexes M_CtrlList; a negative tag maps to D_CtrlList as
                // |tag| - 100, so tag -103 becomes index 3. Convert.ToInt16 limits tags to the
                // Int16 range.
                int Ctrl_Index = System.Convert.ToInt16(New_Edit_Control.Tag);
                Struct_Class.CtrlMessage Select_CtrlMessage;
                if (Ctrl_Index >= 0) { Select_CtrlMessage = M_CtrlList[Ctrl_Index]; }
                else
                {
                    Ctrl_Index = System.Math.Abs(Ctrl_Index) - 100;
                    Select_CtrlMessage = D_CtrlList[Ctrl_Index];
                }
                // Sum of the left and right margins of Margin_Ref_View. Every width formula below
                // subtracts it from the screen width.
                int Margins = ((ViewGroup.MarginLayoutParams)Margin_Ref_View.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)Margin_Ref_View.LayoutParameters).RightMargin;
                // The row is the editor's grandparent; its background marks the focused state.
                TableRow M_TableRow = (TableRow)New_Edit_Control.Parent.Parent;
                if (New_Edit_Control.IsFocused == true)
                {
                    M_TableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    // Space each button takes (margins plus layout width) is measured before the
                    // buttons are hidden, so the width formulas can reserve room for them.
                    int ButtonEnter = 0; if (Select_CtrlMessage.Ctrl_Button_Enter != null) { ButtonEnter = ((ViewGroup.MarginLayoutParams)Select_CtrlMessage.Ctrl_Button_Enter.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)Select_CtrlMessage.Ctrl_Button_Enter.LayoutParameters).RightMargin + Select_CtrlMessage.Ctrl_Button_Enter.LayoutParameters.Width; }
                    int ButtonOne = 0; if (Select_CtrlMessage.Ctrl_Button != null) { ButtonOne = ((ViewGroup.MarginLayoutParams)Select_CtrlMessage.Ctrl_Button.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)Select_CtrlMessage.Ctrl_Button.LayoutParameters).RightMargin + Select_CtrlMessage.Ctrl_Button.LayoutParameters.Width; }
                    // All buttons are hidden first; the branches below show again only those that
                    // apply.
                    if (Select_CtrlMessage.Ctrl_Button_Enter != null) { Select_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Gone; }
                    if (Select_CtrlMessage.Ctrl_Button_Del != null) { Select_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone; }
                    if (Select_CtrlMessage.Ctrl_Button != null) { Select_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone; }
                    // When Cn1 is true the buttons stay hidden and the width is left as it was;
                    // only the background changes.
                    if (System.Convert.ToBoolean(Select_CtrlMessage.Ctrl_DataRow["Cn1"]) == false)
                    {
                        if (Select_CtrlMessage.CtrlType.ToUpper() == "EditText".ToUpper())
                        {
                            if (Select_CtrlMessage.Ctrl_Button_Enter != null) { Select_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Visible; }
                            if ((IsEditGoodsRow == false) && (Select_CtrlMessage.Ctrl_Button_Del != null)) { Select_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Visible; }
                            if (Select_CtrlMessage.Ctrl_Button != null) { Select_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Visible; }

                            // FullScreen in Obj5 fills the screen less margins, buttons and 5
                            // pixels. For example, screen 1080, margins 40, Enter 100, button 120
                            // gives 1080-40-100-120-5 = 815.
                            if ((string)Select_CtrlMessage.Obj5 == "FullScreen") { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins - ButtonEnter - ButtonOne - 5; }
                            else
                            {
                                // A null Obj4 is stored as "FullScreen", so this call and later
                                // ones skip the width change and keep the current width.
                                if (Select_CtrlMessage.Obj4 == null) { Select_CtrlMessage.Obj4 = "FullScreen"; }
                                if ((Select_CtrlMessage.Obj4 as string) != "FullScreen")
                                {
                                    // With Left, Obj4 is the total width shared by the editor and
                                    // its buttons. Otherwise Obj4 is subtracted from what remains
                                    // after one and a half margins. For example, screen 1080,
                                    // margins 40, buttons 220, Obj4 300 gives 1080-40-220-5-20-300
                                    // = 495.
                                    if ((string)Select_CtrlMessage.Obj5 == "Left") { New_Edit_Control.LayoutParameters.Width = System.Convert.ToInt32(Select_CtrlMessage.Obj4) - ButtonEnter - ButtonOne - 5; }
                                    else { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins - ButtonEnter - ButtonOne - 5 - Margins / 2 - System.Convert.ToInt32(Select_CtrlMessage.Obj4); }
                                }
                            }
                        }
                        else if (Select_CtrlMessage.CtrlType.ToUpper() == "Spinner".ToUpper() || Select_CtrlMessage.CtrlType.ToUpper() == "AutoCompleteTextView".ToUpper())
                        {
                            // Spinner and AutoCompleteTextView rows never show the Enter button,
                            // so only ButtonOne is reserved in their widths.
                            if ((IsEditGoodsRow == false) && (Select_CtrlMessage.Ctrl_Button_Del != null)) { Select_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Visible; }
                            if (Select_CtrlMessage.Ctrl_Button != null) { Select_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Visible; }

                            if ((string)Select_CtrlMessage.Obj5 == "FullScreen") { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins - ButtonOne - 5; }
                            else
                            {
                                if (Select_CtrlMessage.Obj4 == null) { Select_CtrlMessage.Obj4 = "FullScreen"; }
                                if ((Select_CtrlMessage.Obj4 as string) != "FullScreen")
                                {
                                    if ((string)Select_CtrlMessage.Obj5 == "Left") { New_Edit_Control.LayoutParameters.Width = System.Convert.ToInt32(Select_CtrlMessage.Obj4) - ButtonOne - 5; }
                                    else { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins - ButtonOne - 5 - Margins / 2 - System.Convert.ToInt32(Select_CtrlMessage.Obj4); }
                                }
                            }
                        }
                        else
                        {
                            // Other control types show only the Del button, and their width
                            // formulas reserve no button space.
                            if ((IsEditGoodsRow == false) && (Select_CtrlMessage.Ctrl_Button_Del != null)) { Select_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Visible; }
                            if ((string)Select_CtrlMessage.Obj5 == "FullScreen") { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins; }
                            else
                            {
                                if (Select_CtrlMessage.Obj4 == null) { Select_CtrlMessage.Obj4 = "FullScreen"; }
                                if ((Select_CtrlMessage.Obj4 as string) != "FullScreen")
                                {
                                    if ((string)Select_CtrlMessage.Obj5 == "Left") { New_Edit_Control.LayoutParameters.Width = System.Convert.ToInt32(Select_CtrlMessage.Obj4); }
                                    else { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins - Margins / 2 - System.Convert.ToInt32(Select_CtrlMessage.Obj4); }
                                }
                            }
                        }
                        // While an existing goods row is being edited, the goods name row shows
                        // none of its buttons, overriding the choices made above.
                        if ((Select_CtrlMessage.Equals(Ctrl_D_GoodsName)) && (IsEditGoodsRow == true))
                        {
                            Select_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone; Select_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                            Select_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone;
                        }
                        // The price row never shows Del; its extra button stays visible only when
                        // User_Privilege.IsPriceSelect is true.
                        if ((Select_CtrlMessage.Equals(Ctrl_D_Price)) && (Ctrl_D_Price != null))
                        {
                            Select_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                            if (User_Privilege.IsPriceSelect == false) { Select_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone; }
                        }
                    }
                }
                else
                {
                    // On focus loss the row gets the normal background, all buttons are hidden and
                    // the width is recomputed without reserving button space, so the editor widens
                    // back.
                    M_TableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);

                    if (Select_CtrlMessage.Ctrl_Button_Enter != null) { Select_CtrlMessage.Ctrl_Button_Enter.Visibility = ViewStates.Gone; }
                    if (Select_CtrlMessage.Ctrl_Button_Del != null) { Select_CtrlMessage.Ctrl_Button_Del.Visibility = ViewStates.Gone; }
                    if (Select_CtrlMessage.Ctrl_Button != null) { Select_CtrlMessage.Ctrl_Button.Visibility = ViewStates.Gone; }

                    // Same width rule as on focus gain, minus the button terms. For example,
                    // screen 1080, margins 40 gives 1040 for FullScreen.
                    if ((string)Select_CtrlMessage.Obj5 == "FullScreen") { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins; }
                    else
                    {
                        if (Select_CtrlMessage.Obj4 == null) { Select_CtrlMessage.Obj4 = "FullScreen"; }
                        if ((Select_CtrlMessage.Obj4 as string) != "FullScreen")
                        {
                            if ((string)Select_CtrlMessage.Obj5 == "Left") { New_Edit_Control.LayoutParameters.Width = System.Convert.ToInt32(Select_CtrlMessage.Obj4); }
                            else { New_Edit_Control.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - Margins - Margins / 2 - System.Convert.ToInt32(Select_CtrlMessage.Obj4); }
                        }
                    }
                }
            }
            catch { ; }
        }

        /// <summary>
        /// Saves changes to the existing bill identified by M_Main_ID. Every exit path closes
        /// UShowDialog on the UI thread, so the caller is expected to have opened it.
        /// </summary>
        private void Save_Change_Online(Context context)
        {
            // Local aliases of the shared tables. They are passed by ref, so the routine hook can
            // replace them with new tables.
            DataTable M_DataTable_New = M_DataTable;
            DataTable D_DataTable_New = D_DataTable;
            DataTable D_DataTable_New2 = D_DataTable2;

                // A true result means the hook did the save itself. The screen then copies any
                // returned tables into M_DataTable and D_DataTable and skips all of the SQL below.
                if (User_ChangeClass.Change_Bill_IsGotoRoutine(null, context, ref M_DataTable_New, ref D_DataTable_New, ref D_DataTable_New2,
                Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
                M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID,
                M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName, M_Update_ColumnList, D_Insert_ColumnList, 
                M_IsIdentity, D_IsIdentity, true, BillData_Column, false))
            {
                this.RunOnUiThread(() =>
                {
                    UShowDialog.CloseDialog();
                });
                // Only M_DataTable_New is null-checked; when it is set, both the master copy and
                // the detail copy run on the UI thread.
                if (M_DataTable_New != null) { this.RunOnUiThread(() => { User_ChangeClass.Change_UpdateDataTable(M_DataTable, M_DataTable_New); User_ChangeClass.Change_UpdateDataTable(D_DataTable, D_DataTable_New); }); }
                return;
            }
            try
            {
                // The connection is reset before the transaction begins. Every command below
                // reuses SqlCmd and therefore this one transaction.
                FunctionSet.ReSet_SqlServer_Connection();
                SqlCommand SqlCmd = new SqlCommand("", DataBaseConnection.SqlConn); SqlCmd.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                try
                {
                    // Hook that runs inside the transaction, before the header update.
                    User_ChangeClass.Change_MTable_Before(context, ref SqlCmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, M_DataTable_New, null);

                    // The UPDATE is built from the comma-separated M_Update_ColumnList. Each entry
                    // has double quotes, LF and CR stripped for the DataTable lookup, but the raw
                    // entry is what goes into the SQL text.
                    string SQLCommandText = " Update " + M_TableName + " Set ";
                    string[] M_UpColList = M_Update_ColumnList.Split(new char[] { ',' });
                    int Count_2 = 0;
                    for (int i = 0; i < M_UpColList.Length; i++)
                    {
                        string Item1=M_UpColList[i]; Item1 = Item1.Replace("\"", ""); Item1 = Item1.Replace(FunctionSet.Chr(10), ""); Item1 = Item1.Replace(FunctionSet.Chr(13), "");
                        string TypeName="";
                        // A listed column that is missing from the table throws, which leads to
                        // the rollback in the catch below.
                        try { TypeName = M_DataTable_New.Columns[Item1].DataType.Name.ToUpper(); }
                        catch { throw new Exception("DataTable " + Item1 + " Not ise."); }
                        object Value1 = M_DataTable_New.Rows[0][Item1];
                        // Values of these plain types that are not null are written inline as
                        // literals; DateTime is quoted as yyyy-MM-dd HH:mm:ss. Other types, and
                        // null values, fall through to a parameter.
                        if ((TypeName == "DateTime".ToUpper()) || (TypeName == "String".ToUpper()) || (TypeName == "Single".ToUpper()) ||
                            (TypeName == "Double".ToUpper()) || (TypeName == "Int16".ToUpper()) || (TypeName == "Int32".ToUpper()) ||
                            (TypeName == "Int64".ToUpper()) || (TypeName == "Decimal".ToUpper()) || (TypeName == "Boolean".ToUpper()))
                        {
                            if ((Value1 != null) && (Value1 != DBNull.Value))
                            {
                                string ValueString = FunctionSet.DecmailToString(Value1.ToString());
                                if (TypeName == "DateTime".ToUpper()) ValueString = "'" + Convert.ToDateTime(Value1).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                                // The ID column always takes M_Main_ID instead of the value in the
                                // row.
                                if ((M_DataTable_New.Columns.Contains(M_ID_ColumnName)) && (M_ID_ColumnName.ToUpper() == M_DataTable_New.Columns[Item1].ColumnName.ToUpper())) { ValueString = M_Main_ID; }
                                // Count_2 records whether a column has been written, so only the
                                // first one has no leading comma, giving for example " Update T
                                // Set  A=1 ,B=@B".
                                if (Count_2 == 0) { Count_2 = 1; SQLCommandText = SQLCommandText + " " + M_UpColList[i] + "=" + ValueString; }
                                else { SQLCommandText = SQLCommandText + " ," + M_UpColList[i] + "=" + ValueString; }
                                continue;
                            }
                        }
                        // The parameter is named after the column with its brackets removed. The
                        // column is left out of the SET clause when SetSQLParameters returns
                        // false.
                        if (FunctionSet.SetSQLParameters(SqlCmd, Item1.Replace("[", "").Replace("]", ""), M_DataTable_New.Columns[Item1].DataType.Name, M_DataTable_New.Rows[0][Item1], BillName, false) == true)
                        {
                            if (Count_2 == 0) { Count_2 = 1; SQLCommandText = SQLCommandText + " " + M_UpColList[i] + "=@" + Item1.Replace("[", "").Replace("]", ""); }
                            else { SQLCommandText = SQLCommandText + " ," + M_UpColList[i] + "=@" + Item1.Replace("[", "").Replace("]", ""); }
                        }
                    }

                    // The WHERE clause matches M_Main_ID, formatted by SetSqliteValue for
                    // M_ID_ColumnType.
                    SQLCommandText = SQLCommandText + " Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                    // Makes sure a parameter named after the ID column holds M_Main_ID. An
                    // existing one is overwritten; otherwise it is added as NVarChar for the
                    // String type and as Int for any other type.
                    if (SqlCmd.Parameters.Contains("@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")) == true) { SqlCmd.Parameters["@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = M_Main_ID; }
                    else if (M_ID_ColumnType.ToUpper() == "String".ToUpper()) { SqlCmd.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), SqlDbType.NVarChar).Value = M_Main_ID; }
                    else { SqlCmd.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), SqlDbType.Int).Value = M_Main_ID; }

                    // dd holds the bill date as yyyy-MM-dd. It stays empty when BillData_Column is
                    // empty or its value does not convert, and SavePDA_D_Last then receives
                    // DateTime.Today.
                    string dd="";
                    if (BillData_Column != "")
                    {
                        try { dd = Convert.ToDateTime(M_DataTable_New.Rows[0][BillData_Column]).ToString("yyyy-MM-dd"); }
                        catch { ;}
                    }

                    // Parameters are cleared after the header update so the detail statements
                    // start with none.
                    SqlCmd.CommandText = SQLCommandText; SqlCmd.ExecuteNonQuery(); SqlCmd.Parameters.Clear();
                    
                    // Delete_GoodsList_Before may set del_all to false, in which case the stored
                    // detail rows of this bill are not bulk-deleted.
                    bool del_all = true;
                    User_ChangeClass.Delete_GoodsList_Before(context, ref SqlCmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, M_DataTable_New, D_DataTable, D_DataTable_old, D_Index_ColumnName, ref del_all, null, null, null);
                    if (del_all == true) { SqlCmd.CommandText = " Delete From " + D_TableName + " Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType); SqlCmd.ExecuteNonQuery(); }
                    User_ChangeClass.Delete_GoodsList_After(context, ref SqlCmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, M_DataTable_New, D_DataTable, D_DataTable_old, D_Index_ColumnName, M_TableName_CE, D_TableName_CE, M_CtrlList);
                    
                    // Both detail tables are inserted through the same command and transaction,
                    // D_DataTable_New first and then D_DataTable_New2.
                    Save_Bill_Class.Save_Order_GoodsList(UShowDialog, context, ref SqlCmd, BillName, M_TableName, Bill_TypeID, M_Main_ID,
                        D_TableName, D_Insert_ColumnList, D_M_ID_ColumnName, D_ID_ColumnName, D_IsIdentity, M_DataTable_New, D_DataTable_New, D_Index_ColumnName,false);
                    Save_Bill_Class.Save_Order_GoodsList(UShowDialog, context, ref SqlCmd, BillName, M_TableName, Bill_TypeID, M_Main_ID,
                        D_TableName, D_Insert_ColumnList, D_M_ID_ColumnName, D_ID_ColumnName, D_IsIdentity, M_DataTable_New, D_DataTable_New2, D_Index_ColumnName,false);

                    // The bill number is read from Ctrl_Bill_Number and is empty if that read
                    // throws.
                    string BillNo_Value = "";
                    try { BillNo_Value = Ctrl_Bill_Number.ShowText; }
                    catch { ;}

                    // M_Main_ID is passed by ref, so this call can change the ID used by the hook
                    // after it.
                    User_ChangeClass.SavePDA_D_Last(context, BillName, ref SqlCmd, ref M_Main_ID, FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, D_M_ID_ColumnName, M_TableName, D_TableName, Bill_TypeID, M_DataTable_New, D_DataTable_New, (dd == "" ? DateTime.Today : Convert.ToDateTime(dd)), false, BillNo_Value);

                    // Optional hook and the last database step before the commit.
                    if (User_Change != null) { User_Change.Save_ChangeOnline_After(context, ref SqlCmd, M_Main_ID, M_DataTable_New, D_DataTable_New, D_DataTable_New2); }

                    // The commit runs only after every step above has succeeded; an exception at
                    // any earlier point rolls back the header and detail changes together.
                    SqlCmd.Transaction.Commit(); SqlCmd.Dispose();
                    this.RunOnUiThread(() =>
                    {
                        UShowDialog.CloseDialog();
                        // With no BillType extra, or any value other than Bill_SaleOut_Activity,
                        // the screen opens MainActivity. For Bill_SaleOut_Activity it restarts
                        // itself through its own intent with ClearTop and SingleTop. In every case
                        // Finish closes this instance.
                        if (this.Intent.GetStringExtra("BillType") == null) { StartActivity(typeof(AndroidSystem.MainActivity)); Finish(); }
                        else
                        {
                            string BillName = this.Intent.GetStringExtra("BillType");
                            if (BillName.ToUpper() == "Bill_SaleOut_Activity".ToUpper()) { this.Intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop); StartActivity(this.Intent); Finish(); }
                            else { StartActivity(typeof(AndroidSystem.MainActivity)); Finish(); }
                        }
                    });
                }
                catch (Exception ex)
                {
                    if (SqlCmd.Transaction == null) { //由于线程问题出现错误，直接跳过
                        // This path clears the screen-wake window flags and closes the dialog but
                        // shows no error message.
                        this.RunOnUiThread(() => { UShowDialog.CloseDialog(); this.Window.ClearFlags(WindowManagerFlags.KeepScreenOn); this.Window.ClearFlags(WindowManagerFlags.ShowWhenLocked); this.Window.ClearFlags(WindowManagerFlags.TurnScreenOn); });
                        return; 
                    }
                    // Rolls back, then on the UI thread closes the dialog, clears the
                    // keep-screen-on, show-when-locked and turn-screen-on flags, and shows the
                    // error together with the three tables.
                    SqlCmd.Transaction.Rollback(); SqlCmd.Dispose();
                    this.RunOnUiThread(() => { UShowDialog.CloseDialog(); this.Window.ClearFlags(WindowManagerFlags.KeepScreenOn); this.Window.ClearFlags(WindowManagerFlags.ShowWhenLocked); this.Window.ClearFlags(WindowManagerFlags.TurnScreenOn); FentaRix.User_MessageBoxReturn.ErrorShow(this, M_DataTable_New, D_DataTable_New, D_DataTable_New2, ex.Message, "", ""); }); 
                }
            }
            catch (Exception ex)
            {
                // Catches failures before a transaction exists, such as in the connection reset or
                // in BeginTransaction, so nothing is rolled back here.
                this.RunOnUiThread(() => { UShowDialog.CloseDialog(); this.Window.ClearFlags(WindowManagerFlags.KeepScreenOn); this.Window.ClearFlags(WindowManagerFlags.ShowWhenLocked); this.Window.ClearFlags(WindowManagerFlags.TurnScreenOn); FentaRix.User_MessageBoxReturn.ErrorShow(this, M_DataTable_New, D_DataTable_New, D_DataTable_New2, ex.Message, "", ""); }); 
            }
        }
    }
}
