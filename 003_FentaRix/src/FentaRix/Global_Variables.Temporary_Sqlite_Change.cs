/*
 * Inserts document rows into local SQLite tables through the shared connection
 * Global_Variables.DataBaseConnection.SqliteConn, and deletes rows keyed by goods, color and size.
 * The insert methods build a column list and a matching list of @-placeholders from the columns of
 * a DataRow or DataTable, bind each value through SetSqliteParameters, then execute. The multi-row
 * variants build the SQL once and reuse one command for every row inside a single transaction. The
 * delete methods build literal SQL, with quotes doubled by EscapeSqlText, and pass it to
 * Sqlite_ExecuteNonQuery. Every public method catches its own exceptions and reports them through
 * MessgeError, so callers get neither an exception nor a result.
 */
using Android.Content;
using Mono.Data.Sqlite;
using System;
using System.Data;

namespace FentaRix
{

    public partial class Global_Variables
    {
      

        /// <summary>
        /// 功能函數集
        /// </summary>
        public partial class FunctionSet
        {

            /// <summary>
            /// 临时sqlite表储存
            /// </summary>
            public static void Temporary_Sqlite_Change_Save(Context context, string TableName, int Number, System.Data.DataRow NewRow, string M_ID, bool IsPDA)
            {
                try
                {
                    // The row number is written into the PDA_RowNum column before the columns are
                    // read, so it becomes part of the insert. If the row's table has no such
                    // column, the indexer throws. The empty catch swallows that, and the save
                    // continues without a row number.
                    try
                    {
                        NewRow[CommonVariable.PDA_RowNum] = Number;
                    }
                    catch
                    {

                    }

                    string NewName = "";
                    string NewValue = "";

                    // The command starts with empty text because its parameters are added while
                    // the loop decides which columns to include. The SQL text is only assigned
                    // once both lists are complete.
                    SqliteCommand Command = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);

                    // Only columns holding a real value take part. For example, with columns A, B
                    // and C where B is DBNull, the lists become "(A,C," and "values(@A,@C,". The
                    // trailing comma is left in place because M_ID and IsPDA are appended
                    // afterwards.
                    for (int j = 0; j < NewRow.Table.Columns.Count; j++)
                    {
                        if (NewRow[j] != null && NewRow[j] != System.DBNull.Value)
                        {
                            if (NewName == "")
                            {
                                NewName = "(" + NewRow.Table.Columns[j].ColumnName + ",";
                                // Brackets are stripped only from the parameter name. A column
                                // named "[Size]" stays bracket-quoted in the column list but is
                                // bound as @Size, so the placeholder and the SetSqliteParameters
                                // name must match.
                                NewValue = "values(@" + NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", "") + ",";
                            }
                            else
                            {
                                NewName = NewName + "" + NewRow.Table.Columns[j].ColumnName + ",";
                                NewValue = NewValue + "@" + NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", "") + ",";
                            }

                            // DataType.Name is the short type name, such as "Int32" without its
                            // namespace. This differs from the literal full names passed for M_ID
                            // and IsPDA below.
                            string Type = NewRow.Table.Columns[j].DataType.Name;

                            SetSqliteParameters(Command, NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", ""), Type, NewRow[j]);
                        }
                    }

                    NewName = NewName + "M_ID,IsPDA)";
                    NewValue = NewValue + "@M_ID,@IsPDA)";

                    SetSqliteParameters(Command, "M_ID", "System.String", M_ID);
                    // The bool is stored as the integer 1 or 0.
                    SetSqliteParameters(Command, "IsPDA", "System.Int32", IsPDA ? 1 : 0);

                    // TableName is concatenated without a space. A table T gives "insert into
                    // T(A,C,M_ID,IsPDA)values(@A,@C,@M_ID,@IsPDA)".
                    string InsertSql = "insert into " + TableName + NewName + NewValue + "";

                    Command.CommandText = InsertSql;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
                }
                catch (System.Exception ex)
                {
                    // The error is reported here and the method returns normally, so the caller
                    // cannot tell whether the row was saved.
                    MessgeError(context, ex, "", "临时保存Sqlite单据时发生错误,请检查配置和当前的网络环境!", TableName);
                }
            }

