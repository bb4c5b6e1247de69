/*
 * Turns one template field token into the text printed for it, for either a page head or one
 * detail row. The caller passes the page position, a mapping table (fieldTable) that links tokens
 * to column names, a head table whose first row holds header values, and a detail table read at
 * rowIndex or summed over all rows. Head tokens can be a page marker, today's date in one of two
 * formats, a column sum, or a head column. Detail tokens can be a row ordinal or a detail column.
 * Each column value is formatted by the name of its column's DataType, and anything that throws
 * leaves field as it stood at that moment.
 */
using System;
using System.Drawing;
using Android;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using System.Data;
using Newtonsoft.Json.Linq;
using Android.Net;
using System.Security.Cryptography;
using Org.W3c.Dom;
using System.Runtime.CompilerServices;

namespace FentaRix
{
    public partial class Global_Variables
    {
        //FunctionSet
        public partial class FunctionSet
        {
            /// <summary>
            /// Bitmap
            /// </summary>
            public partial class BitmapClass
            {
                //字符串替换
                [MethodImpl(MethodImplOptions.NoInlining)]
                private static string Bluetooth_DataSet(bool isHead, int pageIndex, int pageCount, string field, DataTable fieldTable, DataTable
                    headTable, DataTable detailTable, int rowIndex)
                {
                    // The outer catch has no handler body, so any exception below returns field as
                    // last assigned: the raw token, the mapped column name, or an empty string.
                    try
                    {
                        // isHead picks between header tokens, which read headTable or sum all of
                        // detailTable, and detail tokens, which read only the row at rowIndex.
                        if (isHead)
                        {
                            // Exact-match tokens are tested first, so a page or date token is
                            // never treated as a column lookup even if it holds the bracket
                            // markers tested further down.
                            if (field == StringTable.Get(83284))
                            {
                                // pageIndex is zero-based and pageCount is a total, so pageIndex 0
                                // with pageCount 3 puts the digits 1 and 3 between the looked-up
                                // text pieces.
                                field = StringTable.Get(83296) + (pageIndex + 1).ToString() + StringTable.Get(83302) + pageCount.ToString()
                                    + StringTable.Get(83312);
                            }
                            else if (field == StringTable.Get(83318))
                            {
                                // Uses the device's current date at midnight, so the same template
                                // can print different text on different days.
                                field = DateTime.Today.ToString(StringTable.Get(83334));
                            }
                            else if (field == StringTable.Get(83360))
                            {
                                // Same date source as the previous branch, formatted with the
                                // format string that the date columns below also use.
                                field = DateTime.Today.ToString(StringTable.Get(3706));
                            }
                            else if (field.Contains(StringTable.Get(3364)) && field.Contains(StringTable.Get(3370)))
                            {
                                // A head token needs both outer markers to reach any column
                                // lookup; the extra pieces tested here mark it as a sum over
                                // detail rows instead of a single head value.
                                if (field.Contains(StringTable.Get(146)) && field.Contains(StringTable.Get(152)) && field.Contains(StringTable.Get(83380)))
                                {
                                    // Strips the marker pieces so the rest can serve as the lookup
                                    // key in fieldTable; the pieces removed are not the same set
                                    // as the ones tested above.
                                    field = field.Replace(StringTable.Get(3364), "").Replace(StringTable.Get(3370), "").Replace(StringTable.Get(83388), "").Replace(StringTable.Get(152), "");
                                    // DataTable.Select takes a filter expression, and the key is
                                    // placed between a looked-up prefix and suffix; only the first
                                    // matching mapping row is used.
                                    System.Data.DataRow[] sumRows = fieldTable.Select(StringTable.Get(83398) + field + StringTable.Get(1044));
                                    // No mapping row for the key gives an empty string rather than
                                    // the raw token.
                                    if (sumRows.Length != 0)
                                    {
                                        // From here field holds a detail column name, not the
                                        // template token.
                                        field = sumRows[0][StringTable.Get(83462)].ToString();
                                        // The sum starts at zero, so an empty detail table prints
                                        // as a rounded zero.
                                        double total = 0.0;
                                        // This try also catches a missing column, which throws on
                                        // the first row; total then stays 0.0 and a zero is
                                        // printed instead of an error.
                                        try
                                        {
                                            int index = 0;
                                            while (index < detailTable.Rows.Count)
                                            {
                                                // A null or non-numeric cell in the detail column
                                                // throws here; that row is skipped and the sum
                                                // goes on with the remaining rows.
                                                try
                                                {
                                                    total += Convert.ToDouble(detailTable.Rows[index][field]);
                                                }
                                                catch
                                                {
                                                }
                                                index++;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // Rounds to two decimals before formatting; detail values
                                        // 1.5, "abc" and 2.25 give 3.75, because the non-numeric
                                        // cell is skipped.
                                        field = Global_Variables.FunctionSet.DecmailToString(Global_Variables.FunctionSet.Math_Round(total, 2).ToString());
                                        // Double_Zero is given 2, the same decimal count used for
                                        // rounding, and every numeric result in this method goes
                                        // through this same chain.
                                        field = Global_Variables.FunctionSet.Double_Zero(field, 2);
                                    }
                                    else
                                    {
                                        // A sum token with no mapping row gives an empty string.
                                        field = "";
                                    }
                                }
                                else
                                {
                                    // Single head values use only the two outer markers, so any
                                    // other text in the token stays part of the lookup key.
                                    field = field.Replace(StringTable.Get(3364), "").Replace(StringTable.Get(3370), "");
                                    // The head lookup uses a different filter prefix from the sum
                                    // and detail lookups, while the suffix is shared.
                                    System.Data.DataRow[] headRows = fieldTable.Select(StringTable.Get(83492) + field + StringTable.Get(1044));
                                    if (headRows.Length != 0)
                                    {
                                        // The mapped column name replaces field here; if no type
                                        // branch below matches, this name is what gets returned.
                                        field = headRows[0][StringTable.Get(83462)].ToString();
                                        // A mapping row pointing at a column that headTable lacks
                                        // prints as empty, not as the column name.
                                        if (headTable.Columns.Contains(field))
                                        {
                                            // Header values always come from the first row of
                                            // headTable; any other rows are not read.
                                            object headValue = headTable.Rows[0][field];
                                            // Types are compared by upper-cased short type name
                                            // against upper-cased looked-up names, so the case of
                                            // the table entries does not matter.
                                            string headType = headTable.Columns[field].DataType.Name.ToUpper();
                                            // Types in this group print with plain ToString, and
                                            // null or DBNull prints empty.
                                            if (headType == StringTable.Get(66366).ToUpper()
                                                || headType == StringTable.Get(66380).ToUpper()
                                                || headType == StringTable.Get(20720).ToUpper()
                                                || headType == StringTable.Get(20468).ToUpper()
                                                || headType == StringTable.Get(66394).ToUpper())
                                            {
                                                if (headValue == null || headValue == System.DBNull.Value)
                                                {
                                                    field = "";
                                                }
                                                else
                                                {
                                                    field = headValue.ToString();
                                                }
                                            }
                                            else if (headType == StringTable.Get(3330).ToUpper()
                                                || headType == StringTable.Get(66522).ToUpper()
                                                || headType == StringTable.Get(5516).ToUpper()
                                                || headType == StringTable.Get(66540).ToUpper())
                                            {
                                                if (headValue == null || headValue == System.DBNull.Value)
                                                {
                                                    field = "";
                                                }
                                                else
                                                {
                                                    field = Global_Variables.FunctionSet.DecmailToString(Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(headValue), 2).ToString());
                                                    field = Global_Variables.FunctionSet.Double_Zero(field, 2);
                                                }
                                            }
                                            else
                                            {
                                                // The checks below are separate ifs rather than an
                                                // else-if chain, so a type that matches none of them
                                                // keeps field as the column name.
                                                if (headType == StringTable.Get(10172).ToUpper())
                                                {
                                                    if (headValue == null || headValue == System.DBNull.Value)
                                                    {
                                                        field = "";
                                                    }
                                                    else
                                                    {
                                                        field = headValue.ToString();
                                                    }
                                                }
                                                // For date types, null, DBNull and two looked-up
                                                // sentinel strings all print empty; any other value
                                                // is converted and printed with the shared date
                                                // format.
                                                if (headType == StringTable.Get(3344).ToUpper()
                                                || headType == StringTable.Get(66828).ToUpper())
                                                {
                                                    if (headValue == null || headValue == System.DBNull.Value || headValue.ToString() == StringTable.Get(66840) || headValue.ToString() == StringTable.Get(34382))
                                                    {
                                                        field = "";
                                                    }
                                                    else
                                                    {
                                                        field = Convert.ToDateTime(headValue).ToString(StringTable.Get(3706));
                                                    }
                                                }
                                                // Only the empty-string test decides the output
                                                // here, since its else branch overwrites whatever
                                                // the null check set.
                                                if (headType == StringTable.Get(66748).ToUpper())
                                                {
                                                    if (headValue == null)
                                                    {
                                                        field = "";
                                                    }
                                                    if (headValue.ToString() == "")
                                                    {
                                                        field = "";
                                                    }
                                                    else
                                                    {
                                                        field = headValue.ToString();
                                                    }
                                                }
                                                // This type prints with ToString and has no null
                                                // handling of its own; DBNull.ToString gives an
                                                // empty string.
                                                if (headType == StringTable.Get(66576).ToUpper())
                                                {
                                                    field = headValue.ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The mapped column is not in headTable, so the field
                                            // prints empty.
                                            field = "";
                                        }
                                    }
                                    else
                                    {
                                        // The head token has no mapping row, so the field prints
                                        // empty.
                                        field = "";
                                    }
                                }
                            }
                        }
                        else if (field == StringTable.Get(83556))
                        {
                            // rowIndex is zero-based, so rowIndex 4 prints as 5.
                            field = (rowIndex + 1).ToString() + "";
                        }
                        else
                        {
                            // Detail tokens drop only these two markers before lookup, and they
                            // use the same filter prefix as the sum branch.
                            field = field.Replace(StringTable.Get(146), "").Replace(StringTable.Get(152), "");
                            // This shares the mapping rows with the sum lookup, so one mapping
                            // entry can serve both a per-row column and a page total.
                            System.Data.DataRow[] detailRows = fieldTable.Select(StringTable.Get(83398) + field + StringTable.Get(1044));
                            if (detailRows.Length != 0)
                            {
                                field = detailRows[0][StringTable.Get(83462)].ToString();
                                // The rowIndex bound check means rows past the end of detailTable
                                // print empty instead of throwing.
                                if (detailTable.Columns.Contains(field) && rowIndex < detailTable.Rows.Count)
                                {
                                    // Unlike the head path, which always reads row 0, the detail
                                    // path reads the row given by the caller.
                                    object detailValue = detailTable.Rows[rowIndex][field];
                                    string detailType = detailTable.Columns[field].DataType.Name.ToUpper();
                                    // This type grouping and its formatting mirror the head path
                                    // branch for branch, so a change to one path usually needs the
                                    // same change in the other.
                                    if (detailType == StringTable.Get(66366).ToUpper()
                                        || detailType == StringTable.Get(66380).ToUpper()
                                        || detailType == StringTable.Get(20720).ToUpper()
                                        || detailType == StringTable.Get(20468).ToUpper()
                                        || detailType == StringTable.Get(66394).ToUpper())
                                    {
                                        if (detailValue == null || detailValue == System.DBNull.Value)
                                        {
                                            field = "";
                                        }
                                        else
                                        {
                                            field = detailValue.ToString();
                                        }
                                    }
                                    else if (detailType == StringTable.Get(3330).ToUpper()
                                        || detailType == StringTable.Get(66522).ToUpper()
                                        || detailType == StringTable.Get(5516).ToUpper()
                                        || detailType == StringTable.Get(66540).ToUpper())
                                    {
                                        if (detailValue == null || detailValue == System.DBNull.Value)
                                        {
                                            field = "";
                                        }
                                        else
                                        {
                                            field = Global_Variables.FunctionSet.DecmailToString(Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(detailValue), 2).ToString());
                                            field = Global_Variables.FunctionSet.Double_Zero(field, 2);
                                        }
                                    }
                                    else
                                    {
                                        // As in the head path, a type that none of these separate
                                        // checks matches leaves field as the mapped column name.
                                        if (detailType == StringTable.Get(10172).ToUpper())
                                        {
                                            if (detailValue == null || detailValue == System.DBNull.Value)
                                            {
                                                field = "";
                                            }
                                            else
                                            {
                                                field = detailValue.ToString();
                                            }
                                        }
                                        if (detailType == StringTable.Get(3344).ToUpper()
                                                || detailType == StringTable.Get(66828).ToUpper())
                                        {
                                            // The same sentinel strings and date format as the
                                            // head path decide when a detail date prints empty.
                                            if (detailValue == null || detailValue == System.DBNull.Value || detailValue.ToString() == StringTable.Get(66840) || detailValue.ToString() == StringTable.Get(34382))
                                            {
                                                field = "";
                                            }
                                            else
                                            {
                                                field = Convert.ToDateTime(detailValue).ToString(StringTable.Get(3706));
                                            }
                                        }
                                        // As in the head path, the empty-string test and its else
                                        // branch decide the final text for this type.
                                        if (detailType == StringTable.Get(66748).ToUpper())
                                        {
                                            if (detailValue == null)
                                            {
                                                field = "";
                                            }
                                            if (detailValue.ToString() == "")
                                            {
                                                field = "";
                                            }
                                            else
                                            {
                                                field = detailValue.ToString();
                                            }
                                        }
                                        // This prints ToString with no null check, just as the
                                        // matching head branch does.
                                        if (detailType == StringTable.Get(66576).ToUpper())
                                        {
                                            field = detailValue.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    // Either the column is missing or rowIndex is past the last
                                    // detail row, so the field prints empty.
                                    field = "";
                                }
                            }
                            else
                            {
                                // The detail token has no mapping row, so the field prints empty.
                                field = "";
                            }
                        }
                    }
                    catch
                    {
                    }
                    // On success this is the formatted text; after an exception it is whatever
                    // field held when the exception was thrown.
                    return field;
                }
            }
        }
    }
}
