using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
using Android.Graphics;
using Android.Provider;
using Android.Telephony;

using System.Data;
using FentaRix;
using Mono.Data.Sqlite;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Assemble_Activity.cs
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Assemble_Activity : Activity
    {
        private void Save_Bill(Activity e)
        {
            try
            {

                DataTable Main_DataSet = M_DataTable;
                DataTable Detail_DataSet = D_DataTable;
                DataTable Detail2_DataSet = D_DataTable2;

                string Sql = "";
                string Sqlstr = "";
                string MaxBillNumber = "";
                if (Ctrl_Bill_Number != null)//单据标题
                {
                    MaxBillNumber = User_ChangeClass.NewOrderNo(e, BillName, Bill_TypeID, M_BillNo_ColumnName
                        , M_TableName, M_TableName_CE, null, true, null, false, null, null, null, null, null);
                }
                // A bill number typed on the screen wins over the generated one, but only when
                // automatic numbering is on (AutoBillNumber is not empty) and the screen value
                // differs from it.
                if (AutoBillNumber != "" && Main_DataSet.Rows[0][M_BillNo_ColumnName].ToString() != AutoBillNumber)
                {
                    MaxBillNumber = Main_DataSet.Rows[0][M_BillNo_ColumnName].ToString();
                }

                SqliteCommand SqlCommand = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);

                // A new header needs an ID before the insert. When the ID column is the
                // bill-number column, the bill number is the ID. Otherwise the ID is the next
                // integer after the table's maximum: for example, max 41 gives "42", and an empty
                // table gives "1" through ifnull.
                if (M_Main_ID == "")
                {
                    if (M_ID_ColumnName.Trim().ToUpper() == M_BillNo_ColumnName.Trim().ToUpper())
                    {
                        M_Main_ID = MaxBillNumber;
                    }
                    else
                    {
                        SqlCommand.CommandText = "select ifnull(max(" + M_ID_ColumnName + "),0)+1 from " + M_TableName_CE + ";";
                        // If the query throws, the ID falls back to "1". The error is swallowed,
                        // so the save goes on with that value.
                        M_Main_ID = "1";
                        try
                        {
                            M_Main_ID = SqlCommand.ExecuteScalar().ToString();
                        }
                        catch
                        {
                        }
                    }
                }
                // The screen controls are written into M_DataTable before the loop below reads
                // Main_DataSet. Both names refer to the same table unless this call replaces it
                // through ref.
                User_ChangeClass.Save_PDA_MaterTable(e, ref SqlCommand, BillName, ref M_CtrlList, ref M_DataTable, M_TableName_CE, D_TableName_CE);//保存界面表头
                for (int i = 0; i < Main_DataSet.Columns.Count; i++)
                {//创建插入和修改SQL语句
                    // Binary and image columns are left out of the insert, and so are the two
                    // named link and time columns. Only row 0 of the header table is saved.
                    if (Main_DataSet.Columns[i].DataType.Name.ToUpper() != "Byte[]".ToUpper() &&
                        Main_DataSet.Columns[i].DataType.Name.ToUpper() != "Image".ToUpper() &&
                        Main_DataSet.Columns[i].ColumnName.ToUpper() != "BillData_PDALinkID".ToUpper() &&
                        Main_DataSet.Columns[i].ColumnName.ToUpper() != "M_F_A_AddtTime".ToUpper())
                    {//插入两表语句
                        if (Sql == "")
                            Sql = "[" + Main_DataSet.Columns[i].ColumnName + "]";
                        else
                            Sql = Sql + ",[" + Main_DataSet.Columns[i].ColumnName + "]";

                        if (Sqlstr == "")
                            Sqlstr = "@" + Main_DataSet.Columns[i].ColumnName.Replace("$", "").Replace("@", "") + "";
                        else
                            Sqlstr = Sqlstr + ",@" + Main_DataSet.Columns[i].ColumnName.Replace("$", "").Replace("@", "");

                        Global_Variables.FunctionSet.SetSqliteParameters(SqlCommand, Main_DataSet.Columns[i].ColumnName.Replace("$", "").Replace("@", ""),
                             Main_DataSet.Columns[i].DataType.Name, Main_DataSet.Rows[0][i], BillName, false);
                    }
                }
                Sql = "insert into " + M_TableName_CE + "(" + Sql + ") values(" + Sqlstr + ");";
                SqliteTransaction Trans = null;
                try
                {
                    Trans = Global_Variables.DataBaseConnection.SqliteConn.BeginTransaction();
                    SqlCommand.Transaction = Trans;
                    // && binds tighter than ||, so this reads (IsCheck_IsPDA and an ID) or
                    // (IsNewBill and an ID). The header and both line tables are cleared for this
                    // ID first, so a repeated save replaces the bill instead of duplicating its
                    // rows.
                    if (IsCheck_IsPDA == true && M_Main_ID != "" || IsNewBill == true && M_Main_ID != "")
                    {
                        SqlCommand.CommandText = "delete from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" +
                            Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SqlCommand.ExecuteNonQuery();

                        SqlCommand.CommandText = "delete from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" +
                            Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SqlCommand.ExecuteNonQuery();

                        SqlCommand.CommandText = "delete from " + D_TableName2_CE + " where " + D_M_ID_ColumnName + "=" +
                            Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        SqlCommand.ExecuteNonQuery();
                    }

                    // The parameters bound in the column loop are still on the command, so the
                    // overrides below only replace chosen values before the single execute.
                    SqlCommand.CommandText = Sql;

                    if (M_BillNo_ColumnName != "")
                    {
                        // This overwrites the value taken from the screen row with the final bill
                        // number. The bill-number column must be among the inserted columns for
                        // this parameter to exist.
                        SqlCommand.Parameters["@" + M_BillNo_ColumnName.Replace("$", "").Replace("@", "")].Value = MaxBillNumber;

                        if (M_ID_ColumnName.ToUpper() == M_BillNo_ColumnName.ToUpper())
                        {
                            M_Main_ID = MaxBillNumber;
                        }
                    }
                    // When the ID is not the bill number, the computed ID is forced onto its
                    // parameter. The parameter is added if the column loop did not create it.
                    if (M_ID_ColumnName.ToUpper() != M_BillNo_ColumnName.ToUpper())
                    {
                        if (SqlCommand.Parameters.Contains("@" + M_ID_ColumnName.Replace("$", "").Replace("@", "")))
                        {
                            SqlCommand.Parameters["@" + M_ID_ColumnName.Replace("$", "").Replace("@", "")].Value = M_Main_ID;
                        }
                        else
                        {
                            SqlCommand.Parameters.Add("@" + M_ID_ColumnName.Replace("$", "").Replace("@", ""), DbType.String).Value = M_Main_ID;
                        }
                    }

                    if (Bill_TypeColumnName != "")
                    {
                        // A configured type or creator column missing from the header table aborts
                        // the save. The exception reaches the inner catch and shows "保存失败".
                        if (!SqlCommand.Parameters.Contains("@" + Bill_TypeColumnName.Replace("$", "").Replace("@", "")))
                            throw new Exception("主表找不到列名为" + Bill_TypeColumnName + "的列");

                        SqlCommand.Parameters["@" + Bill_TypeColumnName.Replace("$", "").Replace("@", "")].Value = Bill_TypeID;
                    }

                    if (M_Creater_ColumnName != "")
                    {
                        if (!SqlCommand.Parameters.Contains("@" + M_Creater_ColumnName.Replace("$", "").Replace("@", "")))
                            throw new Exception("主表找不到列名为" + M_Creater_ColumnName + "的列");

                        SqlCommand.Parameters["@" + M_Creater_ColumnName.Replace("$", "").Replace("@", "")].Value = Global_Variables.CommonVariable.OpenID;
                    }

                    SqlCommand.ExecuteNonQuery();


                    // This runs after the header insert and before any lines are written, so it
                    // sees the header in the database and may change Detail_DataSet through ref.
                    User_ChangeClass.SavePDA_M_Last(e, BillName, ref SqlCommand, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                        M_ID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, Main_DataSet, ref Detail_DataSet, M_CtrlList);

                    // The column and placeholder text is reset so each line table builds its own
                    // insert statement.
                    Sql = "";
                    Sqlstr = "";
                    for (int i = 0; i < Detail_DataSet.Rows.Count; i++)
                    {
                        RunOnUiThread(() =>
                        {
                            Detailed1_Title_lable.Text = (i + 1) + "/" + Detail_DataSet.Rows.Count;
                        });

                        SqlCommand.Parameters.Clear();//清空变量
                        for (int u = 0; u < Detail_DataSet.Columns.Count; u++)
                        {//创建插入和修改SQL语句
                            if (Detail_DataSet.Columns[u].DataType.Name.ToUpper() != "Byte[]".ToUpper() &&
                                Detail_DataSet.Columns[u].DataType.Name.ToUpper() != "Image".ToUpper() &&
                                Detail_DataSet.Columns[u].ColumnName.ToUpper() != Global_Variables.CommonVariable.PDA_RowNum.ToUpper())
                            {//插入两表语句
                                // The insert text is built only for the first row and reused for
                                // every later row. Parameters are cleared and bound again for each
                                // row, so all rows must share the same columns.
                                if (i == 0)
                                {
                                    if (Sql == "")
                                        Sql = "[" + Detail_DataSet.Columns[u].ColumnName + "]";
                                    else
                                        Sql = Sql + ",[" + Detail_DataSet.Columns[u].ColumnName + "]";

                                    if (Sqlstr == "")
                                        Sqlstr = "@" + Detail_DataSet.Columns[u].ColumnName.Replace("$", "").Replace("@", "") + "";
                                    else
                                        Sqlstr = Sqlstr + ",@" + Detail_DataSet.Columns[u].ColumnName.Replace("$", "").Replace("@", "");
                                }
                                // The row number column and binary or image columns are skipped,
                                // matching the column text built on the first row.
                                Global_Variables.FunctionSet.SetSqliteParameters(SqlCommand, Detail_DataSet.Columns[u].ColumnName.Replace("$", "").Replace("@", ""),
                                    Detail_DataSet.Columns[u].DataType.Name, Detail_DataSet.Rows[i][u], "", false);
                            }
                        }
                        SqlCommand.CommandText = "insert into " + D_TableName_CE + "(" + Sql + ") values(" + Sqlstr + ");";
                        if (D_M_ID_ColumnName != "")
                        {
                            // Every line is tied to the header by M_Main_ID, which is final by
                            // this point. Changing the ID after this loop would orphan the lines.
                            SqlCommand.Parameters["@" + D_M_ID_ColumnName.Replace("$", "").Replace("@", "")].Value = M_Main_ID;
                        }
                        // Line indexes are renumbered 1..n in save order whatever they held
                        // before. The new number is also written back into the DataTable, so later
                        // hooks and the upload see the same numbering.
                        if (Detail_DataSet.Columns.Contains(D_Index_ColumnName) && D_Index_ColumnName != "")
                        {
                            SqlCommand.Parameters["@" + D_Index_ColumnName].Value = (i + 1);
                            Detail_DataSet.Rows[i][D_Index_ColumnName] = (i + 1);
                        }
                        SqlCommand.ExecuteNonQuery();

                        // This per-row hook runs after each row's insert and receives the row
                        // position.
                        User_ChangeClass.SavePDA_D_OnRow(e, BillName, ref SqlCommand, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                            M_ID_ColumnName, D_TableName_CE, Bill_TypeID, Main_DataSet, Detail_DataSet, i);

                    }

                    // The second line table repeats the same steps against D_TableName2_CE, with
                    // its own column text.
                    Sql = "";
                    Sqlstr = "";
                    for (int i = 0; i < Detail2_DataSet.Rows.Count; i++)
                    {
                        RunOnUiThread(() =>
                        {
                            Detailed2_Title_lable.Text = (i + 1) + "/" + Detail2_DataSet.Rows.Count;
                        });

                        SqlCommand.Parameters.Clear();//清空变量
                        for (int u = 0; u < Detail2_DataSet.Columns.Count; u++)
                        {//创建插入和修改SQL语句
                            if (Detail2_DataSet.Columns[u].DataType.Name.ToUpper() != "Byte[]".ToUpper() &&
                                Detail2_DataSet.Columns[u].DataType.Name.ToUpper() != "Image".ToUpper() &&
                                Detail2_DataSet.Columns[u].ColumnName.ToUpper() != Global_Variables.CommonVariable.PDA_RowNum.ToUpper())
                            {//插入两表语句
                                if (i == 0)
                                {
                                    if (Sql == "")
                                        Sql = "[" + Detail2_DataSet.Columns[u].ColumnName + "]";
                                    else
                                        Sql = Sql + ",[" + Detail2_DataSet.Columns[u].ColumnName + "]";

                                    if (Sqlstr == "")
                                        Sqlstr = "@" + Detail2_DataSet.Columns[u].ColumnName.Replace("$", "").Replace("@", "") + "";
                                    else
                                        Sqlstr = Sqlstr + ",@" + Detail2_DataSet.Columns[u].ColumnName.Replace("$", "").Replace("@", "");
                                }
                                Global_Variables.FunctionSet.SetSqliteParameters(SqlCommand, Detail2_DataSet.Columns[u].ColumnName.Replace("$", "").Replace("@", ""),
                                    Detail2_DataSet.Columns[u].DataType.Name, Detail2_DataSet.Rows[i][u], "", false);
                            }
                        }
                        SqlCommand.CommandText = "insert into " + D_TableName2_CE + "(" + Sql + ") values(" + Sqlstr + ");";
                        if (D_M_ID_ColumnName != "")
                        {
                            SqlCommand.Parameters["@" + D_M_ID_ColumnName.Replace("$", "").Replace("@", "")].Value = M_Main_ID;
                        }
                        if (Detail2_DataSet.Columns.Contains(D_Index_ColumnName) && D_Index_ColumnName != "")
                        {
                            SqlCommand.Parameters["@" + D_Index_ColumnName.Replace("$", "").Replace("@", "")].Value = (i + 1);
                            Detail2_DataSet.Rows[i][D_Index_ColumnName] = (i + 1);
                        }
                        SqlCommand.ExecuteNonQuery();

                        User_ChangeClass.SavePDA_D_OnRow(e, BillName, ref SqlCommand, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                            M_ID_ColumnName, D_TableName2_CE, Bill_TypeID, Main_DataSet, Detail2_DataSet, i);

                    }

                    // Only the first line table is passed to this final hook.
                    User_ChangeClass.SavePDA_D_Last(e, BillName, ref SqlCommand, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                        M_ID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, Main_DataSet, Detail_DataSet);

                    // Errors from this extension hook are swallowed, so they never stop the save.
                    if (ClassActivity != null)
                    {
                        try
                        {
                            ClassActivity.Save_NewOrder_After(e, ref SqlCommand, M_Main_ID, Main_DataSet, Detail_DataSet, Detail2_DataSet);
                        }
                        catch
                        {
                        }
                    }
                    Trans.Commit();
                    Trans = null;


                    try
                    {
                        // Only a new bill on a trial install uses up a trial count. Edits of
                        // existing bills do not.
                        if (IsNewBill == true && Global_Variables.Struct_TrialVersion.IsTrial == true)
                        {
                            #region 更新授权文件
                            try //更新授权文件
                            {
                                // The stored text is "used,total": for example, CurrentNumber 4
                                // and ALLNumber 50 give "5,50". It is run through SetPassWord
                                // twice before it is stored.
                                Int32 NowCount = Global_Variables.Struct_TrialVersion.CurrentNumber + 1;
                                String PassWord_Str3 = NowCount.ToString() + "," + Global_Variables.Struct_TrialVersion.ALLNumber.ToString();
                                PassWord_Str3 = Global_Variables.FunctionSet.SetPassWord(PassWord_Str3, 963);
                                PassWord_Str3 = Global_Variables.FunctionSet.SetPassWord(PassWord_Str3, 1357);
                                DataTable Trial_DT = new DataTable();
                                Trial_DT.Columns.Add("TrialKey", typeof(String));
                                Trial_DT.Columns.Add("TrialRemark", typeof(String));
                                Trial_DT.Rows.Add(PassWord_Str3, Global_Variables.Struct_TrialVersion.Trial_Remark);
                                // The same record goes to three files. The in-memory counter is
                                // raised only after all three writes succeed, and any failure is
                                // swallowed without stopping the save.
                                Global_Variables.FunctionSet.SaveXML(Trial_DT, "Trial", Global_Variables.CommonVariable.Sdcard_Path + "/Nodomain.Bill/TrialBill.xml");
                                Global_Variables.FunctionSet.SaveXML(Trial_DT, "Trial", Global_Variables.CommonVariable.Sdcard_Path + "/Nodomain.Bill/BillDoctor.xml");
                                Global_Variables.FunctionSet.SaveXML(Trial_DT, "Trial", Global_Variables.CommonVariable.Sdcard_Path + "/Nodomain.Bill/BillSet.xml");
                                Global_Variables.Struct_TrialVersion.CurrentNumber++;
                                Trial_DT.Dispose();
                            }
                            catch
                            {
                            }
                            #endregion
                        }
                    }
                    catch
                    {
                    }

                    SqlCommand.Parameters.Clear();//清空变量

                    // Empty-string amounts become 0.0 across the whole first line table, not just
                    // this bill's rows. The second line table is not touched. These updates run
                    // through their own call, not SqlCommand.
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.两表使用, "update " + D_TableName_CE + " set Money_Price=" + "0.0" + " where Money_Price is not null and Money_Price=''", false, 60, false, true);
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.两表使用, "update " + D_TableName_CE + " set Money_OneMoney=" + "0.0" + " where Money_OneMoney is not null and Money_OneMoney=''", false, 60, false, true);
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.两表使用, "update " + D_TableName_CE + " set Money_TotalMoney=" + "0.0" + " where Money_TotalMoney is not null and Money_TotalMoney=''", false, 60, false, true);
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.两表使用, "update " + D_TableName_CE + " set TotalMoney_Equal=" + "0.0" + " where TotalMoney_Equal is not null and TotalMoney_Equal=''", false, 60, false, true);

                    if (ClassActivity != null)
                    {
                        ClassActivity.Bill_TemporaryDel_Last(this, BillName, true);
                    }
                    SqlCommand.Dispose();

                    Global_Variables.FunctionSet.Record_Create_BillNumber(e.PackageName, BillName, false);

                    // In PDA mode the bill stays local and the screen closes with no upload
                    // attempt.
                    if (Global_Variables.CommonVariable.System_IsPDA == true)
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "提交成功", ToastLength.Long).Show();
                            Finish();
                        });
                    }
                    else
                    {
                        bool Is_UpData = true;

                        // Upload checks work on copies of the header and first line table. If
                        // copying fails, they get empty tables instead.
                        DataTable M_DataTable_Copy = new DataTable();
                        DataTable D_DataTable_Copy = new DataTable();
                        try
                        {
                            M_DataTable_Copy = Main_DataSet.Copy();
                            D_DataTable_Copy = Detail_DataSet.Copy();
                        }
                        catch
                        {
                        }
                        User_ChangeClass.Save_Bill_Android_After_IsUpdate(e, BillName, Bill_XMLID, M_Main_ID, D_GoodsID_ColumnName,
                                 M_DataTable_Copy, D_DataTable_Copy, false, ref Is_UpData, true);
                        // Is_UpData is set through ref by the check above. When it is false, the
                        // bill is kept only locally and the screen closes.
                        if (Is_UpData == true)
                        {
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "提交成功!", ToastLength.Long).Show();
                                Finish();
                            });

                            // The upload starts after the close has been posted to the UI thread.
                            // Its outcome is reported through SaveComplete and SaveCancel, not by
                            // this method.
                            IsUpDataIng = false;
                            Save_Bill_Class.Save_Order_UpData(UShowDialog, e, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
                                    M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID,
                                                 M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName,
                                                 D_Index_ColumnName, M_Insert_ColumnList, D_Insert_ColumnList, IsAllUpdate, IsDetailsMust, true,
                                                 BillData_Column, false, SaveComplete, SaveCancel);

                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "提交识别,并且保存本地,等待下次提交!", ToastLength.Long).Show();
                                Finish();
                            });
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A failure after the save begins shows "保存失败" with the message. Database
                    // steps not yet committed are rolled back here.
                    if (Trans != null)
                    {
                        try
                        {
                            Trans.Rollback();
                        }
                        catch
                        {
                        }
                    }
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "保存失败：" + ex.Message, ToastLength.Long).Show();
                    });

                }
            }
            catch (Exception ex)
            {
                // This outer catch covers errors before the save starts, such as bill number
                // generation or reading row 0 of the header.
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, "错误：" + ex.Message, ToastLength.Long).Show();
                });
            }

        }
    }
}
