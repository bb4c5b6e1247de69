/*
 * Builds the header input rows of a bill-check screen from configuration tables. It reads the
 * bill's layout definition ordered by Sort and matches each position to a control description in
 * M_CtrlRows by CtrlRow. For each match it inflates one New_Ctrl_Layout row and sets up its edit
 * box by category, read-only flag and data type. It then wires click, focus, text and key handlers
 * defined elsewhere in the class. Each created control is kept as a CtrlMessage in M_CtrlList,
 * whose index is also stored in its EditText Tag, and known column types are copied into dedicated
 * Ctrl_Bill_* fields so other methods can reach them directly. Any exception stops the build and
 * is reported through FunctionSet.MessgeError.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;



namespace MelriVia
{
    /// <summary>
    /// 抓单核对
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// 创建控件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Fill_Ctrl_M()
        {
            // One try covers the whole build, so a failure on any row, such as a DBNull flag that
            // Convert.ToBoolean cannot read, abandons the remaining rows while views already added
            // stay on screen.
            try
            {
                //删除控件
                masterLayout.RemoveAllViews();
                // Clearing both the layout and the list first means a second call rebuilds from
                // scratch instead of appending, and keeps list indexes starting at zero to match
                // nRow.
                M_CtrlList.Clear();

                //设置宽度根据输入文字的大小来变动
                int w = FunctionSet.GetAndroid_Width(this.SetLabel_Width + CommonVariable.System_TextSize * 4);
                // Minimum row height is derived the same way from Ctrl_Hight, so larger system
                // text also makes each row taller.
                int h = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);

                //记录控件的顺序行号
                Int32 nRow = 0;

                //--按照定义控件的顺序创建控件
                DataRow[] drsOrders = CommonVariable.DataSet_XML_Message.Tables["Bill_Defined"].Select("BillID=" + Bill_XMLID, "Sort");
                // Two parallel arrays hold each definition row's Sort value and the CtrlRow it
                // points to; they are swapped together so a Sort always stays paired with its
                // CtrlRow.
                int[] iTempOrderRow = new int[drsOrders.Length];
                int[] iTempOrderSort = new int[drsOrders.Length];
                for (int i = 0; i < drsOrders.Length; i++)
                {
                    // Convert.ToInt32 throws on a null or non-numeric Sort or CtrlRow, which ends
                    // the whole build through the outer catch.
                    iTempOrderSort[i] = Convert.ToInt32(drsOrders[i]["Sort"]);
                    iTempOrderRow[i] = Convert.ToInt32(drsOrders[i]["CtrlRow"]);
                }


                //对控件的位置顺序 排序
                for (int i = 0; i < iTempOrderSort.Length - 1; i++)
                {
                    // Bubble sort by numeric Sort. If the Sort column holds text, Select orders it
                    // as text ("10" before "9"), and this pass puts 9 first. Example: Sort 3,1,2
                    // with CtrlRow 7,5,6 ends as CtrlRow 5,6,7.
                    for (int i1 = 0; i1 < iTempOrderSort.Length - 1 - i; i1++)
                    {
                        // Swapping only on strictly greater values keeps rows with equal Sort in
                        // the order Select returned them.
                        if (iTempOrderSort[i1] > iTempOrderSort[i1 + 1])
                        {
                            int s1 = iTempOrderSort[i1];
                            iTempOrderSort[i1] = iTempOrderSort[i1 + 1];
                            iTempOrderSort[i1 + 1] = s1;

                            s1 = iTempOrderRow[i1];
                            iTempOrderRow[i1] = iTempOrderRow[i1 + 1];
                            iTempOrderRow[i1 + 1] = s1;

                        }
                    }
                }


                // Repeats the same selection and sort into a second pair of arrays, producing the
                // same CtrlRow order again.
                drsOrders = CommonVariable.DataSet_XML_Message.Tables["Bill_Defined"].Select("BillID=" + Bill_XMLID, "Sort");
                int[] iTempOrderRow1 = new int[drsOrders.Length];
                int[] iTempOrderSort1 = new int[drsOrders.Length];
                for (int i = 0; i < drsOrders.Length; i++)
                {
                    iTempOrderSort1[i] = Convert.ToInt32(drsOrders[i]["Sort"]);
                    iTempOrderRow1[i] = Convert.ToInt32(drsOrders[i]["CtrlRow"]);
                }


                //对控件的位置顺序 排序
                for (int i = 0; i < iTempOrderSort1.Length - 1; i++)
                {
                    for (int i1 = 0; i1 < iTempOrderSort1.Length - 1 - i; i1++)
                    {
                        if (iTempOrderSort1[i1] > iTempOrderSort1[i1 + 1])
                        {
                            int s1 = iTempOrderSort1[i1];
                            iTempOrderSort1[i1] = iTempOrderSort1[i1 + 1];
                            iTempOrderSort1[i1 + 1] = s1;

                            s1 = iTempOrderRow1[i1];
                            iTempOrderRow1[i1] = iTempOrderRow1[i1 + 1];
                            iTempOrderRow1[i1 + 1] = s1;
                        }
                    }
                }
                // iTempOrder is the first ordered CtrlRow list followed by the second. The loop
                // below runs iTempOrderRow.Length times, so positions are read only from the first
                // part.
                int[] iTempOrder = new int[iTempOrderRow.Length + iTempOrderRow1.Length];
                iTempOrderRow.CopyTo(iTempOrder, 0);
                iTempOrderRow1.CopyTo(iTempOrder, iTempOrderRow.Length);


                //--按照控件的位置创建控件
                for (int i = 0; i < iTempOrderRow.Length; i++)
                {
                    //--找到 对应位置的 控件信息
                    int TempIndex = -1;
                    // Linear search for the first M_CtrlRows entry whose CtrlRow equals the
                    // current position; if several share a CtrlRow, only the earliest is used.
                    for (int i1 = 0; i1 < M_CtrlRows.Length; i1++)
                    {
                        // A position with no matching entry leaves TempIndex at -1, and a blank 类别
                        // is also skipped; neither increments nRow.
                        if (Convert.ToInt32(M_CtrlRows[i1]["CtrlRow"]) == iTempOrder[i])
                        {
                            TempIndex = i1;
                            break;
                        }
                    }

                    //--找到控件信息,创建控件
                    if (TempIndex != -1 && M_CtrlRows[TempIndex]["类别"].ToString().Trim() != "")
                    {
                        //--创建对应的控件
                        CtrlMessage NewCtrl = new CtrlMessage();

                        //--固定的控件有单独的类别标识
                        if ((M_CtrlRows[TempIndex]["类别"].ToString().ToUpper() == "U_Button".ToUpper()))
                        {
                            // U_Button rows are built as TextView controls, with Is_U_Button
                            // marking them so the TextView branch gives them a different Enter and
                            // Select behaviour.
                            NewCtrl.CtrlType = "TextView";
                            NewCtrl.Is_U_Button = true;
                        }
                        else
                        {
                            // The raw category text is kept as is. Later checks compare it
                            // upper-cased, so case does not matter, but surrounding spaces would
                            // stop it matching any branch.
                            NewCtrl.CtrlType = M_CtrlRows[TempIndex]["类别"].ToString();
                        }

                        // The CtrlMessage keeps its definition row so handlers can read flags such
                        // as 只读 and SelectSQL later without searching again.
                        NewCtrl.Ctrl_DataRow = M_CtrlRows[TempIndex];
                        NewCtrl.DataType = M_CtrlRows[TempIndex]["数据类型"].ToString();
                        NewCtrl.ColumnType = M_CtrlRows[TempIndex]["ColumnType"].ToString();
                        NewCtrl.ShowText = "";
                        NewCtrl.ReturnID = "";
                        //--存储控件信息
                        M_CtrlList.Add(NewCtrl);


                        // Each control gets its own inflated row containing a title, an edit box
                        // and three buttons. Only the edit box and title are visible unless other
                        // code changes the buttons.
                        View v = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);

                        //--整体布局
                        TableRow tableRow1 = (TableRow)v.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);

                        //--控件标题
                        TextView N_Lab = (TextView)v.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        //--Edit控件
                        EditText N_Edit = (EditText)v.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        //--删除按钮
                        Button N_btn_del = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        //--确认按钮
                        Button N_btn_Enter = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        //--选择按钮
                        Button N_btn_Select = (Button)v.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);



                        //--选项框都隐藏
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        // The Enter, Select and delete buttons start hidden for every category.
                        // Handlers are still attached to them below, so they only act once
                        // something makes them visible.
                        N_btn_Select.Visibility = ViewStates.Gone;

                        //--选项框都不显示删除按钮
                        N_btn_del.Visibility = ViewStates.Gone;



                        //输入框数据类型的颜色与样式
                        N_Edit.SetHintTextColor(this.HintTextColor);
                        // Edit text and title use the same size, Ctrl_TextSize plus
                        // System_TextSize, so the two stay in step when the system size changes.
                        N_Edit.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);
                        // Left padding is the label width plus 5, leaving the label's width clear
                        // before the typed text begins.
                        N_Edit.SetPadding(w + 5, 0, 43, 0);
                        N_Edit.SetSingleLine(false);
                        N_Edit.SetMinHeight(h);

                        //--控件标题设置
                        N_Lab.LayoutParameters.Width = w;
                        N_Lab.Text = M_CtrlRows[TempIndex]["标题"].ToString();
                        N_Lab.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);


                        //--选项框类型
                        N_btn_Enter.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);
                        N_btn_Select.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);




                        //--是否显示该控件
                        if (Convert.ToBoolean(M_CtrlRows[TempIndex]["是否显示"]))
                        {
                            // A hidden row is still created, configured and recorded in
                            // M_CtrlList; only adding it to masterLayout depends on 是否显示.
                            masterLayout.AddView(v);
                        }

                        // The Tag equals this control's index in M_CtrlList, because the entry was
                        // added before nRow is incremented and both skip the same rows. Handlers
                        // use it to find the CtrlMessage from the sender.
                        N_Edit.Tag = nRow;
                        N_btn_Enter.Tag = nRow;
                        N_btn_Select.Tag = nRow;
                        NewCtrl.CtrlName = N_Edit;



                        // The edit box fills the screen width minus the container's side margins,
                        // e.g. width 1080 with margins 20 and 20 gives 1040. The casts throw if
                        // the layout params are not margin params.
                        int MarginW = ((ViewGroup.MarginLayoutParams)(containerLayout.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(containerLayout.LayoutParameters)).RightMargin;
                        int btn_E_MarginW = ((ViewGroup.MarginLayoutParams)(N_btn_Enter.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(N_btn_Enter.LayoutParameters)).RightMargin + N_btn_Enter.LayoutParameters.Width;
                        int btn_S_MarginW = ((ViewGroup.MarginLayoutParams)(N_btn_Select.LayoutParameters)).LeftMargin + ((ViewGroup.MarginLayoutParams)(N_btn_Select.LayoutParameters)).RightMargin + N_btn_Select.LayoutParameters.Width;

                        //--设置编辑控件的宽度
                        N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - MarginW;

                        // NewCtrl is declared inside the loop, so each lambda captures the
                        // variable of its own row, not the last one created.
                        N_btn_del.Click += (sender, e) =>
                        {

                            // Clearing ReturnID with the text drops any selection the field held,
                            // so later checks see it as empty.
                            NewCtrl.CtrlName.Text = "";
                            NewCtrl.ReturnID = "";

                        };


                        //--输入框设置
                        if ((M_CtrlRows[TempIndex]["类别"].ToString().ToUpper() == "EditText".ToUpper()))
                        {

                            //--是否是 只读控件
                            if (Convert.ToBoolean(M_CtrlRows[TempIndex]["只读"]))
                            {
                                // A read-only edit box gets no cursor and no input type, which
                                // keeps the soft keyboard from accepting text.
                                N_Edit.SetCursorVisible(false);
                                N_Edit.InputType = Android.Text.InputTypes.Null;

                                NewCtrl.IsReadOnly = true;
                            }
                            else
                            {
                                //--小数类型
                                if (M_CtrlRows[TempIndex]["数据类型"].ToString().ToUpper() == "Decimal".ToUpper())
                                {
                                    // Decimal and Digit fields are forced to one line with a
                                    // numeric keyboard; only Decimal allows a decimal point. Other
                                    // data types keep the multi-line text input set earlier.
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                                }

                                //--数字类型
                                if (M_CtrlRows[TempIndex]["数据类型"].ToString().ToUpper() == "Digit".ToUpper())
                                {
                                    N_Edit.SetSingleLine(true);
                                    N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                                }
                            }

                            // Editable fields share the focus, text-change and Enter-key handlers,
                            // and ComboBox rows reuse the same text-change handler.
                            N_Edit.FocusChange += Edit_FocusChange;

                            N_Edit.TextChanged += ComBox_TextChanged;



                            // A new key listener per field routes key-up events to
                            // HandleEditTextEnter.
                            EditTextKeyListener m_listener = new EditTextKeyListener();
                            m_listener.KeyUpEvent += HandleEditTextEnter;
                            N_Edit.SetOnKeyListener(m_listener);
                        }
                        //--选择框 确认框 都是不能输入 只单击能操作的
                        else if ((M_CtrlRows[TempIndex]["类别"].ToString().ToUpper() == "ComboBox".ToUpper())
                            || (M_CtrlRows[TempIndex]["类别"].ToString().ToUpper() == "LookUpPlus".ToUpper()))
                        {

                            // The hint strips ASCII and full-width colons and asterisks from the
                            // title, e.g. "仓库：*" becomes "[点击选择仓库]".
                            N_Edit.Hint = "[点击选择" + M_CtrlRows[TempIndex]["标题"].ToString().Replace(":", "").Replace("：", "").Replace("*", "") + "]";



                            // Selection fields never take typed input; the value comes from
                            // ComBox_OnClick.
                            N_Edit.SetCursorVisible(false);
                            N_Edit.InputType = Android.Text.InputTypes.Null;
                            N_Edit.Click += ComBox_OnClick;


                            N_Edit.TextChanged += ComBox_TextChanged;

                            N_Edit.FocusChange += SelectText_FocusChange;

                            if (Convert.ToBoolean(M_CtrlRows[TempIndex]["只读"]))
                            {
                                NewCtrl.IsReadOnly = true;
                                // A read-only selection field still opens on click, and its hint
                                // replaces the prompt built above.
                                N_Edit.Hint = "点击显示";
                            }

                        }
                        else if (NewCtrl.CtrlType.ToUpper() == "TextView".ToUpper())
                        {

                            //--是否是 只读控件
                            if (Convert.ToBoolean(M_CtrlRows[TempIndex]["只读"]))
                            {
                                // This branch also covers U_Button rows, since their CtrlType was
                                // set to TextView.
                                N_Edit.SetCursorVisible(false);
                                N_Edit.InputType = Android.Text.InputTypes.Null;

                                NewCtrl.IsReadOnly = true;
                            }

                            N_Edit.FocusChange += Edit_FocusChange;

                            // U_Button rows get no key listener, so only ordinary TextView rows
                            // react to keys through SelectText_KeyUpEvent.
                            if (!NewCtrl.Is_U_Button)
                            {
                                EditTextKeyListener SelectTextKeyListener = new EditTextKeyListener();
                                SelectTextKeyListener.KeyUpEvent += SelectText_KeyUpEvent;
                                N_Edit.SetOnKeyListener(SelectTextKeyListener);
                            }


                            // Enter works in two modes. For a normal row whose text is typed but
                            // not yet resolved, it runs the lookup. For a U_Button row that has a
                            // SelectSQL, it fills or clears the base row.
                            N_btn_Enter.Click += (sender1, e1) =>
                            {
                                // An empty ReturnID means the typed text has not yet been resolved
                                // to a selection, so a row already chosen skips the lookup.
                                if (NewCtrl.CtrlName.Text.Trim() != "" && NewCtrl.ReturnID == "" && (!NewCtrl.Is_U_Button))
                                {
                                    // This reads the read-only flag of the row being confirmed.
                                    if (Convert.ToBoolean(NewCtrl.Ctrl_DataRow["只读"]))
                                    {
                                        // Once confirmed, a read-only row is locked against
                                        // typing, and later clicks open the selection list through
                                        // Btn_SelectClick.
                                        NewCtrl.CtrlName.SetCursorVisible(false);
                                        NewCtrl.CtrlName.InputType = Android.Text.InputTypes.Null;
                                        NewCtrl.CtrlName.Click += Btn_SelectClick;


                                        NewCtrl.IsReadOnly = true;
                                    }
                                    // Passing null event args reuses the key-up lookup path as if
                                    // Enter had been pressed in the field.
                                    SelectText_KeyUpEvent(NewCtrl.CtrlName, null);
                                }
                                else
                                {
                                    // The else path only acts for U_Button rows that have
                                    // SelectSQL. A normal row with blank text or an existing
                                    // ReturnID does nothing.
                                    if (NewCtrl.Ctrl_DataRow["SelectSQL"].ToString().Trim() != "" && NewCtrl.Is_U_Button)
                                    {
                                        NewCtrl.CtrlName.TextChanged += ComBox_TextChanged;

                                        if (NewCtrl.CtrlName.Text.Trim() != "")
                                        {


                                            DataRow[] ComboxRow;
                                            // The query runs against the local SQLite table named
                                            // BillTable plus "_Temp", not the server.
                                            ComboxRow = FunctionSet.SqliteTable.Select_Rows(NewCtrl.Ctrl_DataRow["SelectSQL"].ToString(), this.BillTable + "_Temp");



                                            //--存在这个数据
                                            if (ComboxRow.Length > 0)
                                            {
                                                //--放入底单中 
                                                DataRow dr = this.ReturnRow.Tables[0].Rows[0];
                                                // Copies fields from the first matching result into
                                                // the first row of ReturnRow's first table, which
                                                // must already exist. With no result the base row is
                                                // left unchanged.
                                                StockBCLass.FunctionFZ.FZ_RowTORow(dr, ComboxRow[0], NewCtrl.Ctrl_DataRow);

                                            }
                                        }
                                        else
                                        {
                                            // Blank text clears this control's column in the base
                                            // row to DBNull, using ColumnType as the column name.
                                            DataRow dr = this.ReturnRow.Tables[0].Rows[0];
                                            dr[NewCtrl.ColumnType] = DBNull.Value;
                                        }

                                    }
                                }
                            };

                            // Keeping the Enter button lets other methods trigger or show it for
                            // this control.
                            NewCtrl.Ctrl_Button_Enter = N_btn_Enter;



                            //--固定部分
                            if (!NewCtrl.Is_U_Button)
                            {
                                // Normal rows open the standard selection list, while U_Button
                                // rows use Btn_Edit_SelectClick.
                                N_btn_Select.Click += Btn_SelectClick;
                            }
                            else
                            {
                                N_btn_Select.Click += Btn_Edit_SelectClick;
                            }
                        }



                        // This handler is added for every category and runs on both gaining and
                        // losing focus.
                        N_Edit.FocusChange += (sender, e) =>
                        {
                            EditText ed = (EditText)sender;

                            // Puts the caret after the last character, so typing appends to the
                            // existing value.
                            ed.SetSelection(ed.Text.Length);


                        };



                        //--不同名称的控件 对应的控件
                        switch (NewCtrl.ColumnType)
                        {
                            //--摘要控件
                            case "Android_Explain":
                                {

                                    // The ColumnType match is exact and case-sensitive. If two
                                    // rows share a ColumnType, the later row replaces the earlier
                                    // one in the field.
                                    Ctrl_Bill_Number = NewCtrl;

                                    try
                                    {
                                        // When the row is not flagged read-only, typing is turned
                                        // off until EnableBillNumberInput runs on click. A missing
                                        // or invalid flag is swallowed so the build continues.
                                        if (!Convert.ToBoolean(Ctrl_Bill_Number.Ctrl_DataRow["只读"]))
                                        {
                                            ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(false);
                                            ((EditText)Ctrl_Bill_Number.CtrlName).InputType = Android.Text.InputTypes.Null;

                                            ((EditText)Ctrl_Bill_Number.CtrlName).Click += EnableBillNumberInput;
                                        }
                                    }
                                    catch { }

                                    break;
                                }
                            case "AD_Date":
                                {
                                    Ctrl_Bill_DateTime = NewCtrl;

                                    break;
                                }
                            case "AD_Client":
                                {
                                    Ctrl_Bill_Client = NewCtrl;

                                    break;
                                }
                            case "AD_Supplier":
                                {
                                    Ctrl_Bill_Supplier = NewCtrl;

                                    break;
                                }
                            case "AD_Stock":
                                {
                                    Ctrl_Bill_Stock = NewCtrl;

                                    break;
                                }
                            case "AD_InOutStock":
                                {
                                    Ctrl_Bill_InOutStock = NewCtrl;

                                    break;
                                }
                            case "AD_Emp":
                                {
                                    Ctrl_Bill_Emp = NewCtrl;
                                    break;
                                }
                            case "AD_Dept":
                                {
                                    Ctrl_Bill_Dept = NewCtrl;
                                    break;
                                }
                            case "AD_Creater":
                                {
                                    Ctrl_Bill_Creater = NewCtrl;
                                    break;
                                }
                            case "AD_Discount":
                                {
                                    Ctrl_Bill_Discount = NewCtrl;
                                    break;
                                }
                            case "AD_PricePlan":
                                {
                                    Ctrl_Bill_PricePlan = NewCtrl;
                                    break;
                                }
                            case "AD_Obj1":
                                {
                                    Ctrl_Bill_Obj1 = NewCtrl;
                                    break;
                                }
                            case "AD_Obj2":
                                {
                                    Ctrl_Bill_Obj2 = NewCtrl;
                                    break;
                                }
                            case "AD_Obj3":
                                {
                                    Ctrl_Bill_Obj3 = NewCtrl;
                                    break;
                                }
                            case "AD_Obj4":
                                {
                                    Ctrl_Bill_Obj4 = NewCtrl;
                                    break;
                                }
                            case "AD_Obj5":
                                {
                                    Ctrl_Bill_Obj5 = NewCtrl;
                                    break;
                                }
                            case "BD_Obj6":
                                {
                                    Ctrl_Bill_Obj6 = NewCtrl;
                                    break;
                                }
                            case "BD_Obj7":
                                {
                                    Ctrl_Bill_Obj7 = NewCtrl;
                                    break;
                                }
                            case "BD_Obj8":
                                {
                                    Ctrl_Bill_Obj8 = NewCtrl;
                                    break;
                                }
                            case "BD_Obj9":
                                {
                                    Ctrl_Bill_Obj9 = NewCtrl;
                                    break;
                                }
                            case "BD_Obj10":
                                {
                                    Ctrl_Bill_Obj10 = NewCtrl;
                                    break;
                                }
                            case "AD_Settlement":
                                {
                                    Ctrl_Bill_Settlement = NewCtrl;
                                    break;
                                }
                            case "Android_BillType":
                                {
                                    Ctrl_Bill_BillType = NewCtrl;
                                    break;
                                }
                            case "AD_Invoice":
                                {
                                    Ctrl_Bill_Invoice = NewCtrl;
                                    break;
                                }
                            case "AD_Currency":
                                {
                                    Ctrl_Bill_Currency = NewCtrl;
                                    break;
                                }
                            case "AD_GetPayAccount":
                                {
                                    Ctrl_Bill_GetPayAccount = NewCtrl;
                                    break;
                                }
                            case "Android_GetPayMoney":
                                {
                                    Ctrl_Bill_GetPayMoney = NewCtrl;
                                    break;
                                }
                            case "AD_SaleWay":
                                {
                                    Ctrl_Bill_SaleWay = NewCtrl;
                                    break;
                                }
                            case "AD_Discount_Sub":
                                {
                                    Ctrl_Bill_DiscountSub = NewCtrl;
                                    break;
                                }
                            case "Android_Verification":
                                {
                                    Ctrl_Bill_Verification = NewCtrl;
                                    break;
                                }
                            case "Android_FavMenoy":
                                {
                                    Ctrl_Bill_FavMenoy = NewCtrl;
                                    break;
                                }
                            case "Android_VIPCard":
                                {
                                    Ctrl_Bill_VIPCard = NewCtrl;
                                    break;
                                }

                            case "AD_Subject":
                                {
                                    Ctrl_Bill_Subject = NewCtrl;
                                    break;
                                }

                            case "AD_Number":
                                {
                                    // The try around this assignment only wraps setting the field;
                                    // both paths leave the switch.
                                    try
                                    {
                                        Ctrl_Bill_PD_Number = NewCtrl;
                                        break;
                                    }
                                    catch { break; }
                                }

                            case "Android_Remark":
                                {
                                    Ctrl_Android_Remark = NewCtrl;
                                    break;
                                }

                            // Any ColumnType not listed goes to BindSpecialControl with true as
                            // its first argument.
                            default:
                                {
                                    //--可能会有扩展的字段类型的单据
                                    BindSpecialControl(true, NewCtrl.ColumnType, ref NewCtrl);
                                    break;
                                }
                        }


                        // Tapping the title opens the same path as tapping a selection field, for
                        // every category, through ComBox_OnClick.
                        N_Lab.Click += (sender, e) =>
                        {
                            ComBox_OnClick(NewCtrl.CtrlName, new EventArgs());
                        };

                        // Incremented only after a control is fully created, so the next control's
                        // Tag matches its M_CtrlList index.
                        nRow++;
                    }
                }

            }
            catch (Exception c)
            {
                // The error text is built from BillName, and the call receives this activity as
                // context, so the user sees it instead of the activity failing.
                FunctionSet.MessgeError(this, c, "", "", BillName + "没有对应的类", true);
            }
        }
    }
}
