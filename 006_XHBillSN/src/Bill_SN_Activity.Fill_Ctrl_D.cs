/*
 * Rebuilds the detail-entry area of a bill screen from the rows in D_CtrlRows, emptying
 * New_D_Layout and D_CtrlList first. Field rows are ordered by their Cell_Col value. Each field's
 * settings come from the XH_Bill_Message_OrderField table. Fields that share a column become a
 * two-field row. Barcode or batch fields are bound to the shared EText_Barcode. Every other field
 * gets an inflated single-field row. Each built field is described by a CtrlMessage added to
 * D_CtrlList and configured by Set_D_Ctrl_Edit, and hidden fields are built too but not attached.
 * An optional picture panel and a trailing add-goods row are also built, and any exception is
 * reported through FunctionSet.MessgeError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Color = Android.Graphics.Color;
using Exception = System.Exception;
using File = Java.IO.File;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        //填充明细表标题控件
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Fill_Ctrl_D(ref LinearLayout New_D_Layout, bool isChangeGoodsMessage)
        {
            try
            {
                // The layout and D_CtrlList are rebuilt from scratch on every call, so their
                // contents always reflect only this pass; entries go into D_CtrlList in the same
                // order the fields are processed below.
                New_D_Layout.RemoveAllViews();
                D_CtrlList.Clear();
                // w is the label width and h the minimum edit height, both grown by four times the
                // system text size and then converted by FunctionSet for the device; every row
                // below uses them for label widths, edit padding and heights.
                int w = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                int h = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);
                // Each edit gets the tag -id, and id rises by one per field built, so tags run
                // -100, -101 and so on in build order. A two-field row uses two consecutive
                // values.
                int id = 100;

                TableLayout tableLayout5 = null;
                TableRow tableRow7 = null;
                LinearLayout linearLayout20 = null;
                // Image_ImageView is reset here, so when IsDCtrl_ShowImage is false it stays null
                // after this method.
                Image_ImageView = null;
                int num1 = 0;
                int num2 = 0;
                // In picture mode, a one-row table holds a vertical column for up to three fields
                // on the left and the image on the right. Column 1, the image, is stretchable so
                // it takes the remaining width. It is only attached to New_D_Layout once the
                // second visible field appears.
                if (IsDCtrl_ShowImage)
                {
                    tableLayout5 = new TableLayout(this);
                    tableRow7 = new TableRow(this);
                    linearLayout20 = new LinearLayout(this);
                    Image_ImageView = new ImageView(this);
                    tableLayout5.AddView(tableRow7);
                    tableRow7.AddView(linearLayout20);
                    tableRow7.AddView(Image_ImageView);
                    linearLayout20.Orientation = Orientation.Vertical;
                    tableLayout5.SetColumnStretchable(1, true);
                    Image_ImageView.Tag = "";
                    Image_ImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                    Image_ImageView.Click += ShowBarcodeImage;
                }

                // list holds the orderField values already placed, so the partner of a two-field
                // row is not built a second time when its own turn comes in the loop.
                List<string> list = new List<string>();
                // colmun and showRow are parallel arrays: position ia holds the Cell_Col and
                // orderField of D_CtrlRows[ia].
                int[] colmun = new int[D_CtrlRows.Length];
                int[] showRow = new int[D_CtrlRows.Length];

                for (int ia = 0; ia < D_CtrlRows.Length; ia++)
                {
                    colmun[ia] = Convert.ToInt32(D_CtrlRows[ia]["Cell_Col"]);
                    showRow[ia] = Convert.ToInt32(D_CtrlRows[ia]["orderField"]);
                }

                // Sorts the columns ascending and swaps showRow in step so each orderField stays
                // with its column. Swaps happen only on strictly greater values, so fields in the
                // same column keep their original order. Example: Cell_Col [3,1,3] with orderField
                // [10,11,12] becomes [1,3,3] and [11,10,12].
                for (int i = 0; i < colmun.Length - 1; i++)  //进行冒泡排序
                {
                    for (int j = 0; j < colmun.Length - 1 - i; j++)
                    {
                        if (colmun[j] > colmun[j + 1])
                        {
                            int index = colmun[j];
                            colmun[j] = colmun[j + 1];
                            colmun[j + 1] = index;
                            index = showRow[j];
                            showRow[j] = showRow[j + 1];
                            showRow[j + 1] = index;
                        }
                    }
                }

                // Fields are visited in sorted column order, and each orderField is mapped back to
                // its DataRow.
                for (int i = 0; i < showRow.Length; i++)
                {
                    int index = -1;
                    // Takes the first row whose orderField matches; if no row matches, index stays
                    // -1 and the field is skipped.
                    for (int j = 0; j < D_CtrlRows.Length; j++)
                    {
                        if (Convert.ToInt32(D_CtrlRows[j]["orderField"]) == showRow[i])
                        {
                            index = j;
                            break;
                        }
                    }
                    if (index != -1)
                    {
                        // Rows with a blank CtrlType produce no control, and rows already placed
                        // as half of a pair are skipped.
                        if (D_CtrlRows[index]["CtrlType"].ToString().Trim() != "")
                        {
                            string orderField = D_CtrlRows[index]["orderField"].ToString();
                            if (!list.Contains(orderField))
                            {
                                try
                                {
                                    // When the user may not see prices, any field whose caption
                                    // contains one of these price-related words or the stored
                                    // resource string is marked not to show. Errors here are
                                    // swallowed, so building continues.
                                    if (User_Privilege.IsNotShowPrice)
                                    {
                                        if (D_CtrlRows[index]["CtrlText"].ToString().Contains("单价") || D_CtrlRows[index]["CtrlText"].ToString().Contains("金额")
                                                                                                      || D_CtrlRows[index]["CtrlText"].ToString().Contains("比率") || D_CtrlRows[index]["CtrlText"].ToString().Contains("折扣") || D_CtrlRows[index]["CtrlText"].ToString().Contains("税")
                                                                                                      || D_CtrlRows[index]["CtrlText"].ToString().Contains(Licensing.Core.ResourceStrings.ReadStoredString(9412)))
                                        {
                                            D_CtrlRows[index]["AllowShow"] = false;
                                        }
                                    }
                                }
                                catch
                                {
                                }

                                DataRow[] rows;
                                // In picture mode each field is looked up alone by orderField.
                                // Otherwise all fields sharing this Cell_Col for the current bill
                                // are fetched, so two rows there become a two-field row.
                                if (IsDCtrl_ShowImage)
                                {
                                    rows = CommonVariable.DataSet_XML_Message.Tables["XH_Bill_Message_OrderField"].Select("orderField = '" + orderField + "' and XMLID = " + Bill_XMLID);
                                }
                                else
                                {
                                    string datacol = D_CtrlRows[index]["Cell_Col"].ToString();
                                    rows = CommonVariable.DataSet_XML_Message.Tables["XH_Bill_Message_OrderField"].Select("datacol = '" + datacol + "' and XMLID = " + Bill_XMLID);
                                    // If exactly one of the two fields sharing the column is
                                    // visible, the lookup is repeated by orderField alone. The
                                    // visible field is then laid out as a single full-width row
                                    // instead of a half-empty pair.
                                    if (rows.Length == 2)
                                    {
                                        if ((Convert.ToBoolean(rows[0]["AllowShow"]) && !Convert.ToBoolean(rows[1]["AllowShow"])) || (!Convert.ToBoolean(rows[0]["AllowShow"]) && Convert.ToBoolean(rows[1]["AllowShow"])))
                                        {
                                            rows = CommonVariable.DataSet_XML_Message.Tables["XH_Bill_Message_OrderField"].Select("orderField = '" + orderField + "' and XMLID = " + Bill_XMLID);
                                        }
                                    }
                                }

                                // A lookup returning no rows or more than two builds nothing, and
                                // the orderField is not added to list.
                                if (rows.Length == 1)
                                {
                                    ControlHolder controlHolder = new ControlHolder();
                                    string orderField2 = rows[0]["orderField"].ToString();
                                    // Recorded as placed before any build step, so a later
                                    // exception or the barcode branch's continue does not cause it
                                    // to be revisited.
                                    list.Add(orderField2);
                                    controlHolder.NewCtrl = new CtrlMessage();
                                    // Barcode and batch columns are forced to an edit box by
                                    // changing the shared DataRow itself, so later readers of this
                                    // row also see Edit.
                                    if (rows[0]["ColumnType"].ToString() == "条码" || rows[0]["ColumnType"].ToString() == "批次")
                                    {
                                        rows[0]["CtrlType"] = "Edit";
                                    }
                                    // CtrlType U is turned into a Button with Is_U_Button set; any
                                    // other value is copied as is, with the comparison ignoring
                                    // case.
                                    if (rows[0]["CtrlType"].ToString().ToUpper() == "U".ToUpper())
                                    {
                                        controlHolder.NewCtrl.CtrlType = "Button";
                                        controlHolder.NewCtrl.Is_U_Button = true;
                                    }
                                    else
                                    {
                                        controlHolder.NewCtrl.CtrlType = rows[0]["CtrlType"].ToString();
                                    }
                                    controlHolder.NewCtrl.Ctrl_DataRow = rows[0];
                                    controlHolder.NewCtrl.DataType = rows[0]["DataType"].ToString();
                                    controlHolder.NewCtrl.ColumnType = rows[0]["ColumnType"].ToString();
                                    controlHolder.NewCtrl.ShowText = "";
                                    controlHolder.NewCtrl.ReturnID = "";
                                    controlHolder.NewCtrl.Obj5 = "";
                                    // A barcode or batch edit reuses the existing EText_Barcode
                                    // rather than inflating a row. It is stored as Ctrl_D_BarCode,
                                    // and it is not added to New_D_Layout here.
                                    if (rows[0]["CtrlType"].ToString().ToUpper() == "Edit".ToUpper())
                                    {
                                        if (controlHolder.NewCtrl.ColumnType == "条码" || controlHolder.NewCtrl.ColumnType == "批次")
                                        {
                                            EText_Barcode.Tag = -id;
                                            controlHolder.NewCtrl.CtrlName = EText_Barcode;
                                            EText_Barcode.SetSingleLine(true);
                                            var myKeyListener = new EditTextKeyListener();
                                            myKeyListener.KeyUpEvent += BarCode_KeyUpEvent;
                                            // SetOnKeyListener replaces any previous listener, so
                                            // calling this method again does not stack key
                                            // handlers on the reused EText_Barcode.
                                            EText_Barcode.SetOnKeyListener(myKeyListener);
                                            EText_Barcode.SetTextColor(Color.Blue);
                                            Ctrl_D_BarCode = controlHolder.NewCtrl;
                                            D_CtrlList.Add(controlHolder.NewCtrl);
                                            id++;
                                            try
                                            {
                                                // isInitialized is true only when the saved login
                                                // setting BillName_IsAutoLo is exactly "1".
                                                isInitialized = FunctionSet.ReadLoginSetValue(this, BillName + "_IsAutoLo", "").ToString() == "1";
                                                string ocontent = controlHolder.NewCtrl.Ctrl_DataRow["ExaSql"].ToString();
                                                if (ocontent != "")
                                                {
                                                    // When the ExaSql text carries the auto-load marker,
                                                    // the part before the first '/' goes to ExtraInfo
                                                    // and the part after it goes to ExtraValue. If
                                                    // ExaSql is empty, both keep whatever values they
                                                    // held before.
                                                    if (ocontent.Contains("{开单仓库自动加载,"))
                                                    {
                                                        ExtraInfo = ocontent.Split('/')[0].ToString();
                                                        ExtraValue = ocontent.Split('/')[1].ToString();
                                                    }
                                                    else
                                                    {
                                                        ExtraInfo = ocontent;
                                                        ExtraValue = "";
                                                    }
                                                }
                                                // The hint and status text for the stock-account
                                                // setting are applied after the auto-load ones, so
                                                // when both settings are "1" the stock-account text
                                                // is what remains.
                                                if (isInitialized)
                                                {
                                                    EText_Barcode.Hint = Licensing.Core.ResourceStrings.ReadStoredString(3292) + ExtraValue;
                                                    detailText.Text = ExtraValue + " [自动加载warehouse";
                                                }
                                                if (FunctionSet.ReadLoginSetValue(this, BillName + "_IsAutoLo_STOCK_ALLQTY", "").ToString() == "1")
                                                {
                                                    EText_Barcode.Hint = "<专项保修帐库存>";
                                                    detailText.Text = "[自动加载,保修帐库存]";
                                                }
                                                // Both the normal path and any exception move on to
                                                // the next field, so the barcode field never reaches
                                                // the generic row building below.
                                                continue;
                                            }
                                            catch
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    // The generic single-field row: its CtrlMessage goes into
                                    // D_CtrlList before the view is inflated, so fields that are
                                    // not shown still get an entry.
                                    SingleEditHolder singleEditHolder = new SingleEditHolder();
                                    singleEditHolder.ControlHolder = controlHolder;
                                    D_CtrlList.Add(singleEditHolder.ControlHolder.NewCtrl);
                                    View view = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                                    TableRow tableRow = view.FindViewById<TableRow>(Resource.Id.Ctrl_Layout_tableRow1);
                                    TextView textView = view.FindViewById<TextView>(Resource.Id.Ctrl_Layout_Text);
                                    singleEditHolder.N_Edit = view.FindViewById<EditText>(Resource.Id.Ctrl_Layout_Edit);
                                    Button button_Del = view.FindViewById<Button>(Resource.Id.Ctrl_Layout_Del);
                                    Button button_Enter = view.FindViewById<Button>(Resource.Id.Ctrl_Layout_BtnEnter);
                                    Button button = view.FindViewById<Button>(Resource.Id.Ctrl_Layout_Btn_Select);
                                    button_Enter.Visibility = ViewStates.Gone;
                                    button.Visibility = ViewStates.Gone;
                                    button_Del.Visibility = ViewStates.Gone;
                                    singleEditHolder.N_Edit.SetHintTextColor(HintTextColor);
                                    singleEditHolder.N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    // The left padding of w+5 lines the edit text up just past the
                                    // label, whose width is set to w below; the right 43 is kept
                                    // fixed.
                                    singleEditHolder.N_Edit.SetPadding(w + 5, 0, 43, 0);
                                    singleEditHolder.N_Edit.SetSingleLine(false);
                                    singleEditHolder.N_Edit.SetMinHeight(h);
                                    textView.LayoutParameters.Width = w;
                                    textView.Text = rows[0]["CtrlText"].ToString();
                                    textView.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    button_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    button.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    // Only visible fields are attached; a hidden field's row is
                                    // still fully configured and wired but never added to
                                    // New_D_Layout.
                                    if (Convert.ToBoolean(rows[0]["AllowShow"]))
                                    {
                                        // num2 becomes 1 after the first visible field. In picture
                                        // mode, therefore, the first visible field sits above the
                                        // picture table, the next three sit beside the image, and
                                        // the rest follow below it.
                                        if (IsDCtrl_ShowImage && num2 == 1)
                                        {
                                            if (num1 == 0)
                                            {
                                                // The table's LayoutParameters exist only after
                                                // AddView, so it is attached before its width,
                                                // MATCH_PARENT (-1), and height, WRAP_CONTENT (-2),
                                                // are set. The image height (h+3)*3 leaves room for
                                                // three rows, for example 309 when h is 100.
                                                New_D_Layout.AddView(tableLayout5);
                                                tableLayout5.LayoutParameters.Width = -1;
                                                tableLayout5.LayoutParameters.Height = -2;
                                                linearLayout20.LayoutParameters.Height = -2;
                                                Image_ImageView.LayoutParameters.Height = (h + 3) * 3;
                                            }
                                            if (num1 < 3)
                                            {
                                                num1++;
                                                linearLayout20.AddView(view);
                                                // Set after AddView for the same reason; Obj6 = "1"
                                                // marks a field placed beside the image.
                                                view.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350);
                                                controlHolder.NewCtrl.Obj6 = "1";
                                            }
                                            else
                                            {
                                                New_D_Layout.AddView(view);
                                            }
                                        }
                                        else
                                        {
                                            num2 = 1;
                                            New_D_Layout.AddView(view);
                                        }
                                    }
                                    // The edit, enter button and select button share the same tag
                                    // -id, which ties any of them back to this field.
                                    singleEditHolder.N_Edit.Tag = -id;
                                    button_Enter.Tag = -id;
                                    button.Tag = -id;
                                    controlHolder.NewCtrl.CtrlName = singleEditHolder.N_Edit;
                                    controlHolder.NewCtrl.Ctrl_Button_Del = button_Del;
                                    controlHolder.NewCtrl.Ctrl_Button = button;
                                    controlHolder.NewCtrl.Ctrl_Button_Enter = button_Enter;
                                    // Set_D_Ctrl_Edit receives the CtrlMessage by ref after its
                                    // views are assigned, so it can read and update the buttons
                                    // and edit it was given.
                                    Set_D_Ctrl_Edit(rows[0], singleEditHolder.N_Edit, textView, button_Enter, button, ref controlHolder.NewCtrl);
                                    id++;
                                    singleEditHolder.N_Edit.FocusChange += New_Edit_FocusChange;
                                    // The delete button's click is bound to the holder, which
                                    // keeps a reference to this row's edit.
                                    button_Del.Click += singleEditHolder.ClearField;
                                }
                                else if (rows.Length == 2)
                                {
                                    // Both halves are recorded as placed, so when the loop reaches
                                    // the partner's orderField it is skipped.
                                    string orderField3 = rows[0]["orderField"].ToString();
                                    string orderField4 = rows[1]["orderField"].ToString();
                                    list.Add(orderField3);
                                    list.Add(orderField4);
                                    View view2 = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Double_Layout, null);
                                    TableLayout tableLayout = view2.FindViewById<TableLayout>(Resource.Id.Ctrl_Double_Layout_tableLayout1);
                                    TableLayout tableLayout2 = view2.FindViewById<TableLayout>(Resource.Id.Ctrl_Double_Layout_tableLayout2);
                                    TableRow tableRow2 = view2.FindViewById<TableRow>(Resource.Id.Ctrl_Double_Layout_tableRow1);
                                    TableRow tableRow3 = view2.FindViewById<TableRow>(Resource.Id.Ctrl_Double_Layout_tableRow2);
                                    TextView textView2 = view2.FindViewById<TextView>(Resource.Id.Ctrl_Double_Layout_Text1);
                                    TextView textView3 = view2.FindViewById<TextView>(Resource.Id.Ctrl_Double_Layout_Text2);
                                    DoubleEditHolder ctrlMessage = new DoubleEditHolder();
                                    ctrlMessage.N_Edit1 = view2.FindViewById<EditText>(Resource.Id.Ctrl_Double_Layout_Edit1);
                                    ctrlMessage.N_Edit2 = view2.FindViewById<EditText>(Resource.Id.Ctrl_Double_Layout_Edit2);
                                    Button button_Del2 = view2.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Del1);
                                    Button button_Del3 = view2.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Del2);
                                    Button button2 = view2.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Btn_Select1);
                                    Button button3 = view2.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Btn_Select2);
                                    button_Del2.Visibility = ViewStates.Gone;
                                    button_Del3.Visibility = ViewStates.Gone;
                                    button2.Visibility = ViewStates.Gone;
                                    button3.Visibility = ViewStates.Gone;
                                    ctrlMessage.N_Edit1.SetHintTextColor(HintTextColor);
                                    ctrlMessage.N_Edit2.SetHintTextColor(HintTextColor);
                                    ctrlMessage.N_Edit1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    ctrlMessage.N_Edit2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    ctrlMessage.N_Edit1.SetPadding(w + 5, 0, 43, 0);
                                    // The right-hand label is 40 narrower than the left, with its
                                    // edit padding shrunk to match. For example, when w is 200 the
                                    // left label is 200 with padding 205, and the right label is
                                    // 160 with padding 165.
                                    ctrlMessage.N_Edit2.SetPadding(w - 40 + 5, 0, 43, 0);
                                    ctrlMessage.N_Edit1.SetSingleLine(true);
                                    ctrlMessage.N_Edit2.SetSingleLine(true);
                                    ctrlMessage.N_Edit1.SetMinHeight(h);
                                    ctrlMessage.N_Edit2.SetMinHeight(h);
                                    textView2.LayoutParameters.Width = w;                                        //宽度，调整控件的宽度
                                    textView3.LayoutParameters.Width = w - 40;                                   //宽度，调整控件的宽度
                                    textView2.Text = rows[0]["CtrlText"].ToString();
                                    textView3.Text = rows[1]["CtrlText"].ToString();
                                    textView2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    textView3.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    button2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    button3.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                    // If neither half is visible, the pair is built and wired but
                                    // not attached. When both show, the arrow marks are stripped
                                    // from the right caption.
                                    if (Convert.ToBoolean(rows[0]["AllowShow"]) || Convert.ToBoolean(rows[1]["AllowShow"]))
                                    {
                                        if (Convert.ToBoolean(rows[0]["AllowShow"]) && Convert.ToBoolean(rows[1]["AllowShow"]))
                                        {
                                            New_D_Layout.AddView(view2);
                                            textView3.Text = textView3.Text.Trim().Replace("↓", "").Replace("↑", "");
                                        }
                                        else if (Convert.ToBoolean(rows[0]["AllowShow"]))
                                        {
                                            // With only the left half visible, its table spans the
                                            // full row and the right table is hidden.
                                            New_D_Layout.AddView(view2);
                                            tableLayout.LayoutParameters.Width = -1;
                                            tableLayout2.Visibility = ViewStates.Gone;
                                        }
                                        else if (Convert.ToBoolean(rows[1]["AllowShow"]))
                                        {
                                            // With only the right half visible, it spans the full
                                            // row and gets back the full label width w and padding
                                            // w+5 in place of the narrower pair values.
                                            New_D_Layout.AddView(view2);
                                            tableLayout2.LayoutParameters.Width = -1;
                                            tableLayout.Visibility = ViewStates.Gone;
                                            ctrlMessage.N_Edit2.SetPadding(w + 5, 0, 43, 0);
                                            textView3.LayoutParameters.Width = w;                                        //宽度，调整控件的宽度
                                        }
                                    }
                                    // The two halves take consecutive tags; for example, when id
                                    // is 103 the left gets -103 and the right -104, and id ends at
                                    // 105.
                                    ctrlMessage.N_Edit1.Tag = -id;
                                    button2.Tag = -id;
                                    id++;
                                    ctrlMessage.N_Edit2.Tag = -id;
                                    button3.Tag = -id;
                                    id++;
                                    // Each half's CtrlMessage is filled the same way as a single
                                    // field. A barcode or batch half is still forced to Edit but
                                    // is not bound to EText_Barcode.
                                    ctrlMessage.NewCtrl_1 = new CtrlMessage();
                                    if (rows[0]["ColumnType"].ToString() == "条码" || rows[0]["ColumnType"].ToString() == "批次")
                                    {
                                        rows[0]["CtrlType"] = "Edit";
                                    }
                                    if (rows[0]["CtrlType"].ToString().ToUpper() == "U".ToUpper())
                                    {
                                        ctrlMessage.NewCtrl_1.CtrlType = "Button";
                                        ctrlMessage.NewCtrl_1.Is_U_Button = true;
                                    }
                                    else
                                    {
                                        ctrlMessage.NewCtrl_1.CtrlType = rows[0]["CtrlType"].ToString();
                                    }
                                    ctrlMessage.NewCtrl_1.Ctrl_DataRow = rows[0];
                                    ctrlMessage.NewCtrl_1.DataType = rows[0]["DataType"].ToString();
                                    ctrlMessage.NewCtrl_1.ColumnType = rows[0]["ColumnType"].ToString();
                                    ctrlMessage.NewCtrl_1.ShowText = "";
                                    ctrlMessage.NewCtrl_1.ReturnID = "";
                                    ctrlMessage.NewCtrl_1.CtrlName = ctrlMessage.N_Edit1;
                                    D_CtrlList.Add(ctrlMessage.NewCtrl_1);
                                    ctrlMessage.NewCtrl_1.Ctrl_Button_Del = button_Del2;
                                    ctrlMessage.NewCtrl_1.Ctrl_Button = button2;
                                    // No enter button exists in the two-field layout, so null is
                                    // passed in its place.
                                    Set_D_Ctrl_Edit(rows[0], ctrlMessage.N_Edit1, textView2, null, button2, ref ctrlMessage.NewCtrl_1);
                                    ctrlMessage.NewCtrl_2 = new CtrlMessage();
                                    if (rows[1]["ColumnType"].ToString() == "条码" || rows[1]["ColumnType"].ToString() == "批次")
                                    {
                                        rows[1]["CtrlType"] = "Edit";
                                    }
                                    if (rows[1]["CtrlType"].ToString().ToUpper() == "U".ToUpper())
                                    {
                                        ctrlMessage.NewCtrl_2.CtrlType = "Button";
                                        ctrlMessage.NewCtrl_2.Is_U_Button = true;
                                    }
                                    else
                                    {
                                        ctrlMessage.NewCtrl_2.CtrlType = rows[1]["CtrlType"].ToString();
                                    }
                                    ctrlMessage.NewCtrl_2.Ctrl_DataRow = rows[1];
                                    ctrlMessage.NewCtrl_2.DataType = rows[1]["DataType"].ToString();
                                    ctrlMessage.NewCtrl_2.ColumnType = rows[1]["ColumnType"].ToString();
                                    ctrlMessage.NewCtrl_2.ShowText = "";
                                    ctrlMessage.NewCtrl_2.ReturnID = "";
                                    ctrlMessage.NewCtrl_2.CtrlName = ctrlMessage.N_Edit2;
                                    D_CtrlList.Add(ctrlMessage.NewCtrl_2);
                                    ctrlMessage.NewCtrl_2.Ctrl_Button_Del = button_Del3;
                                    ctrlMessage.NewCtrl_2.Ctrl_Button = button3;
                                    Set_D_Ctrl_Edit(rows[1], ctrlMessage.N_Edit2, textView3, null, button3, ref ctrlMessage.NewCtrl_2);
                                    ctrlMessage.N_Edit1.FocusChange += New_Edit_FocusChange;
                                    ctrlMessage.N_Edit2.FocusChange += New_Edit_FocusChange;
                                    // Obj5 = "1" marks both CtrlMessages as halves of a pair; the
                                    // single-field path sets Obj5 to "".
                                    ctrlMessage.NewCtrl_1.Obj5 = "1";
                                    ctrlMessage.NewCtrl_2.Obj5 = "1";
                                    // When one half is hidden, Obj4 is cleared on both. Otherwise
                                    // both store the width of the left table's layout parameters.
                                    if (tableLayout.Visibility == ViewStates.Gone || tableLayout2.Visibility == ViewStates.Gone)
                                    {
                                        ctrlMessage.NewCtrl_1.Obj4 = "";
                                        ctrlMessage.NewCtrl_2.Obj4 = "";
                                    }
                                    else
                                    {
                                        ctrlMessage.NewCtrl_1.Obj4 = tableLayout.LayoutParameters.Width;
                                        ctrlMessage.NewCtrl_2.Obj4 = tableLayout.LayoutParameters.Width;
                                    }
                                    // Each delete button clears only its own half of the pair.
                                    button_Del2.Click += ctrlMessage.ClearFirstField;
                                    button_Del3.Click += ctrlMessage.ClearSecondField;
                                }
                            }
                        }
                    }
                }
                // The trailing add-goods row is built unless isChangeGoodsMessage is true. It is
                // always added last, after all detail fields.
                if (!isChangeGoodsMessage)
                {
                    NumberFocusStyler numberFocusStyler = new NumberFocusStyler();
                    View view3 = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                    numberFocusStyler.tableRow_Number = view3.FindViewById<TableRow>(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView textView4 = view3.FindViewById<TextView>(Resource.Id.Ctrl_Layout_Text);
                    numberFocusStyler.N_Edit_Number = view3.FindViewById<EditText>(Resource.Id.Ctrl_Layout_Edit);
                    Button button_Del6 = view3.FindViewById<Button>(Resource.Id.Ctrl_Layout_Del);
                    Button button_Enter2 = view3.FindViewById<Button>(Resource.Id.Ctrl_Layout_BtnEnter);
                    Button button8 = view3.FindViewById<Button>(Resource.Id.Ctrl_Layout_Btn_Select);
                    button_Del6.Visibility = ViewStates.Gone;
                    numberFocusStyler.N_Edit_Number.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    numberFocusStyler.N_Edit_Number.SetPadding(w + 5, 0, 43, 0);
                    numberFocusStyler.N_Edit_Number.SetSingleLine(false);
                    // With InputTypes.Null the edit accepts no typed input; it is used to show
                    // status text.
                    numberFocusStyler.N_Edit_Number.InputType = Android.Text.InputTypes.Null;
                    numberFocusStyler.N_Edit_Number.SetMinHeight(h);
                    textView4.LayoutParameters.Width = w;
                    textView4.Text = "添加商品";
                    textView4.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    button_Enter2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    button8.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    textView4.SetTextColor(Color.Red);
                    numberFocusStyler.N_Edit_Number.SetTextColor(Color.Red);
                    New_D_Layout.AddView(view3);
                    // The activity-level fields are pointed at this row's views: the edit becomes
                    // statusTextView, the enter button becomes the add-goods button and the select
                    // button becomes the stock button. Both buttons are made visible and wired to
                    // their handlers.
                    statusTextView = numberFocusStyler.N_Edit_Number;
                    printButton = button_Enter2;
                    exitButton = button8;
                    printButton.Text = "添加商品";
                    printButton.Visibility = ViewStates.Visible;
                    exitButton.Visibility = ViewStates.Visible;
                    exitButton.Text = "损益库存";
                    printButton.Click += Add_Goods_Enter_Click;
                    exitButton.Click += ResetBarcodeInput;
                    numberFocusStyler.N_Edit_Number.FocusChange += numberFocusStyler.UpdateFocusBackground;
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the rebuild at that point and is shown to the user; views
                // and D_CtrlList entries added before the failure remain.
                FunctionSet.MessgeError(this, ex, "", "开单仓库自动加载：", BillName ?? "", true);
            }
        }
    }
}
