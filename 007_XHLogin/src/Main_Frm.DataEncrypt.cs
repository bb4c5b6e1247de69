/*
 * Builds the list of bill names to show and runs the data preparation for the main activity.
 * GetBillShowList filters the bill table held in CommonVariable.DataSet_XML_Message, checks each
 * bill through FunctionSet.Open_Bill and User_ChangeClass.IsBill_Show, and joins the accepted
 * names into one string. DataEncrypt runs under a Generic_Int_Task. It decrypts the shared tables
 * in place, then fills CommonVariable.BillNameDic, Is_DataGridView and Struct_Print_Data, and
 * reports a database edition mismatch through the task. On non-PDA devices it also updates the
 * database and the stored bill names, and the dictionary is filled only after decryption, so it
 * holds the values Decrypt leaves in the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;
using XH_Message;
using MelriVia;
using System.Timers;
using XH_Bill_SN;
using SecureResources;

namespace XH_Login
{
    public partial class Main_Frm : Activity
    {
        /// <summary>取得單據列表</summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public string GetBillShowList(bool IsBill)
        {
            try
            {
                // The filter later passed to table.Select depends on IsBill, so the two resource
                // strings pick different sets of rows from the same bill table.
                string str_Filter = ResourceStrings.DecodeString(8976);
                if (IsBill == false) str_Filter = ResourceStrings.DecodeString(9022);

                System.Data.DataTable table = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8110)];
                try
                {
                    // Sorting goes through the default view, and ToTable returns a sorted copy
                    // that the rest of the method works on. If the sort expression fails, the
                    // empty catch keeps the unsorted table and the method carries on.
                    table.DefaultView.Sort = ResourceStrings.DecodeString(9070); //排序
                    table = table.DefaultView.ToTable();
                }
                catch { }

                // Names are joined as the first name plus a suffix, then separator, name and
                // suffix for each further one. For example, accepted names A and B give A, suffix,
                // separator, B, suffix.
                string s_Result = "";
                System.Data.DataRow[] dr = table.Select(str_Filter);
                for (int i = 0; i < dr.Length; i++)
                {
                    System.Data.DataRow dr_one = FunctionSet.Open_Bill(dr[i][ResourceStrings.DecodeString(9094)].ToString());
                    // A bill is skipped only when Open_Bill returns a row whose checked column is
                    // empty. A null from Open_Bill does not skip the bill, so IsBill_Show still
                    // decides for it.
                    if (dr_one != null && dr_one[ResourceStrings.DecodeString(8040)].ToString() == "") continue;
                    if (User_ChangeClass.IsBill_Show(dr[i][ResourceStrings.DecodeString(9094)].ToString(), IsBill) == true)
                    {
                        // An empty s_Result marks the first accepted name, which gets no leading
                        // separator.
                        if (s_Result == "") s_Result = dr[i][ResourceStrings.DecodeString(9094)].ToString() + ResourceStrings.DecodeString(9106);
                        else s_Result += ResourceStrings.DecodeString(8470) + dr[i][ResourceStrings.DecodeString(9094)].ToString() + ResourceStrings.DecodeString(9106);
                    }
                }
                return s_Result;
            }
            catch (System.Exception ex)
            {
                // Any failure is shown through MessgeError and an empty string is returned, so a
                // caller sees the same result for an error as for no visible bills.
                FunctionSet.MessgeError(this, ex, "", "", ResourceStrings.DecodeString(9140), true);
                return "";
            }
        }

        /// <summary>
        /// Reports progress through _Task.RunPublishProgress with a counter passed as 0 up to 18
        /// against a maximum of 20. Every step runs inside one try, and any exception that escapes
        /// the inner catches stops the remaining steps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public void DataEncrypt(Context context, Generic_Int_Task _Task)
        {
            try
            {
                int index = 0;
                int max_run = 20;
                // On non-PDA devices the database is updated before any table is decrypted or
                // queried.
                if (CommonVariable.System_IsPDA == false)
                {
                    FunctionSet.UpdateDB(context);
                }

                _Task.RunPublishProgress(index++, max_run);
                // Each of the fifteen tables below is decrypted in place only when the data set
                // contains it. A missing table is skipped, but its progress step is still counted.
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(8110)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8110)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(8174)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8174)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(6670)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(6670)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9150)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9150)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(6702)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(6702)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9170)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9170)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9194)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9194)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9212)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9212)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9230)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9230)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9254)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9254)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(8798)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8798)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9282)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9282)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9314)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9314)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9352)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9352)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                if (CommonVariable.DataSet_XML_Message.Tables.Contains(ResourceStrings.DecodeString(9390)) == true)
                    FDataEncrypt.Decrypt(CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(9390)], FDataEncrypt.IsNewSqlite_PWType, "");
                _Task.RunPublishProgress(index++, max_run);
                // A failure while setting the account message is ignored, so the remaining steps
                // still run.
                try { User_ChangeClass.Set_AccountMessage(); }
                catch { }
                // The dictionary is created only when null, so entries from an earlier call
                // remain. Dictionary.Add throws on a key already present, and each such row is
                // reported through MessgeError while the loop continues.
                if (CommonVariable.BillNameDic == null) { CommonVariable.BillNameDic = new Dictionary<string, string>(); }
                // The bill table is indexed here without a Contains check. If it is missing, the
                // exception goes to the outer catch and the later steps do not run.
                foreach (var rw in CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8110)].Rows)
                {
                    try { CommonVariable.BillNameDic.Add(((System.Data.DataRow)rw)[ResourceStrings.DecodeString(9094)].ToString(), ((System.Data.DataRow)rw)[ResourceStrings.DecodeString(9440)].ToString()); }
                    catch { FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(9456), "", "", true); }
                }
                try
                {
                    // The grid view flag becomes true only when the stored default value equals
                    // the resource string exactly. If Get_DefValue throws, the flag keeps its
                    // previous value.
                    if (FunctionSet.Get_DefValue(ResourceStrings.DecodeString(9480)) == ResourceStrings.DecodeString(9492)) { Is_DataGridView = true; }
                    else { Is_DataGridView = false; }
                }
                catch { }
                _Task.RunPublishProgress(index++, max_run);
                try
                {
                    // Print settings come from a single query. Only its first row is read.
                    System.Data.DataTable d_SS_Temp = FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Default, ResourceStrings.DecodeString(9500), true, "", 60, false, true);
                    // Defaults are set before reading, so an empty result or a read that fails
                    // part way leaves known values: empty texts, sizes of 0 and print counts of 1.
                    // Printer_Width is not reset here and is assigned only when a row exists.
                    Struct_Print_Data.PrintType = ""; Struct_Print_Data.Title1 = ""; Struct_Print_Data.Title2 = ""; Struct_Print_Data.TitleSize = 0; Struct_Print_Data.DataSize = 0; Struct_Print_Data.Ending1 = ""; Struct_Print_Data.Ending2 = ""; Struct_Print_Data.Ending3 = "";
                    Struct_Print_Data.Bill_Print_Number = 1; Struct_Print_Data.Bill_Print_SN = "";
                    Struct_Print_Data.IsPrint_BillName = false;
                    Struct_Print_Data.Print_Number = 1;
                    Struct_Print_Data.Printer_GoRowNum = "";
                    if (d_SS_Temp.Rows.Count > 0)
                    {
                        try { Struct_Print_Data.PrintType = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9554)].ToString(); }
                        catch { }
                        Struct_Print_Data.Title1 = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9580)].ToString();
                        Struct_Print_Data.Title2 = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9596)].ToString();
                        // A value that cannot be converted to an integer leaves the default set
                        // above, because each conversion has its own catch.
                        try { Struct_Print_Data.TitleSize = Convert.ToInt32(d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9612)]); }
                        catch { }
                        Struct_Print_Data.Ending1 = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9634)].ToString();
                        Struct_Print_Data.Ending2 = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9652)].ToString();
                        Struct_Print_Data.Ending3 = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9670)].ToString();
                        try { Struct_Print_Data.Bill_Print_Number = Convert.ToInt32(d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9688)]); }
                        catch { }
                        Struct_Print_Data.Bill_Print_SN = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9720)].ToString();
                        try { Struct_Print_Data.Print_Number = Convert.ToInt32(d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9746)]); }
                        catch { }
                        // The column is trimmed before it is compared, so surrounding spaces do
                        // not change the result.
                        if (d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9778)].ToString().Trim() == ResourceStrings.DecodeString(2376)) { Struct_Print_Data.IsPrint_BillName = true; }
                        else { Struct_Print_Data.IsPrint_BillName = false; }
                        Struct_Print_Data.Printer_Width = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9796)].ToString();
                        Struct_Print_Data.Printer_GoRowNum = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9814)].ToString();
                        try { Struct_Print_Data.DataSize = Convert.ToInt32(d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9836)]); }
                        catch { }
                        try { Struct_Print_Data.SetTitle1_Position = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9856)].ToString(); }
                        catch { }
                        try { Struct_Print_Data.SetTitle2_Position = d_SS_Temp.Rows[0][ResourceStrings.DecodeString(9896)].ToString(); }
                        catch { }
                        try
                        {
                            // The two position fields may have stayed null if their reads threw,
                            // so they are normalised to empty strings for later string use.
                            if (Struct_Print_Data.SetTitle1_Position == null) { Struct_Print_Data.SetTitle1_Position = ""; }
                            if (Struct_Print_Data.SetTitle2_Position == null) { Struct_Print_Data.SetTitle2_Position = ""; }
                        }
                        catch { }
                    }
                }
                catch
                {
                }
                _Task.RunPublishProgress(index++, max_run);
                //----------------------------------------------- 判斷DB版本
                {
                    string s_Edtion = "";
                    // The edition is read from the first row of the version table, if it has one.
                    // That table is not checked with Contains, so a missing table ends the method
                    // through the outer catch.
                    if (CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(3424)].Rows.Count > 0)
                    {
                        s_Edtion = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(3424)].Rows[0][ResourceStrings.DecodeString(9936)].ToString();
                    }
                    if (s_Edtion == null) { s_Edtion = ""; }
                    // A mismatch is flagged only when both editions are non-empty and they differ
                    // ignoring case. For example, v2 against V2 counts as equal, while an empty
                    // stored edition never raises the flag.
                    if (s_Edtion != "" && CommonVariable.Curr_DB_Edition != "" && s_Edtion.ToUpper() != CommonVariable.Curr_DB_Edition.ToUpper()) { _Task.RunMessage1 = ResourceStrings.DecodeString(2376); }
                }
                _Task.RunPublishProgress(index++, max_run);
                //----------------------------------------------- 備份DB
                if (IsDell_BackUp)
                {
                    // The backup runs once per request, because the flag is cleared right after
                    // Dell_BackUp returns.
                    Dell_BackUp(_Task.context);
                    IsDell_BackUp = false;
                }
                if (CommonVariable.System_IsPDA == false)
                {
                    String s_sql;
                    s_sql = ResourceStrings.DecodeString(9952);
                    // When the first scalar query returns 0, the statement from resource 10158 is
                    // executed. Otherwise a second scalar is read, and a value of 9 runs the
                    // statement from resource 10868.
                    if (Convert.ToInt32(FunctionSet.ExecuteScalar(null, s_sql, null, true, false)) == 0)
                    {
                        s_sql = ResourceStrings.DecodeString(10158);
                        FunctionSet.ExecuteNonQuery(null, s_sql, null, true, false);
                    }
                    else
                    {
                        s_sql = ResourceStrings.DecodeString(10714);
                        int n_Max_of_Message_Column_PrepQty = Convert.ToInt32(FunctionSet.ExecuteScalar(null, s_sql, null, true, false));
                        if (n_Max_of_Message_Column_PrepQty == 0)
                        {
                            s_sql = ResourceStrings.DecodeString(10158);
                        }
                        else if (n_Max_of_Message_Column_PrepQty == 9)
                        {
                            s_sql = ResourceStrings.DecodeString(10868);
                            FunctionSet.ExecuteNonQuery(null, s_sql, null, true, false);
                        }
                    }
                    System.Data.DataRow[] dr_slave = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8110)].Select(ResourceStrings.DecodeString(10980));
                    // Bill name updates are skipped entirely when PendingText equals the resource
                    // string also used elsewhere in this method as a marker value.
                    if (PendingText != ResourceStrings.DecodeString(2376))
                    {
                        List<string> list_Check = new List<string>();
                        for (int i = 0; i < dr_slave.Length; i++)
                        {
                            string s_New_BillName = "";
                            string s_Old_BillName = dr_slave[i][ResourceStrings.DecodeString(9094)].ToString();
                            // Each bill is followed from its name to its ID in the bill table,
                            // then from that ID to its serial in the serial table. Both lookups
                            // take element [0], so a bill with no match throws and ends the method
                            // through the outer catch.
                            string s_BillID = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8110)].Select(ResourceStrings.DecodeString(8130) + s_Old_BillName + ResourceStrings.DecodeString(1548))[0][ResourceStrings.DecodeString(6308)].ToString();
                            string s_Bill_SN = CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(8174)].Select(ResourceStrings.DecodeString(8196) + s_BillID)[0][ResourceStrings.DecodeString(8248)].ToString();
                            // list_Check makes sure each serial is processed only once, even when
                            // several selected bills share it.
                            if (!list_Check.Contains(s_Bill_SN))
                            {
                                list_Check.Add(s_Bill_SN);
                                // Update_SS_Remark_ALLBillName returns the new name through the
                                // ref argument. If it throws, s_New_BillName stays empty and no
                                // update is run.
                                try { User_ChangeClass.Update_SS_Remark_ALLBillName(s_Old_BillName, s_Bill_SN, ref s_New_BillName); }
                                catch { }
                                if (s_New_BillName != "")
                                {
                                    // Single quotes are doubled before the values are placed
                                    // inside the SQL text. For example, O'Neil becomes O''Neil.
                                    string s_Safe_SN = s_Bill_SN.Replace("'", "''");
                                    string s_Safe_Name = s_New_BillName.Replace("'", "''");
                                    FunctionSet.ExecuteNonQuery(null, ResourceStrings.DecodeString(6590) + s_Safe_SN + ResourceStrings.DecodeString(11000) + s_Safe_Name + ResourceStrings.DecodeString(11018) + s_Safe_Name + ResourceStrings.DecodeString(11060) + s_Safe_Name + ResourceStrings.DecodeString(11126), null, true, false);
                                }
                            }
                        }
                    }
                    // After the non-PDA steps, a text file is created whose name is built from a
                    // resource prefix and the current database name.
                    FunctionSet.CreateTxt(_Task.context, ResourceStrings.DecodeString(5478) + Struct_SqlMessage.Sql_DataBase, ResourceStrings.DecodeString(2376), "", "");
                }
            }
            catch (Exception ex)
            {
                // Only the message text of the original exception is carried into the new one,
                // after a resource prefix, and this is what the task receives.
                throw new System.Exception(ResourceStrings.DecodeString(11158) + ex.Message);
            }
        }
    }    
}
