/*
 * Copies one data row into the bill's header EditText controls, and carries text typed into header
 * or detail controls back into their CtrlMessage entries. DefaultToEditText walks M_CtrlList and
 * picks a format from each control's CtrlType: a yyyyMMdd date, an ID/display pair, a
 * DecmailToString number or plain text. ComBox_TextChanged finds the control from the EditText's
 * Tag and hands it to User_Change. The two share M_CtrlList, D_CtrlList and the IsChangeState
 * flag.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using System.Runtime.CompilerServices;
using static FentaRix.Struct_Class;


namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        #region 功能函数执行组件
        /// <summary>
        /// A null row changes nothing. Each control has its own try, so a missing column or a bad
        /// value skips only that control. Errors outside those blocks are reported through
        /// MessgeError.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        //此功能涉及到界面显示,该函数为数据容器与界面间的显示数据桥梁,如是数据行数据改变,会触发界面显示
        private void DefaultToEditText(DataRow row)
        {
            try
            {
                if (row != null)
                {
                    // Only header controls are filled here; D_CtrlList is not touched.
                    for (int i = 0; i < M_CtrlList.Count; i++)//表头部份
                    {
                        switch (M_CtrlList[i].CtrlType.ToString().Trim())
                        {
                            case "COMBOX":
                                try
                                {
                                    // If the column is not in the table, the field keeps its
                                    // current text.
                                    if (row.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow["DataName"].ToString()))
                                    {
                                        Object value = row[M_CtrlList[i].Ctrl_DataRow["DataName"].ToString()];
                                        if (row.Table.Columns[M_CtrlList[i].Ctrl_DataRow["DataName"].ToString()].DataType.Name.ToString().ToLower()!="datetime")//用YYYYMMDD转日期时间型 返回yyyymmdd格式
                                        {
                                            // Worked cases: "20240315" becomes 15 March 2024,
                                            // "202403" becomes the first of that month, and "2024"
                                            // becomes 1 January 2024. Digits that form no valid
                                            // date, such as month 13, throw. The inner catch then
                                            // leaves the field unchanged.
                                            if (value.ToString().Length == 8)
                                            {
                                                value = new DateTime(Convert.ToInt32(value.ToString().Substring(0, 4)), Convert.ToInt32(value.ToString().Substring(4, 2)), Convert.ToInt32(value.ToString().Substring(6, 2)));
                                            }
                                            else if (value.ToString().Length == 6)
                                            {
                                                value = new DateTime(Convert.ToInt32(value.ToString().Substring(0, 4)), Convert.ToInt32(value.ToString().Substring(4, 2)), 1);
                                            }
                                            else if (value.ToString().Length == 4)
                                            {
                                                value = new DateTime(Convert.ToInt32(value), 1, 1);
                                            }
                                        }
                                        // This conversion also runs when the column is not a
                                        // datetime. DBNull or text that is not a date shows an
                                        // empty field.
                                        DateTime date;
                                        // ShowText is always eight digits or empty, whatever the
                                        // column type.
                                        M_CtrlList[i].ShowText = DateTime.TryParse(Convert.ToString(value), out date) ? date.ToString("yyyyMMdd") : "";
                                        // Setting Text raises the EditText's text-changed events,
                                        // so it is written only when it differs.
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                }
                                catch
                                {

                                }
                                break;
                            case "COMBOX_WRITE":
                            case "COMBOX_READONLY":
                                try
                                {
                                    // ReturnID takes the column named by DataName, and ShowText
                                    // takes the one named by ShowData. If only the ShowData column
                                    // is missing, ReturnID is already updated while ShowText and
                                    // the field keep their old values.
                                    M_CtrlList[i].ReturnID = row[M_CtrlList[i].Ctrl_DataRow["DataName"].ToString()].ToString();
                                    M_CtrlList[i].ShowText = row[M_CtrlList[i].Ctrl_DataRow["ShowData"].ToString()].ToString();
                                    if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                    {
                                        ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            default://普通字符型
                                try
                                {
                                    // For an unknown column name Columns[...] returns null. The
                                    // resulting exception is swallowed and the control is skipped.
                                    string typeName = row.Table.Columns[M_CtrlList[i].Ctrl_DataRow["DataName"].ToString()].DataType.Name;
                                    // Only these four types go through DecmailToString. Other
                                    // numeric types, such as Decimal or Int64, take the plain
                                    // ToString branch.
                                    if (typeName == "Double" || typeName == "Single" || typeName == "Int32" || typeName == "Int16")//用于款项型2位小数显示模式
                                    {
                                        M_CtrlList[i].ShowText = global::FentaRix.Global_Variables.FunctionSet.DecmailToString(row[M_CtrlList[i].Ctrl_DataRow["DataName"].ToString()].ToString());
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                    else
                                    {
                                        M_CtrlList[i].ShowText = row[M_CtrlList[i].Ctrl_DataRow["DataName"].ToString()].ToString();
                                        if (((EditText)M_CtrlList[i].CtrlName).Text != M_CtrlList[i].ShowText)
                                        {
                                            ((EditText)M_CtrlList[i].CtrlName).Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "Bill_Assemble_Activity.DefaultToEditText.函数出错", BillName ?? "", true);
            }
        }

        #endregion

        #region 控件文字改变事件
        /// <summary>
        /// The EditText's Tag holds the control's position. Values of zero or more index
        /// M_CtrlList, and negative values index D_CtrlList after the offset below. A failed
        /// conversion or an index out of range falls to the empty catch.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void ComBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                EditText editText = (EditText)sender;
                Int16 index = Convert.ToInt16((editText.Tag));
                CtrlMessage ctrl;
                if (index >= 0)
                {
                    ctrl = M_CtrlList[index];
                }
                else
                {
                    // Example: Tag -103 gives 103 - 100 = 3, so D_CtrlList[3]; Tag -100 maps to
                    // D_CtrlList[0].
                    index = Convert.ToInt16(Math.Abs(index) - 100);
                    ctrl = D_CtrlList[index];
                }
                // ShowText is stored before the handler runs, so the handler sees the new text.
                ctrl.ShowText = editText.Text;
                if (User_Change != null)
                {
                    // The flag is cleared before calling User_Change. Text changes made inside the
                    // handler fire this event again, and those calls then skip the handler. The
                    // flag is passed by ref, and this method never turns it back on, so only the
                    // handler can re-enable it.
                    if (IsChangeState)
                    {
                        IsChangeState = false;
                        try
                        {
                            // The bool tells the handler whether ctrl is a header control (true)
                            // or a detail control (false).
                            if (!M_CtrlList.Contains(ctrl))//如果是表身要重新传回表身参数,如果是表身参数却要传回表头参数系统会出错
                            {
                                User_Change.ComBoxText_Change(this, false, ref ctrl, ref M_CtrlList, ref D_CtrlList, ref IsChangeState);
                            }
                            else
                            {
                                User_Change.ComBoxText_Change(this, true, ref ctrl, ref M_CtrlList, ref D_CtrlList, ref IsChangeState);
                            }
                        }
                        catch (Exception ex)
                        {
                            global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, " 控件文本改变,事件实现代码错误:" + System.Environment.NewLine + ex.Message, "", BillName ?? "", true);
                            // Returning here skips the marker check below.
                            return;
                        }
                    }
                }
                // When the field shows this marker text, it is cleared, but only for a plain text
                // field. Clearing it raises this event again with empty text.
                if ("<<转换类型>>" == editText.Text)
                {
                    // This is an exact match, so a text input type that also carries flags does
                    // not count as plain text.
                    if (Android.Text.InputTypes.ClassText == editText.InputType)
                    {
                        ctrl.ShowText = "";
                        if (editText.Text != ctrl.ShowText)
                        {
                            editText.Text = ctrl.ShowText;
                        }
                    }
                }
            }
            catch
            {
                //界面给的参数文字可能为空或与数据连接时引起错误,就忽略错误
            }
        }
        #endregion

    }
}
