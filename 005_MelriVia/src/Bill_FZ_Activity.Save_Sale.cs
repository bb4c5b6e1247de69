/*
 * Saves every row of the given table through DbHelperXH.Get_SaleAndUpdateR, one row per call, and
 * updates the progress dialog on the UI thread before each row. For each row it builds three
 * comma-separated lists (field names, quoted values, and field='value' pairs for an update) from
 * all columns except the two table-name columns, whose value names the target table. The first row
 * that does not return 0 raises its prompt as an exception. That stops the loop, dismisses the
 * dialog and shows the error. Rows saved before the failure are not undone here.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Orientation = Android.Widget.Orientation;
using Thread = System.Threading.Thread;
using FentaRix;
using System.Timers;
using Android.Media;

namespace MelriVia
{
    /// <summary>
    /// 单据管理
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        //保存数据
        private void Save_Sale(DataTable Sale_Table)
        {
            try
            {
                int k = 0;
                while (k < Sale_Table.Rows.Count)
                {
                    // k is copied so that the queued lambda shows the row number from the moment
                    // it was queued; k itself may already have advanced when the UI thread runs
                    // it.
                    int temp_i = k;
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            UShowDialog.SetMessage(CommandText.Dialog_SaveData + (temp_i + 1).ToString() + CommandText.to + Sale_Table.Rows.Count.ToString() + CommandText.Dialog_SaveData2);
                        }
                        catch
                        {
                        }
                    });
                    string AddFields = "";
                    string AddValues = "";
                    string UpdateFields = "";
                    string DbSourceTableName = "";
                    foreach (DataColumn Col in Sale_Table.Columns)
                    {
                        // A column named LsTableName or JiDanTableName is not saved as a field.
                        // Its value picks the target table, and if both columns exist the later
                        // one wins.
                        if (Col.ColumnName != CommandText.LsTableName && Col.ColumnName != CommandText.JiDanTableName)
                        {
                            AddFields += Col.ColumnName + ",";
                            UpdateFields += Col.ColumnName + "='" + Sale_Table.Rows[k][Col.ColumnName].ToString().Replace("'", "''") + "',";
                            AddValues += "'" + Sale_Table.Rows[k][Col.ColumnName].ToString().Replace("'", "''") + "',";
                        }
                        else
                        {
                            DbSourceTableName = Sale_Table.Rows[k][Col.ColumnName].ToString();
                        }
                    }
                    string Prompt;
                    string Guid = Sale_Table.Rows[k][CommandText.IDENTITYName].ToString();
                    // Each Substring drops the trailing comma, so "A,B," becomes "A,B". The row's
                    // IDENTITYName value and that column name are passed along with the three
                    // lists.
                    int Result = DbHelperXH.Get_SaleAndUpdateR(DbSourceTableName, AddFields.Substring(0, AddFields.Length - 1), AddValues.Substring(0, AddValues.Length - 1),
                        UpdateFields.Substring(0, UpdateFields.Length - 1), out Prompt, Guid, CommandText.IDENTITYName);
                    // Only a result of 0 moves to the next row. Any other value ends the loop
                    // through the exception below.
                    if (Result == 0)
                    {
                        k = k + 1; //保存成功
                    }
                    else
                    {
                        throw new Exception(Prompt);
                    }
                }
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        UShowDialog.Dismiss();
                    }
                    catch
                    {
                    }
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", CommandText.Dialog_SaveError + BillName, true);
                });
            }
        }
    }
}
