/*
 * Copies the values of one data row into the bill's form controls and reacts when a user edits one
 * of those controls. FillControls walks M_CtrlList, picks how to format each row value from the
 * control type and the column's data type, and writes it to the control's ShowText and on-screen
 * text. ComBox_TextChanged finds the edited control in M_CtrlList or D_CtrlList from its Tag,
 * stores the new text and passes the change to checkHandler. Both methods share the control lists,
 * BillName and the isSaveEnabled flag.
 */
using System;
using Environment = System.Environment;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Database;
using Android.Database.Sqlite;
using Android.Support.V4.Widget;
using System.Data;
using Android.Views.InputMethods;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// 刷新数据控件
        /// </summary>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void FillControls(DataRow e) 
        {
            // Errors from a single control are swallowed by inner catches so the other controls
            // still fill; anything escaping to this level is reported to the user with the bill
            // name.
            try
            {
                // A null row leaves every control unchanged.
                if (e != null)
                {
                    for (int i = 0; i < M_CtrlList.Count; i++)
                    {
                        // Only cells that are not DBNull, not null and not an empty string are
                        // shown, so a control whose value is empty keeps whatever text it had
                        // before.
                        if (e[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()] != DBNull.Value && e[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()]!=null && e[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()].ToString()!="")
                        {
                            string CtrlType = M_CtrlList[i].CtrlType.ToString().Trim();
                            // Text boxes are filled as dates: the column value is turned into a
                            // DateTime and formatted, so any value that cannot become a date
                            // throws and the catch below leaves the control unchanged.
                            if (CtrlType == "TextBox")
                            {
                                try
                                {
                                    if (e.Table.Columns.Contains(M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()))
                                    {
                                        object InsVal = e[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()];
                                        // CtrlType is reused to hold the column's data type name,
                                        // lower-cased, which is why the test below compares with
                                        // "int32".
                                        CtrlType = e.Table.Columns[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()].DataType.Name.ToString().ToLower();
                                        // Integer columns hold dates packed as digits: with 8
                                        // digits the first four are the year, the next two the
                                        // month and the last two the day; with 6 digits the day is
                                        // set to 1; with 4 digits the value is a year and becomes
                                        // the first of January. Any other length is passed on to
                                        // Convert.ToDateTime as it is.
                                        if (CtrlType == "int32")
                                        {
                                            if (InsVal.ToString().Length == 8)
                                            {
                                                InsVal = new DateTime(Convert.ToInt32(InsVal.ToString().Substring(0, 4)), Convert.ToInt32(InsVal.ToString().Substring(4, 2)), Convert.ToInt32(InsVal.ToString().Substring(6, 2)));
                                            }
                                            else if (InsVal.ToString().Length == 6)
                                            {
                                                InsVal = new DateTime(Convert.ToInt32(InsVal.ToString().Substring(0, 4)), Convert.ToInt32(InsVal.ToString().Substring(4, 2)), 1);
                                            }
                                            else if (InsVal.ToString().Length == 4)
                                            {
                                                InsVal = new DateTime(Convert.ToInt32(InsVal), 1, 1);
                                            }
                                        }
                                        // Default display format, which the TimeFormat setting
                                        // below can replace.
                                        M_CtrlList[i].ShowText = Convert.ToDateTime(InsVal).ToString(LookupStrings.StringLookup.NG7y7jFGA9(5924));
                                        // TimeFormat may be absent from the control's settings
                                        // row; the empty catch then keeps the default format.
                                        try
                                        {
                                            if (M_CtrlList[i].Ctrl_DataRow["TimeFormat"].ToString().ToUpper() == "YYYY-MM-DD")
                                            {
                                                M_CtrlList[i].ShowText = Convert.ToDateTime(InsVal).ToString("yyyy-MM-dd");
                                            }
                                        }
                                        catch { }
                                        // Text is only assigned when it differs, so an identical
                                        // value does not raise another text-change event on the
                                        // control.
                                        if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                        {
                                            M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                }
                                catch { }
                            }
                            else if (CtrlType == "ComboBox" || CtrlType == LookupStrings.StringLookup.NG7y7jFGA9(7462))
                            {
                                try
                                {
                                    // For lookup controls the bound column supplies the stored ID,
                                    // while the column named by SqlText_Field supplies the text
                                    // the user sees.
                                    M_CtrlList[i].ReturnID = e[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()].ToString();
                                    M_CtrlList[i].ShowText = e[M_CtrlList[i].Ctrl_DataRow["SqlText_Field"].ToString()].ToString();
                                    if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                    {
                                        M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                     }
                                }
                                catch { }
                            }
                            else
                            {
                                try
                                {
                                    // Unlike the text-box branch, the type name is compared here
                                    // in its original letter case.
                                    CtrlType = e.Table.Columns[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()].DataType.Name.ToString();
                                    if (CtrlType == "Decimal" || CtrlType == "Double" || CtrlType == "Single" || CtrlType == "Int32")
                                    {
                                        // Numeric columns, integers included, are shown through
                                        // FunctionSet.DecmailToString rather than plain ToString.
                                        M_CtrlList[i].ShowText = FunctionSet.DecmailToString(e[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()].ToString());
                                        if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                        {
                                            M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                    else
                                    {
                                        M_CtrlList[i].ShowText = e[M_CtrlList[i].Ctrl_DataRow["Column_Name"].ToString()].ToString();
                                        if (M_CtrlList[i].CtrlName.Text != M_CtrlList[i].ShowText)
                                        {
                                            M_CtrlList[i].CtrlName.Text = M_CtrlList[i].ShowText;
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch (Exception ep1)
            {
                FunctionSet.MessgeError(this, ep1, "", LookupStrings.StringLookup.NG7y7jFGA9(13008), "处理数据值改变事件时异常。\r\n" + BillName, true);
            }
        }
        /// <summary>
        /// 控件取值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ComBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                EditText textView = (EditText)sender;
                // The Tag holds an index: zero or more selects a control in M_CtrlList, and a
                // negative value selects one in D_CtrlList.
                int Index = Convert.ToInt16(textView.Tag);
                CtrlMessage _Ctrm;

                if (Index >= 0)
                {
                   _Ctrm = M_CtrlList[Index];
                }
                else
                {
                    // Negative tags are offset by 100, so a Tag of -103 gives 103 - 100 = 3 and
                    // selects D_CtrlList[3].
                    Index = Math.Abs(Index) - 100;
                   _Ctrm = D_CtrlList[Index];
                }

                _Ctrm.ShowText = textView.Text;
                
                // isSaveEnabled is cleared before the rule handler runs, so text changes made
                // while it runs do not call it again; the handler gets the flag by ref and can set
                // it back.
                if(checkHandler!=null && isSaveEnabled)
                {
                    isSaveEnabled = false;
                    try
                    {
                        // The bool tells the handler whether the edited control belongs to
                        // M_CtrlList (true) or to D_CtrlList (false).
                        if(!M_CtrlList.Contains(_Ctrm))
                        {
                            checkHandler.ComBoxText_Change(this, false, ref _Ctrm, ref M_CtrlList, ref D_CtrlList, ref isSaveEnabled);
                        }
                        else
                        {
                            checkHandler.ComBoxText_Change(this, true, ref _Ctrm, ref M_CtrlList, ref D_CtrlList, ref isSaveEnabled);
                        }
                    }
                    catch(Exception ep1)
                    {
                        FunctionSet.MessgeError(this, ep1, "执行流程规则异常。" + Environment.NewLine + ep1.Message, "调用虚参ComBoxText_Change时异常", BillName!=null?BillName:"", true);
                        // After a handler error the method returns, so the clearing check below is
                        // skipped.
                        return;
                    }
                }

                // When the text equals one looked-up value and the field's input type matches
                // another, the text is cleared in both ShowText and the control.
                if (LookupStrings.StringLookup.NG7y7jFGA9(13094).Equals(textView.Text))
                {
                    if (LookupStrings.StringLookup.NG7y7jFGA9(13100).Equals(textView.InputType.ToString()))
                    {
                        _Ctrm.ShowText = "";
                        if (textView.Text != _Ctrm.ShowText)
                        {
                            textView.Text = _Ctrm.ShowText;
                        }
                    }
                }
            }
            catch{}
        }
    }
}
