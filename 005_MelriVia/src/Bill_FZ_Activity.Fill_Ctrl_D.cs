/*
 * Builds the detail-entry area of the bill screen from configuration rows. The rows in D_CtrlRows
 * are sorted by RowOrder, and each column is looked up in the BILL_XMLINFO_DTL table of
 * DataSet_XML_Message. Each definition becomes either a single labelled edit row or a paired row
 * holding two edits, and every control is recorded in D_CtrlList as a CtrlMessage whose per-field
 * setup is finished by Set_D_Ctrl_Edit. Barcode columns reuse the existing EText_Barcode field
 * instead of inflating a view. In image mode, some visible controls are grouped beside a goods
 * image. Unless the caller is only changing goods details, a red count row with "+" and "删除"
 * buttons is appended at the end.
 */
using System.Collections.Generic;
using System;
using System.Data;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Views.InputMethods;
using System.Linq;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables.CommonVariable;
using static FentaRix.Global_Variables.FunctionSet;
using Android.Runtime;
using Java.Lang;
using Math = System.Math;
using Exception = System.Exception;
using XH_Bill;
using FentaRix;
using MelriVia;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// Rebuilds New_D_Layout from scratch on every call, so it can be called again to refresh
        /// the detail area. All the work runs inside one try block, so an exception stops the build
        /// part way and leaves whatever views were already added.
        /// </summary>
        protected virtual void Fill_Ctrl_D(ref LinearLayout New_D_Layout, bool isChangeGoodsMessage)
        {
            try
            {
                // The layout and D_CtrlList are emptied together so the list only ever describes
                // controls created by this pass. Without this, a repeated call would leave
                // duplicate views and stale CtrlMessage entries.
                New_D_Layout.RemoveAllViews();
                D_CtrlList.Clear();
                // Label width and row height grow with the global text size before conversion to
                // device units. For example, SetLabel_Width 100 with System_TextSize 2 passes 108
                // to GetAndroid_Width.
                int Ctrl_Width = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                int Ctrl_Height = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);
                // Each created edit gets the tag -mNum, and mNum is then incremented. Tags
                // therefore run -100, -101, -102 … in build order, and every control in one pass
                // has a distinct negative tag.
                int mNum = 100;
                TableLayout tableLayout = null;
                TableRow tableRow1 = null;
                LinearLayout linearLayout1 = null;
                // Reset so that, when image mode is off, no image view from an earlier build
                // remains referenced.
                Image_ImageView = null;
                // Count_V_In becomes 1 once the first visible single control has been placed.
                // Count_Image_In counts how many controls have been put beside the image, to a
                // maximum of three.
                int Count_Image_In = 0, Count_V_In = 0;

                // Image mode builds a one-row table: a vertical LinearLayout for the controls in
                // column 0 and the image in column 1, with column 1 stretchable. The table is only
                // attached later, when the second visible control is placed.
                if (IsDCtrl_ShowImage)
                {
                    tableLayout = new TableLayout(this);
                    tableRow1 = new TableRow(this);
                    linearLayout1 = new LinearLayout(this);
                    Image_ImageView = new ImageView(this);
                    tableLayout.AddView(tableRow1);
                    tableRow1.AddView(linearLayout1);
                    tableRow1.AddView(Image_ImageView);
                    linearLayout1.Orientation = Orientation.Vertical;
                    tableLayout.SetColumnStretchable(1, true);
                    Image_ImageView.Tag = "";
                    Image_ImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                    Image_ImageView.Click += ShowGoodsImage;
                }
                //------------------------------------
                List<string> ColumnList = new List<string>();
                // Two parallel arrays, one entry per configuration row, holding each row's display
                // order and its column id.
                int[] Ctrl_Order = new int[D_CtrlRows.Length];
                int[] Ctrl_ColumnOrder = new int[D_CtrlRows.Length];
                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    Ctrl_Order[i] = Convert.ToInt32(D_CtrlRows[i]["RowOrder"]);
                    Ctrl_ColumnOrder[i] = Convert.ToInt32(D_CtrlRows[i]["ColumnId"]);
                }
                // Bubble sort by RowOrder that swaps ColumnId in lockstep, so each order stays
                // paired with its column. For example, orders [30,10,20] with ids [7,8,9] become
                // [10,20,30] with [8,9,7]. Because only strictly greater values are swapped, rows
                // with equal RowOrder keep their original relative order.
                for (int i = 0; i < Ctrl_Order.Length - 1; i++)

                    for (int j = 0; j < Ctrl_Order.Length - 1 - i; j++)

                    {

                        if (Ctrl_Order[j] > Ctrl_Order[j + 1])

                        {

                            int temp = Ctrl_Order[j];

                            Ctrl_Order[j] = Ctrl_Order[j + 1];

                            Ctrl_Order[j + 1] = temp;//交换

                            temp = Ctrl_ColumnOrder[j];
                            Ctrl_ColumnOrder[j] = Ctrl_ColumnOrder[j + 1];
                            Ctrl_ColumnOrder[j + 1] = temp;
                        }
                    }
                // For each column id in sorted order, a linear search finds the first
                // configuration row with that id. Ids that are not found, rows with a blank
                // UITYPE, and ids already emitted are skipped. A paired row adds both of its ids
                // to ColumnList, so the partner is skipped when its own turn comes.
                for (int j = 0; j < Ctrl_ColumnOrder.Length; j++)
                {
                    int index = -1;
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        if (Convert.ToInt32(D_CtrlRows[i]["ColumnId"]) == Ctrl_ColumnOrder[j])
                        {
                            index = i;
                            break;
                        }
                    }
                    if (index == -1)
                        continue;
                    if (D_CtrlRows[index]["UITYPE"].ToString().Trim() == "")
                        continue;
                    string ColumnOrder = D_CtrlRows[index]["ColumnId"].ToString();
                    if (ColumnList.Contains(ColumnOrder))
                        continue;
                    try
                    {
                        // When the user privilege hides prices, any row whose ColumnNameCN value
                        // contains one of these substrings has IsShowCtrl set to false on the
                        // D_CtrlRows row. Any exception here is swallowed, and the build
                        // continues.
                        if (User_Privilege.IsNotShowPrice)
                        {
                            if (D_CtrlRows[index][ColumnNameCN].ToString().Contains("PRICE")
                            || D_CtrlRows[index][ColumnNameCN].ToString().Contains("AMOUNT")
                            || D_CtrlRows[index][ColumnNameCN].ToString().Contains("TAX")
                            || D_CtrlRows[index][ColumnNameCN].ToString().Contains("META_DECIMAL")
                            || D_CtrlRows[index][ColumnNameCN].ToString().Contains("_CNT")
                            || D_CtrlRows[index][ColumnNameCN].ToString().Contains("QTY"))
                                D_CtrlRows[index]["IsShowCtrl"] = false;
                        }
                    }
                    catch
                    {

                    }
                    // In image mode the lookup is always by column id, so every definition is laid
                    // out as a single row. Otherwise the lookup is by RowOrder, and two
                    // definitions sharing an order are laid out as one paired row.
                    DataRow[] Row_Message = null;
                    if (IsDCtrl_ShowImage)
                    {
                        Row_Message = CommonVariable.DataSet_XML_Message.Tables["BILL_XMLINFO_DTL"].Select($"columnid ='{ColumnOrder}' and xmlid ={Bill_XMLID}");
                    }
                    else
                    {
                        string CtrlOrder_ = D_CtrlRows[index]["RowOrder"].ToString();
                        Row_Message = CommonVariable.DataSet_XML_Message.Tables["BILL_XMLINFO_DTL"].Select($"RowOrder ={CtrlOrder_} and xmlid ={Bill_XMLID}");
                        // When exactly two definitions share a RowOrder but only one of them is
                        // visible, the lookup falls back to column id. The visible one then gets a
                        // full single row, and the hidden one is handled alone in its own
                        // iteration. If three or more definitions share an order, neither branch
                        // below runs and nothing is built for that entry.
                        if (Row_Message.Length == 2)
                        {
                            if (Convert.ToBoolean(Row_Message[0]["IsShowCtrl"]) && !Convert.ToBoolean(Row_Message[1]["IsShowCtrl"])
                            || !Convert.ToBoolean(Row_Message[0]["IsShowCtrl"]) && Convert.ToBoolean(Row_Message[1]["IsShowCtrl"]))
                                Row_Message = CommonVariable.DataSet_XML_Message.Tables["BILL_XMLINFO_DTL"].Select($"columnid ='{ColumnOrder}' and xmlid ={Bill_XMLID}");
                        }
                    }
                    // Single-row case: one definition becomes one inflated New_Ctrl_Layout row,
                    // unless it is a barcode column.
                    if (Row_Message.Length == 1)
                    {
                        CtrlMessage NewCtrl = new CtrlMessage();
                        string ColumnName = Row_Message[0]["ColumnId"].ToString();
                        ColumnList.Add(ColumnName);
                        // LIST_SEARCH and LOV columns are forced to UITYPE EDIT. The change is
                        // written into the DataRow itself, so it persists in DataSet_XML_Message
                        // after this call.
                        if (Row_Message[0]["COLUMNTYPE"].ToString() == "LIST_SEARCH" || Row_Message[0]["COLUMNTYPE"].ToString() == "LOV")
                        {
                            Row_Message[0]["UITYPE"] = "EDIT";
                        }

                        // The UITYPE comparison ignores case, so "button", "Button" and "BUTTON"
                        // all map to the IS_U_BUTTON type.
                        if (Row_Message[0]["UITYPE"].ToString().ToUpper() == "Button".ToUpper())
                        {
                            NewCtrl.CtrlType = "IS_U_BUTTON";
                            NewCtrl.Is_U_Button = true;
                        }
                        else
                            NewCtrl.CtrlType = Row_Message[0]["UITYPE"].ToString();
                        NewCtrl.Ctrl_DataRow = Row_Message[0];
                        NewCtrl.DataType = Row_Message[0]["DataType"].ToString();
                        NewCtrl.ColumnType = Row_Message[0]["COLUMNTYPE"].ToString();
                        NewCtrl.ShowText = "";
                        NewCtrl.ReturnID = "";
                        // Obj5 is "False" for controls built in a single row; paired controls set
                        // it to "True" further down.
                        NewCtrl.Obj5 = "False";
                        // A Barcode UITYPE is only redirected to EText_Barcode when its COLUMNTYPE
                        // is BARCODE or B_BARCODE. A Barcode UITYPE with any other column type
                        // falls through and becomes an ordinary edit row.
                        if (Row_Message[0]["UITYPE"].ToString().ToUpper() == "Barcode".ToUpper())
                        {
                            if (NewCtrl.ColumnType == "BARCODE"
                                || NewCtrl.ColumnType == "B_BARCODE")
                            {
                                // The shared barcode edit takes the next tag and is stored both in
                                // Ctrl_D_BarCode and in D_CtrlList. SetOnKeyListener installs a
                                // new listener each build, so key-up handling goes to
                                // BarCode_KeyUpEvent through that one listener.
                                EText_Barcode.Tag = -mNum;
                                NewCtrl.CtrlName = EText_Barcode;
                                EText_Barcode.SetSingleLine(true);
                                EditTextKeyListener onKeyListener = new EditTextKeyListener();
                                onKeyListener.KeyUpEvent += BarCode_KeyUpEvent;
                                EText_Barcode.SetOnKeyListener(onKeyListener);
                                EText_Barcode.SetTextColor(Color.Blue);
                                Ctrl_D_BarCode = NewCtrl;
                                D_CtrlList.Add(NewCtrl);
                                mNum++;
                                try
                                {
                                    // UseCodeFilter is true only when the stored login setting
                                    // reads exactly "True". A DEFAULT_VALUE such as "CODE/M" sets
                                    // CodeColumnName to "CODE" and selectedSizeName to "M". A
                                    // value without a slash becomes CodeColumnName, and
                                    // selectedSizeName becomes "全部". An empty value leaves both
                                    // fields as they were.
                                    UseCodeFilter = FunctionSet.ReadLoginSetValue(this, BillName + "料号定义[海关备案]", "").ToString() == "True";
                                    string WH = NewCtrl.Ctrl_DataRow["DEFAULT_VALUE"].ToString();
                                    if (WH != "")
                                    {
                                        if (WH.Contains("/"))
                                        {
                                            CodeColumnName = WH.Split('/')[0].ToString();
                                            selectedSizeName = WH.Split('/')[1].ToString();
                                        }
                                        else
                                        {
                                            CodeColumnName = WH;
                                            selectedSizeName = "全部";
                                        }
                                    }
                                    // The hint and the detail title show selectedSizeName only
                                    // when the filter is on. Any failure in this block is
                                    // swallowed, so barcode setup is never aborted by it.
                                    if (UseCodeFilter)
                                    {
                                        EText_Barcode.Hint = "海关备案料号:" + selectedSizeName;
                                        detailTitleText.Text = selectedSizeName + " N/M:";
                                    }
                                }
                                catch
                                {

                                }
                                // Skips the layout inflation below, because the barcode edit
                                // already lives elsewhere on the screen.
                                continue;
                            }
                        }
                        // The control is added to D_CtrlList before its visibility is checked. A
                        // hidden control is therefore still listed and configured, but its view is
                        // never attached to a parent.
                        D_CtrlList.Add(NewCtrl);
                        View view = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                        TableRow TableRow1 = (TableRow)view.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView Text = (TextView)view.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText N_Edit = (EditText)view.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button Button_Del = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button Button_OK = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        Button Button_Select = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                        // All three row buttons start hidden; Set_D_Ctrl_Edit receives the enter
                        // and select buttons along with the edit.
                        Button_OK.Visibility = ViewStates.Gone;
                        Button_Select.Visibility = ViewStates.Gone;
                        Button_Del.Visibility = ViewStates.Gone;
                        N_Edit.SetHintTextColor(HintTextColor);
                        N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        // The left padding of Ctrl_Width + 5 matches the label width set a few
                        // lines below, keeping the typed text clear of the label area.
                        N_Edit.SetPadding(Ctrl_Width + 5, 0, 43, 0);
                        N_Edit.SetSingleLine(false);
                        N_Edit.SetMinHeight(Ctrl_Height);
                        Text.LayoutParameters.Width = Ctrl_Width;
                        Text.Text = Row_Message[0][ColumnNameCN].ToString();
                        Text.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        Button_OK.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        Button_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        // In image mode, the first visible control goes straight into New_D_Layout
                        // and sets Count_V_In. The next three go into the column beside the image,
                        // whose height is sized for three rows. Later ones return to New_D_Layout.
                        // With visible controls V1 to V6, V1 comes first, then the image table
                        // holding V2 to V4, then V5 and V6.
                        if (Convert.ToBoolean(Row_Message[0]["IsShowCtrl"]))
                        {
                            if (IsDCtrl_ShowImage && Count_V_In == 1)
                            {
                                if (Count_Image_In == 0)
                                {
                                    New_D_Layout.AddView(tableLayout);
                                    tableLayout.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                    tableLayout.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                                    linearLayout1.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                                    Image_ImageView.LayoutParameters.Height = (Ctrl_Height + 3) * 3;
                                }
                                if (Count_Image_In < 3)
                                {
                                    Count_Image_In = Count_Image_In + 1;
                                    linearLayout1.AddView(view);
                                    view.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350);
                                    // Obj6 "True" marks a control that sits in the column beside
                                    // the image.
                                    NewCtrl.Obj6 = "True";

                                }
                                else
                                    New_D_Layout.AddView(view);
                            }
                            else
                            {
                                Count_V_In = 1;
                                New_D_Layout.AddView(view);
                            }

                        }
                        // The edit, enter and select buttons share one tag, so a handler can match
                        // any of them to the same field.
                        N_Edit.Tag = -mNum;
                        Button_OK.Tag = -mNum;
                        Button_Select.Tag = -mNum;
                        NewCtrl.CtrlName = N_Edit;
                        NewCtrl.Ctrl_Button_Del = Button_Del;
                        NewCtrl.Ctrl_Button = Button_Select;
                        NewCtrl.Ctrl_Button_Enter = Button_OK;
                        // Called only after NewCtrl already holds its edit and buttons, so the
                        // setup routine sees the complete control. NewCtrl is passed by ref.
                        Set_D_Ctrl_Edit(Row_Message[0], N_Edit, Text, Button_OK, Button_Select, ref NewCtrl);
                        mNum++;
                        N_Edit.FocusChange += New_Edit_FocusChange;
                        // Deleting detaches the row from whichever parent it ended up in; the
                        // null-conditional covers a hidden row that was never attached. The
                        // control is removed from D_CtrlList, the goods count is refreshed only
                        // outside image mode, and ChangeGoodsMessage receives the button's
                        // position.
                        Button_Del.Click += (sender, e) =>
                        {
                            (view.Parent as ViewGroup)?.RemoveView(view);
                            D_CtrlList.Remove(NewCtrl);
                            if (!IsDCtrl_ShowImage)
                                UpdateGoodsCountText();
                            ChangeGoodsMessage(false, (sender as View).GetX(), (sender as View).GetY());
                        };
                    }
                    else if (Row_Message.Length == 2)
                    {
                        string ColumnOrder1 = Row_Message[0]["ColumnId"].ToString();
                        string ColumnOrder2 = Row_Message[1]["ColumnId"].ToString();
                        ColumnList.Add(ColumnOrder1);
                        ColumnList.Add(ColumnOrder2);
                        View view = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Double_Layout, null);
                        TableLayout TableLayout1 = (TableLayout)view.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout1);
                        TableLayout TableLayout2 = (TableLayout)view.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout2);
                        TableRow TableRow1 = (TableRow)view.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow1);
                        TableRow TableRow2 = (TableRow)view.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow2);
                        TextView Text1 = (TextView)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Text1);
                        TextView Text2 = (TextView)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Text2);
                        EditText N_Edit1 = (EditText)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit1);
                        EditText N_Edit2 = (EditText)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit2);
                        Button Button_Del1 = (Button)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Del1);
                        Button Button_Del2 = (Button)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Del2);
                        Button Button_Select1 = (Button)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select1);
                        Button Button_Select2 = (Button)view.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select2);

                        Button_Del1.Visibility = ViewStates.Gone;
                        Button_Del2.Visibility = ViewStates.Gone;
                        Button_Select1.Visibility = ViewStates.Gone;
                        Button_Select2.Visibility = ViewStates.Gone;

                        N_Edit1.SetHintTextColor(HintTextColor);
                        N_Edit2.SetHintTextColor(HintTextColor);
                        N_Edit1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        N_Edit2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        N_Edit1.SetPadding(Ctrl_Width + 5, 0, 43, 0);
                        // The second half's label is 40 units narrower than the first, and its
                        // left padding is reduced by the same amount so the text still clears the
                        // label.
                        N_Edit2.SetPadding(Ctrl_Width - 40 + 5, 0, 43, 0);
                        N_Edit1.SetSingleLine(true);
                        N_Edit2.SetSingleLine(true);
                        N_Edit1.SetMinHeight(Ctrl_Height);
                        N_Edit2.SetMinHeight(Ctrl_Height);
                        Text1.LayoutParameters.Width = Ctrl_Width;
                        Text2.LayoutParameters.Width = Ctrl_Width - 40;
                        Text1.Text = Row_Message[0][ColumnNameCN].ToString();
                        Text2.Text = Row_Message[1][ColumnNameCN].ToString();
                        Text1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        Text2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        Button_Select1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        Button_Select2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                        // If both halves are visible they sit side by side, and the second label
                        // has "→" and "品名" stripped out. If only one is visible, that half is
                        // stretched to full width and the other is set to Gone. If neither is
                        // visible, the view is never attached.
                        if (Convert.ToBoolean(Row_Message[0]["IsShowCtrl"]) || Convert.ToBoolean(Row_Message[1]["IsShowCtrl"]))
                        {
                            if (Convert.ToBoolean(Row_Message[0]["IsShowCtrl"]) && Convert.ToBoolean(Row_Message[1]["IsShowCtrl"]))
                            {
                                New_D_Layout.AddView(view);
                                Text2.Text = Text2.Text.Trim().Replace("→", "").Replace("品名", "");
                            }
                            else if (Convert.ToBoolean(Row_Message[0]["IsShowCtrl"]))
                            {
                                New_D_Layout.AddView(view);
                                TableLayout1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                TableLayout2.Visibility = ViewStates.Gone;
                            }
                            else if (Convert.ToBoolean(Row_Message[1]["IsShowCtrl"]))
                            {
                                New_D_Layout.AddView(view);
                                TableLayout2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                TableLayout1.Visibility = ViewStates.Gone;
                                // When only the second half shows, its label width and padding are
                                // restored to the full Ctrl_Width used by single rows.
                                N_Edit2.SetPadding(Ctrl_Width + 5, 0, 43, 0);
                                Text2.LayoutParameters.Width = Ctrl_Width;
                            }
                        }
                        // The two edits take consecutive tags, for example -105 and -106, and each
                        // select button shares the tag of its edit.
                        N_Edit1.Tag = (-mNum);
                        Button_Select1.Tag = -mNum;
                        mNum++;
                        N_Edit2.Tag = (-mNum);
                        Button_Select2.Tag = -mNum;
                        mNum++;
                        CtrlMessage NewCtrl_1 = new CtrlMessage();
                        // The same LOV/LIST_SEARCH normalisation and Button mapping as in the
                        // single-row case is applied to each half separately.
                        if (Row_Message[0]["COLUMNTYPE"].ToString() == "LIST_SEARCH" || Row_Message[0]["COLUMNTYPE"].ToString() == "LOV")
                        {
                            Row_Message[0]["UITYPE"] = "EDIT";
                        }
                        if (Row_Message[0]["UITYPE"].ToString().ToUpper() == "Button".ToUpper())
                        {
                            NewCtrl_1.CtrlType = "IS_U_BUTTON";
                            NewCtrl_1.Is_U_Button = true;
                        }
                        else
                            NewCtrl_1.CtrlType = Row_Message[0]["UITYPE"].ToString();
                        NewCtrl_1.Ctrl_DataRow = Row_Message[0];
                        NewCtrl_1.DataType = Row_Message[0]["DataType"].ToString();
                        NewCtrl_1.ColumnType = Row_Message[0]["COLUMNTYPE"].ToString();
                        NewCtrl_1.ShowText = "";
                        NewCtrl_1.ReturnID = "";
                        NewCtrl_1.CtrlName = N_Edit1;
                        D_CtrlList.Add(NewCtrl_1);
                        NewCtrl_1.Ctrl_Button_Del = Button_Del1;
                        NewCtrl_1.Ctrl_Button = Button_Select1;
                        // null is passed for the enter button because the paired layout has none.
                        Set_D_Ctrl_Edit(Row_Message[0], N_Edit1, Text1, null, Button_Select1, ref NewCtrl_1);

                        CtrlMessage NewCtrl_2 = new CtrlMessage();
                        if (Row_Message[1]["COLUMNTYPE"].ToString() == "LIST_SEARCH" || Row_Message[1]["COLUMNTYPE"].ToString() == "LOV")
                        {
                            Row_Message[1]["UITYPE"] = "EDIT";
                        }
                        if (Row_Message[1]["UITYPE"].ToString().ToUpper() == "Button".ToUpper())
                        {
                            NewCtrl_2.CtrlType = "IS_U_BUTTON";
                            NewCtrl_2.Is_U_Button = true;
                        }
                        else
                            NewCtrl_2.CtrlType = Row_Message[1]["UITYPE"].ToString();
                        NewCtrl_2.Ctrl_DataRow = Row_Message[1];
                        NewCtrl_2.DataType = Row_Message[1]["DataType"].ToString();
                        NewCtrl_2.ColumnType = Row_Message[1]["COLUMNTYPE"].ToString();
                        NewCtrl_2.ShowText = "";
                        NewCtrl_2.ReturnID = "";
                        NewCtrl_2.CtrlName = N_Edit2;
                        D_CtrlList.Add(NewCtrl_2);
                        NewCtrl_2.Ctrl_Button_Del = Button_Del2;
                        NewCtrl_2.Ctrl_Button = Button_Select2;
                        Set_D_Ctrl_Edit(Row_Message[1], N_Edit2, Text2, null, Button_Select2, ref NewCtrl_2);
                        N_Edit1.FocusChange += New_Edit_FocusChange;
                        N_Edit2.FocusChange += New_Edit_FocusChange;
                        // Obj5 "True" marks controls built as a pair. Obj4 becomes "False" when
                        // one half is Gone; otherwise both controls store the first half's layout
                        // width. That includes the case where neither half is visible, since
                        // nothing was set to Gone then.
                        NewCtrl_1.Obj5 = "True";
                        NewCtrl_2.Obj5 = "True";
                        if (TableLayout1.Visibility == ViewStates.Gone || TableLayout2.Visibility == ViewStates.Gone)
                        {
                            NewCtrl_1.Obj4 = "False";
                            NewCtrl_2.Obj4 = "False";
                        }
                        else
                        {
                            NewCtrl_1.Obj4 = TableLayout1.LayoutParameters.Width;
                            NewCtrl_2.Obj4 = TableLayout1.LayoutParameters.Width;
                        }
                        // Deleting either half empties both table rows and removes both controls
                        // from D_CtrlList, so the pair is always removed together. control
                        // receives the clicked half's type and the button, then ChangeGoodsMessage
                        // gets the button's position.
                        Button_Del1.Click += (sender, e) =>
                        {
                            TableRow1.RemoveAllViews();
                            TableRow2.RemoveAllViews();
                            control(NewCtrl_1.CtrlType, (sender as View));
                            D_CtrlList.Remove(NewCtrl_1);
                            D_CtrlList.Remove(NewCtrl_2);
                            ChangeGoodsMessage(false, (sender as View).GetX(), (sender as View).GetY());
                        };
                        Button_Del2.Click += (sender, e) =>
                        {
                            TableRow1.RemoveAllViews();
                            TableRow2.RemoveAllViews();
                            control(NewCtrl_2.CtrlType, (sender as View));
                            D_CtrlList.Remove(NewCtrl_2);
                            D_CtrlList.Remove(NewCtrl_1);
                            ChangeGoodsMessage(false, (sender as View).GetX(), (sender as View).GetY());
                        };
                    }
                }
                // The count row is skipped when only goods details are being changed. It is always
                // the last row, built after every configured control.
                if (!isChangeGoodsMessage)
                {
                    View view = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                    TableRow Tablerow1 = (TableRow)view.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView Text = (TextView)view.FindViewById(Resource.Id.Ctrl_Layout_Text);
                    EditText N_Edit = (EditText)view.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                    Button Button_Del = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_Del);
                    Button Button_OK = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                    Button Button_Select = (Button)view.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                    Button_Del.Visibility = ViewStates.Gone;
                    N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_Edit.SetPadding(Ctrl_Width + 5, 0, 43, 0);
                    N_Edit.SetSingleLine(false);
                    // InputType Null keeps the soft keyboard from appearing, so the count is not
                    // typed in directly from the keyboard.
                    N_Edit.InputType = Android.Text.InputTypes.Null;//不弹出输入法
                    N_Edit.SetMinHeight(Ctrl_Height);
                    Text.LayoutParameters.Width = Ctrl_Width;
                    Text.Text = "物料件数";
                    Text.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    Button_OK.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    Button_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    Text.SetTextColor(Color.Red);
                    N_Edit.SetTextColor(Color.Red);
                    New_D_Layout.AddView(view);
                    // These fields keep references to the count row so other handlers can reach
                    // it. Because the views are new on each build, the Click and FocusChange
                    // subscriptions are attached once per fresh view.
                    extraTextView = N_Edit;
                    secondaryButton = Button_OK;
                    tertiaryButton = Button_Select;
                    (secondaryButton as Button).Text = "+";
                    secondaryButton.Visibility = ViewStates.Visible;
                    tertiaryButton.Visibility = ViewStates.Visible;
                    (tertiaryButton as Button).Text = "删除";
                    // The "+" button runs Add_Goods_Enter_Click, and the second button runs
                    // ResetBarcodeInput.
                    secondaryButton.Click += Add_Goods_Enter_Click;
                    tertiaryButton.Click += ResetBarcodeInput;
                    N_Edit.FocusChange += AddCtrl_FocusChange;
                }
            }
            catch (Exception er)
            {
                // Any exception ends the build where it occurred and is reported through
                // MessgeError. An empty string is passed when BillName is null.
                FunctionSet.MessgeError(this, er, "", "明细界面生成失败", BillName ?? "", true);
            }
        }
    }
}
