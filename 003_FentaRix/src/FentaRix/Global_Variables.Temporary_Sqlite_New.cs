/*
 * Shared helper routines for bill entry. They build an SQL IN-list fragment from the characters of
 * a string, and validate and fill in control values before a bill is saved. They give device
 * feedback by vibration and an error sound, and keep a per-day bill counter in a separate SQLite
 * database file. They also insert and delete rows in backup tables named TableName plus "_" plus a
 * suffix. The insert helpers build their column and parameter lists from DataTable columns and
 * leave value binding to SetSqliteParameters. The delete helpers pass a finished statement to
 * Sqlite_ExecuteNonQuery. Failures are either reported through MessgeError or swallowed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Android.Bluetooth;
using Android.Content;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Mono.Data.Sqlite;
using Newtonsoft.Json;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
			/// <summary>
			/// Builds " AND  (Column IN (" followed by HelpCode_Number applied to each character of
			/// Text in order, then "))". For example, Column "Code" and Text "ab" on a PDA give "
			/// AND  (Code IN (" + HelpCode_Number("a") + HelpCode_Number("b") + "))". Nothing is
			/// placed between the pieces here. An empty Text leaves the list empty.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static string HelpCode_FindStr(string Column, string Text)
            {
                try
                {
                    // On devices that are not a PDA, the fragment ends with a condition that is
                    // always false, so the clause matches no rows there.
                    var Def_Inputstr = "AND 1=2";
                    if (Global_Variables.CommonVariable.System_IsPDA)
                    {
                        Def_Inputstr = "";
                    }
                    string Sql_Where = " AND  (" + Column + " IN (";

                    for (int I = 0; I < Text.Length; I++)
                    {
                        Sql_Where = Sql_Where + HelpCode_Number(Text.ToCharArray()[I].ToString());
                    }
                    Sql_Where = Sql_Where + "))" + Def_Inputstr;
                    return Sql_Where;
                }
                catch (System.Exception Exp)
                {
                    MessgeError(null, Exp, "", "", "HelpCode_FindStr", false);
                    // A null Text or any other exception is reported, and an empty string is
                    // returned, so the caller's WHERE clause gets no added condition.
                    return "";
                }
            }

			//判断ctrl控件是否为空,不能为空
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static bool NotNull_Check(Context context, ref List<Struct_Class.CtrlMessage> CtrlList, string BillName, ref string Error_String)
            {
                // Walks every control whose Ctrl_IsCheck is true and skips the TextBox and
                // RadioButton return types. It returns false with a message in Error_String at the
                // first failing control, and true if none fails. List entries are changed along
                // the way: ComBox controls get a default selection, and blank Goods and
                // Goods_Price fields are set to zero text. Any exception, such as a missing column
                // or non-numeric text, gives false with an exception-prefixed message.
                try
                {
                    for (int i = 0; i < CtrlList.Count; i++)
                    {
                        if (Convert.ToBoolean(CtrlList[i].Ctrl_DataRow["Ctrl_IsCheck"]) == true)
                        {
                            if (CtrlList[i].Ctrl_DataRow["Ctrl_ReturnType"].ToString() == "TextBox" == false
                            && CtrlList[i].Ctrl_DataRow["Ctrl_ReturnType"].ToString() == "RadioButton" == false)
                            {
                                // A ComBox with no ReturnID falls back to the first row of its
                                // ComBoxDataTable. If that table is null or empty, the control
                                // stays unselected and no error is raised.
                                if (CtrlList[i].Ctrl_DataRow["Ctrl_ReturnType"].ToString() == "ComBox")
                                {
                                    if (CtrlList[i].ReturnID == "" || CtrlList[i].ReturnID == null)
                                    {
                                        if (CtrlList[i].ComBoxDataTable != null && CtrlList[i].ComBoxDataTable.Rows.Count > 0)
                                        {
                                            CtrlList[i].Ctrl_SelectDataRow = CtrlList[i].ComBoxDataTable.Rows[0];
                                            // Ctrl_FieldName holds two names separated by a comma,
                                            // the id field first and the text field second. For
                                            // example, "GoodsID,GoodsName" takes ReturnID from
                                            // GoodsID and ShowText from GoodsName. A value without
                                            // a comma makes index [1] throw, which ends in the
                                            // catch.
                                            CtrlList[i].ReturnID = CtrlList[i].Ctrl_SelectDataRow[CtrlList[i].Ctrl_DataRow["Ctrl_FieldName"].ToString().Split(',')[0].ToString()].ToString();
                                            CtrlList[i].ShowText = CtrlList[i].Ctrl_SelectDataRow[CtrlList[i].Ctrl_DataRow["Ctrl_FieldName"].ToString().Split(',')[1].ToString()].ToString();
                                            CtrlList[i].ComBoxItem_Index = 0;
                                        }
                                    }
                                }
                                else if (CtrlList[i].Ctrl_DataRow["Ctrl_ReturnType"].ToString() == "Goods")
                                {
                                    // A null ShowText passes this test, and Trim then throws, so
                                    // it ends in the catch rather than being defaulted to "0".
                                    if (CtrlList[i].ShowText != "")
                                    {
                                        if (Convert.ToDouble(CtrlList[i].ShowText.Trim()) > Global_Variables.CommonVariable.Goods_MaxNumber)
                                        {
                                            Error_String = "物料数量过大，请修改参数设置并重启系统!";
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        CtrlList[i].ShowText = "0";
                                    }
                                }
                                else if (CtrlList[i].Ctrl_DataRow["Ctrl_ReturnType"].ToString() == "Goods_Price")
                                {
                                    if (CtrlList[i].ShowText != "")
                                    {
                                        // Same pattern as the quantity check, compared against
                                        // Goods_MaxPrice. Blank text becomes "0.00" instead of an
                                        // error.
                                        if (Convert.ToDouble(CtrlList[i].ShowText.Trim()) > Global_Variables.CommonVariable.Goods_MaxPrice)
                                        {
                                            Error_String = "物料金额过大，请修改参数设置并重启系统!";
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        CtrlList[i].ShowText = "0.00";
                                    }
                                }


                                else if (CtrlList[i].Ctrl_DataRow["Ctrl_ReturnType"].ToString() == "CheckBox")
                                {
                                    // A CheckBox fails only when it is editable and its ShowText
                                    // is exactly "". A read-only blank passes, and so does a null
                                    // ShowText.
                                    if (CtrlList[i].IsReadOnly == false && CtrlList[i].ShowText == "")
                                    {
                                        Error_String = "请选择“" + CtrlList[i].Ctrl_DataRow["Ctrl_ObjName"].ToString().Trim().Replace("@label", "") + "”";
                                        return false;
                                    }
                                }
                                else if (CtrlList[i].ShowText == "" || CtrlList[i].ShowText == null)
                                {
                                    // Every other return type fails when ShowText is empty or
                                    // null. The label comes from Ctrl_ObjName trimmed and with
                                    // "@label" removed, so "@label仓库" gives 请选择“仓库”.
                                    Error_String = "请选择“" + CtrlList[i].Ctrl_DataRow["Ctrl_ObjName"].ToString().Trim().Replace("@label", "") + "”";
                                    return false;
                                }

                            }

                        }
                    }
                    return true;
                }
                catch (System.Exception Exp)
                {
                    Error_String = "系统检测异常:" + Exp.Message;
                    return false;
                }
            }

			//手机振动提示
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Start_Vibration(Context mContext)
            {
                // The pattern is in milliseconds and alternates between waiting and vibrating,
                // starting with a wait: 100 off, 10 on, 100 off, 1000 on. A repeat index of -1
                // plays it once. Every exception is swallowed, so a missing vibrator service gives
                // no feedback and no error.
                try
                {
                    var vibrator = (Vibrator)mContext.GetSystemService(Context.VibratorService);
                    var pattern = new long[] { 100, 10, 100, 1000 };
                    vibrator.Vibrate(pattern, -1);
                    vibrator.Dispose();
                }
                catch
                { }
            }

			//播放错误音效
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Play_Error_Sound(Context mContext, string FileName = "Error.ogg")
            {
                try
                {
                    // The sound plays only when the file exists under CE_FileAddress_Path. A
                    // missing file does nothing and reports nothing.
                    if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "/" + FileName))
                    {
                        var uri = Android.Net.Uri.Parse(Global_Variables.CommonVariable.CE_FileAddress_Path + "/" + FileName);
                        // If MediaPlayer.Create returns null, Start throws, and the exception is
                        // reported through MessgeError with the file name.
                        var mPlayer = MediaPlayer.Create(mContext, uri); ;
                        mPlayer.Start();
                        mPlayer.Dispose();
                    }
                }
                catch (System.Exception Exp)
                {
                    MessgeError(mContext, Exp, "", "播放音效失败!", FileName, false);
                }
            }

			//创建单据号文件
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Record_Create_BillNumber(string PName, string BillName, bool IsCheck)
            {
                try
                {
                    // The counter lives in its own database file, not in the shared SqliteConn. If
                    // that file is absent, the whole method does nothing.
                    if (System.IO.File.Exists(Global_Variables.CommonVariable.Sdcard_Path + "/FENDALIO/FENDALIO_Android.db"))
                    {
                        // Keeps only the text before the first dot, so "Sale.Order" becomes
                        // "Sale". A null PName makes Split throw, the exception is swallowed, and
                        // PName stays null.
                        try { PName = PName.Split('.')[0].ToString(); } catch { }
                        // The stored name combines the version read from Sys_Cfg.sys, the
                        // shortened PName, the current package and the original BillName. One
                        // counter row therefore exists per version, form, package and bill.
                        BillName = "【" + ReadFileTxt(null, "APPMenu_System_Version", Global_Variables.CommonVariable.CE_FileAddress_Path + "/Sys_Cfg.sys", "").ToString() + "】" + PName + "-" + Global_Variables.CommonVariable.CE_CurrentPackage + "-" + BillName; ;
                        string IsTitle = "销售";
                        // Cancellations are counted under a separate title, so the sale and cancel
                        // counters for the same bill are distinct rows.
                        if (IsCheck == true)
                        {
                            IsTitle = "取消销售";
                        }
                        var m_SqliteConn = new SqliteConnection("Data Source=" + Global_Variables.CommonVariable.Sdcard_Path + "/FENDALIO/FENDALIO_Android.db");
                        m_SqliteConn.Open();
                        var m_SqliteComm = new SqliteCommand("", m_SqliteConn);
                        m_SqliteComm.Parameters.AddWithValue("@BillName", BillName);
                        // A row is keyed by device number, today's date in yyyy-MM-dd form, title
                        // and bill name. A new day therefore starts a fresh counter.
                        m_SqliteComm.CommandText = "Select Count(*) from FENDALIO_PDA_NeedCheck_Number WHERE  PDA_Number=" + Global_Variables.CommonVariable.Android_Number + " AND Android_Date='" + System.DateTime.Today.ToString("yyyy-MM-dd") + "'" + " AND Data_Title='" + IsTitle + "' AND BillName=@BillName";
                        if (Convert.ToInt32(m_SqliteComm.ExecuteScalar().ToString()) > 0)
                        {
                            // BillNumber is stored as the label text followed by the count; the
                            // count is read back from character 6 onward, so the label length must
                            // stay unchanged.
                            m_SqliteComm.CommandText = "UPDATE  FENDALIO_PDA_NeedCheck_Number SET BillNumber='制单数量：'|| (IFNULL(SUBSTR(BillNumber,6),0) + 1) WHERE  PDA_Number=" + Global_Variables.CommonVariable.Android_Number + " AND Android_Date='" + System.DateTime.Today.ToString("yyyy-MM-dd") + "'" + " AND Data_Title='" + IsTitle + "' AND BillName=@BillName";
                            m_SqliteComm.ExecuteNonQuery();
                        }
                        else
                        {
                            // The first bill of the day inserts the count as 1, and the four other
                            // counters start at '0'.
                            m_SqliteComm.CommandText = "Insert Into  FENDALIO_PDA_NeedCheck_Number(PDA_Number,Android_Date,Data_Title,BillName,BillNumber,IsCk_Number,IsCkBill_Number,IsNotCk_Number,IsNotCkBill_Number)" +
                            " VALUES('" + Global_Variables.CommonVariable.Android_Number + "','" + System.DateTime.Today.ToString("yyyy-MM-dd") + "','" + IsTitle + "',@BillName,'制单数量：1','0','0','0','0')";
                            m_SqliteComm.ExecuteNonQuery();
                        }
                        m_SqliteConn.Close();
                        m_SqliteComm.Dispose();
                        m_SqliteConn.Dispose();
                    }
                }
                catch
                { }
            }

			//临时表插入数据
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_New_Save(Context context, string TableName, int Number, DataRow NewRow, string Def_Name = "BackUp")
            {
                // Writes one DataRow into TableName plus "_" plus Def_Name, for example
                // "Sale_BackUp", on the shared SqliteConn. That connection must already be open.
                // Number is stamped into the PDA_RowNum column so that Temporary_Sqlite_New_Delete
                // can later remove the row with the same Number.
                try
                {

                    try
                    {
                        // If the row has no PDA_RowNum column, the assignment throws and is
                        // ignored. The row is then saved without that number.
                        NewRow[Global_Variables.CommonVariable.PDA_RowNum] = Number;
                    }
                    catch
                    {
                    }
                    var QueryColumns = "";
                    var QueryColumnsValue = "";
                    var m_SqliteComm = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);
                    for (int i = 0; i < NewRow.Table.Columns.Count; i++)
                    {

                        // Null and DBNull columns are left out of the statement, so those columns
                        // take the table's default. If every column is null, the lists stay empty
                        // and "INSERT INTO X() VALUES()" fails and is reported.
                        if (NewRow[i] != null && NewRow[i] != System.DBNull.Value)
                        {
                            if (QueryColumns == "")
                            {
                                QueryColumns = "[" + NewRow.Table.Columns[i].ColumnName + "]";
                                // Parameter names drop '@' and spaces from the column name, so
                                // column "Goods Name" becomes [Goods Name] with placeholder
                                // @GoodsName. SetSqliteParameters below must receive the same
                                // stripped name.
                                QueryColumnsValue = "@" + NewRow.Table.Columns[i].ColumnName.Replace("@", "").Replace(" ", "");
                            }
                            else
                            {
                                QueryColumns = QueryColumns + ",[" + NewRow.Table.Columns[i].ColumnName + "]";
                                QueryColumnsValue = QueryColumnsValue + ",@" + NewRow.Table.Columns[i].ColumnName.Replace("@", "").Replace(" ", "");
                            }
                            var FieldType = NewRow.Table.Columns[i].DataType.Name;
                            SetSqliteParameters(m_SqliteComm, NewRow.Table.Columns[i].ColumnName.Replace("@", "").Replace(" ", ""), FieldType, NewRow[i], "", false);
                        }
                    }
                    var QuerySqlStr = "INSERT INTO " + TableName + "_" + Def_Name + "(" + QueryColumns + ") VALUES(" + QueryColumnsValue + ");";
                    m_SqliteComm.CommandText = QuerySqlStr;
                    m_SqliteComm.ExecuteNonQuery();
                    m_SqliteComm.Dispose();
                }
                catch (System.Exception Exp)
                {
                    MessgeError(context, Exp, "", "保存数据到临时表失败!", TableName, true);
                }
            }

			//临时表插入数据
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_New_SaveALL(Context context, string TableName, ref DataTable SNTable)
            {
                // Inserts every row of SNTable into TableName plus "_BackUp" in one transaction on
                // the shared connection. Unlike Temporary_Sqlite_New_Save, it lists every column,
                // including null values, and does not stamp PDA_RowNum. The statement is built
                // once and reused for every row.
                try
                {
                    var QueryColumns = "";
                    var QueryColumnsValue = "";
                    for (int j = 0; j < SNTable.Columns.Count; j++)
                    {
                        if (j == 0)
                        {
                            QueryColumns = "[" + SNTable.Columns[j].ColumnName + "]";
                            QueryColumnsValue = "@" + SNTable.Columns[j].ColumnName.Replace("@", "").Replace(" ", "");
                        }
                        else
                        {
                            QueryColumns = QueryColumns + ",[" + SNTable.Columns[j].ColumnName + "]";
                            QueryColumnsValue = QueryColumnsValue + ",@" + SNTable.Columns[j].ColumnName.Replace("@", "").Replace(" ", "");
                        }
                    }
                    var QuerySqlStr = "INSERT INTO " + TableName + "_BackUp" + "(" + QueryColumns + ") VALUES(" + QueryColumnsValue + ");";
                    var m_SqliteComm = new SqliteCommand(QuerySqlStr, Global_Variables.DataBaseConnection.SqliteConn);
                    // The transaction groups all row inserts, so either the whole table is saved
                    // or, after a failure, none of it is.
                    m_SqliteComm.Transaction = Global_Variables.DataBaseConnection.SqliteConn.BeginTransaction();
                    try
                    {
                        for (int j = 0; j < SNTable.Rows.Count; j++)
                        {
                            // Parameters are cleared before each row because the same names are
                            // added again for every row.
                            m_SqliteComm.Parameters.Clear();
                            for (int i = 0; i < SNTable.Columns.Count; i++)
                            {
                                var FieldType = SNTable.Columns[i].DataType.Name;
                                SetSqliteParameters(m_SqliteComm, SNTable.Columns[i].ColumnName.Replace("@", "").Replace(" ", ""), FieldType, SNTable.Rows[j][i], "", false);
                            }
                            m_SqliteComm.ExecuteNonQuery();
                        }
                        m_SqliteComm.Transaction.Commit();
                    }
                    catch (System.Exception Exp)
                    {
                        // Rolls back every row inserted so far in this call, then reports the
                        // table name.
                        m_SqliteComm.Transaction.Rollback();
                        MessgeError(context, Exp, "", "保存数据到临时表失败!", TableName, true);
                    }
                    m_SqliteComm.Dispose();
                }
                catch (System.Exception Exp)
                {
                    // Reached when building the statement or starting the transaction fails,
                    // before any row is written.
                    MessgeError(context, Exp, "", "扫码中保存数据到临时表失败!", TableName, true);
                }
            }

			//临时表单号数据删除
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_New_Delete(Context context, string TableName, int Number, string Def_Name = "BackUp")
            {
                try
                {
                    // Deletes the rows whose PDA_RowNum equals Number, which is the counterpart of
                    // Temporary_Sqlite_New_Save. Number is an int, so only digits enter the
                    // statement.
                    Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "DELETE FROM " + TableName + "_" + Def_Name + " WHERE " + Global_Variables.CommonVariable.PDA_RowNum + "=" + Number.ToString(), false, 60, false, true);
                }
                catch (System.Exception Exp)
                {
                    MessgeError(context, Exp, "", "临时表数据删除失败!", TableName, true);
                }
            }

			//临时表单号数据删除
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_Change_Delete(Context context, string TableName, int Number, string Def_Name = "BackUp_Change")
            {
                try
                {
                    // Same delete by PDA_RowNum, against the "_BackUp_Change" table by default,
                    // with its own failure message.
                    Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "DELETE FROM " + TableName + "_" + Def_Name + " WHERE " + Global_Variables.CommonVariable.PDA_RowNum + "=" + Number.ToString(), false, 60, false, true);
                }
                catch (System.Exception Exp)
                {
                    MessgeError(context, Exp, "", "修改序列号数据删除失败!", TableName, true);
                }
            }

			//临时表数据删除
			[MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_New_Delete_SN(Context context, string TableName, string GoodsColumnName, string GoodsID, string UnitColumnName, string UnitID, string BlockName, string BlockValue, string largessColumn, string largessValue, string Def_Name = "BackUp")
            {
                // Deletes backup rows that match goods, unit, block and largess filters. A filter
                // is applied only when its column name is not empty. Values have single quotes
                // doubled, and null values count as "".
                try
                {
                    string Str = "";
                    if (GoodsColumnName != "")
                    {
                        Str = Str + " AND [" + GoodsColumnName + "]='" + (GoodsID ?? "").Replace("'", "''") + "'";
                    }
                    if (UnitColumnName != "")
                    {
                        Str = Str + " AND [" + UnitColumnName + "]='" + (UnitID ?? "").Replace("'", "''") + "'";
                    }
                    if (BlockName != "")
                    {
                        Str = Str + " AND [" + BlockName + "]='" + (BlockValue ?? "").Replace("'", "''") + "'";
                    }
                    if (largessColumn != "")
                    {
                        // The comparison ignores case, so "True" or "TRUE" keeps rows where the
                        // column itself is truthy in SQLite.
                        if (largessValue.ToUpper() == "true".ToUpper())
                        {
                            Str = Str + " AND " + largessColumn + "";
                        }
                        else if (largessValue.ToUpper() == "false".ToUpper())
                        {
                            // "false" matches numeric zero, NULL, and the text forms '0', '0.0',
                            // '0.00' and '0.0000'. Other spellings such as '0.000' do not match.
                            Str = Str + " AND (" + largessColumn + "=0 OR " + largessColumn + " IS NULL OR " + largessColumn + "='0' OR " + largessColumn + "='0.0' OR " + largessColumn + "='0.00' OR " + largessColumn + "='0.0000'  )";
                        }
                        else
                        {
                            // Any other largessValue is matched as exact text. A null largessValue
                            // with a column name set throws at ToUpper, and the exception is
                            // reported.
                            Str = Str + " AND [" + largessColumn + "]='" + largessValue.Replace("'", "''") + "'";
                        }
                    }
                    // "WHERE 1=1" lets each filter start with AND. With all filter names empty,
                    // every row of the table is deleted.
                    Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "DELETE FROM " + TableName + "_" + Def_Name + " WHERE 1=1" + Str, false, 60, false, true);
                }
                catch (System.Exception Exp)
                {
                    MessgeError(context, Exp, "", "临时表数据删除失败!", TableName, true);
                }
            }
        }
    }
}
