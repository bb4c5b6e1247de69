/*
 * Rebuilds the detail area of the bill check screen from the configured detail control rows,
 * ordering them by sort ID and matching each one to its definition rows in the shared XML message
 * table. One matching row gives a single label-and-edit line, two matching rows give a paired
 * line, and a matching row bound to the barcode field reuses the activity's existing barcode edit
 * instead of a new view. Each created control is recorded as a CtrlMessage in D_CtrlList, and
 * Set_D_Ctrl_Edit finishes its setup. When image display is on, up to three shown rows are placed
 * beside a shared image view. Unless goods details are being changed, a final read-only settlement
 * barcode row is added and wired to the quote and return buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Any exception from the rebuild is reported through FunctionSet.MessgeError, so a bad
        /// definition row stops the build partway and leaves only the views added so far.
        /// New_D_Layout is passed by ref but never reassigned here.
        /// </summary>
        protected virtual void Fill_Ctrl_D(ref LinearLayout New_D_Layout, bool isChangeGoodsMessage)
        {
            try
            {
                // The method can run more than once, so the old views and the CtrlMessage list are
                // cleared first; otherwise controls would be duplicated and D_CtrlList would point
                // at detached views.
                New_D_Layout.RemoveAllViews();

                this.D_CtrlList.Clear();

                // Label width and minimum row height are scaled up by four text-size steps before
                // conversion. For example, SetLabel_Width 100 with System_TextSize 2 sends 108 to
                // GetAndroid_Width. The edits use this width as left padding so their text starts
                // after the label.
                int YYY_Width = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);

                int YYY_Hight = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);

                // Tag counter: every created edit and button gets the negative of the current
                // value, starting at -100. Each single control uses one number and each paired row
                // uses two, so tags run -100, -101 and so on in build order.
                int num_XML = 100;

                TableLayout tableLayout_dt = null;
                TableRow tableRow_dt = null;
                LinearLayout linearLayout_dt = null;
                // Cleared on every rebuild; it is only recreated below when image display is on,
                // so it stays null otherwise.
                Image_ImageView = null;

                // imageRowCount counts shown rows placed beside the image, with a limit of three.
                // firstRowShown stays 0 until the first shown single row is added, so that row
                // always sits above the image block.
                int imageRowCount = 0;
                //判断是否开启图片展示
                int firstRowShown = 0;
                // The image block is a one-row table: column 0 is a vertical LinearLayout for up
                // to three field rows, and column 1 is the image. Column 1 is made stretchable so
                // the image takes the remaining width. The block is only attached later, when the
                // second shown single row arrives.
                if (IsDCtrl_ShowImage)
                {
                    tableLayout_dt = new TableLayout(this);
                    tableRow_dt = new TableRow(this);
                    linearLayout_dt = new LinearLayout(this);
                    Image_ImageView = new ImageView(this);
                    tableLayout_dt.AddView(tableRow_dt);
                    tableRow_dt.AddView(linearLayout_dt);
                    tableRow_dt.AddView(Image_ImageView);
                    linearLayout_dt.Orientation = Orientation.Vertical;
                    tableLayout_dt.SetColumnStretchable(1, true);
                    Image_ImageView.Tag = "";
                    Image_ImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                    Image_ImageView.Click += this.Image_ImageView_Click;
                }

                // Ctrl_ID values already turned into controls, so a definition that was consumed
                // as part of a paired row is not built again when its own turn comes.
                List<string> Ctrl_HaveAdd_List = new List<string>();
                // Parallel arrays of sort IDs and control IDs taken from D_CtrlRows; sorting them
                // together gives the build order. Convert.ToInt32 throws on a non-numeric value,
                // which ends the whole rebuild in the catch.
                int[] ctrlArry = new int[this.D_CtrlRows.Length];
                int[] ctrlArryID = new int[this.D_CtrlRows.Length];
                for (int i = 0; i < this.D_CtrlRows.Length;i++)
                {
                    ctrlArry[i] = Convert.ToInt32(this.D_CtrlRows[i][Ctrl_SortID]);
                    ctrlArryID[i] = Convert.ToInt32(this.D_CtrlRows[i][Ctrl_ID]);
                }
                //顺序好排序
                for (int i = 0; i < ctrlArry.Length - 1; i++)
                {
                    // Bubble sort by sort ID, ascending, moving the matching control ID with each
                    // swap. It swaps only on strictly greater values, so rows with equal sort IDs
                    // keep their original order. Example: sort IDs [3,1,2] with IDs [30,10,20]
                    // become [1,2,3] with [10,20,30].
                    for (int j = 0; j < ctrlArry.Length - 1 - i; j++)
                    {
                        if (ctrlArry[j] > ctrlArry[j + 1])
                        {
                            int tempInt = ctrlArry[j];
                            ctrlArry[j] = ctrlArry[j + 1];
                            ctrlArry[j + 1] = tempInt;
                            tempInt = ctrlArryID[j];
                            ctrlArryID[j] = ctrlArryID[j + 1];
                            ctrlArryID[j + 1] = tempInt;
                        }
                    }
                }

                // Walks the control IDs in sorted order and finds the matching D_CtrlRows entry
                // for each one.
                for (int j = 0; j < ctrlArryID.Length; j++)
                {
                    // If several rows share a Ctrl_ID, the break keeps the first match. If none
                    // match, the -1 skips this ID.
                    int tempIndex = -1;
                    //根据顺序获取证件明细 ctrlrow
                    for (int i = 0; i < this.D_CtrlRows.Length; i++)
                    {
                        if (Convert.ToInt32(this.D_CtrlRows[i][Ctrl_ID]) == ctrlArryID[j])
                        {
                            tempIndex = i;
                            break;
                        }
                    }
                    // Rows with a blank data column name produce no control.
                    if (tempIndex != -1 && this.D_CtrlRows[tempIndex][Ctrl_DataColumnName].ToString().Trim() != "")
                    {
                        string tempOrderNameID = this.D_CtrlRows[tempIndex][Ctrl_ID].ToString();
                        // The check uses the D_CtrlRows ID, but the IDs added to the list come
                        // from the matched XML rows.
                        if (!Ctrl_HaveAdd_List.Contains(tempOrderNameID))
                        {
                            DataRow[] XmlRs;
                            if (IsDCtrl_ShowImage)
                            {
                                // With image display on, the definition is looked up only by the
                                // row's own ID, so paired rows come up only if two XML rows share
                                // that ID and bill action.
                                XmlRs = CommonVariable.DataSet_XML_Message.Tables[0].Select("OrderNameID_1='" + tempOrderNameID + "' AND BillAction_1='" + this.Bill_XMLID + "'");
                            }
                            else
                            {
                                string temp_Difference_D = this.D_CtrlRows[tempIndex][Ctrl_SortID].ToString();
                                // Without image display, all definitions that share this row's
                                // sort ID as their DSK_Difference_D value are fetched for the
                                // current bill action. Two results produce a paired line.
                                XmlRs = CommonVariable.DataSet_XML_Message.Tables[0].Select("DSK_Difference_D = '" + temp_Difference_D + "' AND BillAction_1='" + this.Bill_XMLID + "'");
                                // If exactly one of the two rows has ZX_DZAction true, the pair is
                                // dropped and the lookup falls back to this row's own ID. A pair
                                // is kept only when both rows have the same ZX_DZAction value.
                                if (XmlRs.Length == 2)
                                {
                                    if ((Convert.ToBoolean(XmlRs[0]["ZX_DZAction"]) && !Convert.ToBoolean(XmlRs[1]["ZX_DZAction"])) ||
                                        (!Convert.ToBoolean(XmlRs[0]["ZX_DZAction"]) && Convert.ToBoolean(XmlRs[1]["ZX_DZAction"])))
                                    {
                                        XmlRs = CommonVariable.DataSet_XML_Message.Tables[0].Select("OrderNameID_1='" + tempOrderNameID + "' AND BillAction_1='" + this.Bill_XMLID + "'");
                                    }
                                }
                            }
                            // Only one or two matches build anything. Zero or three or more
                            // matches skip this control ID silently.
                            if (XmlRs.Length == 1)
                            {
                                //顺序名称ID
                                string OrderNameID = XmlRs[0][Ctrl_ID].ToString();

                                // The ID recorded here comes from the XML row, not the D_CtrlRows
                                // entry.
                                Ctrl_HaveAdd_List.Add(OrderNameID);

                                CtrlMessage NewCtrl = new CtrlMessage();
                                //数据类型是证件明细
                                if (XmlRs[0]["Action"].ToString() == "证件明细" || XmlRs[0]["Action"].ToString() == "单据明细")
                                {
                                    // Detail rows of type "证件明细" or "单据明细" are forced to read the
                                    // ID column. This writes into the shared DataSet row, so the
                                    // change persists for later rebuilds and for any other code
                                    // that reads the table.
                                    XmlRs[0]["DSK_DataColumnName"] = "ID";
                                }
                                // The ZTAI column is compared case-insensitively and always
                                // becomes a button control. Every other column's name is used
                                // directly as the CtrlType.
                                if (XmlRs[0]["DSK_DataColumnName"].ToString().ToUpper() == "ZTAI")
                                {
                                    NewCtrl.CtrlType = "Button";
                                    NewCtrl.Is_U_Button = true;
                                }
                                else
                                {
                                    NewCtrl.CtrlType = XmlRs[0][Ctrl_DataColumnName].ToString();
                                }
                                NewCtrl.Ctrl_DataRow = XmlRs[0];
                                NewCtrl.DataType = XmlRs[0][Ctrl_DataType].ToString();
                                NewCtrl.ColumnType = XmlRs[0]["Action"].ToString();
                                //如果想引用为证件的话，请保证Xml参数里面，DataColumnName是ID
                                NewCtrl.ShowText = "";
                                NewCtrl.ReturnID = "";
                                // The first half of a paired row gets "否" instead; Obj5 "是" marks
                                // a single or left-hand control.
                                NewCtrl.Obj5 = "是";

                                // A detail-type row bound to the app's barcode field reuses the
                                // existing EText_Barcode instead of inflating a row. It gets the
                                // next tag, a key-up handler for scanned input, blue text, and the
                                // Ctrl_D_BarCode reference.
                                if (XmlRs[0][Ctrl_DataColumnName].ToString().ToUpper() ==
                                    PublicVariable.App_Activity_BarCode_FieldName.ToUpper())
                                {
                                    if (NewCtrl.ColumnType == "单据明细" ||
                                        NewCtrl.ColumnType == "证件明细")
                                    {
                                        EText_Barcode.Tag = -num_XML;
                                        NewCtrl.CtrlName = EText_Barcode;
                                        EText_Barcode.SetSingleLine();
                                        EditTextKeyListener MyKeyListener_1 = new EditTextKeyListener();
                                        MyKeyListener_1.KeyUpEvent += BarCode_KeyUpEvent;
                                        EText_Barcode.SetOnKeyListener(MyKeyListener_1);
                                        EText_Barcode.SetTextColor(Color.Blue);
                                        Ctrl_D_BarCode = NewCtrl;

                                        this.D_CtrlList.Add(NewCtrl);
                                        num_XML++;

                                        try
                                        {
                                            //证件打印完成后删除
                                            isDeleteAfterPrint = FunctionSet.ReadLoginSetValue(this, this.BillName + "明细单据打印页面打印后删除", "").ToString() == "是";

                                            // Ctrl_ID_D holds the print target, either
                                            // "name/title" or just a name. A bare name gets the
                                            // title "条码". Example: "A/B" gives name A and title B.
                                            // An empty value leaves both print fields as they
                                            // were.
                                            string temp_ctrl_change = NewCtrl.Ctrl_DataRow[Ctrl_ID_D].ToString();
                                            if (temp_ctrl_change != "")
                                            {
                                                if (temp_ctrl_change.Contains("/"))
                                                {
                                                    str_BillName_Print = temp_ctrl_change.Split('/')[0].ToString();
                                                    str_BillTitleName_Print = temp_ctrl_change.Split('/')[1].ToString();
                                                }
                                                else
                                                {
                                                    str_BillName_Print = temp_ctrl_change;
                                                    str_BillTitleName_Print = "条码";
                                                }
                                            }
                                            // The barcode hint and label show the print title only
                                            // when the login setting for this bill name equals
                                            // "是". Any failure in this block is swallowed, so the
                                            // barcode control stays registered.
                                            if (isDeleteAfterPrint)
                                            {
                                                EText_Barcode.Hint = "请录入" + str_BillTitleName_Print;
                                                D_TextView1.Text = str_BillTitleName_Print + "：";
                                            }
                                        }
                                        catch { }

                                        // Skips the inflated-row path; the barcode control has no
                                        // delete, enter or select buttons of its own.
                                        continue;

                                    }
                                }

                                // The control is registered even when its row is hidden below, so
                                // hidden fields still take part in whatever later reads
                                // D_CtrlList.
                                this.D_CtrlList.Add(NewCtrl);
                                View NewView = this.LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                                TableRow L1 = (TableRow)NewView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                                TextView Text1 = (TextView)NewView.FindViewById(Resource.Id.Ctrl_Layout_Text);
                                EditText N_Edit = (EditText)NewView.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                                Button BDel = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_Del);
                                Button BEnter = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                                Button BSelect = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);

                                // All three row buttons start hidden; Set_D_Ctrl_Edit receives the
                                // enter and select buttons afterwards.
                                BEnter.Visibility = ViewStates.Gone;
                                BSelect.Visibility = ViewStates.Gone;
                                BDel.Visibility = ViewStates.Gone;
                                N_Edit.SetHintTextColor(HintTextColor);
                                N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                // The left padding of label width plus 5 lets the edit text start
                                // after the label within the same row. The edit is multi-line and
                                // grows from the minimum row height.
                                N_Edit.SetPadding(YYY_Width + 5, 0, 43, 0);
                                N_Edit.SetSingleLine(false);
                                N_Edit.SetMinHeight(YYY_Hight);
                                Text1.LayoutParameters.Width = YYY_Width;
                                Text1.Text = XmlRs[0][Ctrl_Hint].ToString();
                                Text1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                BEnter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                BSelect.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                // Rows whose BillIsShow flag is false are built and registered but
                                // never added to the layout.
                                if (Convert.ToBoolean(XmlRs[0][Ctrl_BillIsShow]))
                                {
                                    // In image mode, the first shown row goes straight into the
                                    // main layout. The next three go into the column beside the
                                    // image, and any later rows go back to the main layout below
                                    // the image block.
                                    if (IsDCtrl_ShowImage && firstRowShown == 1)
                                    {
                                        // The image block is attached once, on the first row that
                                        // goes beside the image. -1 and -2 are the Android
                                        // match-parent and wrap-content sizes.
                                        if (imageRowCount == 0)
                                        {
                                            New_D_Layout.AddView(tableLayout_dt);
                                            tableLayout_dt.LayoutParameters.Width = -1;
                                            tableLayout_dt.LayoutParameters.Height = -2;
                                            linearLayout_dt.LayoutParameters.Height = -2;
                                            // Image height is three row heights plus 3 each. For
                                            // example, a YYY_Hight of 60 gives (60+3)*3 = 189,
                                            // matching the three rows it sits beside.
                                            Image_ImageView.LayoutParameters.Height = (YYY_Hight + 3) * 3;
                                        }

                                        if (imageRowCount < 3)
                                        {
                                            imageRowCount++;
                                            linearLayout_dt.AddView(NewView);
                                            NewView.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350);
                                            // Obj6 "是" marks the controls that were placed beside
                                            // the image.
                                            NewCtrl.Obj6 = "是";
                                        }
                                        else
                                        {
                                            New_D_Layout.AddView(NewView);
                                        }
                                    }
                                    else
                                    {
                                        firstRowShown = 1;
                                        New_D_Layout.AddView(NewView);
                                    }
                                }
                                // The edit and both buttons share one tag, so a handler can find
                                // the matching control from whichever view raised the event.
                                N_Edit.Tag = -num_XML;
                                BEnter.Tag = -num_XML;
                                BSelect.Tag = -num_XML;
                                NewCtrl.CtrlName = N_Edit;
                                NewCtrl.Ctrl_Button_Del = BDel;
                                NewCtrl.Ctrl_Button = BSelect;
                                NewCtrl.Ctrl_Button_Enter = BEnter;
                                // Runs after the CtrlMessage has its edit and buttons, since the
                                // shared setup fills in values through them. Passed by ref so the
                                // setup can change the CtrlMessage.
                                this.Set_D_Ctrl_Edit(XmlRs[0], N_Edit, Text1, BEnter, BSelect, ref NewCtrl);
                                num_XML++;
                                N_Edit.FocusChange += this.New_Edit_FocusChange;
                                // Clearing resets both the shown text and the returned ID, so a
                                // cleared field no longer carries a stale ID. The lambda captures
                                // this row's own NewCtrl and N_Edit.
                                BDel.Click += (sender, e) =>
                                {
                                    NewCtrl.ShowText = "";
                                    NewCtrl.ReturnID = "";
                                    N_Edit.Text = "";
                                };

                            }
                            else if (XmlRs.Length == 2)
                            {
                                // Both definition IDs are marked as built, so the partner's own
                                // turn in the sorted loop is skipped.
                                Ctrl_HaveAdd_List.Add(XmlRs[0][Ctrl_ID].ToString());
                                Ctrl_HaveAdd_List.Add(XmlRs[1][Ctrl_ID].ToString());

                                // A paired row has two label/edit halves, each in its own
                                // TableLayout, and has no enter buttons.
                                View NewView = this.LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Double_Layout, null);
                                TableLayout TableLayout1 = (TableLayout)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout1);
                                TableLayout TableLayout2 = (TableLayout)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout2);
                                TableRow L1 = (TableRow)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow1);
                                TableRow L2 = (TableRow)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow2);
                                TextView Text1 = (TextView)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Text1);
                                TextView Text2 = (TextView)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Text2);
                                EditText N_Edit1 = (EditText)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit1);
                                EditText N_Edit2 = (EditText)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit2);
                                Button BDel1 = (Button)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Del1);
                                Button BDel2 = (Button)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Del2);
                                Button BSelect1 = (Button)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select1);
                                Button BSelect2 = (Button)NewView.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select2);

                                BDel1.Visibility = ViewStates.Gone;
                                BDel2.Visibility = ViewStates.Gone;
                                BSelect1.Visibility = ViewStates.Gone;
                                BSelect2.Visibility = ViewStates.Gone;
                                N_Edit1.SetHintTextColor(HintTextColor);
                                N_Edit2.SetHintTextColor(HintTextColor);
                                N_Edit1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                N_Edit2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                N_Edit1.SetPadding(YYY_Width + 5, 0, 43, 0);
                                // The right-hand label is 40 narrower than a normal label, and its
                                // edit padding is reduced to match.
                                N_Edit2.SetPadding((YYY_Width - 40) + 5, 0, 43, 0);
                                N_Edit1.SetSingleLine(true);
                                N_Edit2.SetSingleLine(true);
                                N_Edit1.SetMinHeight(YYY_Hight);
                                N_Edit2.SetMinHeight(YYY_Hight);
                                Text1.LayoutParameters.Width = YYY_Width;
                                Text2.LayoutParameters.Width = YYY_Width - 40;
                                Text1.Text = XmlRs[0][Ctrl_Hint].ToString();
                                Text2.Text = XmlRs[1][Ctrl_Hint].ToString();
                                Text1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                Text2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                BSelect1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                BSelect2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                if (Convert.ToBoolean(XmlRs[0][Ctrl_BillIsShow]) || Convert.ToBoolean(XmlRs[1][Ctrl_BillIsShow]))
                                {
                                    // If both halves show, they sit side by side and colons
                                    // (full-width and ASCII) are removed from the right-hand
                                    // label. If only one half shows, it is stretched to full width
                                    // and the other is set to Gone. If neither shows, the view is
                                    // never added.
                                    if (Convert.ToBoolean(XmlRs[0][Ctrl_BillIsShow]) && Convert.ToBoolean(XmlRs[1][Ctrl_BillIsShow]))
                                    {
                                        New_D_Layout.AddView(NewView);
                                        Text2.Text = Text2.Text.Trim().Replace("：", "").Replace(":", "");
                                    }
                                    else if (Convert.ToBoolean(XmlRs[0][Ctrl_BillIsShow]))
                                    {
                                        New_D_Layout.AddView(NewView);
                                        TableLayout1.LayoutParameters.Width = -1;
                                        TableLayout2.Visibility = ViewStates.Gone;
                                    }
                                    else if (Convert.ToBoolean(XmlRs[1][Ctrl_BillIsShow]))
                                    {
                                        New_D_Layout.AddView(NewView);
                                        TableLayout2.LayoutParameters.Width = -1;
                                        TableLayout1.Visibility = ViewStates.Gone;
                                        // When only the right half shows, it gets back the normal
                                        // label width and padding used by single rows.
                                        N_Edit2.SetPadding(YYY_Width + 5, 0, 43, 0);
                                        Text2.LayoutParameters.Width = YYY_Width;
                                    }
                                }
                                // Each half takes its own consecutive tag, so a paired row uses
                                // two numbers, for example -102 and -103.
                                N_Edit1.Tag = -num_XML;
                                BSelect1.Tag = -num_XML;
                                num_XML++;
                                N_Edit2.Tag = -num_XML;
                                BSelect2.Tag = -num_XML;
                                num_XML++;
                                CtrlMessage NewCtrl_1 = new CtrlMessage();

                                //数据类型是证件明细
                                if (XmlRs[0]["Action"].ToString() == "证件明细" || XmlRs[0]["Action"].ToString() == "单据明细")
                                {
                                    // Same ID and ZTAI rules as single rows, applied to each half
                                    // separately; the ID rewrite also changes the shared DataSet
                                    // row.
                                    XmlRs[0]["DSK_DataColumnName"] = "ID";
                                }
                                if (XmlRs[0]["DSK_DataColumnName"].ToString().ToUpper() == "ZTAI")
                                {
                                    NewCtrl_1.CtrlType = "Button";
                                    NewCtrl_1.Is_U_Button = true;
                                }
                                else
                                {
                                    NewCtrl_1.CtrlType = XmlRs[0][Ctrl_DataColumnName].ToString();
                                }
                                NewCtrl_1.Ctrl_DataRow = XmlRs[0];
                                NewCtrl_1.DataType = XmlRs[0][Ctrl_DataType].ToString();
                                NewCtrl_1.ColumnType = XmlRs[0]["Action"].ToString();
                                NewCtrl_1.ShowText = "";
                                NewCtrl_1.ReturnID = "";
                                NewCtrl_1.CtrlName = N_Edit1;

                                this.D_CtrlList.Add(NewCtrl_1);

                                NewCtrl_1.Ctrl_Button_Del = BDel1;
                                NewCtrl_1.Ctrl_Button = BSelect1;
                                // A null enter button is passed, since paired rows have none.
                                this.Set_D_Ctrl_Edit(XmlRs[0], N_Edit1, Text1,null, BSelect1, ref NewCtrl_1);

                                CtrlMessage NewCtrl_2 = new CtrlMessage();
                                //数据类型是证件明细
                                if (XmlRs[1][Ctrl_Action].ToString() == "证件明细" || XmlRs[1][Ctrl_Action].ToString() == "单据明细")
                                {
                                    XmlRs[1][Ctrl_DataColumnName] = "ID";
                                }
                                if (XmlRs[1][Ctrl_DataColumnName].ToString().ToUpper() == "ZTAI")
                                {
                                    NewCtrl_2.CtrlType = "Button";
                                    NewCtrl_2.Is_U_Button = true;
                                }
                                else
                                {
                                    NewCtrl_2.CtrlType = XmlRs[1][Ctrl_DataColumnName].ToString();
                                }
                                NewCtrl_2.Ctrl_DataRow = XmlRs[1];
                                NewCtrl_2.DataType = XmlRs[1][Ctrl_DataType].ToString();
                                NewCtrl_2.ColumnType = XmlRs[1][Ctrl_Action].ToString();
                                NewCtrl_2.ShowText = "";
                                NewCtrl_2.ReturnID = "";
                                NewCtrl_2.CtrlName = N_Edit2;
                                this.D_CtrlList.Add(NewCtrl_2);

                                NewCtrl_2.Ctrl_Button_Del = BDel2;
                                NewCtrl_2.Ctrl_Button = BSelect2;
                                this.Set_D_Ctrl_Edit(XmlRs[1], N_Edit2, Text2,null, BSelect2, ref NewCtrl_2);

                                N_Edit1.FocusChange += this.New_Edit_FocusChange;
                                N_Edit2.FocusChange += this.New_Edit_FocusChange;

                                // Obj5 tells the left half ("是") from the right half ("否").
                                NewCtrl_1.Obj5 = "是";
                                NewCtrl_2.Obj5 = "否";

                                // Obj4 is "是" on both halves when one half is Gone. When both are
                                // visible, or neither row is shown, both store TableLayout1's
                                // width instead.
                                if (TableLayout1.Visibility == ViewStates.Gone || TableLayout2.Visibility == ViewStates.Gone)
                                {
                                    NewCtrl_1.Obj4 = "是";
                                    NewCtrl_2.Obj4 = "是";
                                }
                                else
                                {
                                    NewCtrl_1.Obj4 = TableLayout1.LayoutParameters.Width;
                                    NewCtrl_2.Obj4 = TableLayout1.LayoutParameters.Width;
                                }
                                // Each delete button clears only its own half's text, shown value
                                // and return ID.
                                BDel1.Click += (sender, e) =>
                                {
                                    NewCtrl_1.ShowText = "";
                                    NewCtrl_1.ReturnID = "";
                                    N_Edit1.Text = "";
                                };
                                BDel2.Click += (sender, e) =>
                                {
                                    NewCtrl_2.ShowText = "";
                                    NewCtrl_2.ReturnID = "";
                                    N_Edit2.Text = "";
                                };
                            }
                        }
                    }
                }
                //最后增加一行，用于扫箱号读证件条码的地方
                if (!isChangeGoodsMessage)
                {
                    // A final settlement-barcode row is added after all detail controls, except
                    // when goods details are being changed.
                    View NewView = this.LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                    TableRow tableRow_Number = (TableRow)NewView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView TextView_Number = (TextView)NewView.FindViewById(Resource.Id.Ctrl_Layout_Text);
                    EditText N_Edit_Number = (EditText)NewView.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                    Button BDel = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_Del);
                    Button BBtnEnter = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                    Button BSelect = (Button)NewView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                    BDel.Visibility = ViewStates.Gone;
                    N_Edit_Number.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_Edit_Number.SetPadding(YYY_Width + 5, 0, 43, 0);
                    N_Edit_Number.SetSingleLine(false);
                    // InputTypes.Null stops typed input, so the field is not edited by typing. It
                    // is kept in TextView_Check_Number for use elsewhere in the activity.
                    N_Edit_Number.InputType = Android.Text.InputTypes.Null;
                    N_Edit_Number.SetMinHeight(YYY_Hight);
                    TextView_Number.LayoutParameters.Width = YYY_Width;
                    TextView_Number.Text = string.Format("结算单条码");
                    TextView_Number.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    BBtnEnter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    BSelect.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    TextView_Number.SetTextColor(Color.Red);
                    N_Edit_Number.SetTextColor(Color.Red);
                    // Red label and text set this row apart from the detail fields. Its delete
                    // button stays hidden.
                    New_D_Layout.AddView(NewView);
                    //改成类成员
                    TextView_Check_Number = N_Edit_Number;
                    // The row's enter and select buttons are repurposed as the quote ("引用") and
                    // return ("返回") buttons and made visible, overriding the layout's defaults.
                    this.btnChecking = BBtnEnter;
                    this.Btn_Check_Remove = BSelect;
                    this.btnChecking.Text = "引用";//这个只有单据引用才看得到，所以可以这样写
                    this.btnChecking.Visibility = ViewStates.Visible;
                    this.Btn_Check_Remove.Visibility = ViewStates.Visible;
                    this.Btn_Check_Remove.Text = "返回";
                    // Handlers are attached to the newly inflated buttons, so each rebuild wires
                    // fresh views.
                    this.btnChecking.Click += this.btn_check_Click;
                    this.Btn_Check_Remove.Click += this.btn_CheckRemove_Click;
                    N_Edit_Number.FocusChange += this.New_Edit_FocusChange;
                }
            }
            catch (Exception ex)
            {

                // BillName may be null here, so an empty string is passed in its place.
                FunctionSet.MessgeError(this, ex, "", "Fill_Ctrl_D", this.BillName ?? "", true);
            }
        }
    }
}
