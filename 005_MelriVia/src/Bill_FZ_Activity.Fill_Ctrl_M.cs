/*
 * Builds the master-area input rows of a bill screen from controller rows in the shared XML
 * message dataset. Fill_Ctrl_M clears masterLayout and M_CtrlList. It then orders the X values of
 * M_CtrlRows and of the controller rows selected by Bill_XMLID by their record order, maps each X
 * back to a row of M_CtrlRows, and inflates one label-plus-edit row for it. Each built control is
 * appended to M_CtrlList, tagged with a running index, wired to handlers chosen by its control
 * type, and either stored in the Ctrl_Bill_* field named by its column type or passed to
 * BindSpecialControl. Any exception stops the fill and is reported through MessgeError.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.Content;
using Android.Text.Method;

using XH_Bill;
using FentaRix;
using Java.Lang;

using static FentaRix.Global_Variables;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        //填充界面
        protected virtual void Fill_Ctrl_M()
        {
            // A single try covers the whole fill. An exception from any row, such as
            // Convert.ToInt32 on an empty order or X cell, or Convert.ToBoolean on a Visible or
            // ReadOnly value that is not a boolean, ends the loop in the catch below and leaves
            // the rows already added on screen.
            try
            {
                // Both the on-screen rows and M_CtrlList are emptied first, so a repeat call
                // rebuilds from scratch and CtrlIndex, which starts at zero below, counts Add
                // calls from the start of the list.
                masterLayout.RemoveAllViews();
                M_CtrlList.Clear();

                // Label width and minimum row height grow by four units per step of the system
                // text size before conversion through GetAndroid_Width and GetAndroid_Height. The
                // width is reused as the edit's left padding so typed text starts past the label.
                int ControlNewWidth = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(SetLabel_Width + FentaRix.Global_Variables.CommonVariable.System_TextSize * 4);
                int ControlNew_Hight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Ctrl_Hight + FentaRix.Global_Variables.CommonVariable.System_TextSize * 4);
                int CtrlIndex = 0;

                DataRow[] ChildM_CtrlRows;
                // These are parallel arrays: OrderIDArray holds each row's record order and
                // L1Array its X value, index for index.
                int[] L1Array = new int[M_CtrlRows.Length];
                int[] OrderIDArray = new int[M_CtrlRows.Length];

                for (int i = 0; i < M_CtrlRows.Length; i++)
                {
                    OrderIDArray[i] = System.Convert.ToInt32(M_CtrlRows[i][XMLFunction.Parameter_RecordOrder]);
                    L1Array[i] = System.Convert.ToInt32(M_CtrlRows[i][XMLFunction.Parameter_X]);
                }

                // A bubble sort on record order that swaps the X values along with the orders,
                // keeping each pair together. Swaps happen only on a strict greater-than, so rows
                // with equal orders keep their original order. Example: orders [3,1,2] with X
                // [30,10,20] end as orders [1,2,3] and X [10,20,30].
                for (int i = 0; i < OrderIDArray.Length - 1; i++)
                {
                    for (int j = 0; j < OrderIDArray.Length - 1 - i; j++)
                    {
                        if (OrderIDArray[j] > OrderIDArray[j + 1])
                        {
                            int sho = OrderIDArray[j];
                            OrderIDArray[j] = OrderIDArray[j + 1];
                            OrderIDArray[j + 1] = sho;
                            sho = L1Array[j];
                            L1Array[j] = L1Array[j + 1];
                            L1Array[j + 1] = sho;
                        }
                    }
                }


                // The second source is the controller rows whose SystemID equals this bill's
                // Bill_XMLID and whose X is greater than zero.
                ChildM_CtrlRows = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables[XMLFunction.Table_Controller].Select(XMLFunction.Parameter_SystemID + " = " + this.Bill_XMLID + " AND " + XMLFunction.Parameter_X + " > 0");

                System.Int32[] L1Arr = new int[ChildM_CtrlRows.Length];
                System.Int32[] OrderIDArr = new int[ChildM_CtrlRows.Length];

                // Same extraction as above, giving order and X pairs for the selected rows.
                for (int i = 0; i < ChildM_CtrlRows.Length; i++)
                {
                    OrderIDArr[i] = System.Convert.ToInt32(ChildM_CtrlRows[i][XMLFunction.Parameter_RecordOrder]);

                    L1Arr[i] = System.Convert.ToInt32(ChildM_CtrlRows[i][XMLFunction.Parameter_X]);
                }


                // Sorted the same stable way but independently of the first list, so each half is
                // ordered on its own and the two halves are not merged by order.
                for (int i = 0; i < OrderIDArr.Length - 1; i++)
                {
                    for (int j = 0; j < OrderIDArr.Length - 1 - i; j++)
                    {
                        if (OrderIDArr[j] > OrderIDArr[j + 1])
                        {
                            int sho = OrderIDArr[j];
                            OrderIDArr[j] = OrderIDArr[j + 1];
                            OrderIDArr[j + 1] = sho;
                            sho = L1Arr[j];
                            L1Arr[j] = L1Arr[j + 1];
                            L1Arr[j + 1] = sho;
                        }
                    }
                }

                // All_X_L1_Array holds the sorted M_CtrlRows X values followed by the sorted
                // selected X values. Its order is the order in which rows are built and indexes
                // are assigned.
                Int32[] All_X_L1_Array = new int[L1Array.Length + L1Arr.Length];

                L1Array.CopyTo(All_X_L1_Array, 0);
                L1Arr.CopyTo(All_X_L1_Array, L1Array.Length);

                // Each X is mapped back to the first M_CtrlRows row carrying that X. Only
                // M_CtrlRows is searched, so an X from the selected rows is used only if some row
                // of M_CtrlRows has the same value. Example: with halves [10,20] and [20,35], 10
                // and 20 resolve, the second 20 resolves to the same row again, and 35 finds
                // nothing.
                for (int i = 0; i < All_X_L1_Array.Length; i++)
                {
                    int n = -1;
                    for (int j = 0; j < M_CtrlRows.Length; j++)
                    {
                        if (System.Convert.ToInt32(M_CtrlRows[j][XMLFunction.Parameter_X]) == All_X_L1_Array[i])
                        {
                            n = j;
                            break;
                        }
                    }

                    // Rows not found, and rows whose control type is blank after trimming, are
                    // skipped without creating a control or advancing CtrlIndex.
                    if (n == -1 || M_CtrlRows[n][XMLFunction.Parameter_CtrlType].ToString().Trim() == "")
                    {
                        continue;
                    }


                    FentaRix.Struct_Class.CtrlMessage NewCtrl = new FentaRix.Struct_Class.CtrlMessage();

                    // U_Button rows, compared case-insensitively, are treated as ordinary buttons
                    // with Is_U_Button set; that flag later decides the key listener and the
                    // select-button handler. Any other type is kept as the raw string.
                    if (M_CtrlRows[n][XMLFunction.Parameter_CtrlType].ToString().ToUpper() == BillDataType.U_Button.ToUpper())
                    {
                        NewCtrl.CtrlType = StaticFunctionSet.Control_Type_Button;
                        NewCtrl.Is_U_Button = true;
                    }
                    else
                    {
                        NewCtrl.CtrlType = M_CtrlRows[n][XMLFunction.Parameter_CtrlType].ToString();
                    }

                    // The source DataRow is kept on the control so later steps, such as the Number
                    // case, can read its ReadOnly flag.
                    NewCtrl.Ctrl_DataRow = M_CtrlRows[n];

                    NewCtrl.DataType = M_CtrlRows[n][XMLFunction.Parameter_DataType].ToString();
                    NewCtrl.ColumnType = M_CtrlRows[n][XMLFunction.Parameter_ColumnType].ToString();

                    // Display text and returned ID start empty.
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";

                    // The control is added before its view is built, so its position in M_CtrlList
                    // equals the current CtrlIndex.
                    M_CtrlList.Add(NewCtrl);

                    // Each row is a fresh inflation of New_Ctrl_Layout holding a label, an edit
                    // and three buttons.
                    View NewView = this.LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                    TableRow tableRow1 = (TableRow)NewView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView N_Lab = (TextView)NewView.FindViewById(Resource.Id.Ctrl_Layout_Text);
                    EditText N_Edit = (EditText)NewView.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                    Button N_btn_del = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_Del);
                    Button N_btn_Enter = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                    Button N_btn_Select = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);

                    // All three buttons start hidden; the focus handler below resizes two of them
                    // and passes all three to Draw_Control_FocusChange.
                    N_btn_Enter.Visibility = ViewStates.Gone;
                    N_btn_Select.Visibility = ViewStates.Gone;
                    N_btn_del.Visibility = ViewStates.Gone;

                    N_Edit.SetHintTextColor(CommonVariable.HintTextColor);
                    N_Edit.TextSize = CommonVariable.Ctrl_TextSize + CommonVariable.System_TextSize;
                    // A left padding of the label width plus 5 keeps typed text clear of the
                    // label, which gets the same width below. The edit is multi-line unless a
                    // ComBox numeric data type switches it to single-line.
                    N_Edit.SetPadding(ControlNewWidth + 5, 0, 43, 0);
                    N_Edit.SetSingleLine(false);
                    N_Edit.SetMinHeight(ControlNew_Hight);
                    N_Lab.LayoutParameters.Width = ControlNewWidth;

                    // The label shows ShowText as is; only the Choose and Option hint strips the
                    // end markers.
                    N_Lab.Text = M_CtrlRows[n][XMLFunction.Parameter_ShowText].ToString();
                    N_Lab.TextSize = CommonVariable.Ctrl_TextSize + CommonVariable.System_TextSize;

                    N_btn_Enter.TextSize = CommonVariable.Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_btn_Select.TextSize = CommonVariable.Ctrl_TextSize + CommonVariable.System_TextSize;


                    // Only rows flagged Visible are put on screen. Hidden rows still get a
                    // CtrlMessage, handlers and an index, so indexes stay in step with M_CtrlList.
                    if (System.Convert.ToBoolean(M_CtrlRows[n][XMLFunction.Parameter_Visible]))
                    {
                        masterLayout.AddView(NewView);
                    }

                    // The tags carry the control's index, which lets shared handlers tell which
                    // row raised an event.
                    N_Edit.Tag = CtrlIndex;
                    N_btn_Enter.Tag = CtrlIndex;
                    N_btn_Select.Tag = CtrlIndex;

                    // The edit is stored as CtrlName; the Number case and the label click reach
                    // the EditText through it.
                    NewCtrl.CtrlName = N_Edit;

                    // W1 is the combined left and right margin of ContentLayout, and the edit
                    // fills the screen width less that margin.
                    int W1 = ((ViewGroup.MarginLayoutParams)ContentLayout.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)ContentLayout.LayoutParameters).RightMargin;
                    int N_btn_Enter_Width = ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).RightMargin + N_btn_Enter.LayoutParameters.Width;
                    int N_btn_Select_Width = ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).RightMargin + N_btn_Select.LayoutParameters.Width;

                    N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - W1;

                    // A delete click passes every view of this row to Check_Del; the delegate
                    // captures this iteration's views.
                    N_btn_del.Click += new System.EventHandler(delegate
                    {
                        this.Check_Del(N_Edit, N_btn_Enter, N_btn_Select, N_btn_del, N_Lab);
                    });

                    // ComBox rows that are read-only show no cursor and open no keyboard. Editable
                    // ones whose DataType matches TextNoNULL take single-line decimal input, and
                    // those matching IntNoNULL take single-line whole numbers. Other data types
                    // keep the default input.
                    if (M_CtrlRows[n][XMLFunction.Parameter_CtrlType].ToString().ToUpper() == BillDataType.ComBox.ToUpper())
                    {
                        //计算下拉框控件,按下后出现列表
                        if (System.Convert.ToBoolean(M_CtrlRows[n][XMLFunction.Parameter_ReadOnly]))
                        {
                            N_Edit.SetCursorVisible(false);
                            N_Edit.InputType = Android.Text.InputTypes.Null;
                            NewCtrl.IsReadOnly = true;
                        }
                        else
                        {
                            if (M_CtrlRows[n][XMLFunction.Parameter_DataType].ToString().ToUpper() == BillColumnType.TextNoNULL.ToUpper())
                            {
                                N_Edit.SetSingleLine(true);
                                N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                            }

                            if (M_CtrlRows[n][XMLFunction.Parameter_DataType].ToString().ToUpper() == BillColumnType.IntNoNULL.ToUpper())
                            {
                                N_Edit.SetSingleLine(true);
                                N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                            }
                        }

                        // Focus, text-change and key-up handling are attached whether or not the
                        // ComBox is read-only; key-ups go to DispatchEnterKey.
                        N_Edit.FocusChange += new System.EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                        N_Edit.TextChanged += new System.EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);

                        FentaRix.EditTextKeyListener DeleteKey = new FentaRix.EditTextKeyListener();
                        DeleteKey.KeyUpEvent += new KeyEventHander(DispatchEnterKey);
                        N_Edit.SetOnKeyListener(DeleteKey);
                    }
                    else
                        if (M_CtrlRows[n][XMLFunction.Parameter_CtrlType].ToString().ToUpper() == BillDataType.Choose.ToUpper()
                            || M_CtrlRows[n][XMLFunction.Parameter_CtrlType].ToString().ToUpper() == BillDataType.Option.ToUpper())
                        {
                            // Choose and Option rows get a hint that wraps the label text, with
                            // its three end markers removed, in the Choose and ChooseEnd markers.
                            N_Edit.Hint = BillDataType.Choose
                                + M_CtrlRows[n][XMLFunction.Parameter_ShowText].ToString()
                                .Replace(XMLFunction.Parameter_BillEndNULL, "")
                                .Replace(XMLFunction.Parameter_BillEnd, "")
                                .Replace(XMLFunction.Parameter_BillEndQuestion, "")
                                + BillDataType.ChooseEnd;

                            // Typing is blocked, and a click on the edit goes to ComBox_OnClick.
                            N_Edit.SetCursorVisible(false);
                            N_Edit.InputType = Android.Text.InputTypes.Null;
                            N_Edit.Click += new System.EventHandler(this.ComBox_OnClick);
                            N_Edit.TextChanged += new System.EventHandler<Android.Text.TextChangedEventArgs>(ComBox_TextChanged);
                            N_Edit.FocusChange += new System.EventHandler<View.FocusChangeEventArgs>(SelectText_FocusChange);

                            // A read-only Choose or Option is flagged, and its hint is replaced by
                            // OneValueMustBeSupplied.
                            if (System.Convert.ToBoolean(M_CtrlRows[n][XMLFunction.Parameter_ReadOnly]))
                            {
                                NewCtrl.IsReadOnly = true;
                                N_Edit.Hint = AttachCommonString.OneValueMustBeSupplied;
                            }
                        }
                        else if (NewCtrl.CtrlType.ToUpper() == StaticFunctionSet.Control_Type_Button.ToUpper())
                        {
                            // Button rows are matched on NewCtrl.CtrlType rather than the raw
                            // type, so U_Button rows land here. Read-only buttons block typing the
                            // same way a read-only ComBox does.
                            if (System.Convert.ToBoolean(M_CtrlRows[n][XMLFunction.Parameter_ReadOnly]))
                            {
                                N_Edit.SetCursorVisible(false);
                                N_Edit.InputType = Android.Text.InputTypes.Null;
                                NewCtrl.IsReadOnly = true;
                            }
                            N_Edit.FocusChange += new System.EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);


                            // Only plain buttons get the SelectText_KeyUpEvent key listener.
                            if (!NewCtrl.Is_U_Button)
                            {

                                FentaRix.EditTextKeyListener SelectText_KeyUp = new FentaRix.EditTextKeyListener();
                                SelectText_KeyUp.KeyUpEvent += new KeyEventHander(SelectText_KeyUpEvent);
                                N_Edit.SetOnKeyListener(SelectText_KeyUp);
                            }

                            // The Enter button passes its sender to Btn_Enter_Click; the sender's
                            // Tag holds this control's index.
                            N_btn_Enter.Click += new EventHandler(delegate(System.Object obj1, System.EventArgs ee)
                            {
                                Btn_Enter_Click(obj1);
                            });

                            // The Enter button is kept on the control so other code can reach it.
                            NewCtrl.Ctrl_Button_Enter = N_btn_Enter;

                            // Select goes to Btn_SelectClick for plain buttons and to
                            // Btn_Edit_SelectClick for U_Button rows.
                            if (!NewCtrl.Is_U_Button)
                            {
                                N_btn_Select.Click += new System.EventHandler(this.Btn_SelectClick);
                            }
                            else
                            {
                                N_btn_Select.Click += new System.EventHandler(this.Btn_Edit_SelectClick);
                            }

                        }

                    // This focus handler is added for every control type, alongside any
                    // type-specific one.
                    N_Edit.FocusChange += delegate(System.Object obj1, View.FocusChangeEventArgs e1)
                    {

                        // Both widths start from the edit's measured width plus W1. The delete
                        // width reads the Enter layout width assigned on the line before it, so
                        // swapping these two lines changes the result.
                        N_btn_Enter.LayoutParameters.Width = N_Edit.Width + W1 - N_btn_del.Width - N_btn_del.LayoutParameters.Width;
                        N_btn_del.LayoutParameters.Width = N_Edit.Width + W1 - N_btn_Enter.Width - N_btn_Enter.LayoutParameters.Width;
                        N_btn_del.RequestLayout();

                        Draw_Control_FocusChange(obj1, e1, N_Edit, N_btn_Enter, N_btn_Select, N_btn_del, N_Lab);

                    };

                    // The column type picks which Ctrl_Bill_* field the activity uses to reach
                    // this control. A later row with the same column type replaces the earlier one
                    // in that field.
                    string DT = NewCtrl.ColumnType;
                    switch (DT)
                    {
                        case BillColumnType.Number:
                            {
                                this.Ctrl_Bill_Number = NewCtrl;

                                try
                                {
                                    // When the Number row's ReadOnly flag is false, typing is
                                    // blocked and a click calls EnableBillNumberInput. Exceptions
                                    // here are swallowed, so a bad flag does not stop the fill.
                                    if (!System.Convert.ToBoolean(Ctrl_Bill_Number.Ctrl_DataRow[XMLFunction.Parameter_ReadOnly]))
                                    {
                                        Ctrl_Bill_Number.CtrlName.SetCursorVisible(false);
                                        Ctrl_Bill_Number.CtrlName.InputType = Android.Text.InputTypes.Null;
                                        ((EditText)Ctrl_Bill_Number.CtrlName).Click += new EventHandler(this.EnableBillNumberInput);
                                    }
                                }
                                catch { }

                                break;
                            }
                        case BillColumnType.DateTime:
                            {
                                this.Ctrl_Bill_DateTime = NewCtrl;
                                break;
                            }
                        case BillColumnType.Client:
                            {
                                this.Ctrl_Bill_Client = NewCtrl;
                                break;
                            }
                        case BillColumnType.Supplier:
                            {
                                this.Ctrl_Bill_Supplier = NewCtrl;
                                break;
                            }
                        case BillColumnType.Stock:
                            {
                                this.Ctrl_Bill_Stock = NewCtrl;
                                break;
                            }
                        case BillColumnType.InOutStock:
                            {
                                this.Ctrl_Bill_InOutStock = NewCtrl;
                                break;
                            }
                        case BillColumnType.Emp:
                            {
                                this.Ctrl_Bill_Emp = NewCtrl;
                                break;
                            }
                        case BillColumnType.Dept:
                            {
                                this.Ctrl_Bill_Dept = NewCtrl;
                                break;
                            }
                        case BillColumnType.Creater:
                            {
                                this.Ctrl_Bill_Creater = NewCtrl;
                                break;
                            }
                        case BillColumnType.Discount:
                            {
                                this.Ctrl_Bill_Discount = NewCtrl;
                                break;
                            }
                        case BillColumnType.PricePlan:
                            {
                                this.Ctrl_Bill_PricePlan = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj1:
                            {
                                this.Ctrl_Bill_Obj1 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj2:
                            {
                                this.Ctrl_Bill_Obj2 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj3:
                            {
                                this.Ctrl_Bill_Obj3 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj4:
                            {
                                this.Ctrl_Bill_Obj4 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj5:
                            {
                                this.Ctrl_Bill_Obj5 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj6:
                            {
                                this.Ctrl_Bill_Obj6 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj7:
                            {
                                this.Ctrl_Bill_Obj7 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj8:
                            {
                                this.Ctrl_Bill_Obj8 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj9:
                            {
                                this.Ctrl_Bill_Obj9 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Obj10:
                            {
                                this.Ctrl_Bill_Obj10 = NewCtrl;
                                break;
                            }
                        case BillColumnType.Settlement:
                            {
                                this.Ctrl_Bill_Settlement = NewCtrl;
                                break;
                            }
                        case BillColumnType.BillType:
                            {
                                this.Ctrl_Bill_BillType = NewCtrl;
                                break;
                            }
                        case BillColumnType.Invoice:
                            {
                                this.Ctrl_Bill_Invoice = NewCtrl;
                                break;
                            }
                        case BillColumnType.Currency:
                            {
                                this.Ctrl_Bill_Currency = NewCtrl;
                                break;
                            }
                        case BillColumnType.GetPayAccount:
                            {
                                this.Ctrl_Bill_GetPayAccount = NewCtrl;
                                break;
                            }
                        case BillColumnType.GetPayMoney:
                            {
                                this.Ctrl_Bill_GetPayMoney = NewCtrl;
                                break;
                            }
                        case BillColumnType.SaleWay:
                            {
                                this.Ctrl_Bill_SaleWay = NewCtrl;
                                break;
                            }
                        case BillColumnType.DiscountSub:
                            {
                                this.Ctrl_Bill_DiscountSub = NewCtrl;
                                break;
                            }
                        case BillColumnType.Verification:
                            {
                                this.Ctrl_Bill_Verification = NewCtrl;
                                break;
                            }
                        case BillColumnType.FavMenoy:
                            {
                                this.Ctrl_Bill_FavMenoy = NewCtrl;
                                break;
                            }
                        case BillColumnType.VIPCard:
                            {
                                this.Ctrl_Bill_VIPCard = NewCtrl;
                                break;
                            }
                        case BillColumnType.Subject:
                            {
                                this.Ctrl_Bill_Subject = NewCtrl;
                                break;
                            }
                        case BillColumnType.PD_Number:
                            {
                                try
                                {
                                    this.Ctrl_Bill_PD_Number = NewCtrl;
                                }
                                catch { }
                                break;
                            }
                        case BillColumnType.Remark:
                            {
                                try
                                {
                                    this.Ctrl_Android_Remark = NewCtrl;
                                }
                                catch { }
                                break;
                            }
                        default:
                            {
                                // Column types without a named field go to BindSpecialControl,
                                // which receives NewCtrl by reference.
                                this.BindSpecialControl(true, NewCtrl.ColumnType, ref NewCtrl);
                            }
                            break;
                    }

                    // Clicking the label calls Event_Click with this row's edit. NewCtrl is
                    // declared inside the loop, so each delegate sees its own control.
                    N_Lab.Click += delegate
                    {
                        Event_Click(NewCtrl.CtrlName);
                    };

                    // The counter is advanced only for built controls, so each Tag matches the
                    // number of controls added before it in this loop.
                    CtrlIndex++;
                }
            }
            catch (System.Exception Err)
            {
                // Reports the exception together with the bill name and a Chinese message saying
                // the control fill failed.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, "", "", this.BillName + "控件填充错误", true);
            }
        }

    }
}
