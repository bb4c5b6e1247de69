/*
 * Rewrites SQL text to suit the database schema. For each replacement rule, it checks through
 * syscolumns and sysobjects whether a table has a given column. It then applies
 * FunctionSet.ConentReplace when the rule's IsContains setting agrees with that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static FentaRix.Global_Variables;
using FentaRix;

using System.Data.SqlClient;
using Android.Content;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 公用性SQL语句
    /// </summary>
    class DiffUtils
    {
        /// <summary>
        /// 各个版本SQL语句替换
        /// </summary>
        public static string DiffSelectSQL(Android.Content.Context context, string BillName, string TableName, string SQLType, string SQL)
        {
            if (!string.IsNullOrWhiteSpace(SQL))
            {
                // The rule list is created empty here, so the loop does not run and the SQL comes
                // back unchanged.
                List<ReplaceItem> ReplaceList = new List<ReplaceItem>();

                foreach (ReplaceItem item in ReplaceList)
                {
                    int Leg = Convert.ToInt32(FunctionSet.ExecuteScalar(context, "select count(*) leg from syscolumns sc left outer join sysobjects so on sc.id=so.id where so.name='" + item.TableName + "' and sc.name='" + item.ColumnName + "'", false, false));
                    // With IsContains true, the replacement happens when the column exists (count
                    // 1); with IsContains false, it happens when the column is absent (count 0).
                    if (item.IsContains && Leg == 1)
                    {
                        SQL = FunctionSet.ConentReplace(SQL, item.Context, item.Split, item.ReplaceContext);
                    }
                    else if (!item.IsContains && Leg == 0)
                    {
                        SQL = FunctionSet.ConentReplace(SQL, item.Context, item.Split, item.ReplaceContext);
                    }
                }
            }
            return SQL;
        }
    }
}
