/*
 * Handles focus changes on the bill's edit boxes and resets the header and detail controls to
 * their starting values. Each control is described by a CtrlMessage in M_CtrlList (header) or
 * D_CtrlList (detail). Its ShowText and ReturnID hold the shown text and the chosen ID, and its
 * Ctrl_DataRow holds the control's configuration; the methods copy ShowText into the control's
 * EditText whenever the two differ. Clear_M_CtrlListText empties the data tables and list views,
 * refills header controls with configured or user defaults and ends by calling the virtual
 * ClearValue hook with true. Clear_D_CtrlListText_Value ends by calling the same hook with false.
 * The clearing methods swallow errors or report them through MessgeError instead of passing them
 * to the caller.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Format;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace XH_Bill
{
    /// <summary>
    /// 验货单引用功能页面
    /// </summary>
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 选择文本事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SelectText_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            // A null sender is ignored. On gaining focus the same sender and args go to
            // ComBox_OnClick, so focusing a select box acts like tapping it; losing focus does
            // nothing here.
            if (sender == null)
            {
                return;
            }

            if (e.HasFocus)
            {
                this.ComBox_OnClick(sender, e);
            }
        }


        /// <summary>
        /// 编辑文本事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Edit_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            // Handles both directions of a focus change: gaining focus only selects the existing
            // text, while losing focus hides the keyboard and reconciles the control's CtrlMessage
            // with what was typed.
            if (sender == null)
            {
                return;
            }

            if (e.HasFocus == true)
            {
                // On gaining focus, an editable box (InputType not Null) that has text gets a
                // visible cursor and all its text selected, so typing replaces it; for example
                // "12.5" is selected from 0 to 4. An empty or read-only box is left alone, and a
                // sender that is not an EditText fails the cast and is silently ignored.
                try
                {
                    Android.Widget.EditText Edit_Sender = ((Android.Widget.EditText)sender);
                    if (Edit_Sender.InputType != Android.Text.InputTypes.Null)
                    {
                        if (Edit_Sender.Text != "")
                        {
                            Edit_Sender.SetCursorVisible(true);

                            Edit_Sender.SetSelectAllOnFocus(true);

                            Edit_Sender.SetSelection(0, Edit_Sender.Text.Length);
                        }
                    }
                }
                catch
                {
                }
                // Returning here keeps the lost-focus handling below from running when focus is
                // gained.
                return;
            }



            try
            {
                Android.Widget.EditText Edit_Sender = ((Android.Widget.EditText)sender);

                // The service looked up by the name from GetString(2444) is cast to
                // InputMethodManager and hides the soft keyboard for this box's window; the
                // manager wrapper is disposed right after.
                InputMethodManager In_Mgr = (InputMethodManager)GetSystemService(Global_Cl.Cl_static.GetString(2444));
                In_Mgr.HideSoftInputFromWindow(Edit_Sender.WindowToken, HideSoftInputFlags.None);
                In_Mgr.Dispose();

                // The Tag tells where the control's CtrlMessage lives. Zero or more is a direct
                // index into M_CtrlList, and a negative value maps into D_CtrlList as its absolute
                // value minus 100. For example Tag 3 is header index 3, Tag -100 is detail index 0
                // and Tag -105 is detail index 5. Convert.ToInt16 throws on a non-numeric or
                // oversized tag, which lands in the catch below.
                int IntTag = Convert.ToInt16(Edit_Sender.Tag);
                FentaRix.Struct_Class.CtrlMessage CtrlMessage = null;

                if (IntTag >= 0)
                {
                    CtrlMessage = M_CtrlList[IntTag];
                }
                else
                {
                    IntTag = Math.Abs(IntTag) - 100;
                    CtrlMessage = D_CtrlList[IntTag];
                }

                // Only controls whose CtrlType matches GetString(2966), compared
                // case-insensitively, are reconciled on losing focus; other types are left
                // untouched here.
                if (CtrlMessage.CtrlType.ToUpper() == Global_Cl.Cl_static.GetString(2966).ToUpper())
                {
                    // Emptying the box clears both the shown text and the selected ID. If the box
                    // has text and Is_U_Button is false, the box is put back to the last accepted
                    // ShowText, so typing alone cannot change the value. With Is_U_Button true the
                    // typed text becomes ShowText, and ReturnID is left as it was.
                    if (Edit_Sender.Text == "")
                    {
                        CtrlMessage.ShowText = "";
                        CtrlMessage.ReturnID = "";
                    }
                    else
                    {
                        if (CtrlMessage.Is_U_Button == false)
                        {
                            if (Edit_Sender.Text != CtrlMessage.ShowText)
                            {
                                Edit_Sender.Text = CtrlMessage.ShowText;
                            }
                        }
                        else
                        {
                            CtrlMessage.ShowText = Edit_Sender.Text;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures such as a bad tag, an index past the end of a list or a null entry are
                // shown through MessgeError, titled with GetString(20080) followed by BillName.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", Global_Cl.Cl_static.GetString(21802), Global_Cl.Cl_static.GetString(20080) + this.BillName, true);
            }
        }



        /// <summary>
        /// 清除界面及记录表的数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear_M_CtrlListText(bool _IsDef = true)
        {
            try
            {
                // Puts the whole bill back to a new, empty state. The source bill name,
                // Add_BarCodeList, the goods count label, IsNewBill, IsCheck_IsPDA and the header
                // ID are all reset before any data is cleared.
                this.Source_BillName = "";

                this.Add_BarCodeList.Clear();

                this.IsComBoxText_Change = true;

                GoodsNumTextView.Text = Global_Cl.Cl_static.GetString(21838);

                this.IsNewBill = true;
                this.IsCheck_IsPDA = false;

                this.M_Main_ID = "";
                // Only the rows are removed from the header table and both detail tables. The
                // tables and their columns remain, so the views below can be rebound to them.
                this.M_DataTable.Rows.Clear();
                this.D_DataTable.Rows.Clear();
                this.D_DataTable_Source.Rows.Clear();

                // The table that owns the last selected row is disposed; SelectRow itself is not
                // set to null here.
                if (this.SelectRow != null)
                {
                    this.SelectRow.Table.Dispose();
                }


                // Is_DataGridView picks which kind of view is in use. In grid mode the grids are
                // rebound to the now empty tables, with both old grids showing D_DataTable_Source.
                // Otherwise the three adapters' goods lists are emptied and each adapter is told
                // to redraw.
                if (FentaRix.Global_Variables.Is_DataGridView == true)
                {
                    GridView1.Highlight_NoCheckList.Clear();

                    GridView1.Set_SourceDataTable(this.D_DataTable, false, "", 0, 0, 0, "", "");
                    GridView1_Old.Set_SourceDataTable(this.D_DataTable_Source, false, "", 0, 0, 0, "", "");
                    GridView1_Old2.Set_SourceDataTable(this.D_DataTable_Source, false, "", 0, 0, 0, "", "");
                }
                else
                {
                    NewAdapter_Source.Highlight_NoCheckList.Clear();

                    NewAdapter.GoodsList.Clear();
                    NewAdapter.NotifyDataSetChanged();

                    NewAdapter_Source.GoodsList.Clear();
                    NewAdapter_Source.NotifyDataSetChanged();

                    NewAdapter_Source2.GoodsList.Clear();
                    NewAdapter_Source2.NotifyDataSetChanged();
                }
                //-=-= 移除所有表已绑定资料信息

                for (int Kk = 0; Kk < this.M_CtrlList.Count; Kk++)
                {
                    // Each header control is reset according to its CtrlType, compared
                    // case-insensitively with the configured type names. A continue inside a type
                    // block ends the work for that control and moves on to the next one.
                    FentaRix.Struct_Class.CtrlMessage CtrlMessage = this.M_CtrlList[Kk];

                    // For GetString(3604) controls, a default in column GetString(9780) that
                    // differs from GetString(9904) becomes the shown text; ReturnID is not
                    // touched.
                    if (CtrlMessage.CtrlType.ToUpper() == Global_Cl.Cl_static.GetString(3604).ToUpper())
                    {
                        if (CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString() != Global_Cl.Cl_static.GetString(9904))
                        {
                            CtrlMessage.ShowText = CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString();
                            if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                            {
                                ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                            }
                        }
                    }

                    // For GetString(2946) controls, a null ShowText is first turned into an empty
                    // string, so the comparisons and empty checks below do not meet null.
                    if (CtrlMessage.CtrlType.ToUpper() == Global_Cl.Cl_static.GetString(2946).ToUpper())
                    {
                        if (CtrlMessage.ShowText == null)
                        {
                            CtrlMessage.ShowText = "";
                        }

                        // Text is written only when it differs, which avoids raising the
                        // EditText's text-change events for an unchanged value; every write below
                        // follows the same pattern.
                        if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                        {
                            ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                        }



                        // For the column types GetString(10014), GetString(10862) and
                        // GetString(3700), Get_DefValue and Get_DefValue_ID are applied when the
                        // box is empty or the boolean in column GetString(16252) is false. A
                        // non-empty ID finishes the control. An empty ID falls through to the
                        // general reset below, which keeps the new text only when that boolean is
                        // true.
                        if (CtrlMessage.ColumnType == Global_Cl.Cl_static.GetString(10014))
                        {
                            if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text == "" || !Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]))
                            {
                                CtrlMessage.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue(Global_Cl.Cl_static.GetString(10014));
                                CtrlMessage.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID(Global_Cl.Cl_static.GetString(10014));

                                if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }

                                if (CtrlMessage.ReturnID != "")
                                {
                                    continue;
                                }
                            }
                        }

                        if (CtrlMessage.ColumnType == Global_Cl.Cl_static.GetString(10862))
                        {
                            if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text == "" || !Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]))
                            {
                                CtrlMessage.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue(Global_Cl.Cl_static.GetString(10862));
                                CtrlMessage.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID(Global_Cl.Cl_static.GetString(10862));

                                if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }

                                if (CtrlMessage.ReturnID != "")
                                {
                                    continue;
                                }
                            }
                        }




                        // For GetString(3700) the default is dropped when Store_Jurisdiction has
                        // entries but does not contain it; an empty Store_Jurisdiction allows any
                        // default. A dropped default sets nothing. For example, default X with
                        // Store_Jurisdiction holding A and B leaves ShowText and ReturnID
                        // unchanged.
                        if (CtrlMessage.ColumnType == Global_Cl.Cl_static.GetString(3700))
                        {
                            if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text == "" || !Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]))
                            {
                                string _IDStr = FentaRix.Global_Variables.FunctionSet.Get_DefValue(Global_Cl.Cl_static.GetString(3700));

                                if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    if (!FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Contains(_IDStr))
                                    {
                                        _IDStr = "";
                                    }
                                }

                                if (_IDStr != "")
                                {
                                    CtrlMessage.ShowText = _IDStr;
                                    CtrlMessage.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID(Global_Cl.Cl_static.GetString(3700));

                                    if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                    {
                                        ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                    }

                                    if (CtrlMessage.ReturnID != "")
                                    {

                                        continue;
                                    }
                                }
                            }
                        }

                        // A non-empty value survives the clear when the control's GetString(16252)
                        // boolean is true. Anything else is reset below, including the combo index
                        // and the selected row. The cached ComBoxDataTable is kept for the lookup
                        // that follows.
                        if (CtrlMessage.ShowText != "" && Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]) == true)
                        {
                            continue;
                        }

                        CtrlMessage.ReturnID = "";
                        CtrlMessage.ShowText = "";
                        CtrlMessage.ComBoxItem_Index = -1;
                        CtrlMessage.Ctrl_SelectDataRow = null;

                        if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                        {
                            ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                        }

                        // A default in GetString(9780) that is neither empty nor GetString(9904)
                        // is matched against the control's lookup table to refill both the text
                        // and the ID.
                        if (CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString() != "" && CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString() != Global_Cl.Cl_static.GetString(9904)
                            && CtrlMessage.ShowText == "")
                        {
                            try
                            {
                                // The lookup table is built only while ComBoxDataTable is null,
                                // and the result is kept on the control. Bill_Select_Before_Judge
                                // returns the query for the column named in GetString(3678),
                                // taking both control lists by ref, and ExecuteFill runs it. Any
                                // failure here is swallowed: a failed fill leaves the table null,
                                // and a failed filter leaves it unfiltered.
                                if (CtrlMessage.ComBoxDataTable == null)
                                {
                                    string _SqlStr = User_ChangeClass.Bill_Select_Before_Judge(this, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref CtrlMessage, CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(3678)].ToString(), false, this.SelectRow);
                                    CtrlMessage.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, _SqlStr, null, false, false);

                                    if (CtrlMessage.ColumnType == Global_Cl.Cl_static.GetString(3700))
                                    {
                                        if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string IDWhereStr = "";

                                            // Joins the Store_Jurisdiction entries, with sN
                                            // meaning GetString(N). The first entry becomes s262 +
                                            // entry + s262, and each later one is appended as
                                            // s3748 + entry + s262. For example, entries A and B
                                            // give s262 A s262 s3748 B s262.
                                            for (int Jj = 0; Jj < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; Jj++)
                                            {
                                                if (Jj == 0)
                                                {
                                                    IDWhereStr = Global_Cl.Cl_static.GetString(262) + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[Jj].ToString() + Global_Cl.Cl_static.GetString(262);
                                                }
                                                else
                                                {
                                                    IDWhereStr = IDWhereStr + Global_Cl.Cl_static.GetString(3748) + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[Jj].ToString() + Global_Cl.Cl_static.GetString(262);
                                                }
                                            }

                                            // Column GetString(3756) holds a comma-separated pair
                                            // of column names: index 0 is the ID column and index
                                            // 1 the display column. For example, a value of A,B
                                            // filters and shows column B and returns column A as
                                            // the ID. A value without a comma throws here and is
                                            // swallowed. ToTable replaces the cached table with a
                                            // copy of the rows that pass the filter.
                                            CtrlMessage.ComBoxDataTable.DefaultView.RowFilter = Global_Cl.Cl_static.GetString(1204) + CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(3756)].ToString().Split(',')[1].ToString() + Global_Cl.Cl_static.GetString(3782) + IDWhereStr + Global_Cl.Cl_static.GetString(3796);
                                            CtrlMessage.ComBoxDataTable = CtrlMessage.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                            if (CtrlMessage.ComBoxDataTable != null)
                            {
                                // Rows are matched to the default case-insensitively on the
                                // display column. The loop does not stop at a match, so among
                                // duplicate display values the last matching row supplies ShowText
                                // and ReturnID, and no match leaves both empty. A GetString(3756)
                                // value without a comma throws here into the outer catch, which
                                // ends the whole clear.
                                for (int i = 0; i < CtrlMessage.ComBoxDataTable.Rows.Count; i++)
                                {
                                    if (CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString().ToUpper() == CtrlMessage.ComBoxDataTable.Rows[i][CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(3756)].ToString().Split(',')[1].ToString()].ToString().ToUpper())
                                    {
                                        CtrlMessage.ShowText = CtrlMessage.ComBoxDataTable.Rows[i][CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        CtrlMessage.ReturnID = CtrlMessage.ComBoxDataTable.Rows[i][CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(3756)].ToString().Split(',')[0].ToString()].ToString();

                                        if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                        {
                                            ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // For GetString(2966) controls, after the same null handling and sync, the
                    // GetString(10006) and GetString(9916) column types get Get_DefValue and
                    // Get_DefValue_ID when the box is empty or the GetString(16252) boolean is
                    // false. There is no jurisdiction check or continue here. Any other column
                    // type is cleared only when that boolean is false, so a true value keeps its
                    // text and ID.
                    if (CtrlMessage.CtrlType.ToUpper() == Global_Cl.Cl_static.GetString(2966).ToUpper())
                    {
                        if (CtrlMessage.ShowText == null)
                        {
                            CtrlMessage.ShowText = "";
                        }

                        if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                        {
                            ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                        }

                        if (CtrlMessage.ColumnType == Global_Cl.Cl_static.GetString(10006))
                        {
                            if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text == "" || !Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]))
                            {
                                CtrlMessage.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue(Global_Cl.Cl_static.GetString(10006));
                                CtrlMessage.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID(Global_Cl.Cl_static.GetString(10006));

                                if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                        }
                        else if (CtrlMessage.ColumnType == Global_Cl.Cl_static.GetString(9916))
                        {
                            if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text == "" || !Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]))
                            {
                                CtrlMessage.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue(Global_Cl.Cl_static.GetString(9916));
                                CtrlMessage.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID(Global_Cl.Cl_static.GetString(9916));

                                if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                        }
                        else
                        {
                            if (Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]) == false)
                            {
                                CtrlMessage.ShowText = "";
                                CtrlMessage.ReturnID = "";

                                if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                        }
                    }

                    // GetString(2322) controls are reset only when the GetString(16252) boolean is
                    // false. Their upper-cased default from GetString(9780) is compared with three
                    // tokens. The first gives Bill_StartDate in format GetString(1286); the second
                    // gives that date plus GetString(1204) plus DateTime.Now in format
                    // GetString(9884); the third gives only DateTime.Now in that format. Any other
                    // default leaves the text empty.
                    if (CtrlMessage.CtrlType.ToUpper() == Global_Cl.Cl_static.GetString(2322).ToUpper())
                    {
                        if (Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]) == false)
                        {
                            CtrlMessage.ShowText = "";
                            CtrlMessage.ReturnID = "";

                            if (CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString() != "" && CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString() != Global_Cl.Cl_static.GetString(9904))
                            {
                                string _DefStr = CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(9780)].ToString().ToUpper();

                                if (_DefStr == Global_Cl.Cl_static.GetString(16304))
                                {
                                    CtrlMessage.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString(Global_Cl.Cl_static.GetString(1286));
                                }
                                else if (_DefStr == Global_Cl.Cl_static.GetString(16318))
                                {
                                    CtrlMessage.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString(Global_Cl.Cl_static.GetString(1286)) + Global_Cl.Cl_static.GetString(1204) + DateTime.Now.ToString(Global_Cl.Cl_static.GetString(9884));
                                }
                                else if (_DefStr == Global_Cl.Cl_static.GetString(16340))
                                {
                                    CtrlMessage.ShowText = DateTime.Now.ToString(Global_Cl.Cl_static.GetString(9884));
                                }
                            }


                            if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                            {
                                ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                            }
                        }
                    }
                }

                // ClearValue runs only after every header control has been reset. Its exception is
                // wrapped under the GetString(16446) prefix and a new line, then reported by the
                // outer catch.
                try
                {
                    ClearValue(true);
                }
                catch (Exception ERR)
                {
                    throw new Exception(Global_Cl.Cl_static.GetString(16446) + System.Environment.NewLine + ERR.Message, ERR);
                }
            }
            catch (Exception Error)
            {
                // Any failure, including one from a single control, skips the remaining controls
                // and ClearValue and is reported with GetString(21872) and the bill name.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Error, "", Global_Cl.Cl_static.GetString(21872), Global_Cl.Cl_static.GetString(20080) + this.BillName, true);
            }
        }




        /// <summary>
        /// An empty virtual hook that lets a derived class clear its own values; it receives true
        /// from Clear_M_CtrlListText and false from Clear_D_CtrlListText_Value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void ClearValue(bool IsMater)
        {

        }



        /// <summary>
        /// 清除详细数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void Clear_D_Message()
        {
            // Clears the detail rows, the on-screen list and the stored detail data. In list mode
            // GoodsListView is cleared along with the adapter's list before the adapter redraws.
            try
            {
                this.D_DataTable.Rows.Clear();

                if (FentaRix.Global_Variables.Is_DataGridView == true)
                {
                    GridView1.Set_SourceDataTable(this.D_DataTable, false, "", 0, 0, 0, "", "");
                }
                else
                {
                    this.NewAdapter.GoodsList.Clear();
                    this.GoodsListView.Clear();
                    this.NewAdapter.NotifyDataSetChanged();
                }

                // Three files are deleted, each named from the header or detail table name plus a
                // fixed suffix. Three SQLite statements are built as GetString(12098) plus table
                // name plus suffix and run on the default connection. A failure in any step is
                // swallowed and skips the steps after it.
                FentaRix.Global_Variables.FunctionSet.DeleteFile(M_TableName_CE + Global_Cl.Cl_static.GetString(19904), "");
                FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + Global_Cl.Cl_static.GetString(19938), "");
                FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + Global_Cl.Cl_static.GetString(19976), "");

                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default, Global_Cl.Cl_static.GetString(12098) + M_TableName_CE + Global_Cl.Cl_static.GetString(20634), false, 60, false, true);
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default, Global_Cl.Cl_static.GetString(12098) + D_TableName_CE + Global_Cl.Cl_static.GetString(20670), false, 60, false, true);
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default, Global_Cl.Cl_static.GetString(12098) + D_TableName_CE + Global_Cl.Cl_static.GetString(20710), false, 60, false, true);
            }
            catch
            {
            }
        }


        /// <summary>
        /// 清除详细数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_UI(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            try
            {
                // Clears the detail image, both the stored bitmap and what Image_ImageView shows.
                // A failure there is ignored, so the rest of the reset still runs.
                this.Image_D_Ctrl_Bmp = null;

                try
                {
                    if (Image_ImageView != null)
                    {
                        Image_ImageView.Background = null;
                        Image_ImageView.SetImageBitmap(Image_D_Ctrl_Bmp);
                    }
                }
                catch
                {

                }

                this.IsComBoxText_Change = true;

                if (TextView_Check_Number != null)
                {
                    TextView_Check_Number.Text = Global_Cl.Cl_static.GetString(21894);
                }

                // IsBarCodeOrName selects what is kept. 0 drops BarCodeReturnValue and clears
                // every eligible detail control; 1 keeps the Ctrl_D_BarCode control; 2 keeps the
                // Ctrl_D_GoodsName control. Any other value clears controls like 0 but keeps
                // BarCodeReturnValue. _FUnitRate returns to 1 in every mode.
                if (IsBarCodeOrName == 0)
                {
                    this.BarCodeReturnValue = null;
                }

                this._FUnitRate = 1;

                //-=-= 移除所有表已绑定资料信息
                for (int Kk = 0; Kk < this.D_CtrlList.Count; Kk++)
                {
                    FentaRix.Struct_Class.CtrlMessage CtrlMessage = this.D_CtrlList[Kk];
                    // Only detail controls whose GetString(16252) boolean is false are cleared.
                    // Here that means only ShowText, ReturnID and the box; the combo index, lookup
                    // table and selected row stay as they are.
                    if (Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]) == false)
                    {
                        if (IsBarCodeOrName == 1)
                        {
                            try
                            {
                                // If the Equals comparison throws, the error is ignored and the
                                // control is cleared like any other.
                                if (CtrlMessage.Equals(this.Ctrl_D_BarCode))
                                {
                                    continue;
                                }
                            }
                            catch
                            {

                            }
                        }

                        if (IsBarCodeOrName == 2)
                        {
                            try
                            {
                                if (CtrlMessage.Equals(this.Ctrl_D_GoodsName))
                                {
                                    continue;
                                }
                            }
                            catch
                            {

                            }
                        }

                        CtrlMessage.ReturnID = "";
                        CtrlMessage.ShowText = "";

                        if (((Android.Widget.EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                        {
                            ((Android.Widget.EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                        }

                    }
                }
            }
            catch (Exception Error)
            {

                // Failures are reported with GetString(16514) and BillName, with a null BillName
                // passed as an empty string.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Error, "", Global_Cl.Cl_static.GetString(16514), this.BillName ?? "", true);
            }
        }

        /// <summary>
        /// 清除详细数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_Value(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            try
            {
                // Uses the same detail controls and IsBarCodeOrName rules as
                // Clear_D_CtrlListText_UI but changes only stored values. No EditText, image view
                // or label is written, so the screen keeps the old values until they are written
                // elsewhere.
                this.Image_D_Ctrl_Bmp = null;

                if (IsBarCodeOrName == 0)
                {
                    this.BarCodeReturnValue = null;
                }

                this._FUnitRate = 1;

                //-=-= 移除所有表已绑定资料信息
                for (int Kk = 0; Kk < this.D_CtrlList.Count; Kk++)
                {
                    FentaRix.Struct_Class.CtrlMessage CtrlMessage = this.D_CtrlList[Kk];
                    if (Convert.ToBoolean(CtrlMessage.Ctrl_DataRow[Global_Cl.Cl_static.GetString(16252)]) == false)
                    {

                        if (IsBarCodeOrName == 1)
                        {
                            try
                            {
                                if (CtrlMessage.Equals(this.Ctrl_D_BarCode))
                                {
                                    continue;
                                }
                            }
                            catch
                            {

                            }
                        }

                        if (IsBarCodeOrName == 2)
                        {
                            try
                            {
                                if (CtrlMessage.Equals(this.Ctrl_D_GoodsName))
                                {
                                    continue;
                                }
                            }
                            catch
                            {

                            }
                        }

                        CtrlMessage.ReturnID = "";
                        CtrlMessage.ShowText = "";

                        // The combo state is released as well. The cached lookup table and the
                        // table behind the selected row are disposed, each in its own try so that
                        // one failure does not skip the other, and all three references are then
                        // set to null.
                        CtrlMessage.ComBoxItem_Index = -1;
                        try
                        {
                            if (CtrlMessage.ComBoxDataTable != null)
                            {
                                CtrlMessage.ComBoxDataTable.Dispose();
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            if (CtrlMessage.Ctrl_SelectDataRow != null)
                            {
                                CtrlMessage.Ctrl_SelectDataRow.Table.Dispose();
                            }
                        }
                        catch
                        {
                        }
                        CtrlMessage.Ctrl_SelectDataRow = null;
                        CtrlMessage.ComBoxDataTable = null;
                        CtrlMessage.ComBox_Items = null;
                    }
                }

                try
                {
                    // ClearValue(false) runs after the detail loop. Its exception is wrapped under
                    // the GetString(16446) prefix and reported with GetString(21910) and the bill
                    // name.
                    ClearValue(false);
                }
                catch (Exception ERR)
                {
                    throw new Exception(Global_Cl.Cl_static.GetString(16446) + System.Environment.NewLine + ERR.Message, ERR);
                }
            }
            catch (Exception Error)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Error, "", Global_Cl.Cl_static.GetString(21910), Global_Cl.Cl_static.GetString(20080) + this.BillName, true);
            }
        }
    }
}
