/*
 * Handles focus and Enter-key events for the input rows of a bill screen, and starts goods
 * lookups. Every EditText carries an integer Tag: a value of zero or more indexes M_CtrlList, and
 * a negative value becomes a D_CtrlList index by taking its absolute value minus 100. A focus
 * change restyles the row, shows or hides the row's enter, delete and select buttons, and resizes
 * the field so the buttons fit. Enter in a search field builds a filter, fills the shared
 * Global_Variables.Struct_SelectData and opens Select_Activity for a result. Barcode and goods-ID
 * lookups run on a background task behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 控件获得焦点改变颜色
        /// </summary>
        public void New_Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // A null sender returns at once. Any other failure, such as a Tag that is not a number
            // or a row missing a column, is swallowed by the empty catch at the end, which stops
            // the handler partway with no message.
            if (sender == null)
            {
                return;
            }
            try
            {
                EditText edit = (EditText)sender;
                // Tag decoding: 4 selects M_CtrlList[4], while -103 gives Math.Abs(-103) - 100 = 3
                // and selects D_CtrlList[3].
                int CtrlID = Convert.ToInt16(edit.Tag);
                CtrlMessage TempCurrentCtrl;
                if (CtrlID >= 0)
                {
                    TempCurrentCtrl = this.M_CtrlList[CtrlID];
                }
                else
                {
                    CtrlID = Math.Abs(CtrlID) - 100;
                    TempCurrentCtrl = this.D_CtrlList[CtrlID];
                }
                // Left plus right margin of ContentLayout2; every width below subtracts it so the
                // field stays inside the content area.
                int ctrlLAR = ((ViewGroup.MarginLayoutParams)(this.ContentLayout2.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(this.ContentLayout2.LayoutParameters)).RightMargin;

                // Defaulting Obj6 to an empty string keeps the Obj6.ToString() checks below from
                // throwing.
                if (TempCurrentCtrl.Obj6 == null) TempCurrentCtrl.Obj6 = "";
                // The row to restyle is the edit's grandparent, so the edit must sit two levels
                // below a TableRow; otherwise the cast fails and the handler stops.
                TableRow tr = (TableRow)edit.Parent.Parent;
                if (edit.IsFocused)
                {
                    //获得焦点时候的背景
                    tr.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    //计算确认按钮宽度
                    int ctrlBEW = 0;
                    // Space taken by the enter button is both its margins plus its layout width,
                    // or 0 when the control has no enter button; ctrlBW below is worked out the
                    // same way for the select button.
                    if (TempCurrentCtrl.Ctrl_Button_Enter != null) ctrlBEW = ((ViewGroup.MarginLayoutParams)(TempCurrentCtrl.Ctrl_Button_Enter.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(TempCurrentCtrl.Ctrl_Button_Enter.LayoutParameters)).RightMargin + TempCurrentCtrl.Ctrl_Button_Enter.LayoutParameters.Width;
                    //计算选择按钮宽度
                    int ctrlBW = 0;
                    if (TempCurrentCtrl.Ctrl_Button != null) ctrlBW = ((ViewGroup.MarginLayoutParams)(TempCurrentCtrl.Ctrl_Button.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(TempCurrentCtrl.Ctrl_Button.LayoutParameters)).RightMargin + TempCurrentCtrl.Ctrl_Button.LayoutParameters.Width;
                    //初始化时候隐藏以下三个按钮
                    if (TempCurrentCtrl.Ctrl_Button_Enter != null) TempCurrentCtrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    if (TempCurrentCtrl.Ctrl_Button_Del != null) TempCurrentCtrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    if (TempCurrentCtrl.Ctrl_Button != null) TempCurrentCtrl.Ctrl_Button.Visibility = ViewStates.Gone;
                    //非只读的情况才会显示相应按钮
                    if (!(Convert.ToBoolean(TempCurrentCtrl.Ctrl_DataRow["IsReadOnly"])))
                    {
                        // Type comparisons ignore case through ToUpper. A ComBox gets all three
                        // buttons, so both button widths are taken off the field. The delete
                        // button stays hidden while DeleteButtonsHidden is set.
                        if (TempCurrentCtrl.CtrlType.ToUpper() == "ComBox".ToUpper())
                        {
                            if (TempCurrentCtrl.Ctrl_Button_Enter != null) TempCurrentCtrl.Ctrl_Button_Enter.Visibility = ViewStates.Visible;
                            if (!DeleteButtonsHidden && TempCurrentCtrl.Ctrl_Button_Del != null) TempCurrentCtrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            if (TempCurrentCtrl.Ctrl_Button != null) TempCurrentCtrl.Ctrl_Button.Visibility = ViewStates.Visible;
                            //是否竖向排列，d单据的是显示为横向吗，m单据的是显示为纵向，通过Obj5判断，默认为横向
                            if ((string)TempCurrentCtrl.Obj5 == "n")
                            {
                                //是否只是显示图片
                                if (IsDCtrl_ShowImage && TempCurrentCtrl.Obj6.ToString() == "y")
                                {
                                    // With IsDCtrl_ShowImage set and Obj6 "y", the base width is
                                    // GetAndroid_Width(350) instead of the full screen width.
                                    edit.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(350) - ctrlLAR - ctrlBEW - ctrlBW - 5;
                                }
                                else
                                {
                                    // Example: screen 720, ctrlLAR 20, enter button 68 and select
                                    // button 68 give 720 - 20 - 68 - 68 - 5 = 559.
                                    edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR - ctrlBEW - ctrlBW - 5;
                                }
                            }
                            else
                            {
                                // A missing Obj4 becomes "n", meaning no fixed width; in that case
                                // the field's width is left unchanged.
                                if (TempCurrentCtrl.Obj4 == null) TempCurrentCtrl.Obj4 = "n";
                                if ((Object)TempCurrentCtrl.Obj4 != "n")
                                {
                                    if ((string)TempCurrentCtrl.Obj5 == "y")
                                    {
                                        // With Obj5 "y", Obj4 is the total width for the field and
                                        // its buttons. Obj4 200 with buttons of 40 and 50 leaves
                                        // 200 - 40 - 50 - 5 = 105.
                                        edit.LayoutParameters.Width = Convert.ToInt32(TempCurrentCtrl.Obj4) - ctrlBEW - ctrlBW - 5;
                                    }
                                    else
                                    {
                                        // Otherwise Obj4 is space used by something else on the
                                        // row, and half of ctrlLAR more is removed. Screen 720,
                                        // ctrlLAR 20, buttons 68 and 68 and Obj4 200 give 720 - 20
                                        // - 136 - 5 - 10 - 200 = 349.
                                        edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR - ctrlBEW - ctrlBW - 5 - ctrlLAR / 2 - Convert.ToInt32(TempCurrentCtrl.Obj4);
                                    }
                                }
                            }
                        }
                        else if (TempCurrentCtrl.CtrlType.ToUpper() == "EditText".ToUpper() || TempCurrentCtrl.CtrlType.ToUpper() == "Barcode".ToUpper())
                        {
                            // EditText and Barcode rows show no enter button, so only the select
                            // button's width is subtracted.
                            if (!DeleteButtonsHidden && TempCurrentCtrl.Ctrl_Button_Del != null) TempCurrentCtrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            if (TempCurrentCtrl.Ctrl_Button != null) TempCurrentCtrl.Ctrl_Button.Visibility = ViewStates.Visible;
                            //是否竖向排列，d单据的是显示为横向吗，m单据的是显示为纵向，通过Obj5判断，默认为横向
                            if ((string)TempCurrentCtrl.Obj5 == "n")
                            {
                                //是否只是显示图片
                                if (IsDCtrl_ShowImage && TempCurrentCtrl.Obj6.ToString() == "y")
                                {
                                    edit.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(350) - ctrlLAR - ctrlBW - 5;
                                }
                                else
                                {
                                    edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR - ctrlBW - 5;
                                }
                            }
                            else
                            {
                                if (TempCurrentCtrl.Obj4 == null) TempCurrentCtrl.Obj4 = "n";
                                if ((Object)TempCurrentCtrl.Obj4 != "n")
                                {
                                    if ((string)TempCurrentCtrl.Obj5 == "y")
                                    {
                                        edit.LayoutParameters.Width = Convert.ToInt32(TempCurrentCtrl.Obj4) - ctrlBW - 5;
                                    }
                                    else
                                    {
                                        edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR - ctrlBW - 5 - ctrlLAR / 2 - Convert.ToInt32(TempCurrentCtrl.Obj4);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other type shows at most the delete button, and no button width
                            // is subtracted from the field.
                            if (!DeleteButtonsHidden && TempCurrentCtrl.Ctrl_Button_Del != null) TempCurrentCtrl.Ctrl_Button_Del.Visibility = ViewStates.Visible;
                            //是否竖向排列，d单据的是显示为横向吗，m单据的是显示为纵向，通过Obj5判断，默认为横向
                            if ((string)TempCurrentCtrl.Obj5 == "n")
                            {
                                //是否只是显示图片
                                if (IsDCtrl_ShowImage && TempCurrentCtrl.Obj6.ToString() == "y")
                                {
                                    edit.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(350) - ctrlLAR;
                                }
                                else
                                {
                                    edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR;
                                }
                            }
                            else
                            {
                                if (TempCurrentCtrl.Obj4 == null) TempCurrentCtrl.Obj4 = "n";
                                if ((Object)TempCurrentCtrl.Obj4 != "n")
                                {
                                    if ((string)TempCurrentCtrl.Obj5 == "y")
                                    {
                                        edit.LayoutParameters.Width = Convert.ToInt32(TempCurrentCtrl.Obj4);
                                    }
                                    else
                                    {
                                        edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR - ctrlLAR / 2 - Convert.ToInt32(TempCurrentCtrl.Obj4);
                                    }
                                }
                            }
                        }
                        
                        //选择商品的时候隐藏控件
                        if (TempCurrentCtrl.Equals(this.Ctrl_D_GoodsName) && DeleteButtonsHidden)
                        {
                            // While DeleteButtonsHidden is set, the goods-name row keeps all three
                            // buttons hidden, undoing the visibility set above.
                            TempCurrentCtrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                            TempCurrentCtrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                            TempCurrentCtrl.Ctrl_Button.Visibility = ViewStates.Gone;
                        }
                        // The price row never shows its delete button, and shows its select button
                        // only when the user has IsPriceSelect.
                        if (TempCurrentCtrl.Equals(this.Ctrl_D_Price) && this.Ctrl_D_Price != null)
                        {
                            TempCurrentCtrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                            //如果不能修改单价就显示为隐藏
                            if (!Bill_SN_Activity.User_Privilege.IsPriceSelect)
                                TempCurrentCtrl.Ctrl_Button.Visibility = ViewStates.Gone;
                        }
                    }
                }
                else
                {
                    //非获得焦点时候的背景
                    tr.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                    //初始化时候隐藏以下三个按钮
                    if (TempCurrentCtrl.Ctrl_Button_Enter != null) TempCurrentCtrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
                    if (TempCurrentCtrl.Ctrl_Button_Del != null) TempCurrentCtrl.Ctrl_Button_Del.Visibility = ViewStates.Gone;
                    if (TempCurrentCtrl.Ctrl_Button != null) TempCurrentCtrl.Ctrl_Button.Visibility = ViewStates.Gone;
                    //是否竖向排列，d单据的是显示为横向吗，m单据的是显示为纵向，通过Obj5判断，默认为横向
                    if ((string)TempCurrentCtrl.Obj5 == "n")
                    {
                        //是否只是显示图片
                        if (IsDCtrl_ShowImage && TempCurrentCtrl.Obj6.ToString() == "y")
                        {
                            // On losing focus every width is computed without button terms, so the
                            // field takes back the space the hidden buttons used.
                            edit.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(350) - ctrlLAR;
                        }
                        else
                        {
                            edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR;
                        }
                    }
                    else
                    {
                        if (TempCurrentCtrl.Obj4 == null) TempCurrentCtrl.Obj4 = "n";
                        if ((Object)TempCurrentCtrl.Obj4 != "n")
                        {
                            if ((string)TempCurrentCtrl.Obj5 == "y")
                            {
                                edit.LayoutParameters.Width = Convert.ToInt32(TempCurrentCtrl.Obj4);
                            }
                            else
                            {
                                edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - ctrlLAR - ctrlLAR / 2 - Convert.ToInt32(TempCurrentCtrl.Obj4);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 绑定特殊控件
        /// </summary>
        /// <param name="IsMCtrl">是否为主表的控件【Master：true  detail：false】</param>
        /// <param name="ColumnType">该控件所绑定的字段类型【Text：什么的都可以for  ShowControl_Click_New事件  Number：for Set_Single_Amount函数】</param>
        /// <param name="Ctrl">该控件对象的实例(是引用传递)</param>
        protected virtual void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        {
        }


        /// <summary>
        /// 回车事件，跳到下一步
        /// </summary>
        public bool SelectText_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode KC;
                // A null KeyEvent counts as Enter, so code can run this lookup directly without a
                // key press.
                if (e == null)
                    KC = Keycode.Enter;
                else
                    KC = e.KeyCode;
                // Any other key returns false, leaving it unhandled.
                if (KC == Keycode.Enter)
                {
                    bool ISMorD = false;
                    BarCodeReturnValue = null;
                    EditText EditSelect = (EditText)v;//按到哪个EditText了，以便定位到当前控件
                    int EditSelect_CtrlID = Convert.ToInt16(EditSelect.Tag);
                    // LastKeyControlTag keeps the raw Tag, still negative for detail controls,
                    // before it is turned into a list index.
                    this.LastKeyControlTag = EditSelect_CtrlID;
                    CtrlMessage TempCurrentCtrl;
                    if (EditSelect_CtrlID >= 0)
                    {
                        ISMorD = true;
                        TempCurrentCtrl = this.M_CtrlList[EditSelect_CtrlID];
                    }
                    else
                    {
                        EditSelect_CtrlID = Math.Abs(EditSelect_CtrlID) - 100;
                        TempCurrentCtrl = this.D_CtrlList[EditSelect_CtrlID];
                    }

                    // Blank text opens nothing, yet the method still returns true below, so the
                    // Enter counts as handled.
                    if (EditSelect.Text.Trim() != "")
                    {
                        //隐藏软键盘
                        InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(EditSelect.WindowToken, HideSoftInputFlags.None);
                        imm.Dispose();

                        // The match column is the second comma-separated item of TableList. With
                        // fewer than two items, Split(',')[1] throws and the outer catch reports
                        // an error.
                        String ExtensionTable = TempCurrentCtrl.Ctrl_DataRow["TableList"].ToString().Split(',')[1].ToString();
                        String ExtensionColumns = TempCurrentCtrl.Ctrl_DataRow["ExtensionColumns"].ToString();
                        string[] ExtensionColumns_Arry = ExtensionColumns.Split(',');
                        String OtherFile = "";
                        String EdignCharacter = "'";
                        //查询文字中的单引号需要转义
                        String SearchText = EditSelect.Text.Trim().Replace("'", "''");

                        // On a PDA the trailing quote appended after each comparison is dropped.
                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                        {
                            EdignCharacter = "";
                        }

                        // Fuzzy matching applies only when IsFuzzy is set and ExtensionColumns is
                        // not empty; empty items in the list are skipped.
                        if (Convert.ToBoolean(TempCurrentCtrl.Ctrl_DataRow["IsFuzzy"]) && ExtensionColumns != "")
                        {
                            for (int i = 0; i < ExtensionColumns_Arry.Length; i++)
                            {
                                if (ExtensionColumns_Arry[i] != "")
                                {
                                    if (i == 0)
                                    {
                                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                                        {
                                            OtherFile = "" + ExtensionColumns_Arry[i] + " = '" + SearchText + "'";
                                        }
                                        else
                                        {
                                            // Off a PDA, the first column's clause comes from
                                            // HelpCode_FindStr, which is given the trimmed text
                                            // before its quotes are doubled. On a PDA it is a
                                            // plain equality test.
                                            OtherFile = FunctionSet.HelpCode_FindStr(ExtensionColumns_Arry[i], EditSelect.Text.Trim());
                                        }
                                    }
                                    else
                                    {
                                        // Each later column is OR-ed in as an equality test
                                        // against the escaped text.
                                        OtherFile += " or " + ExtensionColumns_Arry[i] + " = '" + SearchText + "' " + EdignCharacter + "";
                                    }
                                }
                            }
                        }
                        // Example on a PDA with ExtensionColumns "Code,Name", TableList item X and
                        // text A1: the fuzzy part is "Code = 'A1' or Name = 'A1' ". IsConventional
                        // then wraps it as " (Code = 'A1' or Name = 'A1' ) and X = 'A1' ", so the
                        // OR stays inside the brackets.
                        if (Convert.ToBoolean(TempCurrentCtrl.Ctrl_DataRow["IsConventional"]))
                        {
                            //如果包含 +-*/ 等情况的时候两边要加括号
                            if (OtherFile == "")
                            {
                                OtherFile = "" + ExtensionTable + " = '" + SearchText + "' " + EdignCharacter + "";
                            }
                            else
                            {
                                OtherFile = " (" + OtherFile + ") and " + ExtensionTable + " = '" + SearchText + "' " + EdignCharacter + "";
                            }
                        }
                        // A read-only control returns false here, after the keyboard is hidden but
                        // before any select data is set or a screen opens.
                        if (TempCurrentCtrl.IsReadOnly)
                        {
                            //数据不可能为只读
                            return false;
                        }
                        //需要调用的画面
                        List<string> ShowColumnList = new List<string>();
                        // The columns shown on the select screen come from the ReferenceColumns
                        // setting.
                        ShowColumnList = Global_Variables.FunctionSet.Get_ShowColumnList(this, TempCurrentCtrl.Ctrl_DataRow["ReferenceColumns"].ToString(), false);
                        Global_Variables.Struct_SelectData.FilerList = TempCurrentCtrl.Ctrl_DataRow["FilerList"].ToString();//过滤条件
                        Global_Variables.Struct_SelectData.SqlString = TempCurrentCtrl.Ctrl_DataRow["SqlString"].ToString();
                        // The raw SqlString set just above is replaced by what
                        // Bill_Select_Before_Judge returns for this bill, control and row.
                        Global_Variables.Struct_SelectData.SqlString = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref TempCurrentCtrl, TempCurrentCtrl.Ctrl_DataRow["SqlString"].ToString(), false, SelectRow);
                        Global_Variables.Struct_SelectData.OtherFiler = OtherFile;//模糊查询条件，正对以上
                        //需要包含 需要匹配的过滤条件
                        if (
                            Global_Variables.Struct_SelectData.SqlString.ToUpper().Replace(" ", "").Replace("\t", "").Contains("where".ToUpper())
                            )
                        {
                            // IsSqlStringWhere is true when the uppercased SQL, with spaces and
                            // tabs removed, contains WHERE anywhere.
                            Global_Variables.Struct_SelectData.IsSqlStringWhere = true;
                        }
                        else Global_Variables.Struct_SelectData.IsSqlStringWhere = false;
                        Global_Variables.Struct_SelectData.ShowColumnList = ShowColumnList;
                        Global_Variables.Struct_SelectData.ShowColumnList2 = "";
                        // RefColumns2 is optional; without that column, ShowColumnList2 stays
                        // empty.
                        try
                        {
                            Global_Variables.Struct_SelectData.ShowColumnList2 = TempCurrentCtrl.Ctrl_DataRow["RefColumns2"].ToString();
                        }
                        catch { }
                        //判断
                        if (Global_Variables.Struct_SelectData.Select_DataRow != null)
                        {
                            // The table behind the previous selection is disposed first; errors
                            // there are ignored.
                            try
                            {
                                Global_Variables.Struct_SelectData.Select_DataRow.Table.Dispose();
                            }
                            catch { }
                        }
                        // Multi-select check boxes default to off and are turned on only by a
                        // readable IsMultiSelect value.
                        Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                        try
                        {
                            Global_Variables.Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(TempCurrentCtrl.Ctrl_DataRow["IsMultiSelect"]);
                        }
                        catch { }
                        Global_Variables.Struct_SelectData.IsSelect = false;
                        //跳转至新画面
                        Intent intent = new Intent(this, typeof(XH_Bill.Select_Activity));
                        //判断返回哪一个，控件id+主表or明细组合
                        Bundle b = new Bundle();
                        // The raw Tag is sent so the returned choice can be matched to its master
                        // or detail control by the same sign rule.
                        b.PutInt("CurrentCtrlID", Convert.ToInt16(EditSelect.Tag));
                        // OldText is Obj9, trimmed, with all round brackets removed.
                        b.PutString("OldText", TempCurrentCtrl.Ctrl_DataRow["Obj9"].ToString().Trim().Replace("(", "").Replace(")", ""));//如果是用到缓存
                        // FocusName needs CtrlName to be an EditText; any other view type makes
                        // the cast throw into the outer catch.
                        b.PutString("FocusName", ((EditText)TempCurrentCtrl.CtrlName).Text);
                        //标记来自新的EditText_New
                        b.PutBoolean("NEW_EditText", true);
                        // IntegerBit and the items in the next block are optional: a failure skips
                        // the rest of its block, and the screen still opens.
                        try
                        {
                            b.PutString("Double", TempCurrentCtrl.Ctrl_DataRow["IntegerBit"].ToString().Trim());
                        }
                        catch { }
                        try
                        {
                            b.PutBoolean("IsMorD", ISMorD);
                            b.PutString("InputType", TempCurrentCtrl.Ctrl_DataRow["CtrlType"].ToString());
                            b.PutString("XMLID", this.Bill_XMLID);
                        }
                        catch { }
                        //添加过来的数据
                        intent.PutExtras(b);
                        // The request code is 0; the choice comes back through the activity-result
                        // callback.
                        StartActivityForResult(intent, 0);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is reported with the bill name through MessgeError, and the key is
                // treated as not handled.
                FunctionSet.MessgeError(this, ex, "", "", this.BillName + "扫描条码出错！", true);
                return false;
            }
        }

        /// <summary>
        /// 商品数量enter键
        /// </summary>
        public bool GoodsNumber_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                Keycode KC;
                if (e == null)
                    KC = Keycode.Enter;
                else
                    KC = e.KeyCode;
                if (KC == Keycode.Enter)
                {
                    // Enter adds the goods only when the login setting named BillName plus
                    // Voice_PromptIsEnter is "y"; otherwise the key is just consumed.
                    if (FunctionSet.ReadLoginSetValue(this, this.BillName + "Voice_PromptIsEnter", "").ToString() == "y")
                    {
                        Add_Goods_Enter_Click(null, null);
                    }
                    return true;
                }
            }
            catch { }
            // Reached for non-Enter keys and after any exception.
            return false;
        }


        /// <summary>
        /// EditText按下回车事件，该事件为公共方法不能直接继承直接 独立开来
        /// </summary>
        private bool HandleEnterKey(View e, KeyEvent i)
        {
            try
            {
                Keycode KC;
                if (i == null)
                    KC = Keycode.Enter;
                else
                    KC = i.KeyCode;
                if (KC == Keycode.Enter)
                {
                    bool IsMorD = false;
                    CtrlMessage TempCurrentCtrl = null;

                    // The owning control is found by reference to the view, searching master
                    // controls first.
                    foreach (CtrlMessage CM in this.M_CtrlList)
                    {
                        if (CM.CtrlName == e)
                        {
                            TempCurrentCtrl = CM;
                            IsMorD = true;
                            break;
                        }
                    }
                    // Detail controls are searched only when no master control matched. If neither
                    // list matches, a null control and false are passed on.
                    if (!IsMorD)
                        foreach (CtrlMessage CM in this.D_CtrlList)
                        {
                            if (CM.CtrlName == e)
                            {
                                TempCurrentCtrl = CM;
                                IsMorD = false;
                                break;
                            }
                        }
                    // EditText_EnterEvent returns false in this class, so Enter is handled only
                    // where a subclass overrides it.
                    return EditText_EnterEvent(this, e, i, TempCurrentCtrl, IsMorD);
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 这个是为了判断下个控件哪里来的EditText_Enter 公共事件
        /// </summary>
        public virtual bool EditText_EnterEvent(Context context, View v, KeyEvent e, CtrlMessage CurrentCtrl, bool IsM)
        {
            // Base behaviour: Enter is not handled here, and subclasses decide where focus goes
            // next.
            return false;
        }

        /// <summary>
        /// 调用手机内部扫描条码功能
        /// </summary>
        public void Select_BarCode(Context context)
        {
            BarCodeScanTask ScanTask = new BarCodeScanTask();
            ScanTask.BillActivity = this;
            ScanTask.context = context;
            try
            {
                // Fast-barcode mode skips the progress dialog and just starts the lookup.
                if (!this.Is_FastBarcode)
                {
                    UShowDialog = new User_ProgressBarDialog(ScanTask.context, Resource.Style.MyDialog);
                    // IsThreadGO is set before the dialog opens. The dialog's button routes to
                    // StopWorkerThreadOnEventA, and SetCancelable(false) stops the dialog from
                    // being dismissed any other way.
                    IsThreadGO = true;
                    UShowDialog.SetTitle("提示信息");
                    UShowDialog.SetMessage("正在获取商品...");
                    UShowDialog.SetButton("后台运行", new EventHandler(StopWorkerThreadOnEventA)); //点击后台运行执行的方法
                    UShowDialog.SetCancelable(false);
                    UShowDialog.Show();
                }
                // SelectGoodsByBarcode runs on a thread-pool task. Its string result is not
                // awaited here, and exceptions inside it do not reach this catch.
                Task.Factory.StartNew<string>(new Func<string>(ScanTask.SelectGoodsByBarcode));
            }
            catch { }
        }

        /// <summary>
        /// 根据商品ID获取对应的有关信息(公共方法)
        /// </summary>
        public void Select_GoodsID(Context context, string GoodsID = "", string GoodsName = "")
        {
            GoodsMessageProvider GoodsTask = new GoodsMessageProvider();
            GoodsTask.BillActivityRef = this;
            GoodsTask.context = context;
            try
            {
                // The ID and name are stored on the goods-name control before the task starts.
                // Empty arguments, or a missing goods-name control, leave the stored values as
                // they were.
                if (GoodsID != "" && Ctrl_D_GoodsName != null)
                {
                    this.Ctrl_D_GoodsName.ReturnID = GoodsID;//先保存ID号，以便提到线程外面之后报错
                }
                if (GoodsName != "" && Ctrl_D_GoodsName != null)
                {
                    this.Ctrl_D_GoodsName.ShowText = GoodsName;//保存
                }
                // Unlike the barcode lookup, this path always shows the progress dialog, and its
                // button goes to StopWorkerThreadOnEventB.
                UShowDialog = new User_ProgressBarDialog(GoodsTask.context, Resource.Style.MyDialog);
                IsThreadGO = true;
                UShowDialog.SetTitle("提示信息");
                UShowDialog.SetMessage("正在获取商品...");
                UShowDialog.SetButton("后台运行", new EventHandler(StopWorkerThreadOnEventB)); //点击后台运行执行的方法
                UShowDialog.SetCancelable(false);
                UShowDialog.Show();
                // The name lookup runs on a background task; as in the barcode path, its result
                // and its errors never return to this method.
                Task.Factory.StartNew<string>(new Func<string>(GoodsTask.SelectGoodsByName));
            }
            catch { }
        }
    }
}
