/*
 * Turns a DataTable's column schema into a CREATE TABLE statement with matching CREATE INDEX
 * statements, and binds single values to SQL Server or Sqlite command parameters. Both binders
 * branch on the same upper-cased .NET type names that DataColumn.DataType.Name yields. For date
 * values they look up the column's declared type in the module metadata held in
 * Global_Variables.CommonVariable.DataSet_XML_Message (tables MODULE_LIST and MOUDLE_TABLE). That
 * type decides whether the bound text keeps the time of day. The table builder fills caller-owned
 * lists, and the SQL Server binder reports through its return value whether a parameter was added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Android.Content;
using Mono.Data.Sqlite;

namespace FentaRix
{
    public partial class Global_Variables
    {        
        public partial class FunctionSet
        {        
            /// <summary>
            /// Builds the statement column by column; a column whose type name matches no branch is
            /// left out of both the statement and the lists. Integer, boolean and date columns also
            /// add a CREATE INDEX statement to CreateIndexList. Every written column name is
            /// appended to CreateColunmList, and either list may be null to skip it. Any exception
            /// is reported through MessgeError and yields an empty string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string TableToCreateTableStr(Context _Activity, DataTable _Table, string _TableName, string _Str,ref List<string> CreateColunmList, ref List<string> CreateIndexList, bool IsCollateNocase = true, bool IsSqlite=false)
            {
                try
                {
                    // The opening parenthesis is closed only at the end, after the optional _Str
                    // tail; each column goes on its own line, prefixed with a line feed (code
                    // point 10).
                    string strBack = "Create Table " + _TableName + "(";
                    // bProc records whether a column has been written yet, so only later columns
                    // get a leading comma. Example: Id (Int32) then Name (String) with IsSqlite
                    // false gives "Create Table T(", line feed, " Id INT DEFAULT(0),", line feed,
                    // " Name TEXT", and with empty _Str a final line feed and " )".
                    bool bProc = false;
                    for (int j = 0; j < _Table.Columns.Count; j++)
                    {
                        // DataType.Name is the short CLR name such as Int32, Decimal, DateTime or
                        // Byte[]; upper-casing it lets the comparisons below use upper-case
                        // literals.
                        string ColumnType = _Table.Columns[j].DataType.Name.ToUpper();
                        string ColumnName = _Table.Columns[j].ColumnName.ToString();
                        // This STRING test is a separate if, not part of the else-if chain below.
                        // A string column is still run through the chain but matches none of it.
                        // String columns are never indexed; they are added to CreateColunmList as the others are.
                        if (ColumnType == "STRING".ToUpper())
                        {
                            if (CreateColunmList != null)
                            {
                                CreateColunmList.Add(ColumnName);
                            }
                            if (bProc == false)
                            {
                                strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " TEXT";
                            }
                            else
                            {
                                strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " TEXT";
                            }
                            bProc = true;
                        }

                        if (  ColumnType == "INT64".ToUpper() || ColumnType == "INT32".ToUpper()
                            || ColumnType == "INT16".ToUpper() || ColumnType == "INT8".ToUpper() || ColumnType == "BOOLEAN".ToUpper())
                        {
                            if (CreateColunmList != null)
                            {
                                CreateColunmList.Add(ColumnName);
                            }
                            
                            if (CreateIndexList != null)
                            {
                                // The index name is IDX_, the table name, an underscore and the
                                // column name with dots and spaces replaced by the digit 0. For
                                // example, column "Order No" in table T gives IDX_T_Order0No,
                                // while the ON clause keeps the original column name.
                                string _CreateIndexStr = "CREATE INDEX IDX_" + _TableName + "_" + ColumnName.Replace(".", "0").Replace(" ","0")+"  ON "+ _TableName + 
                                    " ("+ColumnName+");";
                                // Contains compares the whole statement text, so running the
                                // method again for the same table with the same list adds no
                                // duplicate index.
                                if (CreateIndexList.Contains(_CreateIndexStr) == false)
                                {
                                    CreateIndexList.Add(_CreateIndexStr);
                                }                                

                            }
                            // A Sqlite target writes INTEGER and any other target writes INT; both
                            // default to 0.
                            if (IsSqlite == true)
                            {
                                if (bProc == false)
                                {
                                    strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " INTEGER DEFAULT(0)";
                                }
                                else
                                {
                                    strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " INTEGER DEFAULT(0)";
                                }
                            }
                            else
                            {
                                if (bProc == false)
                                {
                                    strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " INT DEFAULT(0)";
                                }
                                else
                                {
                                    strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " INT DEFAULT(0)";
                                }
                            }                                                            
                            bProc = true;
                        }
                        else if (ColumnType == "FLOAT".ToUpper() || ColumnType == "DECIMAL".ToUpper()
                            || ColumnType == "DOUBLE".ToUpper() || ColumnType == "NUMERIC".ToUpper())
                        {
                            // Floating and decimal types become NUMERIC with default 0 and get no
                            // index.
                            if (CreateColunmList != null)
                            {
                                CreateColunmList.Add(ColumnName);
                            }

                            if (bProc == false)
                            {
                                strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " NUMERIC DEFAULT(0)";
                            }
                            else
                            {
                                strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " NUMERIC DEFAULT(0)";
                            }
                            bProc = true;
                        }else if (ColumnType == "DATETIME".ToUpper() || ColumnType == "DATE".ToUpper())
                        {
                            if (CreateColunmList != null)
                            {
                                CreateColunmList.Add(ColumnName);
                            }
                            // Date columns are indexed exactly like integer columns, with the same
                            // name rule and deduplication.
                            if (CreateIndexList != null)
                            {
                                string _CreateIndexStr = "CREATE INDEX IDX_" + _TableName + "_" + ColumnName.Replace(".", "0").Replace(" ", "0") + "  ON " + _TableName +
                                    " (" + ColumnName + ");";
                                if (CreateIndexList.Contains(_CreateIndexStr) == false)
                                {
                                    CreateIndexList.Add(_CreateIndexStr);
                                }

                            }
                            // With IsCollateNocase true, which is the default, dates are stored as
                            // VARCHAR(50) text instead of a DateTime column; no collation clause
                            // is written either way.
                            if (IsCollateNocase == true)
                            {
                                if (bProc == false)
                                {
                                    strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " VARCHAR(50)";
                                }
                                else
                                {
                                    strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " VARCHAR(50)";
                                }
                            }
                            else
                            {
                                if (bProc == false)
                                {
                                    strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " DateTime";
                                }
                                else
                                {
                                    strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " DateTime";
                                }
                            }
                           
                            bProc = true;
                        }else if (ColumnType == "BYTE[]".ToUpper())
                        {
                            // Byte arrays map to the image type, with no default and no index.
                            if (CreateColunmList != null)
                            {
                                CreateColunmList.Add(ColumnName);
                            }
                            if (bProc == false)
                            {
                                strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " image";
                            }
                            else
                            {
                                strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " image";
                            }
                            bProc = true;
                        }else if (ColumnType == "BOOLEAN".ToUpper())
                        {
                            if (CreateColunmList != null)
                            {
                                CreateColunmList.Add(ColumnName);
                            }
                            if (bProc == false)
                            {
                                strBack = strBack + Char.ConvertFromUtf32(10) + " " + ColumnName + " INT DEFAULT(0)";
                            }
                            else
                            {
                                strBack = strBack + "," + Char.ConvertFromUtf32(10) + " " + ColumnName + " INT DEFAULT(0)";
                            }
                            bProc = true;
                        }
                    }
                    // A non-empty _Str is placed directly before the closing parenthesis. If it
                    // adds definitions after written columns, it must begin with its own comma.
                    if (_Str != "")
                    {
                        strBack = strBack + _Str + ")";
                    }
                    else
                    {
                        // If no column matched and _Str is empty, the result has an empty column
                        // list, just the name, the opening parenthesis and a closing one on a new
                        // line.
                        strBack = strBack + Char.ConvertFromUtf32(10) + " )";
                    }

                    return strBack;
                }
                catch (Exception EE)
                {
                    // The caller sees an empty string, which is the only failure signal this
                    // method gives.
                    FunctionSet.MessgeError(_Activity, EE, "", "TableToCreateTableStr", _TableName, true);
                    return "";
                }
            }

            /// <summary>
            /// Adds at most one parameter, named @ plus _ColumnName, typed by _DataType, and
            /// returns true when it adds one. Null, DBNull or empty values give false with no
            /// parameter. A type name matching no branch adds nothing but still returns true.
            /// Exceptions are reported with a null context and give false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool SetSQLParameters(SqlCommand SqlComm, string _ColumnName, string _DataType, object _Value, string BillName,bool IsInterface=false)
            {
                try
                {
                    bool bBack = true;
                    _DataType = _DataType.ToUpper();
                    if (_DataType == "INT64".ToUpper() || _DataType == "INT32".ToUpper()
                            || _DataType == "INT16".ToUpper() || _DataType == "INT8".ToUpper() || _DataType == "BOOLEAN".ToUpper())
                    {
                        // Null and DBNull become an empty string, so they and an empty value all
                        // give false; zero is still bound because its text is "0".
                        if (_Value == null || _Value == System.DBNull.Value)
                        {
                            _Value = "";
                        }
                        if (System.Convert.ToString(_Value) == "")
                        {
                            bBack = false;
                        }
                        else
                        {
                            // AddWithValue infers the SQL type from the runtime type of _Value, so
                            // a string holding digits is sent as text rather than as an integer.
                            SqlComm.Parameters.AddWithValue("@" + _ColumnName, _Value);
                        }                       
                    }
                    else if (_DataType == "FLOAT".ToUpper() || _DataType == "DECIMAL".ToUpper()
                        || _DataType == "DOUBLE".ToUpper() || _DataType == "NUMERIC".ToUpper())
                    {
                        // Here only null and DBNull are skipped; an empty string is passed on to
                        // AddWithValue.
                        if (_Value == null || _Value == System.DBNull.Value)
                        {
                            bBack = false;
                        }
                        else
                        {
                            SqlComm.Parameters.AddWithValue("@" + _ColumnName, _Value);
                        }
                    }else if (_DataType == "BYTE[]".ToUpper())
                    {
                        if (_Value == null || _Value == System.DBNull.Value)
                        {
                            bBack = false;
                        }
                        else
                        {
                            SqlComm.Parameters.Add("@" + _ColumnName, System.Data.SqlDbType.Image).Value  = _Value;
                        }
                    }
                    else if (_DataType == "DATETIME".ToUpper() || _DataType == "DATE".ToUpper())
                    {
                        // Besides null and DBNull, two sentinel date texts count as no value. The
                        // test uses the value's ToString, so it matches only when the current
                        // culture prints dates in that shape.
                        if (_Value == null || _Value == System.DBNull.Value || _Value.ToString() == "1899/12/30 0:00:00" || _Value.ToString() == "0001/1/1 0:00:00")
                        {
                            bBack = false;
                        }
                        else
                        {
                            // strTemp receives the declared ColumnType of this column. BillName is
                            // looked up in MODULE_LIST to get its ModuleID, and MOUDLE_TABLE is
                            // then searched by that ModuleID and the column name. The local
                            // ModuleName holds the ModuleID.
                            string strTemp = "";
                            // When no row matches, Select returns an empty array and [0] throws.
                            // The empty catch then leaves strTemp empty, which selects the
                            // date-only branch below.
                            try
                            {
                                if (BillName != "")
                                {
                                    string ModuleName = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["MODULE_LIST"].Select("ModuleName='" + BillName + "'")[0]["ModuleID"].ToString();
                                    strTemp = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["MOUDLE_TABLE"].Select("ModuleID='" + ModuleName + "' and ColumnName='" + _ColumnName + "'")[0]["ColumnType"].ToString();
                                }
                                
                            }
                            catch { }

                            // IsInterface takes precedence over the metadata type. The parameter
                            // is typed DateTime but is given formatted text.
                            if (IsInterface==true)
                            {
                                // _DataType was upper-cased on entry, so DATETIME keeps the time
                                // of day and DATE drops it.
                                if (_DataType.ToUpper() == "DateTime".ToUpper())
                                {
                                   SqlComm.Parameters.Add("@" + _ColumnName, System.Data.SqlDbType.DateTime).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd HH:mm:ss"); 
                                }
                                else
                                {
                                    SqlComm.Parameters.Add("@" + _ColumnName, System.Data.SqlDbType.DateTime).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd");
                                }
                            }
                            else if (strTemp.ToUpper()== "VARCHAR".ToUpper())
                            {
                               // Only a column declared VARCHAR in the metadata keeps the time;
                               // other dates lose it. The / in these formats is the current
                               // culture's date separator, so the output text follows that
                               // culture.
                               SqlComm.Parameters.Add("@"  + _ColumnName, System.Data.SqlDbType.NVarChar).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd HH:mm:ss"); 
                            }
                            else
                            {
                                SqlComm.Parameters.Add("@" + _ColumnName, System.Data.SqlDbType.NVarChar).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd");
                            }                           
                        }
                    }else if (_DataType == "STRING".ToUpper())
                    {
                        // Only null is mapped to empty here. DBNull.ToString returns an empty
                        // string, so a DBNull value also gives false.
                        if (_Value == null)
                        {
                            _Value = "";
                        }
                        if (_Value.ToString() == "")
                        {
                            bBack = false;
                        }
                        else
                        {
                            // Non-empty strings are bound as NVarChar without an explicit size.
                            SqlComm.Parameters.Add("@" + _ColumnName, System.Data.SqlDbType.NVarChar).Value = _Value;
                        }
                        
                    }
                    else if (_DataType == "strGUID".ToUpper())
                    {
                        // The strGUID literal is upper-cased before comparing. The (string) cast
                        // throws for a non-string value, and the outer catch turns that into
                        // false.
                        if (_Value==null || _Value == System.DBNull.Value)
                        {
                            bBack = false;
                        }else if ((string)_Value == "")
                        {
                            bBack = false;
                        }else
                        {
                            SqlComm.Parameters.Add("@" + _ColumnName, System.Data.SqlDbType.NVarChar).Value = _Value.ToString();
                        }                         
                    }
                    else if (_DataType == "北大GUID")
                    {
                        // This tag is compared as written, without upper-casing. The value is
                        // converted to double and bound as Decimal, and a null _Value throws here,
                        // which makes the method return false.
                        if (_Value.ToString() == "")
                        {
                            bBack = false;
                        }
                        else
                        {
                            SqlComm.Parameters.Add("@" + _ColumnName, System.Data.SqlDbType.Decimal).Value = System.Convert.ToDouble(_Value);
                        }
                    }
                    
                   
                    return bBack;
                }
                catch (Exception EE)
                {
                    // Unlike TableToCreateTableStr, the error is reported with a null context and
                    // false as the last argument.
                    FunctionSet.MessgeError(null, EE, "", "SetSqlParameters", _ColumnName, false);
                    return false;
                }
            }

            /// <summary>
            /// The Sqlite counterpart adds one parameter per call, trims _ColumnName in the
            /// parameter name, and returns nothing. It does not skip empty values: strings and
            /// dates map null and DBNull to DBNull, while numeric types take _Value as given.
            /// Exceptions are not caught here, and a type name matching no branch adds no
            /// parameter.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetSqliteParameters(Mono.Data.Sqlite.SqliteCommand SqliteComm, string _ColumnName, string _DataType, object _Value, string BillName = "", bool IsInterface = false)
            {
                _DataType = _DataType.ToUpper();
                if (_DataType == "INT64".ToUpper() || _DataType == "INT32".ToUpper()
                            || _DataType == "INT16".ToUpper() || _DataType == "INT8".ToUpper() || _DataType == "BOOLEAN".ToUpper())
                {
                    // Every integer width and booleans are bound as DbType.Int64.
                    SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.Int64).Value = _Value;
                   
                }else if (_DataType == "FLOAT".ToUpper() || _DataType == "DECIMAL".ToUpper() ||
                          _DataType == "DOUBLE".ToUpper() || _DataType == "NUMERIC".ToUpper())
                {
                    // Floating and decimal values are bound as DbType.Double.
                    SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.Double).Value = _Value;
                }
                else if (_DataType == "STRING".ToUpper())
                {
                    // Null and DBNull both become DBNull, so the column receives SQL NULL.
                    if (_Value == null || _Value == System.DBNull.Value)
                    {
                        SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.String).Value = System.DBNull.Value;
                    }
                    else
                    {
                        SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.String).Value = _Value;
                    }
                }
                else if (_DataType == "BYTE[]".ToUpper())
                {
                    SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.Binary).Value = DBNull.Value;
                }
                else if (_DataType == "DATETIME".ToUpper() || _DataType == "DATE".ToUpper())
                {
                    // Only one of the two sentinel texts checked by SetSQLParameters is treated as
                    // empty here; the other is bound as a date.
                    if (_Value == null || _Value == System.DBNull.Value || _Value.ToString() == "0001/1/1 0:00:00")
                    {
                        SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.String).Value = DBNull.Value;
                    }
                    else
                    {
                        // This is the same metadata lookup as in SetSQLParameters; a failure
                        // leaves strTemp empty and selects the date-only text.
                        string strTemp = "";
                        try
                        {
                            if (BillName != "")
                            {
                                string ModuleName = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["MODULE_LIST"].Select("ModuleName='" + BillName + "'")[0]["ModuleID"].ToString();
                                strTemp = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["MOUDLE_TABLE"].Select("ModuleID='" + ModuleName + "' and ColumnName='" + _ColumnName + "'")[0]["ColumnType"].ToString();
                            }

                        }
                        catch { }
                        // Interface mode uses DbType.DateTime with formatted text; the other
                        // branches bind the text as DbType.String.
                        if (IsInterface == true)
                        {
                            if (_DataType.ToUpper() == "DateTime".ToUpper())
                            {
                                SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.DateTime).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd HH:mm:ss");
                            }
                            else
                            {
                                SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.DateTime).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd");
                            }
                        }
                        else if (strTemp.ToUpper() == "VARCHAR".ToUpper())
                        {
                            SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.String).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd HH:mm:ss");
                        }
                        else
                        {
                            SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.String).Value = Convert.ToDateTime(_Value).ToString("yyyy/MM/dd");
                        }
                    }                                        
                }
                else if (_DataType == "BOOLEAN".ToUpper())
                {
                    SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.Boolean).Value = _Value;
                }
                else if (_DataType == "strGUID".ToUpper())
                {
                    // ToString throws on a null _Value, and with no catch in this method the
                    // exception reaches the caller.
                    SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.String).Value = _Value.ToString();
                }
                else if (_DataType == "北大GUID")
                {
                    // This GUID tag is bound unconverted as DbType.Object, whereas
                    // SetSQLParameters converts it to double.
                    SqliteComm.Parameters.Add("@" + _ColumnName.Trim(), DbType.Object).Value = _Value;
                }
            }
        }
    }
}
