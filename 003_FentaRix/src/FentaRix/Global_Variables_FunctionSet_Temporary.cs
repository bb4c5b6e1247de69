/*
 * Writes and removes rows in local SQLite temporary tables used by the PDA screens. The two save
 * methods turn a DataRow into a parameterized INSERT: each non-null column becomes a column name
 * plus a matching @placeholder, and the value is bound through SetSqliteParameters on a command
 * over the shared Global_Variables.DataBaseConnection.SqliteConn. Temporary_Sqlite_Check_Save
 * first stamps the row with the caller's Number in the PDA_RowNum column.
 * Temporary_Sqlite_Check_Delete removes rows by that same Number, so the two pair up through that
 * column. The size variant deletes by goods, color and size values instead, and each method hands
 * its exceptions to MessgeError rather than throwing them to the caller.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using System;
using System.Data;
using Mono.Data.Sqlite;
using System.Runtime.CompilerServices;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            #region 临时表记录(PDA临时表-新增)

            /// <summary>
            /// 临时表记录(PDA临时表-新增)
            /// </summary>
            /// <param name="context">对应界面上下文(如果为空,表示不需要提示)</param>
            /// <param name="TableName">表名</param>
            /// <param name="Number">唯一标识符列</param>
            /// <param name="TableName2">表后缀</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_Check_Save(Context context, string TableName, int Number, DataRow NewRow, string TableName2)
            {
                try
                {
                    #region 自动计算序号

                    // Writes the caller's Number into the row's PDA_RowNum column so the inserted
                    // record can later be found by Temporary_Sqlite_Check_Delete; if the row has
                    // no such column or the value can't be stored, the error is swallowed and the
                    // insert goes on without it.
                    try
                    {
                        NewRow[Global_Variables.CommonVariable.PDA_RowNum] = Number;
                    }
                    catch { }

                    #endregion

                    #region 新增

                    string ColumnName = "";
                    string ColumnCommand = "";

                    // One command collects a parameter for each non-null column before its text is
                    // known; the SQL text is set only after the loop.
                    Mono.Data.Sqlite.SqliteCommand mySqliteCommand = new Mono.Data.Sqlite.SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);
                    for (int j = 0; j < NewRow.Table.Columns.Count; j++)
                    {
                        // Null and DBNull columns are left out of both lists, so SQLite fills
                        // those columns with their default or NULL.
                        if (NewRow[j] != null && NewRow[j] != DBNull.Value)
                        {
                            // The first included column opens both lists with "(", and later ones
                            // are appended after a comma, so the closing ")" is added just once
                            // when the statement is built.
                            if (ColumnName == "")
                            {
                                ColumnName = " (" + NewRow.Table.Columns[j].ColumnName + " ";
                                // Placeholders drop the _宽 and _鞋样 suffixes while the column list
                                // keeps the full column name; the parameter is registered under
                                // the same stripped name, together with the column's .NET type
                                // name, so placeholder and parameter match.
                                ColumnCommand = " ( @" + NewRow.Table.Columns[j].ColumnName.Replace("_宽", "").Replace("_鞋样", "");
                            }
                            else
                            {
                                ColumnName = ColumnName + " , " + NewRow.Table.Columns[j].ColumnName + " ";
                                ColumnCommand = ColumnCommand + " , @" + NewRow.Table.Columns[j].ColumnName.Replace("_宽", "").Replace("_鞋样", "");
                            }

                            string ColumnType = NewRow.Table.Columns[j].DataType.Name;
                            Global_Variables.FunctionSet.SetSqliteParameters(mySqliteCommand, NewRow.Table.Columns[j].ColumnName.Replace("_宽", "").Replace("_鞋样", ""), ColumnType, NewRow[j], "", false);
                        }
                    }

                    // Example: with TableName "T", TableName2 "_tmp" and a row where A=5, B_宽="x"
                    // and C is DBNull, the text becomes, spacing aside, "Insert INTO T_tmp (A ,
                    // B_宽 ) Values ( @A , @B )". If every value is null, both lists stay empty, so
                    // execution fails and lands in the catch below.
                    string CommandText = "Insert   INTO   " + TableName + TableName2 + " " + ColumnName + " ) Values " + ColumnCommand + " )";

                    mySqliteCommand.CommandText = CommandText;
                    mySqliteCommand.ExecuteNonQuery();
                    mySqliteCommand.Dispose();

                    #endregion
                }
                catch (Exception ex)
                {
                    // Exceptions from building or running the insert go to MessgeError with this
                    // method's name and the table name instead of propagating.
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "FunctionSet.Temporary_Sqlite_Check_Save()", TableName, true);
                }
            }

            #endregion

            #region 临时表记录(PDA临时表-删除)

            /// <summary>
            /// 临时表记录(PDA临时表-删除)
            /// </summary>
            /// <param name="context">对应界面上下文(如果为空,表示不需要提示)</param>
            /// <param name="TableName">表名</param>
            /// <param name="Number">唯一标识符列</param>
            /// <param name="TableName2">表后缀</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_Check_Delete(Context context, string TableName, int Number, string TableName2)
            {
                try
                {
                    // Deletes every row in TableName+TableName2 whose PDA_RowNum equals Number;
                    // for example, Number 7 gives "Delete From T_tmp Where <PDA_RowNum column>=7".
                    // The int is written straight into the text, since its ToString yields only
                    // digits and a sign.
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.NULL, "Delete From " + TableName + TableName2 + " Where " + Global_Variables.CommonVariable.PDA_RowNum + "=" + Number.ToString(), false, 60, false, true);
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "FunctionSet.Temporary_Sqlite_Delete()", TableName, true);
                }
            }

            #endregion

            #region 临时表记录(PDA临时表-删除中码扫描)

            /// <summary>
            /// 临时表记录(PDA临时表-删除中码扫描)
            /// </summary>
            /// <param name="context">对应界面上下文(如果为空,表示不需要提示)</param>
            /// <param name="TableName">表名</param>
            /// <param name="GoodsID">货品编码(值)</param>
            /// <param name="GoodsID_ColumnName">货品编码(ColumnName)</param>
            /// <param name="ColorID">颜色编码(值)</param>
            /// <param name="ColorID_ColumnName">颜色编码(ColumnName)</param>
            /// <param name="SizeID">尺码编码(值)</param>
            /// <param name="SizeID_ColumnName">尺码编码(ColumnName)</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_Check_Delete_Size(Context context, string TableName, string GoodsID, string GoodsID_ColumnName, string ColorID, string ColorID_ColumnName, string SizeID, string SizeID_ColumnName, int Number)
            {
                try
                {
                    // Values are embedded as quoted literals, so each single quote is doubled
                    // (O'Neil becomes 'O''Neil') and null becomes an empty string; table and
                    // column names are inserted exactly as given.
                    string GoodsIDValue = (GoodsID ?? "").Replace("'", "''");
                    string ColorIDValue = (ColorID ?? "").Replace("'", "''");
                    string SizeIDValue = (SizeID ?? "").Replace("'", "''");

                    // The filter narrows by how much is supplied. With no color or size value or
                    // column name, only goods is matched; with no size, goods and color are
                    // matched; otherwise all three are. Example: GoodsID "G1", ColorID "03",
                    // SizeID "" and SizeID_ColumnName "" reach the middle branch and delete the
                    // rows where goods is G1 and color is 03.
                    if (SizeID == "" && SizeID_ColumnName == "" && ColorID == "" && ColorID_ColumnName == "")
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.NULL,
                                "Delete From " + TableName + " Where " + GoodsID_ColumnName + "='" + GoodsIDValue + "' "
                                , false, 60, false, true);
                    }
                    else if (SizeID == "" && SizeID_ColumnName == "")
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.NULL,
                                "Delete From " + TableName + " Where " + GoodsID_ColumnName + "='" + GoodsIDValue + "' And " +
                                ColorID_ColumnName + "='" + ColorIDValue + "'"
                                , false, 60, false, true);
                    }
                    else
                    {
                        // Reached whenever a size value or size column name is given, so all three
                        // column names must be non-empty here, or the WHERE clause would contain a
                        // bare "=".
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.NULL,
                                "Delete From " + TableName + " Where " + GoodsID_ColumnName + "='" + GoodsIDValue + "' And " +
                                ColorID_ColumnName + "='" + ColorIDValue + "' And " +
                                SizeID_ColumnName + "='" + SizeIDValue + "'"
                                , false, 60, false, true);
                    }
                }
                catch (Exception ex)
                {
                    // Failures go to MessgeError with the table name instead of propagating.
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "FunctionSet.Temporary_Sqlite_Check_Delete_Size()", TableName, true);
                }
            }

            #endregion

            #region 临时表记录(PDA临时表-新增)

            /// <summary>
            /// 临时表记录(PDA临时表-新增)
            /// </summary>
            /// <param name="context">对应界面上下文(如果为空,表示不需要提示)</param>
            /// <param name="TableName">表名</param>
            /// <param name="NewRow">对应DataRow</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Temporary_Sqlite_Check_Save_Size(Context context, string TableName, DataRow NewRow)
            {
                try
                {
                    #region 新增

                    string ColumnName = "";
                    string ColumnCommand = "";

                    // Builds the INSERT the same way as Temporary_Sqlite_Check_Save, but uses the
                    // row as given: no PDA_RowNum is stamped and no suffix is appended, so
                    // TableName must be the full table name.
                    Mono.Data.Sqlite.SqliteCommand mySqliteCommand = new Mono.Data.Sqlite.SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);
                    for (int j = 0; j < NewRow.Table.Columns.Count; j++)
                    {
                        if (NewRow[j] != null && NewRow[j] != DBNull.Value)
                        {
                            if (ColumnName == "")
                            {
                                ColumnName = " (" + NewRow.Table.Columns[j].ColumnName + " ";
                                ColumnCommand = " ( @" + NewRow.Table.Columns[j].ColumnName.Replace("_宽", "").Replace("_鞋样", "");
                            }
                            else
                            {
                                ColumnName = ColumnName + " , " + NewRow.Table.Columns[j].ColumnName + " ";
                                ColumnCommand = ColumnCommand + " , @" + NewRow.Table.Columns[j].ColumnName.Replace("_宽", "").Replace("_鞋样", "");
                            }

                            string ColumnType = NewRow.Table.Columns[j].DataType.Name;
                            Global_Variables.FunctionSet.SetSqliteParameters(mySqliteCommand, NewRow.Table.Columns[j].ColumnName.Replace("_宽", "").Replace("_鞋样", ""), ColumnType, NewRow[j], "", false);
                        }
                    }

                    // With TableName "T_Size" and a row where GoodsID="G1" and Qty=2, the text is,
                    // spacing aside, "Insert INTO T_Size (GoodsID , Qty ) Values ( @GoodsID , @Qty
                    // )". An all-null row leaves both lists empty, and the execute fails into the
                    // catch.
                    string CommandText = "Insert   INTO   " + TableName + " " + ColumnName + " ) Values " + ColumnCommand + " )";

                    mySqliteCommand.CommandText = CommandText;
                    mySqliteCommand.ExecuteNonQuery();
                    mySqliteCommand.Dispose();

                    #endregion
                }
                catch (Exception ex)
                {
                    // Unlike the other methods, this one passes an empty string rather than the
                    // table name to MessgeError, so only the method name identifies the failure.
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "FunctionSet.Temporary_Sqlite_Check_Save_Size()", "", true);
                }
            }

            #endregion

        }
    }
}
