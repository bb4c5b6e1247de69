/*
 * Builds the bill header form at run time from the control definitions of the current bill in the
 * shared XML message data set. It orders those definitions, then for each one inflates a labelled
 * input row, sizes it, wires event handlers by control type and adds it to M_CtrlList. Rows with a
 * negative sort value are placed first and the rest after them, each group sorted ascending. Each
 * built control's tag equals its position in M_CtrlList. Columns with a known special code are
 * also stored in a dedicated Ctrl_ field, and all other columns go to BindSpecialControl.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static FentaRix.Global_Variables;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Views.InputMethods;
using PopupWindow = Android.Widget.PopupWindow;
using Android.Text;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 公共
        /***子类重写开始***/

        /// <summary>
        /// 自定义动态生成控件
        /// </summary>
        protected virtual void Fill_Ctrl_M()
        {
            // One try block covers the whole build. An exception stops the loop, and the rows
            // already added to barcodeLayout and M_CtrlList are kept, so the form can be left half
            // built.
            try
            {
                // Both the visible rows and the control list are emptied first, so calling this
                // method again rebuilds the form instead of adding a second copy of every field.
                barcodeLayout.RemoveAllViews();
                M_CtrlList.Clear();

                // Label width and minimum row height both grow with the system text size (four
                // times it is added to the configured base) before being converted to device
                // units, so larger text gets wider labels and taller rows.
                int Len_labwidth = FunctionSet.GetAndroid_Width(SetLabel_Width + (CommonVariable.System_TextSize * 4));
                int Height_min = FunctionSet.GetAndroid_Height(Ctrl_Hight + (CommonVariable.System_TextSize * 4));

                // Index counts only the controls that are actually built. It rises in step with
                // M_CtrlList.Add, so a tag set from it always matches the entry's position in the
                // list, including for hidden rows.
                int Index = 0;
                // The filter only reads the Ctrl_Table rows of this bill's XML_ID. These rows only
                // provide ordering; the actual definitions are looked up later in M_CtrlRows by
                // Ctrl_Index.
                DataRow[] TempRowAry1 = CommonVariable.DataSet_XML_Message.Tables[DataBaseTableName.Ctrl_Table].Select(DataBaseTableColumnsName.XML_ID + "='" + Bill_XMLID + "'" + " and " + DataBaseTableColumnsName.Ctrl_Sort_Index + "<0");
                int[] Sort1 = new int[TempRowAry1.Length];
                int[] Index1 = new int[TempRowAry1.Length];
                for (int i = 0; i < TempRowAry1.Length; i++)
                {
                    // Index1 holds the sort key and Sort1 holds the Ctrl_Index it belongs to. The
                    // two arrays are swapped together below so the pairs stay aligned.
                    Index1[i] = Convert.ToInt32(TempRowAry1[i][DataBaseTableColumnsName.Ctrl_Sort_Index]);
                    Sort1[i] = Convert.ToInt32(TempRowAry1[i][DataBaseTableColumnsName.Ctrl_Index]);
                }
                // This is a bubble sort that swaps only on a strict greater-than, so rows with
                // equal sort values keep the order Select returned them in. Example: keys -1, -3,
                // -2 paired with indices 10, 11, 12 end up as -3, -2, -1 with 11, 12, 10. An empty
                // or one-item array skips the loop because Length - 1 is at most zero.
                for (int i = 0; i < (Index1.Length - 1); i++)//冒泡外循环：总共要排序趟数为数组长度-1
                {
                    for (int j = 0; j < Index1.Length - 1 - i; j++) //冒泡内循环：每一趟排序的次数，因多排好一个所以次数-1
                    {
                        if (Index1[j] > Index1[j + 1])
                        {
                            int temp = Index1[j];
                            Index1[j] = Index1[j + 1];
                            Index1[j + 1] = temp;

                            temp = Sort1[j];
                            Sort1[j] = Sort1[j + 1];
                            Sort1[j + 1] = temp;
                        }
                    }
                }
                // Second pass reads only rows of this bill whose sort value is zero or more. Its
                // Ctrl_Index values are appended after the first pass, which holds only the
                // negative sort values, so each field is built once.
                TempRowAry1 = CommonVariable.DataSet_XML_Message.Tables[DataBaseTableName.Ctrl_Table].Select(DataBaseTableColumnsName.XML_ID + "='" + Bill_XMLID + "'" + " and " + DataBaseTableColumnsName.Ctrl_Sort_Index + ">=0");
                // This pass uses the same pairing and sort as the negative pass, applied to the
                // keys that are zero or more.
                int[] Sort2 = new int[TempRowAry1.Length];
                int[] Index2 = new int[TempRowAry1.Length];
                for (int i = 0; i < TempRowAry1.Length; i++)
                {
                    Index2[i] = Convert.ToInt32(TempRowAry1[i][DataBaseTableColumnsName.Ctrl_Sort_Index]);
                    Sort2[i] = Convert.ToInt32(TempRowAry1[i][DataBaseTableColumnsName.Ctrl_Index]);
                }
                for (int i = 0; i < (Index2.Length - 1); i++)//冒泡外循环：总共要排序趟数为数组长度-1
                {
                    for (int j = 0; j < Index2.Length - 1 - i; j++) //冒泡内循环：每一趟排序的次数，因多排好一个所以次数-1
                    {
                        if (Index2[j] > Index2[j + 1])
                        {
                            int temp = Index2[j];
                            Index2[j] = Index2[j + 1];
                            Index2[j + 1] = temp;

                            temp = Sort2[j];
                            Sort2[j] = Sort2[j + 1];
                            Sort2[j + 1] = temp;
                        }
                    }
                }
                // Final build order: the negative sort values sorted, then the non-negative
                // ones in their own order. Example: sort values 3, -1, 1 give first-pass order
                // -1 and second-pass order 1, 3, three entries in all.
                int[] TempRowAry = new int[Sort1.Length + Sort2.Length];
                // The negative group is copied to the start and the non-negative group straight
                // after it, so TempRowAry holds Ctrl_Index values in build order.
                Sort1.CopyTo(TempRowAry, 0);
                Sort2.CopyTo(TempRowAry, Sort1.Length);

                // Each Ctrl_Index is resolved with a linear scan of M_CtrlRows, so building n
                // fields costs roughly n times the number of definition rows.
                for (int j = 0; j < TempRowAry.Length; j++)
                {
                    int TempIndex = -1;
                    // Only the first definition with a matching Ctrl_Index is used. A Ctrl_Index
                    // with no match leaves TempIndex at -1, and that field is skipped without
                    // consuming an Index.
                    for (int i = 0; i < M_CtrlRows.Length; i++)
                    {
                        if (Convert.ToInt32(M_CtrlRows[i][DataBaseTableColumnsName.Ctrl_Index]) == TempRowAry[j])
                        {
                            TempIndex = i;
                            break;
                        }
                    }
                    // A blank or whitespace Android type also skips the field, so such definitions
                    // never appear on screen or in M_CtrlList.
                    if (TempIndex != -1 && M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Android_Type].ToString().Trim() != "")
                    {
                        Struct_Class.CtrlMessage NewCtrl = new Struct_Class.CtrlMessage();

                        // A U_Button definition is stored as a ButtonSelect with Is_U_Button set.
                        // It therefore takes the ButtonSelect branch below, but gets a different
                        // select handler and no search key listener.
                        if (M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Android_Type].ToString().ToUpper() == CtrlMessage_OType.U_Button.ToUpper())
                        {
                            NewCtrl.CtrlType = CtrlMessage_OType.ButtonSelect;
                            NewCtrl.Is_U_Button = true;
                        }
                        else
                        {
                            NewCtrl.CtrlType = M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Android_Type].ToString();
                        }
                        // The control keeps a reference to its definition row, so later code can
                        // reread flags such as Ctrl_Readonly from it.
                        NewCtrl.Ctrl_DataRow = M_CtrlRows[TempIndex];
                        NewCtrl.DataType = M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_DataType].ToString();
                        NewCtrl.ColumnType = M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_ColumnCode].ToString();
                        // Display text and return id start empty, and every freshly built field
                        // has no value.
                        NewCtrl.ShowText = "";
                        NewCtrl.ReturnID = "";
                        M_CtrlList.Add(NewCtrl);

                        // Each field inflates its own copy of New_Ctrl_Layout, so the row, label,
                        // edit and three buttons found below belong to this field alone and are
                        // captured by its lambdas.
                        View View1 = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);//控件父View
                        TableRow N_tableRow1 = (TableRow)View1.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);//动态TableRow行
                        TextView Label = (TextView)View1.FindViewById(Resource.Id.Ctrl_Layout_Text);//Label
                        EditText N_Edit = (EditText)View1.FindViewById(Resource.Id.Ctrl_Layout_Edit);//Edit
                        Button N_btn_del = (Button)View1.FindViewById(Resource.Id.Ctrl_Layout_Del);//隐藏确定后的按钮
                        Button N_btn_Enter = (Button)View1.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);//隐藏确定后的按钮
                        Button N_btn_Select = (Button)View1.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);//隐藏确定后的按钮

                        // All three side buttons start hidden. Any later display of them comes
                        // from the handlers wired below, such as the delete button shown through
                        // ShowDeleteButton.
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        N_Edit.SetHintTextColor(HintTextColor);
                        N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;     //设置Edit字号           
                        // The left padding is the label width plus 5, so the edit's text starts to
                        // the right of the label's width.
                        N_Edit.SetPadding(Len_labwidth + 5, 0, 43, 0);   //设置控件内文本居中位置

                        // Multi-line is the default here. The Edit branch switches to single line
                        // for Text and Number data types.
                        N_Edit.SetSingleLine(false);
                        N_Edit.SetMinHeight(Height_min);
                        // Setting the width on the existing layout parameters gives every label
                        // the same computed width, which keeps the edits lined up.
                        Label.LayoutParameters.Width = Len_labwidth;
                        Label.Text = M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Name].ToString();

                        Label.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;           //设置Label字号
                        N_btn_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;     //设置button字号
                        N_btn_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;    //设置button字号

                        // Only rows flagged Ctrl_IsView are added to the layout. Hidden fields are
                        // still fully wired and kept in M_CtrlList with a tag, so code can set
                        // their values even though the user never sees them.
                        if (Convert.ToBoolean(M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_IsView]) == true)
                        {
                            barcodeLayout.AddView(View1);//生成动态Label控件
                        }
                        // The edit and both buttons share the same tag, so any of them can be
                        // traced back to the same M_CtrlList entry.
                        N_Edit.Tag = Index;// 设置tag为控件的当前的索引
                        N_btn_Enter.Tag = Index;
                        N_btn_Select.Tag = Index;
                        // CtrlName is set after the list Add, and the list holds the same
                        // CtrlMessage object, so the entry sees this and the later field
                        // assignments as long as CtrlMessage is a reference type.
                        NewCtrl.CtrlName = N_Edit;

                        // Only the horizontal margins of ContentLayout2 are subtracted from the
                        // screen width to size the edit.
                        int ReservedWidth = (((ViewGroup.MarginLayoutParams)ContentLayout2.LayoutParameters).LeftMargin) + (((ViewGroup.MarginLayoutParams)ContentLayout2.LayoutParameters).RightMargin);

                        int N_btn_Enter_Width = (((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).LeftMargin) + (((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).RightMargin) + N_btn_Enter.LayoutParameters.Width;
                        int N_btn_Select_Width = (((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).LeftMargin) + (((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).RightMargin) + N_btn_Select.LayoutParameters.Width;

                        N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - ReservedWidth;//N_Edit的宽度等于屏幕宽度减去其他控件的宽度

                        // The delete button removes this field's own TableRow from barcodeLayout
                        // through Function_Array_Remove. The lambda captures this iteration's row
                        // variable.
                        N_btn_del.Click += (se, et) =>
                        {
                            Function_Array_Remove(barcodeLayout, ref N_tableRow1);
                        };

                        // For plain edits the Android type is compared case-insensitively, so
                        // stored values in any letter case select this branch.
                        if (M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Android_Type].ToString().ToUpper() == CtrlMessage_OType.Edit.ToUpper())
                        {
                            // A read-only edit hides the cursor and uses a null input type so no
                            // soft keyboard opens. It still gets the focus, text and key handlers
                            // attached below.
                            if (Convert.ToBoolean(M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Readonly]) == true)
                            {
                                N_Edit.SetCursorVisible(false);//不现实光标
                                N_Edit.InputType = Android.Text.InputTypes.Null;//禁止键盘弹出
                                NewCtrl.IsReadOnly = true;
                            }
                            else
                            {
                                // The Text and Number checks both run for the same field, and each
                                // sets single line with its own input type.
                                if (M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_DataType].ToString().ToUpper() == CtrlMessage_ColumnTypeName.Text.ToUpper())
                                {
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                                }
                                if (M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_DataType].ToString().ToUpper() == CtrlMessage_ColumnTypeName.Number.ToUpper())
                                {
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = Android.Text.InputTypes.ClassNumber;//数字键盘弹出
                                }
                            }
                            // Writable and read-only edits both get Edit_FocusChange,
                            // ComBox_TextChanged and an EditTextKeyListener whose key-up goes to
                            // HandleEnterKey.
                            N_Edit.FocusChange += Edit_FocusChange;//获取光标焦点时触发事件弹出键盘                     
                            N_Edit.TextChanged += ComBox_TextChanged;//监听按键后文本有变化触发事件
                            EditTextKeyListener Edit_TextKeyListener = new EditTextKeyListener();
                            Edit_TextKeyListener.KeyUpEvent += new KeyEventHander(HandleEnterKey);
                            N_Edit.SetOnKeyListener(Edit_TextKeyListener);
                        }
                        else if (M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Android_Type].ToString().ToUpper() == CtrlMessage_OType.ComBox.ToUpper()
                           || M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Android_Type].ToString().ToUpper() == CtrlMessage_OType.View.ToUpper())
                        {
                            // The hint is 请选择 followed by the field name with square brackets and
                            // colons removed; for example a name of [仓库]: gives the hint 请选择仓库.
                            N_Edit.Hint = "请选择" + M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Name].ToString().Replace("[", "").Replace("]", "").Replace(":", "");
                            N_Edit.InputType = Android.Text.InputTypes.Null;//禁止键盘弹出
                            N_Edit.SetCursorVisible(false);//不显示光标
                            N_Edit.Click += new EventHandler(ComBox_OnClick);
                            N_Edit.TextChanged += ComBox_TextChanged;
                            N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);
                            // For read-only ComBox or View fields only the flag and hint change.
                            // The click, text and focus handlers above stay attached, so the
                            // handlers are the ones that must honour IsReadOnly.
                            if (Convert.ToBoolean(M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Readonly]) == true)
                            {
                                NewCtrl.IsReadOnly = true;
                                N_Edit.Hint = "只读栏位";
                            }
                        }
                        else if (NewCtrl.CtrlType.ToUpper() == CtrlMessage_OType.ButtonSelect.ToUpper())
                        {
                            // CtrlType is tested here rather than the raw row type, so converted
                            // U_Button definitions also reach this branch.
                            if (Convert.ToBoolean(M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Readonly]) == true)
                            {
                                N_Edit.SetCursorVisible(false);//不现实光标
                                N_Edit.InputType = Android.Text.InputTypes.Null;//禁止键盘弹出
                                NewCtrl.IsReadOnly = true;
                            }

                            // Unlike the Edit branch, ButtonSelect fields do not attach
                            // ComBox_TextChanged.
                            N_Edit.FocusChange += Edit_FocusChange;//获取光标焦点时触发事件弹出键盘
                            // U_Button fields get no key listener, so typing in them does not
                            // trigger SelectText_KeyUpEvent.
                            if (NewCtrl.Is_U_Button == false)//U单据转入不能搜索
                            {
                                EditTextKeyListener Edit_TextKeyListener = new EditTextKeyListener();
                                Edit_TextKeyListener.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                                N_Edit.SetOnKeyListener(Edit_TextKeyListener);//监听删除按键
                            }

                            // The lambda rereads Ctrl_Readonly from the row each time it is
                            // clicked, so a change to that row's flag after the build takes effect
                            // without rebuilding. TempIndex is declared inside the loop, so each
                            // lambda keeps its own row position.
                            N_btn_Enter.Click += (se, et) =>
                            {
                                if (Convert.ToBoolean(M_CtrlRows[TempIndex][DataBaseTableColumnsName.Ctrl_Readonly]) == true)
                                {
                                    return;
                                }
                                Function_LeftKeyUp(Button_OnClick, se, et);
                            };
                            NewCtrl.Ctrl_Button_Enter = N_btn_Enter;
                            // Ordinary select buttons open Btn_SelectClick, and U_Button fields
                            // open Btn_Edit_SelectClick instead.
                            if (NewCtrl.Is_U_Button == false)
                            {
                                N_btn_Select.Click += new EventHandler(Btn_SelectClick);
                            }
                            else
                            {
                                N_btn_Select.Click += new EventHandler(Btn_Edit_SelectClick);
                            }
                        }
                        // Every field type gets this extra focus handler. It runs only when the
                        // trimmed text is empty and passes the field's own delete button to
                        // ShowDeleteButton.
                        N_Edit.FocusChange += (se, et) =>
                        {
                            if (N_Edit.Text.Trim() == "")
                            {
                                ShowDeleteButton(se, et, ref N_btn_del);
                            }
                        };
                        #region ---设置特殊控件属性---

                        // The match is on Ctrl_ColumnCode. If two definitions share a special
                        // code, the field built later overwrites the earlier one in its Ctrl_
                        // field.
                        switch (NewCtrl.ColumnType)
                        {
                            case DataBaseSpecialColumnsName.Bill_Number:
                                {
                                    // The field is assigned before the inner try, so
                                    // Ctrl_Bill_Number is set even if the wiring below throws.
                                    // Such an exception is swallowed silently.
                                    Ctrl_Bill_Number = NewCtrl;
                                    try
                                    {

                                        // The branch runs when Ctrl_Readonly is false. The
                                        // keyboard and cursor are then suppressed, and a click
                                        // goes to OnBillNumberFocus instead of direct typing.
                                        if (Convert.ToBoolean(Ctrl_Bill_Number.Ctrl_DataRow[DataBaseTableColumnsName.Ctrl_Readonly]) == false)//单号只读
                                        {
                                            ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(false);//禁止显示光标
                                            ((EditText)Ctrl_Bill_Number.CtrlName).InputType = Android.Text.InputTypes.Null;//禁止孤盘弹出
                                            ((EditText)Ctrl_Bill_Number.CtrlName).Click += new EventHandler(OnBillNumberFocus);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_DateTime:
                                {
                                    // Each of the cases that follow only stores the control in its
                                    // named field. Type-specific handlers were already attached
                                    // above.
                                    Ctrl_Bill_DateTime = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Client:
                                {
                                    Ctrl_Bill_Client = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Supplier:
                                {
                                    Ctrl_Bill_Supplier = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Stock:
                                {
                                    Ctrl_Bill_Stock = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_InOutStock:
                                {
                                    Ctrl_Bill_InOutStock = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Emp:
                                {
                                    Ctrl_Bill_Emp = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Dept:
                                {
                                    Ctrl_Bill_Dept = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Creater:
                                {
                                    Ctrl_Bill_Creater = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Discount:
                                {
                                    Ctrl_Bill_Discount = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_PricePlan:
                                {
                                    Ctrl_Bill_PricePlan = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj1:
                                {
                                    Ctrl_Bill_Obj1 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj2:
                                {
                                    Ctrl_Bill_Obj2 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj3:
                                {
                                    Ctrl_Bill_Obj3 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj4:
                                {
                                    Ctrl_Bill_Obj4 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj5:
                                {
                                    Ctrl_Bill_Obj5 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj6:
                                {
                                    Ctrl_Bill_Obj6 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj7:
                                {
                                    Ctrl_Bill_Obj7 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj8:
                                {
                                    Ctrl_Bill_Obj8 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj9:
                                {
                                    Ctrl_Bill_Obj9 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Obj10:
                                {
                                    Ctrl_Bill_Obj10 = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Settlement:
                                {
                                    Ctrl_Bill_Settlement = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_BillType:
                                {
                                    Ctrl_Bill_BillType = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Invoice:
                                {
                                    Ctrl_Bill_Invoice = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Currency:
                                {
                                    Ctrl_Bill_Currency = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_GetPayAccount:
                                {
                                    Ctrl_Bill_GetPayAccount = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_GetPayMoney:
                                {
                                    Ctrl_Bill_GetPayMoney = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_SaleWay:
                                {
                                    Ctrl_Bill_SaleWay = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_DiscountSub:
                                {
                                    Ctrl_Bill_DiscountSub = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Verification:
                                {
                                    Ctrl_Bill_Verification = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_FavMenoy:
                                {
                                    Ctrl_Bill_FavMenoy = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_VIPCard:
                                {
                                    Ctrl_Bill_VIPCard = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_Subject:
                                {
                                    Ctrl_Bill_Subject = NewCtrl;
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Bill_PD_Number:
                                {
                                    // An exception here is swallowed silently, and the build loop
                                    // continues with the next field.
                                    try
                                    {
                                        Ctrl_Bill_PD_Number = NewCtrl;
                                    }
                                    catch
                                    {
                                    }
                                    break;
                                }
                            case DataBaseSpecialColumnsName.Android_Remark:
                                {
                                    Ctrl_Android_Remark = NewCtrl;
                                    break;
                                }
                            default:
                                {
                                    // Any column code not listed above is passed to
                                    // BindSpecialControl with true and the control by ref. The
                                    // method may replace NewCtrl, but the instance already added
                                    // to M_CtrlList is not swapped.
                                    BindSpecialControl(true, NewCtrl.ColumnType, ref NewCtrl);
                                    break;
                                }
                        }
                        #endregion
                        Label.Click += (se, et) =>
                        {
                        };
                        // Index advances only after a field is fully built. An exception in this
                        // iteration jumps straight to the catch, so Index and M_CtrlList never
                        // disagree.
                        Index++;
                    }
                }
            }
            catch (Exception e)
            {
                // The error is reported with the bill name so the user can see which form failed.
                // Fields built before the failure stay in the layout and list.
                FunctionSet.MessgeError(this, e, "", "", BillName + "框架控件绑定失败", true);
            }
        }
        #endregion
    }
}