            /// <summary>
            /// 临时sqlite表尺码删除
            /// </summary>
            public static void Temporary_Sqlite_Change_Delete_Size(Context context, string TableName, string GoodsID, string GoodsID_ColumnName, string ColorID, string ColorID_ColumnName, string SizeID, string SizeID_ColumnName, int Number )
            {
                try
                {
                    string Sqls = "";

                    // A level is only left out of the filter when both its value and its column
                    // name are empty. For example, SizeID "" with SizeID_ColumnName "SizeID" still
                    // falls to the last branch, which then deletes only rows whose size equals ''.
                    if (SizeID == "" && SizeID_ColumnName == "" && ColorID == "" && ColorID_ColumnName == "")
                    {
                        // Only the values are quoted and escaped. The table and column names are
                        // inserted exactly as the caller gives them.
                        Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "delete from " + TableName + " where " + GoodsID_ColumnName + " = " + "'" + EscapeSqlText(GoodsID) + "'" + "" + Sqls, false, 60, false, true);
                    }
                    else if (SizeID == "" && SizeID_ColumnName == "")
                    {
                        // Goods plus color: this removes every size of that color for the goods.
                        Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "delete from " + TableName + " where " + GoodsID_ColumnName + " = " + "'" + EscapeSqlText(GoodsID) + "'" + " and " + ColorID_ColumnName + " = " + "'" + EscapeSqlText(ColorID) + "'" + "" + Sqls, false, 60, false, true);
                    }
                    else
                    {
                        // Goods, color and size together narrow the delete to the rows of one size
                        // entry.
                        Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "delete from " + TableName + " where " + GoodsID_ColumnName + " = " + "'" + EscapeSqlText(GoodsID) + "'" + " and " + ColorID_ColumnName + " = " + "'" + EscapeSqlText(ColorID) + "'" + " and " + SizeID_ColumnName + " = " + "'" + EscapeSqlText(SizeID) + "'" + "" + Sqls, false, 60, false, true);
                    }

                }
                catch (System.Exception ex)
                {
                    MessgeError(context, ex, "", "删除临时单据尺码时出现异常错误!", TableName);
                }
            }

            /// <summary>
            /// 临时sqlite表尺码删除
            /// </summary>
            public static void Temporary_Sqlite_New_Delete_Size(Context context, string TableName, string GoodsID, string GoodsID_ColumnName, string ColorID, string ColorID_ColumnName, string SizeID, string SizeID_ColumnName, int Number)
            {
                try
                {
                    string Sqls = "";

                    // The same three-level choice and SQL as Temporary_Sqlite_Change_Delete_Size;
                    // only the spacing around "where" and the error message differ.
                    if (SizeID == "" && SizeID_ColumnName == "" && ColorID == "" && ColorID_ColumnName == "")
                    {
                        Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "delete from " + TableName +  " " + "where " + GoodsID_ColumnName + " = " + "'" + EscapeSqlText(GoodsID) + "'" + "" + Sqls, false, 60, false, true);
                    }
                    else if (SizeID == "" && SizeID_ColumnName == "")
                    {
                        Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "delete from " + TableName + " " + "where " + GoodsID_ColumnName + " = " + "'" + EscapeSqlText(GoodsID) + "'" + " and " + ColorID_ColumnName + " = " + "'" + EscapeSqlText(ColorID) + "'" + "" + Sqls, false, 60, false, true);
                    }
                    else
                    {
                        Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "delete from " + TableName + " " + "where " + GoodsID_ColumnName + " = " + "'" + EscapeSqlText(GoodsID) + "'" + " and " + ColorID_ColumnName + " = " + "'" + EscapeSqlText(ColorID) + "'" + " and " + SizeID_ColumnName + " = " + "'" + EscapeSqlText(SizeID) + "'" + "" + Sqls, false, 60, false, true);
                    }

                }
                catch (System.Exception ex)
                {
                    MessgeError(context, ex, "", "临时保存Sqlite单据时发生错误:尺码删除时出现异常!", TableName);
                }
            }

            /// <summary>
            /// 转义SQL文本中的单引号
            /// </summary>
            private static string EscapeSqlText(string Text)
            {
                // Doubling each quote keeps the text inside its '...' literal. For example, O'Neil
                // becomes O''Neil. Null stays null, and in C# concatenation that becomes an empty
                // string, so a null ID compares against ''.
                return Text == null ? null : Text.Replace("'", "''");
            }

            /// <summary>
            /// 临时sqlite表储存 尺码转换
            /// </summary>
            public static void Temporary_Sqlite_Change_Save_Size(Context context, string TableName, System.Data.DataRow NewRow)
            {
                try
                {
                    string NewName = "";
                    string NewValue = "";

                    SqliteCommand Command = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);

                    // The column walk is the same as in Temporary_Sqlite_Change_Save, but with no
                    // row number, M_ID or IsPDA. The insert holds only the row's non-null columns.
                    for (int j = 0; j < NewRow.Table.Columns.Count; j++)
                    {
                        if (NewRow[j] != null && NewRow[j] != System.DBNull.Value)
                        {
                            if (NewName == "")
                            {
                                NewName = "(" + NewRow.Table.Columns[j].ColumnName + ",";
                                NewValue = "values(@" + NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", "") + ",";
                            }
                            else
                            {
                                NewName = NewName + "" + NewRow.Table.Columns[j].ColumnName + ",";
                                NewValue = NewValue + "@" + NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", "") + ",";
                            }

                            string Type = NewRow.Table.Columns[j].DataType.Name;

                            SetSqliteParameters(Command, NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", ""), Type, NewRow[j]);
                        }
                    }

                    // Nothing is appended after the last column, so the trailing comma is trimmed
                    // before closing. "(A,C," becomes "(A,C)" and "values(@A,@C," becomes
                    // "values(@A,@C)".
                    NewName = NewName.TrimEnd(',') + ")";
                    NewValue = NewValue.TrimEnd(',') + ")";

                    string InsertSql = "insert into " + TableName + NewName + NewValue + "";

                    Command.CommandText = InsertSql;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
                }
                catch (System.Exception ex)
                {
                    // An empty table name is passed to the error report, unlike the other methods.
                    MessgeError(context, ex, "", "临时保存Sqlite单据时发生错误:尺码转换时出现异常!", "");
                }
            }

            /// <summary>
            /// 临时sqlite表多行保存
            /// </summary>
            public static void Temporary_Sqlite_Change_ALLSave(Context context, string TableName, System.Data.DataTable GoodsTable, string M_ID, bool IsPDA)
            {
                try
                {
                    string NewName = "";
                    string NewValue = "";
                    // Every column of the table is listed, whatever the values are, because one
                    // SQL text is shared by all rows. Any DBNull values are bound as they stand
                    // rather than being left out.
                    for (int i = 0; i < GoodsTable.Columns.Count; i++)
                    {
                        if (i == 0)
                        {
                            NewName = "(" + GoodsTable.Columns[i].ColumnName + ",";
                            NewValue = "values(@" + GoodsTable.Columns[i].ColumnName.Replace("[", "").Replace("]", "") + ",";
                        }
                        else
                        {
                            NewName = NewName + "" + GoodsTable.Columns[i].ColumnName + ",";
                            NewValue = NewValue + "@" + GoodsTable.Columns[i].ColumnName.Replace("[", "").Replace("]", "") + ",";
                        }
                    }
                    NewName = NewName + "M_ID,IsPDA)";
                    NewValue = NewValue + "@M_ID,@IsPDA)";

                    // The command text is fixed here. Only the parameters change from row to row
                    // below.
                    SqliteCommand Command = new SqliteCommand("insert into " + TableName + NewName + NewValue + "", Global_Variables.DataBaseConnection.SqliteConn);
                    // The transaction is taken on the shared connection, so the whole table is
                    // written as one unit: either every row is committed or none is.
                    Command.Transaction = Global_Variables.DataBaseConnection.SqliteConn.BeginTransaction();
                    try
                    {
                        for (int j = 0; j < GoodsTable.Rows.Count; j++)
                        {
                            // The parameters from the previous row are cleared so that each row
                            // binds the same names from scratch.
                            Command.Parameters.Clear();
                            for (int i = 0; i < GoodsTable.Columns.Count; i++)
                            {

                                string Type = GoodsTable.Columns[i].DataType.Name;
                                SetSqliteParameters(Command, GoodsTable.Columns[i].ColumnName.Replace("[", "").Replace("]", ""), Type, GoodsTable.Rows[j][i]);

                            }

                            // M_ID and IsPDA are bound again for every row because the clear above
                            // removed them. Every row gets the same two values.
                            SetSqliteParameters(Command, "M_ID", "System.String", M_ID);
                            SetSqliteParameters(Command, "IsPDA", "System.Int32", IsPDA ? 1 : 0);
                            Command.ExecuteNonQuery();
                        }
                        Command.Transaction.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        // Rolling back discards the rows already inserted by this loop. The inner
                        // catch reports the failure itself, so the outer catch only sees failures
                        // that happen before or while the transaction is opened.
                        Command.Transaction.Rollback();
                        MessgeError(context, ex, "", "全部保存临时单据时发生错误!", TableName);
                    }
                    Command.Dispose();
                }
                catch (System.Exception ex)
                {
                    // Reached when building the command or beginning the transaction throws. No
                    // transaction exists yet at that point, so there is nothing to roll back.
                    MessgeError(context, ex, "", "临时保存Sqlite单据时发生错误:多行录入临时保存时发生错误!", TableName);
                }
            }

            /// <summary>
            /// 临时sqlite表检查表单全部行保存
            /// </summary>
            public static void Temporary_Sqlite_Check_ALLSave(Context context, string TableName, System.Data.DataTable GoodsTable, string TableName2)
            {
                try
                {
                    string NewName = "";
                    string NewValue = "";
                    // The column and placeholder lists come only from the table schema. No M_ID or
                    // IsPDA column is added here.
                    for (int i = 0; i < GoodsTable.Columns.Count; i++)
                    {
                        if (i == 0)
                        {
                            NewName = "(" + GoodsTable.Columns[i].ColumnName + ",";
                            NewValue = "values(@" + GoodsTable.Columns[i].ColumnName.Replace("[", "").Replace("]", "") + ",";
                        }
                        else
                        {
                            NewName = NewName + "" + GoodsTable.Columns[i].ColumnName + ",";
                            NewValue = NewValue + "@" + GoodsTable.Columns[i].ColumnName.Replace("[", "").Replace("]", "") + ",";
                        }
                    }
                    // TableName and TableName2 are joined with no separator. For example, "Check"
                    // and "_D" target the table "Check_D".
                    SqliteCommand Command = new SqliteCommand("insert into " + TableName + TableName2 + "" + NewName + NewValue + "", Global_Variables.DataBaseConnection.SqliteConn);
                    Command.Transaction = Global_Variables.DataBaseConnection.SqliteConn.BeginTransaction();
                    try
                    {
                        // This is the same per-row bind-and-execute loop as in
                        // Temporary_Sqlite_Change_ALLSave, run under one transaction.
                        for (int j = 0; j < GoodsTable.Rows.Count; j++)
                        {
                            Command.Parameters.Clear();
                            for (int i = 0; i < GoodsTable.Columns.Count; i++)
                            {

                                string Type = GoodsTable.Columns[i].DataType.Name;
                                SetSqliteParameters(Command, GoodsTable.Columns[i].ColumnName.Replace("[", "").Replace("]", ""), Type, GoodsTable.Rows[j][i]);
                            }
                            Command.ExecuteNonQuery();
                        }
                        Command.Transaction.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        // This rolls back all rows inserted so far in this call and reports the
                        // failure. The command is still disposed after the catch.
                        Command.Transaction.Rollback();
                        MessgeError(context, ex, "", "全部保存临时单据时发生错误!", TableName);
                    }
                    Command.Dispose();
                }
                catch (System.Exception ex)
                {
                    MessgeError(context, ex, "", "全部保存临时单据时发生错误!", TableName);
                }
            }

            /// <summary>
            /// 临时sqlite表单行保存
            /// </summary>
            public static void Temporary_Sqlite_Check_Save_M(Context context, string TableName, System.Data.DataRow NewRow, string M_ID)
            {
                try
                {
                    string NewName = "";
                    string NewValue = "";
                    // A single-row insert like Temporary_Sqlite_Change_Save, but with no
                    // PDA_RowNum assignment and no IsPDA column. Only the non-null columns plus
                    // M_ID are written.
                    SqliteCommand Command = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);
                    for (int j = 0; j < NewRow.Table.Columns.Count; j++)
                    {
                        if (NewRow[j] != null && NewRow[j] != System.DBNull.Value)
                        {
                            if (NewName == "")
                            {
                                NewName = "(" + NewRow.Table.Columns[j].ColumnName + ",";
                                NewValue = "values(@" + NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", "") + ",";
                            }
                            else
                            {
                                NewName = NewName + "" + NewRow.Table.Columns[j].ColumnName + ",";
                                NewValue = NewValue + "@" + NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", "") + ",";
                            }

                            string Type = NewRow.Table.Columns[j].DataType.Name;

                            SetSqliteParameters(Command, NewRow.Table.Columns[j].ColumnName.Replace("[", "").Replace("]", ""), Type, NewRow[j]);
                        }
                    }

                    // The trailing comma left by the loop is closed by appending M_ID, so the
                    // lists end "...,M_ID)" and "...,@M_ID)".
                    NewName = NewName + "M_ID)";
                    NewValue = NewValue + "@M_ID)";

                    SetSqliteParameters(Command, "M_ID", "System.String", M_ID);

                    // Unlike the other single-row insert, a space separates the table name from
                    // the column list.
                    string InsertSql = "insert into " + TableName + " " + NewName + NewValue + "";

                    Command.CommandText = InsertSql;
                    Command.ExecuteNonQuery();
                    Command.Dispose();
                }
                catch (System.Exception ex)
                {
                    // The failure is reported and swallowed, so the caller continues as if the row
                    // had been saved.
                    MessgeError(context, ex, "", "临时保存Sqlite单据时发生错误:检查单据多行保存时发生异常!", TableName);
                }
            }
        }

    }
}
