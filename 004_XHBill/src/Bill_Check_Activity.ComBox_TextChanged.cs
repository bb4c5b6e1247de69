/*
 * Copies values between a bill's controls and its data. ComBox_TextChanged runs when a combo box's
 * text changes: it finds the control's record from the view's Tag, stores the new text, and passes
 * the change to Bill_Check_Event at most once per arming of IsComBoxText_Change. ShowValue fills
 * every main-list control from a DataRow, formatting each value by the control's kind. Both
 * methods read M_CtrlList and D_CtrlList, and both write ShowText and the control's Text.
 */
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using System;
using Environment = System.Environment;
using System.Data;
using System.Runtime.CompilerServices;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using AlertDialog = Android.App.AlertDialog;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        #region 事件

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ComBox_TextChanged(Object sender, EventArgs e)
        {
            try
            {
                EditText Et_ComBox = (EditText)sender;
                // The Tag holds a signed index: zero or more selects M_CtrlList, a negative value
                // selects D_CtrlList. A Tag that is not a whole number, or is out of Int16 range,
                // throws here and is swallowed by the outer catch.
                int idx = Convert.ToInt16(Et_ComBox.Tag);
                CtrlMessage Ctrl_I;
                if (idx >= 0)
                {
                    Ctrl_I = M_CtrlList[idx];
                }
                else
                {
                    // Negative tags are offset by 100, so a tag of -103 gives 103 - 100 = 3 and
                    // selects D_CtrlList[3].
                    idx = Math.Abs(idx) - 100;
                    Ctrl_I = D_CtrlList[idx];
                }
                // ShowText is updated before the handler runs, so the handler sees the new text.
                Ctrl_I.ShowText = Et_ComBox.Text;

                // The handler runs only while the flag is set.
                if (Bill_Check_Event != null && IsComBoxText_Change)
                {
                    // Clearing the flag first stops a nested call from re-entering the handler if
                    // the handler changes this text. The flag goes to the handler by ref, so only
                    // the handler can set it again.
                    IsComBoxText_Change = false;
                    try
                    {
                        // The bool tells the handler whether the control is in the main list or
                        // the detail list. Both lists go by ref, so the handler can replace them.
                        if (!M_CtrlList.Contains(Ctrl_I))
                            Bill_Check_Event.ComBoxText_Change(this, false, ref Ctrl_I, ref M_CtrlList, ref D_CtrlList, ref IsComBoxText_Change);
                        else
                            Bill_Check_Event.ComBoxText_Change(this, true, ref Ctrl_I, ref M_CtrlList, ref D_CtrlList, ref IsComBoxText_Change);
                    }
                    catch (Exception exp)
                    {
                        // A handler failure is reported under the bill's name, and the method
                        // returns, so the placeholder check below is skipped.
                        this.MessgeError(exp, "ComBox_TextChanged错误:" + Environment.NewLine + exp.Message, "ComBox_TextChanged", BillName ?? "", true);
                        return;
                    }
                }

                // If the box shows this literal text and its input type is plain text, both the
                // box and ShowText are cleared.
                if ("System.Windows.Forms.TextBox, Text".Equals(Et_ComBox.Text))
                {
                    if ("Text".Equals(Et_ComBox.InputType.ToString()))
                    {
                        Ctrl_I.ShowText = "";
                        // Assigning only when the text differs avoids setting the same text again
                        // and raising another change event.
                        if (Et_ComBox.Text != Ctrl_I.ShowText) Et_ComBox.Text = Ctrl_I.ShowText;
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowValue(DataRow dr)
        {
            // Every branch has its own catch, so a field that fails to convert is skipped and the
            // remaining controls still load.
            try
            {
                if (dr != null)
                {
                    for (int i = 0; i < M_CtrlList.Count; i++)
                    {
                        // A control is left unchanged when its bound column is missing, null,
                        // DBNull or an empty string.
                        if ((!dr.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString())) || dr[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()] == DBNull.Value || dr[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()] == null || dr[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()].ToString() == "") continue;
                        switch (M_CtrlList[i].CtrlType.ToString().Trim())
                        {
                            case "DateTimePicker":
                            case "MonthCalendar":
                                try
                                {
                                    if (dr.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()))
                                    {
                                        Object dt = dr[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()];
                                        String FieldType = dr.Table.Columns[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()].DataType.Name.ToString().ToLower();
                                        // Dates kept as integers are split by digit count. Eight
                                        // digits are read as four year digits, two month digits
                                        // and two day digits. Six digits give the first day of
                                        // that month. Four digits give the first of January of
                                        // that year. Other lengths fall through to
                                        // Convert.ToDateTime.
                                        if (FieldType == "int32")
                                        {
                                            if (dt.ToString().Length == 8) dt = new DateTime(Convert.ToInt32(dt.ToString().Substring(0, 4)), Convert.ToInt32(dt.ToString().Substring(4, 2)), Convert.ToInt32(dt.ToString().Substring(6, 2)));
                                            else if (dt.ToString().Length == 6) dt = new DateTime(Convert.ToInt32(dt.ToString().Substring(0, 4)), Convert.ToInt32(dt.ToString().Substring(4, 2)), 1);
                                            else if (dt.ToString().Length == 4) dt = new DateTime(Convert.ToInt32(dt), 1, 1);
                                        }
                                        M_CtrlList[i].ShowText = Convert.ToDateTime(dt).ToString("yyyy-MM-dd");
                                        try
                                        {
                                            // When the control's configured DataType is datetime,
                                            // in any letter case, the time part is shown as well.
                                            // If the DataType column is missing, the inner catch
                                            // keeps the date-only text.
                                            if (M_CtrlList[i].Ctrl_DataRow["DataType"].ToString().ToUpper() == "datetime".ToUpper()) M_CtrlList[i].ShowText = Convert.ToDateTime(dt).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                        }
                                        // The control's Text is written only when it differs, so
                                        // an unchanged value does not raise a change event.
                                        if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                            M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                    }
                                }
                                catch { }
                                break;
                            case "ComBox":
                                try
                                {
                                    // A combo box keeps two values: ReturnID takes the bound
                                    // column, and the display text comes from the column named in
                                    // AssistantRowName.
                                    M_CtrlList[i].ReturnID = dr[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()].ToString();
                                    M_CtrlList[i].ShowText = dr[M_CtrlList[i].Ctrl_DataRow["AssistantRowName"].ToString()].ToString();
                                    if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                        M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                }
                                catch { }
                                break;
                            default:
                                try
                                {
                                    String valueType = dr.Table.Columns[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()].DataType.Name.ToString();
                                    // Numeric columns are formatted with
                                    // FunctionSet.DecmailToString. Any other column type is shown
                                    // with its ToString form.
                                    if (valueType == "Int32" || valueType == "Decimal" || valueType == "Single" || valueType == "Double")
                                    {
                                        M_CtrlList[i].ShowText = FunctionSet.DecmailToString(dr[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()].ToString());
                                        if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                            M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                    }
                                    else
                                    {
                                        M_CtrlList[i].ShowText = dr[M_CtrlList[i].Ctrl_DataRow["DataTableRowName"].ToString()].ToString();
                                        if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                            M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                    }
                                }
                                catch { }
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only an error outside the per-control catches reaches here, for example a
                // failure while reading the list or the row.
                this.MessgeError(e, "", "ShowValue错误:", "ShowValue_" + BillName, true);
            }
        }
    }
}
