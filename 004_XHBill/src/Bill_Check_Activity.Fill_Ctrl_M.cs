/*
 * Rebuilds the bill's header form inside M_Layout from the layout rows held in
 * CommonVariable.DataSet_XML_Message. It takes the rows for Bill_XMLID of data type Ctrl, then
 * those of type Columns, orders each group by its F_L value, and joins the two ordered ID lists
 * with the Ctrl group first. For each ID it finds the matching row in M_CtrlRows, records a
 * CtrlMessage in M_CtrlList, inflates a New_Ctrl_Layout row and sets its input mode and event
 * handlers by control type. The CtrlMessage is then kept in a Ctrl_Bill_* field chosen by its
 * ColumnType, or handed to BindSpecialControl. Any exception stops the build and is reported
 * through FunctionSet.MessgeError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using FentaRix;
using static FentaRix.Struct_Class;


namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 创建单据控件
        /// </summary>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Fill_Ctrl_M()
        {
            // A single try covers the whole build, so an exception partway through leaves M_Layout
            // and M_CtrlList holding only the controls created before it.
            try
            {
                // Both collections are cleared before rebuilding, so a repeat call starts from an
                // empty form instead of adding a second copy of every row.
                M_Layout.RemoveAllViews();
                M_CtrlList.Clear();
                // w becomes the label width and h the minimum edit height. Each adds four times
                // the system text size to its base setting before FunctionSet converts it for the
                // device.
                int w = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                int h = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);
                // Counts the controls added to M_CtrlList. Each control's widgets are tagged with
                // it, so a tag is the control's index in M_CtrlList.
                int ctrl_L = 0;

                // The filter is built by string concatenation with unquoted values, so Bill_XMLID
                // and the enum value enter the expression as numbers.
                DataRow[] drs = CommonVariable.DataSet_XML_Message.Tables[POSLib.Tn.Android.Tn_Android_D_Message].Select(POSLib.F.Android.F_XMLID + " = " + Bill_XMLID + " AND " + POSLib.F.Android.F_DataType + " = " + (int)POSLib.eDataType.Ctrl);
                // drs_L and drs_Number are parallel arrays: position i holds a row's F_L ordering
                // key and its CtrlID.
                int[] drs_L = new int[drs.Length];
                int[] drs_Number = new int[drs.Length];
                for (int i = 0; i < drs.Length; i++)
                {
                    // Convert.ToInt32 throws on DBNull or non-numeric text, and that exception
                    // abandons the whole build through the outer catch.
                    drs_L[i] = Convert.ToInt32(drs[i][POSLib.F.Android.F_L]);
                    drs_Number[i] = Convert.ToInt32(drs[i][POSLib.F.Android.F_CtrlID]);
                }

                //冒泡排序（笨法子！不过好用）       
                for (int i = 0; i < drs_L.Length - 1; i++)
                {
                    // Each pass moves the largest remaining key to the end. The strict >
                    // comparison keeps rows with equal keys in their original order. Example: keys
                    // {3,1,2} with IDs {A,B,C} end as keys {1,2,3} with IDs {B,C,A}.
                    for (int j = 0; j < drs_L.Length - 1 - i; j++)
                    {
                        if (drs_L[j] > drs_L[j + 1])
                        {
                            int Tar = drs_L[j];
                            drs_L[j] = drs_L[j + 1];
                            drs_L[j + 1] = Tar;

                            // The ID is swapped together with its key so that each key stays
                            // paired with its own control.
                            Tar = drs_Number[j];
                            drs_Number[j] = drs_Number[j + 1];
                            drs_Number[j + 1] = Tar;
                        }
                    }
                }

                // Same query as above but for data type Columns, giving the detail-column rows of
                // the same bill.
                DataRow[] drs_Detail = CommonVariable.DataSet_XML_Message.Tables[POSLib.Tn.Android.Tn_Android_D_Message].Select(POSLib.F.Android.F_XMLID + " = " + Bill_XMLID + " AND " + POSLib.F.Android.F_DataType + " = " + (int)POSLib.eDataType.Columns);
                int[] drs_L_Detail = new int[drs_Detail.Length];
                int[] drs_Number_Detail = new int[drs_Detail.Length];
                for (int i = 0; i < drs_Detail.Length; i++)
                {
                    drs_L_Detail[i] = Convert.ToInt32(drs_Detail[i][POSLib.F.Android.F_L]);
                    drs_Number_Detail[i] = Convert.ToInt32(drs_Detail[i][POSLib.F.Android.F_CtrlID]);
                }
                // Same ordering as the Ctrl group, applied to the Columns keys and IDs.
                for (int i = 0; i < drs_L_Detail.Length - 1; i++)
                {
                    for (int j = 0; j < drs_L_Detail.Length - 1 - i; j++)
                    {
                        if (drs_L_Detail[j] > drs_L_Detail[j + 1])
                        {
                            int Tar = drs_L_Detail[j];
                            drs_L_Detail[j] = drs_L_Detail[j + 1];
                            drs_L_Detail[j + 1] = Tar;

                            Tar = drs_Number_Detail[j];
                            drs_Number_Detail[j] = drs_Number_Detail[j + 1];
                            drs_Number_Detail[j + 1] = Tar;
                        }
                    }
                }

                // The two groups are sorted only among themselves, so every Ctrl ID comes before
                // any Columns ID, even one with a smaller F_L.
                int[] drs_Number_All = new int[drs_Number.Length + drs_Number_Detail.Length];
                drs_Number.CopyTo(drs_Number_All, 0);
                drs_Number_Detail.CopyTo(drs_Number_All, drs_Number.Length);

                // Controls are created in this combined order, which fixes both their on-screen
                // order and their index in M_CtrlList.
                for (int I = 0; I < drs_Number_All.Length; I++)
                {
                    int rowIndex = -1;
                    // Linear search for the first M_CtrlRows row with this CtrlID. If no row
                    // matches, rowIndex stays -1 and the ID produces nothing. If several rows
                    // match, the later ones are ignored.
                    for (int i = 0; i < M_CtrlRows.Length; i++)
                    {
                        if (Convert.ToInt32(M_CtrlRows[i][POSLib.F.Android.F_CtrlID]) == drs_Number_All[I])
                        {
                            rowIndex = i;
                            break;
                        }
                    }
                    if (rowIndex != -1)
                    {
                        // A blank control type skips the row before anything is recorded, so it
                        // gets no CtrlMessage, no view and no index.
                        if (M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlType].ToString().Trim() == "")
                        {
                            continue;
                        }
                        CtrlMessage NewCtrl = new CtrlMessage();
                        // A U_TmpButton row is stored as a PopSelect with Is_U_Button set. Because
                        // the PopSelect test further down checks NewCtrl.CtrlType, not the raw row
                        // value, this row takes that branch.
                        if (M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlType].ToString().ToUpper() == POSLib.eCtrlType.U_TmpButton.ToString().ToUpper())
                        {
                            NewCtrl.CtrlType = POSLib.eCtrlType.PopSelect.ToString();
                            NewCtrl.Is_U_Button = true;
                        }
                        else
                        {
                            NewCtrl.CtrlType = M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlType].ToString();
                        }

                        NewCtrl.Ctrl_DataRow = M_CtrlRows[rowIndex];
                        NewCtrl.DataType = M_CtrlRows[rowIndex][POSLib.F.Android.F_DataType].ToString();
                        NewCtrl.ColumnType = M_CtrlRows[rowIndex][POSLib.F.Android.F_ColumnType].ToString();
                        // Display text and returned ID start empty for every control.
                        NewCtrl.ShowText = "";
                        NewCtrl.ReturnID = "";
                        M_CtrlList.Add(NewCtrl);

                        // The layout is inflated without a parent. It is attached to M_Layout only
                        // further down, and only if the row is visible.
                        View v = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                        TableRow tableRow1 = (TableRow)v.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView N_Lab = (TextView)v.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText N_Edit = (EditText)v.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button N_btn_del = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button N_btn_Enter = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        Button N_btn_Select = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);

                        // All three buttons start hidden. The handlers attached to Enter and
                        // Select further down do not make them visible.
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        N_Edit.SetHintTextColor(HintTextColor);
                        N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        // The left padding of w + 5 keeps typed text clear of the label, which is
                        // w wide. The right padding is fixed at 43.
                        N_Edit.SetPadding(w + 5, 0, 43, 0);
                        // Edits are multi-line by default; only the decimal and integer text types
                        // below switch back to a single line.
                        N_Edit.SetSingleLine(false);
                        N_Edit.SetMinHeight(h);
                        N_Lab.LayoutParameters.Width = w;
                        N_Lab.Text = M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlText].ToString();
                        N_Lab.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        N_btn_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        N_btn_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                        // A hidden row still gets its CtrlMessage, tag and handlers; it is only
                        // left out of M_Layout.
                        if (Convert.ToBoolean(M_CtrlRows[rowIndex][POSLib.F.Android.F_IsVisible]))
                        {
                            M_Layout.AddView(v);
                        }

                        // Edit, Enter and Select share the same index, so their handlers can
                        // locate the control in M_CtrlList.
                        N_Edit.Tag = ctrl_L;
                        N_btn_Enter.Tag = ctrl_L;
                        N_btn_Select.Tag = ctrl_L;
                        // CtrlName holds the EditText itself, and the code below casts it back to
                        // EditText.
                        NewCtrl.CtrlName = N_Edit;

                        // These casts require MarginLayoutParams; any other params type throws
                        // InvalidCastException and ends the build in the outer catch.
                        int w1 = ((ViewGroup.MarginLayoutParams)(Main_Layout.LayoutParameters)).LeftMargin //获取LinearLayout指定的左边空白距离
                       + ((ViewGroup.MarginLayoutParams)(Main_Layout.LayoutParameters)).RightMargin; //获取LinearLayout指定的右边空白距离
                        int N_btn_Enter_Width = ((ViewGroup.MarginLayoutParams)(N_btn_Enter.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(N_btn_Enter.LayoutParameters)).RightMargin + N_btn_Enter.LayoutParameters.Width;
                        int N_btn_Select_Width = ((ViewGroup.MarginLayoutParams)(N_btn_Select.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(N_btn_Select.LayoutParameters)).RightMargin + N_btn_Select.LayoutParameters.Width;
                        // Every edit is made as wide as the screen minus Main_Layout's left and
                        // right margins.
                        N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - w1;
                        N_btn_del.Click += delegate
                        {
                        };

                        // This test and the Select test below use the raw row type, so a converted
                        // U_TmpButton matches neither and reaches the PopSelect branch.
                        if (M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlType].ToString().ToUpper() == POSLib.eCtrlType.Text.ToString().ToUpper())
                        {
                            // A read-only text control gets the Null input type and a hidden
                            // cursor, so the keyboard cannot change it.
                            if (Convert.ToBoolean(M_CtrlRows[rowIndex][POSLib.F.Android.F_ReadOnly]))
                            {
                                N_Edit.SetCursorVisible(false);
                                N_Edit.InputType = Android.Text.InputTypes.Null;           //禁止输入
                                NewCtrl.IsReadOnly = true;
                            }
                            else
                            {
                                // Data type names are compared case-insensitively.
                                // DATATYPE_DECIMAL allows a decimal point, DATATYPE_INTEGER allows
                                // digits only, and any other data type keeps free text input.
                                if (M_CtrlRows[rowIndex][POSLib.F.Android.F_DataType].ToString().ToUpper() == "DATATYPE_DECIMAL".ToUpper())
                                {
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                                }
                                if (M_CtrlRows[rowIndex][POSLib.F.Android.F_DataType].ToString().ToUpper() == "DATATYPE_INTEGER".ToUpper())
                                {
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                                }
                            }
                            // Every text control, read-only or not, gets the focus, text-change
                            // and key-up handlers.
                            N_Edit.FocusChange += Edit_FocusChange;
                            N_Edit.TextChanged += ComBox_TextChanged;

                            //键盘监听
                            EditTextKeyListener onK1 = new EditTextKeyListener();
                            onK1.KeyUpEvent += Text_KeyUpEvent;
                            N_Edit.SetOnKeyListener(onK1);

                        }
                        else if (M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlType].ToString().ToUpper() == POSLib.eCtrlType.Select.ToString().ToUpper()
                            || M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlType].ToString().ToUpper() == POSLib.eCtrlType.C_Text_Select.ToString().ToUpper())
                        {
                            // The hint is built from the label text with spaces and square
                            // brackets removed. For example, "[Client ]" becomes "Client" inside
                            // the hint.
                            N_Edit.Hint = "请选择" + M_CtrlRows[rowIndex][POSLib.F.Android.F_CtrlText].ToString().Replace(" ", "").Replace("[", "").Replace("]", "") + "UNREADABLE_HINT_SUFFIX";
                            //设置成不可编辑
                            N_Edit.SetCursorVisible(false);
                            // Select-type edits never take typed input; their value is set through
                            // ComBox_OnClick.
                            N_Edit.InputType = Android.Text.InputTypes.Null;           //禁止输入
                            N_Edit.Click += ComBox_OnClick;
                            N_Edit.TextChanged += ComBox_TextChanged;
                            N_Edit.FocusChange += SelectText_FocusChange;

                            // A read-only select keeps its click, text and focus handlers. Only
                            // the IsReadOnly flag and the cleared hint mark it.
                            if (Convert.ToBoolean(M_CtrlRows[rowIndex][POSLib.F.Android.F_ReadOnly]))
                            {
                                NewCtrl.IsReadOnly = true;
                                N_Edit.Hint = "";
                            }
                        }
                        else if (NewCtrl.CtrlType.ToUpper() == POSLib.eCtrlType.PopSelect.ToString().ToUpper())
                        {
                            // A non-read-only PopSelect keeps normal typed input, unlike the
                            // select types above.
                            if (Convert.ToBoolean(M_CtrlRows[rowIndex][POSLib.F.Android.F_ReadOnly]))
                            {
                                N_Edit.SetCursorVisible(false);
                                N_Edit.InputType = Android.Text.InputTypes.Null;           //禁止输入
                                NewCtrl.IsReadOnly = true;
                            }
                            N_Edit.FocusChange += Edit_FocusChange;
                            // Only a real PopSelect gets the key listener; a converted U_TmpButton
                            // gets none.
                            if (!NewCtrl.Is_U_Button)
                            {
                                EditTextKeyListener onK2 = new EditTextKeyListener();
                                onK2.KeyUpEvent += SelectText_KeyUpEvent;
                                N_Edit.SetOnKeyListener(onK2);
                            }

                            N_btn_Enter.Click += delegate
                            {
                                if (NewCtrl.Ctrl_Tag != "VIP") return;
                            };

                            // Keeps the Enter button on the CtrlMessage so that other code can
                            // reach it through M_CtrlList.
                            NewCtrl.Ctrl_Button_Enter = N_btn_Enter;

                            if (!NewCtrl.Is_U_Button)  //如果不是用户借用Select控件，需要原生Select控件事件
                            {
                                // Both choices attach to the Select button, which stays hidden
                                // unless other code shows it.
                                N_btn_Select.Click += Btn_SelectClick;
                            }
                            else  //反之，使用U_Button自带事件
                            {
                                N_btn_Select.Click += Btn_Edit_SelectClick;
                            }
                        }

                        N_Edit.FocusChange += delegate
                        {
                        };

                        // The ColumnType decides which named field receives this control. If two
                        // rows share a ColumnType, the one later in the combined order overwrites
                        // the field.
                        string ColumnType = NewCtrl.ColumnType;
                        switch (ColumnType)
                        {
                            case "ChkTable":
                                Ctrl_Bill_Number = NewCtrl;
                                try
                                {
                                    // When the bill-number control is not marked read-only, typing
                                    // is disabled and a tap goes to Ctrl_Bill_Number_Click. Any
                                    // exception here is swallowed, so the build continues.
                                    if (!Convert.ToBoolean(Ctrl_Bill_Number.Ctrl_DataRow[POSLib.F.Android.F_ReadOnly]))
                                    {
                                        ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(false);
                                        ((EditText)Ctrl_Bill_Number.CtrlName).InputType = Android.Text.InputTypes.Null;           //禁止输入
                                        ((EditText)Ctrl_Bill_Number.CtrlName).Click += Ctrl_Bill_Number_Click;
                                    }
                                }
                                catch
                                {

                                }

                                break;
                            case "UI":
                                // Every named case below only stores the reference. The control is
                                // already in M_CtrlList and on screen, so these fields are extra
                                // handles to the same CtrlMessage.
                                Ctrl_Bill_DateTime = NewCtrl;
                                break;
                            case "Client":
                                Ctrl_Bill_Client = NewCtrl;
                                break;
                            case "Supplier":
                                Ctrl_Bill_Supplier = NewCtrl;
                                break;
                            case "Stock":
                                Ctrl_Bill_Stock = NewCtrl;
                                break;
                            case "InOutStock":
                                Ctrl_Bill_InOutStock = NewCtrl;
                                break;
                            case "Emp":
                                Ctrl_Bill_Emp = NewCtrl;
                                break;
                            case "Dept":
                                Ctrl_Bill_Dept = NewCtrl;
                                break;
                            case "Creater":
                                Ctrl_Bill_Creater = NewCtrl;
                                break;
                            case "Discount":
                                Ctrl_Bill_Discount = NewCtrl;
                                break;
                            case "Ptype":
                                Ctrl_Bill_PricePlan = NewCtrl;
                                break;
                            case "Obj1":
                                Ctrl_Bill_Obj1 = NewCtrl;
                                break;
                            case "Obj2":
                                Ctrl_Bill_Obj2 = NewCtrl;
                                break;
                            case "Obj3":
                                Ctrl_Bill_Obj3 = NewCtrl;
                                break;
                            case "Obj4":
                                Ctrl_Bill_Obj4 = NewCtrl;
                                break;
                            case "Obj5":
                                Ctrl_Bill_Obj5 = NewCtrl;
                                break;
                            case "Obj6":
                                Ctrl_Bill_Obj6 = NewCtrl;
                                break;
                            case "Obj7":
                                Ctrl_Bill_Obj7 = NewCtrl;
                                break;
                            case "Obj8":
                                Ctrl_Bill_Obj8 = NewCtrl;
                                break;
                            case "Obj9":
                                Ctrl_Bill_Obj9 = NewCtrl;
                                break;
                            case "Obj10":
                                Ctrl_Bill_Obj10 = NewCtrl;
                                break;
                            case "Way":
                                Ctrl_Bill_Settlement = NewCtrl;
                                break;
                            case "BillType2":
                                Ctrl_Bill_BillType = NewCtrl;
                                break;
                            case "InvoiceType":
                                Ctrl_Bill_Invoice = NewCtrl;
                                break;
                            case "Currency":
                                Ctrl_Bill_Currency = NewCtrl;
                                break;
                            case "GetPayAccount":
                                Ctrl_Bill_GetPayAccount = NewCtrl;
                                break;
                            case "GetPayMoney":
                                Ctrl_Bill_GetPayMoney = NewCtrl;
                                break;
                            case "SaleWay":
                                Ctrl_Bill_SaleWay = NewCtrl;
                                break;
                            case "DiscountSub":
                                Ctrl_Bill_DiscountSub = NewCtrl;
                                break;
                            case "Verification":
                                Ctrl_Bill_Verification = NewCtrl;
                                break;
                            case "FavMenoy":
                                Ctrl_Bill_FavMenoy = NewCtrl;
                                break;
                            case "VIPCard":
                                Ctrl_Bill_VIPCard = NewCtrl;
                                break;
                            case "Subject":
                                Ctrl_Bill_Subject = NewCtrl;
                                break;
                            // As with ChkTable, this assignment is wrapped in a catch that
                            // swallows errors, so the loop continues whatever happens.
                            case "PD":
                                try
                                {
                                    Ctrl_Bill_PD_Number = NewCtrl;
                                }
                                catch
                                {

                                }
                                break;
                            case "Remark":
                                Ctrl_Android_Remark = NewCtrl;
                                break;
                            default:
                                // Any ColumnType not listed above goes to BindSpecialControl by
                                // reference. If that call assigns a new object, M_CtrlList keeps
                                // the earlier one, while the label handler below captures the
                                // variable and so uses the new one.
                                BindSpecialControl(true, NewCtrl.ColumnType, ref NewCtrl);
                                break;
                        }

                        N_Lab.Click += delegate
                        {
                            // Tapping the label passes the control's ColumnType to Startpy.
                            Startpy(NewCtrl.ColumnType);
                        };
                        // The index advances only after a CtrlMessage was added, which keeps each
                        // tag equal to its position in M_CtrlList.
                        ctrl_L++;

                    }
                }
            }
            catch (Exception Ex)
            {
                // The error message is prefixed with BillName, so the report names the bill whose
                // form failed to build.
                FunctionSet.MessgeError(this, Ex, "", "", BillName + "创建控件集合失败！", true);
            }
        }
    }
}
