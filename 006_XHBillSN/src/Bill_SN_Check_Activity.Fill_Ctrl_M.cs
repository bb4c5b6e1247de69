/*
 * Builds the header input controls of the bill screen from configuration rows and wires their
 * event handlers. Column rows for the current Bill_XMLID are read from the shared XML DataSet in
 * two groups, those with column 86 'True' first and then those with 'False', and each group is
 * ordered by its "Index" value. Each ordered "86Order" value is matched against M_CtrlRows, and a
 * row template is inflated and configured for each match according to the control type in column
 * 107. Each created control is recorded in M_CtrlList, and known column types are also stored in
 * the Ctrl_Bill_* fields so other handlers can reach them directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Webkit;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity
    {
        /// <summary>
        /// 添加控件方法
        /// </summary>
        protected virtual void Fill_Ctrl_M()
        {
            // Any exception in the build stops the loop; rows already added to leftLayout and
            // M_CtrlList stay in place and the error is reported by the catch below.
            try
            {
                // Both the visible layout and the control list are emptied first, so calling this
                // method again rebuilds the controls instead of appending a second set.
                leftLayout.RemoveAllViews();
                M_CtrlList.Clear();
                // The configured label width is enlarged by four units per step of the system text
                // size before conversion, e.g. SetLabel_Width 100 and System_TextSize 2 pass 108
                // to GetAndroid_Width.
                int SetLabel_Width_New = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                // The minimum control height is derived the same way as the label width, from
                // Ctrl_Hight plus four times the system text size.
                int Ctrl_Hight_New = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);
                // Counts only the controls actually created, so it always equals the position of
                // the next entry in M_CtrlList and is used as each control's Tag.
                int CtrlRows_N = 0;
                // This first group holds the rows for this bill whose column 86 is 'True'; their
                // "86Order" values are placed ahead of the second group in the final order.
                DataRow[] CtrlColumns = CommonVariable.DataSet_XML_Message.Tables["Columns"].Select("" + "[100] = " + Bill_XMLID + " And [86]='True' ");
                // CtrlColumn and CtrlColumn_Index are parallel arrays: position k holds the
                // "86Order" and "Index" of the same row, and the sort below must swap both
                // together to keep them paired.
                int[] CtrlColumn = new int[CtrlColumns.Length];
                int[] CtrlColumn_Index = new int[CtrlColumns.Length];
                #region 排序
                for (int index = 0; index < CtrlColumns.Length; index++)
                {
                    CtrlColumn_Index[index] = Convert.ToInt32(CtrlColumns[index]["Index"]);
                    CtrlColumn[index] = Convert.ToInt32(CtrlColumns[index]["86Order"]);
                }
                // Bubble sort ascending by "Index", carrying the matching "86Order" along; e.g.
                // Index [3,1,2] with Order [30,10,20] becomes Index [1,2,3] with Order [10,20,30].
                // The strict greater-than comparison keeps rows with equal Index in their original
                // order, and an empty or single-row group skips the loop entirely.
                for (int i = 0; i < CtrlColumn_Index.Length - 1; ++i)
                {
                    for (int j = 0; j < CtrlColumn_Index.Length - 1 - i; ++j)
                    {
                        if (CtrlColumn_Index[j] > CtrlColumn_Index[j + 1])
                        {
                            int temp = CtrlColumn_Index[j];
                            CtrlColumn_Index[j] = CtrlColumn_Index[j + 1];
                            CtrlColumn_Index[j + 1] = temp;
                            temp = CtrlColumn[j];
                            CtrlColumn[j] = CtrlColumn[j + 1];
                            CtrlColumn[j + 1] = temp;
                        }
                    }
                }
                #endregion
                // The second group holds the rows for this bill whose column 86 is 'False'; it is
                // sorted the same way and placed after the first group.
                DataRow[] Modify = CommonVariable.DataSet_XML_Message.Tables["Columns"].Select("" + "[100] = " + Bill_XMLID + " And [86]='False' ");
                int[] Modifys = new int[Modify.Length];
                int[] Modifys_Index = new int[Modify.Length];
                #region 排序
                for (int index = 0; index < Modify.Length; index++)
                {
                    Modifys_Index[index] = Convert.ToInt32(Modify[index]["Index"]);
                    Modifys[index] = Convert.ToInt32(Modify[index]["86Order"]);
                }
                // Same parallel bubble sort as above, ordering Modifys by Modifys_Index ascending.
                for (int i = 0; i < Modifys_Index.Length - 1; ++i)
                {
                    for (int j = 0; j < Modifys_Index.Length - 1 - i; ++j)
                    {
                        if (Modifys_Index[j] > Modifys_Index[j + 1])
                        {
                            int temp = Modifys_Index[j];
                            Modifys_Index[j] = Modifys_Index[j + 1];
                            Modifys_Index[j + 1] = temp;
                            temp = Modifys[j];
                            Modifys[j] = Modifys[j + 1];
                            Modifys[j + 1] = temp;
                        }
                    }
                }
                #endregion
                // The final order is the sorted first group followed by the sorted second group;
                // e.g. [10,20] and [5] give [10,20,5], so group comes before Index.
                int[] Columns = new int[CtrlColumns.Length + Modifys.Length];
                CtrlColumn.CopyTo(Columns, 0);
                Modifys.CopyTo(Columns, CtrlColumn.Length);

                for (int index = 0; index < Columns.Length; index++)
                {
                    // Linear search for the first M_CtrlRows entry whose "86Order" equals the
                    // wanted value; later rows with the same value are never used, and -1 marks no
                    // match.
                    int CtrlRows_i = -1;
                    for (int i = 0; i < M_CtrlRows.Length; i++)
                    {
                        if (Convert.ToInt32(M_CtrlRows[i]["86Order"]) == Columns[index])
                        {
                            CtrlRows_i = i;
                            break;
                        }
                    }
                    //判断 86Order是否存在
                    if (CtrlRows_i == -1 || M_CtrlRows[CtrlRows_i]["107"].ToString().Trim() == "")
                        continue;
                    // Rows with no match or an empty control type in column 107 were skipped above
                    // without advancing CtrlRows_N, so only real controls consume Tag numbers.
                    CtrlMessage NewCtrl = new CtrlMessage();
                    // The comparison is case-insensitive. An UpText row is stored as an EditText
                    // with Is_U_Button set, which later sends it through the EditText branch with
                    // a different select-button handler and no key listener.
                    if (M_CtrlRows[CtrlRows_i]["107"].ToString().ToUpper() == CommonVariable.Android_Ctrl_Type.UpText.ToUpper())
                    {
                        NewCtrl.CtrlType = CommonVariable.Android_Ctrl_Type.EditText;
                        NewCtrl.Is_U_Button = true;
                    }
                    else
                        NewCtrl.CtrlType = M_CtrlRows[CtrlRows_i]["107"].ToString();
                    // The source row is kept on the control so later code, such as the bill-number
                    // case below, can read its flags; column 101 becomes DataType and column 89
                    // becomes ColumnType, which drives the switch further down.
                    NewCtrl.Ctrl_DataRow = M_CtrlRows[CtrlRows_i];
                    NewCtrl.DataType = M_CtrlRows[CtrlRows_i]["101"].ToString();
                    NewCtrl.ColumnType = M_CtrlRows[CtrlRows_i]["89"].ToString();
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";
                    // The control is listed before its view is configured, so its index in
                    // M_CtrlList matches the CtrlRows_N value assigned as the Tag below.
                    M_CtrlList.Add(NewCtrl);

                    LayoutInflater Layout = this.LayoutInflater;
                    View View = Layout.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                    TableRow tableRow1 = (TableRow)View.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView N_Lab = (TextView)View.FindViewById(Resource.Id.Ctrl_Layout_Text);
                    EditText N_Edit = (EditText)View.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                    Button N_btn_del = (Button)View.FindViewById(Resource.Id.Ctrl_Layout_Del);
                    Button N_btn_Enter = (Button)View.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                    Button N_btn_Select = (Button)View.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);

                    // The enter, select and delete buttons in the template all start hidden; this
                    // method wires click handlers to some of them but never makes them visible.
                    N_btn_Enter.Visibility = ViewStates.Gone;
                    N_btn_Select.Visibility = ViewStates.Gone;
                    N_btn_del.Visibility = ViewStates.Gone;
                    N_Edit.SetHintTextColor(HintTextColor);
                    N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    // The edit box reserves the label width plus 5 on its left and 43 on its right
                    // as padding, and is made multi-line with the derived minimum height; the
                    // numeric ComBox cases below switch it back to single-line.
                    N_Edit.SetPadding(SetLabel_Width_New + 5, 0, 43, 0);
                    N_Edit.SetSingleLine(false);
                    N_Edit.SetMinHeight(Ctrl_Hight_New);
                    N_Lab.LayoutParameters.Width = SetLabel_Width_New;
                    // Column 87 supplies the label text; the same text, stripped of marker
                    // characters, is reused for the selection hint below.
                    N_Lab.Text = M_CtrlRows[CtrlRows_i]["87"].ToString();
                    N_Lab.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_btn_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_btn_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    //判断是否显示 85IsVisible
                    if (Convert.ToBoolean(M_CtrlRows[CtrlRows_i]["85"]))
                    {
                        // Only rows whose column 85 is true are added to the screen; hidden rows
                        // still get a CtrlMessage, a Tag number and event handlers, so their
                        // values can still be held and read through M_CtrlList.
                        leftLayout.AddView(View);
                    }
                    #region 

                    // The same Tag is put on the edit and its two buttons so a shared handler can
                    // map any of them back to the M_CtrlList entry.
                    N_Edit.Tag = CtrlRows_N;
                    N_btn_Enter.Tag = CtrlRows_N;
                    N_btn_Select.Tag = CtrlRows_N;
                    NewCtrl.CtrlName = N_Edit;
                    // Despite its name, this is the sum of InputContainer's left and right
                    // margins; subtracting it from the screen width at the next use makes the edit
                    // span the container's inner width.
                    int LabelWidth = (((ViewGroup.MarginLayoutParams)InputContainer.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)InputContainer.LayoutParameters).RightMargin);
                    int N_btn_Enter_Width = ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).LeftMargin +
                        ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).RightMargin
                        + N_btn_Enter.LayoutParameters.Width;
                    int N_btn_Select_Width = ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).LeftMargin +
                        ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).RightMargin
                        + N_btn_Select.LayoutParameters.Width;
                    N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth;
                    N_btn_del.Click += N_btn_del_Click;
                    // ComBox controls keep typing enabled unless column 103 is true; when
                    // editable, a decimal or integer data type restricts the keyboard and forces
                    // single-line input, and any other data type keeps the default input type.
                    if (M_CtrlRows[CtrlRows_i]["107"].ToString().ToUpper() == CommonVariable.Android_Ctrl_Type.ComBox.ToUpper())
                    {
                        if (Convert.ToBoolean(M_CtrlRows[CtrlRows_i]["103"]))
                        {
                            N_Edit.SetCursorVisible(false);
                            // InputTypes.Null together with a hidden cursor stops keyboard entry,
                            // and IsReadOnly records the same state on the control for other
                            // handlers.
                            N_Edit.InputType = InputTypes.Null;
                            NewCtrl.IsReadOnly = true;
                        }
                        else
                        {
                            //Decimal
                            if (M_CtrlRows[CtrlRows_i]["101"].ToString().ToUpper() ==
                                CommonVariable.Android_Sql_Type.DecimalNumber.ToUpper())
                            {
                                N_Edit.SetSingleLine(true);
                                N_Edit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                            }
                            //IntegerNumber
                            if (M_CtrlRows[CtrlRows_i]["101"].ToString().ToUpper() ==
                                CommonVariable.Android_Sql_Type.IntegerNumber.ToUpper())
                            {
                                N_Edit.SetSingleLine(true);
                                N_Edit.InputType = InputTypes.ClassNumber;
                            }
                        }
                        //焦点事件，显示DB
                        N_Edit.FocusChange += this.Edit_FocusChange;
                        //内容事件
                        N_Edit.TextChanged += ComBox_TextChanged;
                        //键盘检查
                        EditTextKeyListener mEditNoKeyListener = new EditTextKeyListener();
                        mEditNoKeyListener.KeyUpEvent += new KeyEventHander(EditText_KeyUpEvent);
                        N_Edit.SetOnKeyListener(mEditNoKeyListener);
                    }
                    else if (M_CtrlRows[CtrlRows_i]["107"].ToString().ToUpper() == CommonVariable.Android_Ctrl_Type.Selection.ToUpper() ||
                        M_CtrlRows[CtrlRows_i]["107"].ToString().ToUpper() == CommonVariable.Android_Ctrl_Type.Combination.ToUpper())
                    {
                        // The hint is the label with "*", "!" and ":" removed, a prefix added and
                        // a trailing colon; e.g. the label "*客户:" becomes "(请选择)客户:".
                        N_Edit.Hint = "(请选择)" + M_CtrlRows[CtrlRows_i]["87"].ToString().Replace("*", "").Replace("!", "").Replace(":", "")
                            + ":";
                        // Selection and Combination fields never accept typing; their value is
                        // chosen through ComBox_OnClick, whatever column 103 says.
                        N_Edit.SetCursorVisible(false);
                        N_Edit.InputType = InputTypes.Null;
                        //单据事件
                        N_Edit.Click += ComBox_OnClick;
                        //内容事件
                        N_Edit.TextChanged += ComBox_TextChanged;
                        //焦点事件，显示DB
                        N_Edit.FocusChange += this.SelectText_FocusChange;
                        // For read-only selections the hint is replaced and IsReadOnly is set;
                        // input is already disabled above, so only the hint and the flag change.
                        if (Convert.ToBoolean(M_CtrlRows[CtrlRows_i]["103"]))
                        {
                            NewCtrl.IsReadOnly = true;
                            N_Edit.Hint = "(只读)";
                        }
                    }
                    else if (NewCtrl.CtrlType.ToUpper() == CommonVariable.Android_Ctrl_Type.EditText.ToUpper())
                    {
                        //可编辑
                        if (Convert.ToBoolean(M_CtrlRows[CtrlRows_i]["103"]))
                        {
                            N_Edit.SetCursorVisible(false);
                            N_Edit.InputType = InputTypes.Null;
                            NewCtrl.IsReadOnly = true;
                        }
                        //焦点事件，显示DB
                        N_Edit.FocusChange += this.Edit_FocusChange;
                        // Only plain EditText controls get the key listener routed to
                        // SelectText_KeyUpEvent; UpText controls get none.
                        if (!NewCtrl.Is_U_Button)
                        {
                            EditTextKeyListener mEditNoKeyListener = new EditTextKeyListener();
                            mEditNoKeyListener.KeyUpEvent += new KeyEventHander(this.SelectText_KeyUpEvent);
                            N_Edit.SetOnKeyListener(mEditNoKeyListener);
                        }
                        //记录按钮 用于启用、禁用
                        N_btn_Enter.Click += Btn_EditDocClick;
                        // The enter button is kept on the control so other code can enable or
                        // disable it.
                        NewCtrl.Ctrl_Button_Enter = N_btn_Enter;
                        // The select button's handler depends on the UpText flag: Btn_SelectClick
                        // for plain edits and Btn_Edit_SelectClick for UpText.
                        if (!NewCtrl.Is_U_Button)
                        {
                            N_btn_Select.Click += new EventHandler(Btn_SelectClick);
                        }
                        else
                        {
                            N_btn_Select.Click += new EventHandler(Btn_Edit_SelectClick);
                        }
                    }

                    // Every created control gets SetFocus, subscribed after any type-specific
                    // focus handler, so on a focus change the type-specific handler runs first.
                    N_Edit.FocusChange += this.SetFocus;
                    // Each known column type is stored in its own Ctrl_Bill_* field; if two rows
                    // share a type, the later one in the final order overwrites the field, while
                    // both stay in M_CtrlList.
                    switch (NewCtrl.ColumnType)
                    {
                        case XH_XMLHelper.BE_ReturnTable._1Bill_Number://OD
                            Ctrl_Bill_Number = NewCtrl;
                            // For the bill-number control whose column 103 is false, typing is
                            // disabled and a click opens ShowBillNumberCursor; any exception here,
                            // such as a null flag that Convert.ToBoolean rejects, is ignored and
                            // the loop continues.
                            try
                            {
                                //判断是否只读
                                if (!Convert.ToBoolean(Ctrl_Bill_Number.Ctrl_DataRow["103"]))
                                {
                                    ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(false);
                                    ((EditText)Ctrl_Bill_Number.CtrlName).InputType = InputTypes.Null;
                                    //单据弹出
                                    ((EditText)Ctrl_Bill_Number.CtrlName).Click += ShowBillNumberCursor;
                                }
                            }
                            catch { }
                            break;
                        case XH_XMLHelper.BE_ReturnTable._2Bill_DateTime://KD
                            Ctrl_Bill_DateTime = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._3Bill_Client://KH
                            Ctrl_Bill_Client = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._4Bill_Supplier://GYS
                            Ctrl_Bill_Supplier = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._5Bill_Stock://CK
                            Ctrl_Bill_Stock = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._6Bill_InOutStock://RCCK
                            Ctrl_Bill_InOutStock = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._7Bill_Emp://YWY
                            Ctrl_Bill_Emp = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._8Bill_Dept://DM
                            Ctrl_Bill_Dept = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._9Bill_Creater://ZDR
                            Ctrl_Bill_Creater = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._10Bill_Discount://TK
                            Ctrl_Bill_Discount = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._11Bill_PricePlan://WLBJ
                            Ctrl_Bill_PricePlan = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._12Bill_Obj1:
                            Ctrl_Bill_Obj1 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._13Bill_Obj2:
                            Ctrl_Bill_Obj2 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._14Bill_Obj3:
                            Ctrl_Bill_Obj3 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._15Bill_Obj4:
                            Ctrl_Bill_Obj4 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._16Bill_Obj5:
                            Ctrl_Bill_Obj5 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._17Bill_Obj6:
                            Ctrl_Bill_Obj6 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._18Bill_Obj7:
                            Ctrl_Bill_Obj7 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._19Bill_Obj8:
                            Ctrl_Bill_Obj8 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._20Bill_Obj9:
                            Ctrl_Bill_Obj9 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._21Bill_Obj10:
                            Ctrl_Bill_Obj10 = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._22Bill_Settlement:
                            Ctrl_Bill_Settlement = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._23Bill_BillType:
                            Ctrl_Bill_BillType = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._24Bill_Invoice:
                            Ctrl_Bill_Invoice = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._25Bill_Currency:
                            Ctrl_Bill_Currency = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._26Bill_GetPayAccount:
                            Ctrl_Bill_GetPayAccount = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._27Bill_GetPayMoney:
                            Ctrl_Bill_GetPayMoney = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._28Bill_SaleWay:
                            Ctrl_Bill_SaleWay = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._29Bill_DiscountSub:
                            Ctrl_Bill_DiscountSub = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._30Bill_Verification:
                            Ctrl_Bill_Verification = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._31Bill_FavMenoy:
                            Ctrl_Bill_FavMenoy = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._32Bill_VIPCard:
                            Ctrl_Bill_VIPCard = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._33Bill_Subject:
                            Ctrl_Bill_Subject = NewCtrl;
                            break;
                        case XH_XMLHelper.BE_ReturnTable._34Bill_PD_Number:
                            try
                            {
                                Ctrl_Bill_PD_Number = NewCtrl;
                            }
                            catch { }
                            break;
                        case XH_XMLHelper.BE_ReturnTable._35Android_Remark:
                            Ctrl_Android_Remark = NewCtrl;
                            break;
                        // Unlisted column types go to BindSpecialControl; if it reassigns NewCtrl
                        // through the ref parameter, the entry already added to M_CtrlList stays
                        // the original object.
                        default://WUD
                            //处理特殊函数
                            BindSpecialControl(true, NewCtrl.ColumnType, ref NewCtrl);
                            break;
                    }
                    // N_Lab is declared inside the loop, so each lambda captures its own label and
                    // a click passes that row's label to Label_Click.
                    N_Lab.Click += (sender, e) =>
                    {
                        Label_Click(N_Lab);
                    };
                    #endregion
                    // Incremented only after a control is fully built, keeping Tags equal to
                    // M_CtrlList positions for the next iteration.
                    CtrlRows_N++;
                }
            }
            catch (Exception ex)
            {
                // The error report names the bill through BillName.
                FunctionSet.MessgeError(this, ex, "", "", BillName + "控件初始化失败", true);
            }

        }


    }
}
