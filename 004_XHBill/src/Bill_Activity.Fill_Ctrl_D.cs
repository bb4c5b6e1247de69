using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using static FentaRix.Global_Variables;
using System.Data;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Square.Picasso;
#endif
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using AO.Pictures;
#endif
using System.Drawing;
using Android.Graphics.Drawables.Shapes;
using FentaRix;
using System.Timers;
using Android.Database.Sqlite;
using Android.Media;
using static Android.Hardware.Camera;
using Toast = Android.Widget.Toast;
using Android.Widget.Adapters;
using Javax.Xml.Parsers;
using System.Security.Cryptography;
using static FentaRix.Struct_Class;
#if MISSING_NAMESPACE // Java.Io is no namespace (Java.IO is); nothing in this file uses it
using Java.Io;
#endif
using static Android.Provider.DocumentsContract;
using static Android.Content.ClipData;
using static Android.Icu.Text.CaseMap;
using static FentaRix.EditTextKeyListener;
using Android.Icu.Number;
using Android.Provider;
using static Android.Media.Midi.MidiDeviceService;
using static System.Net.Mime.MediaTypeNames;
using static Android.Graphics.Paint;
using Android.Opengl;
using static Android.Media.CamcorderProfile;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        #region 填充单据区
        /// <summary>
        /// Rebuilds the line-item entry area from the settings rows in D_CtrlRows, looked up in
        /// Table5 for this bill's XMLID. Fields appear singly or in pairs, ordered by CtrlRow.
        /// </summary>
        protected virtual void Fill_Ctrl_D(ref LinearLayout New_D_Layout, bool isChangeGoodsMessage)
        {
            try
            {

                // Both the views and D_CtrlList are cleared so that calling this again does not
                // duplicate fields.
                New_D_Layout.RemoveAllViews();
                D_CtrlList.Clear();

                // The label width and minimum field height both grow by four times the system text
                // size on top of the configured values.
                int K_Edit_Width = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                int K_Edit_Height = FunctionSet.GetAndroid_Height(Ctrl_Hight + CommonVariable.System_TextSize * 4);

                // Each field's edit and buttons are tagged -k. Tags run -100, -101, … and every
                // built field, including the barcode one, uses up one value.
                int k = 100;

                TableLayout tableLayout = null;
                TableRow tableRow = null;
                LinearLayout ctrl_LinearLayout = null;
                Image_ImageView = null;

                int ctrl_Number = 0;
                int iDCtrl_ShowImage = 0;
                // Image mode puts up to three fields in a vertical column beside a picture. Column
                // 1, the picture, stretches.
                if (IsDCtrl_ShowImage)
                {
                    tableLayout = new TableLayout(this);
                    tableRow = new TableRow(this);
                    ctrl_LinearLayout = new LinearLayout(this);

                    Image_ImageView = new ImageView(this);

                    tableLayout.AddView(tableRow);
                    tableRow.AddView(ctrl_LinearLayout);
                    tableRow.AddView(Image_ImageView);

                    ctrl_LinearLayout.Orientation = Orientation.Vertical;

                    tableLayout.SetColumnStretchable(1, true);

                    Image_ImageView.Tag = "";
                    Image_ImageView.SetScaleType(ImageView.ScaleType.FitCenter);

                    Image_ImageView.Click += (sender, e) =>
                    {
                    };
                }

                List<string> newCtrlList = new List<string>();


                int[] ctrlRows = new int[D_CtrlRows.Length];
                int[] tableOrders = new int[D_CtrlRows.Length];
                int ctrlRow;
                int tableOrder;

                for (int i = 0; i < D_CtrlRows.Length; i++)
                {
                    ctrlRows[i] = Convert.ToInt32(D_CtrlRows[i]["CtrlRow"]);
                    tableOrders[i] = Convert.ToInt32(D_CtrlRows[i]["TableOrder"]);
                }

                // This is a bubble sort on CtrlRow that carries TableOrder along with it. It only
                // swaps on a strict greater-than, so fields in the same row keep their data order.
                // Example: CtrlRow [3,1,1] with TableOrder [7,5,6] becomes [1,1,3] with [5,6,7].
                for (int i = 0; i < ctrlRows.Length - 1; ++i)
                {
                    for (int j = 0; j < ctrlRows.Length - 1 - i; ++j)
                    {
                        if (ctrlRows[j] > ctrlRows[j + 1])
                        {
                            ctrlRow = ctrlRows[j];
                            ctrlRows[j] = ctrlRows[j + 1];
                            ctrlRows[j + 1] = ctrlRow;

                            tableOrder = tableOrders[j];
                            tableOrders[j] = tableOrders[j + 1];
                            tableOrders[j + 1] = tableOrder;
                        }
                    }
                }
                //排序
                for (int i = 0; i < tableOrders.Length; i++)
                {
                    // This takes the first settings row with the matching TableOrder. If a
                    // TableOrder appears twice, only the earlier row is ever used.
                    int tableOrderRowIndex = -1;
                    for (int j = 0; j < D_CtrlRows.Length; j++)
                    {
                        if (Convert.ToInt32(D_CtrlRows[j]["TableOrder"]) == tableOrders[i])
                        {
                            tableOrderRowIndex = j;
                            break;
                        }
                    }
                    if (tableOrderRowIndex != -1)
                    {
                        // Fields with a blank ShowText are never built.
                        if (D_CtrlRows[tableOrderRowIndex]["ShowText"].ToString().Trim() == "")
                            continue;


                        string ctrlOrder = D_CtrlRows[tableOrderRowIndex]["TableOrder"].ToString();
                        // Each TableOrder is built at most once. A pair records both of its
                        // TableOrders, so when the loop later reaches the partner field it is
                        // skipped here.
                        if (!newCtrlList.Contains(ctrlOrder))
                        {
                            try
                            {
                                // These names are matched by substring. Any field name containing
                                // 含税单价 is caught, including the 不含税 and (实) variants. The flag is
                                // written to the D_CtrlRows row before the Table5 lookup. A
                                // failure here is swallowed so it cannot stop the rest of the
                                // build.
                                if (User_Privilege.IsNotShowPrice)
                                {
                                    if (D_CtrlRows[tableOrderRowIndex]["FieldName"].ToString().Contains("不含税单价")
                                        || D_CtrlRows[tableOrderRowIndex]["FieldName"].ToString().Contains("含税单价")
                                        || D_CtrlRows[tableOrderRowIndex]["FieldName"].ToString().Contains("不含税单价(实)")
                                        || D_CtrlRows[tableOrderRowIndex]["FieldName"].ToString().Contains("含税单价(实)")
                                        || D_CtrlRows[tableOrderRowIndex]["FieldName"].ToString().Contains("单价(不含单位)")
                                        || D_CtrlRows[tableOrderRowIndex]["FieldName"].ToString().Contains("单价(带单位)"))
                                        D_CtrlRows[tableOrderRowIndex]["IsUsing"] = false;
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                            DataRow[] ctrlRs;
                            // In image mode, the lookup is by TableOrder alone, so a row is looked
                            // up singly and never fetched as a pair.
                            if (IsDCtrl_ShowImage)
                            {
                                ctrlRs = CommonVariable.DataSet_XML_Message.Tables["Table5"].Select("TableOrder=" + ctrlOrder + " and XMLID=" + Bill_XMLID + "");
                            }
                            else
                            {
                                string ctrlRow_strValue = D_CtrlRows[tableOrderRowIndex]["CtrlRow"].ToString();
                                // isnull(CtrlRow,0) makes a missing CtrlRow match the value 0.
                                ctrlRs = CommonVariable.DataSet_XML_Message.Tables["Table5"].Select("isnull(CtrlRow,0)=" + ctrlRow_strValue + " and XMLID=" + Bill_XMLID + "");

                                // Two settings rows sharing one CtrlRow become a side-by-side
                                // pair. If exactly one of the two is in use, the lookup is redone
                                // by TableOrder so that field is built as a single full-width row.
                                // If both are unused, the pair is kept and is simply never
                                // attached to the layout.
                                if (ctrlRs.Length == 2)
                                {
                                    if (Convert.ToBoolean(ctrlRs[0]["IsUsing"]) && !Convert.ToBoolean(ctrlRs[1]["IsUsing"]))
                                    {
                                        ctrlRs = CommonVariable.DataSet_XML_Message.Tables["Table5"].Select("TableOrder=" + ctrlOrder + " and XMLID=" + Bill_XMLID + "");
                                    }
                                    else if (!Convert.ToBoolean(ctrlRs[0]["IsUsing"]) && Convert.ToBoolean(ctrlRs[1]["IsUsing"]))
                                    {
                                        ctrlRs = CommonVariable.DataSet_XML_Message.Tables["Table5"].Select("TableOrder=" + ctrlOrder + " and XMLID=" + Bill_XMLID + "");
                                    }
                                }
                            }

                            // Lookups with zero or more than two rows build nothing. Their
                            // TableOrder is not recorded, so a later field can retry it.
                            if (ctrlRs.Length == 1)
                            {
                                CtrlList_D CtrlList_D_Message = new CtrlList_D();

                                string ctrlOrderValue = ctrlRs[0]["TableOrder"].ToString();

                                newCtrlList.Add(ctrlOrderValue);


                                CtrlList_D_Message.NewCtrl = new CtrlMessage();
                                // This writes back into the Table5 row itself, so every later read
                                // of EditType, including ColumnType below, sees textLabel.
                                if (ctrlRs[0]["EditType"].ToString() == "textLable_ChangeColor" || ctrlRs[0]["EditType"].ToString() == "textLable_PickList")
                                    ctrlRs[0]["EditType"] = "textLabel";

                                // The comparison is case-insensitive, so any casing of UButton
                                // becomes a SelfButton.
                                if (ctrlRs[0]["EditType"].ToString().ToUpper() == "UButton".ToUpper())
                                {
                                    CtrlList_D_Message.NewCtrl.CtrlType = "SelfButton";
                                    CtrlList_D_Message.NewCtrl.Is_U_Button = true;
                                }
                                else
                                {
                                    CtrlList_D_Message.NewCtrl.CtrlType = ctrlRs[0]["EditType"].ToString();
                                }


                                CtrlList_D_Message.NewCtrl.Ctrl_DataRow = ctrlRs[0];
                                CtrlList_D_Message.NewCtrl.DataType = ctrlRs[0]["dataType"].ToString();
                                CtrlList_D_Message.NewCtrl.ColumnType = ctrlRs[0]["EditType"].ToString();

                                CtrlList_D_Message.NewCtrl.ShowText = "";
                                CtrlList_D_Message.NewCtrl.ReturnID = "";
                                CtrlList_D_Message.NewCtrl.Obj5 = "输入";

                                if (ctrlRs[0]["EditType"].ToString().ToUpper() != "QRImage".ToUpper())
                                {
                                    if (CtrlList_D_Message.NewCtrl.ColumnType == "CodeTextbox"
                                        || CtrlList_D_Message.NewCtrl.ColumnType == "BarCodeTextbox")
                                    {
                                        EText_Barcode.Tag = -k;
                                        CtrlList_D_Message.NewCtrl.CtrlName = EText_Barcode;

                                        EText_Barcode.SetSingleLine(true);

                                        EditTextKeyListener key_BarCode = new EditTextKeyListener();
                                        key_BarCode.KeyUpEvent += new KeyEventHander(BarCode_KeyUpEvent);
                                        EText_Barcode.SetOnKeyListener(key_BarCode);

                                        EText_Barcode.SetTextColor(Android.Graphics.Color.Blue);
                                        Ctrl_D_BarCode = CtrlList_D_Message.NewCtrl;

                                        D_CtrlList.Add(CtrlList_D_Message.NewCtrl);

                                        k++;

                                        try
                                        {
                                            string Login_BarCode = FunctionSet.ReadLoginSetValue(this, BillName + "_Login_BarCode", "").ToString();
                                            // The hint and label text change only when the
                                            // per-bill login setting is exactly "1".
                                            bool IsShowBarcode = Login_BarCode == "1" ? true : false;

                                            // Fomula holds "marker,name" or just the marker. With
                                            // no comma, the display name falls back to "<>". An
                                            // empty Fomula leaves both values as they were.
                                            string barCodeList = CtrlList_D_Message.NewCtrl.Ctrl_DataRow["Fomula"].ToString();
                                            if (barCodeList != "")
                                            {
                                                if (barCodeList.Contains(","))
                                                {
                                                    Barcode_Char = barCodeList.Split(',')[0];
                                                    Barcode_Char_Name = barCodeList.Split(',')[1];
                                                }
                                                else
                                                {
                                                    Barcode_Char = barCodeList;
                                                    Barcode_Char_Name = "<>";
                                                }
                                            }

                                            if (IsShowBarcode)
                                            {
                                                EText_Barcode.Hint = "在此输入" + Barcode_Char_Name;
                                                Label_BarCode.Text = Barcode_Char_Name + "：";
                                            }
                                            // The barcode field reuses EText_Barcode and gets no
                                            // row of its own. Both paths skip the normal row
                                            // build, even after a failure, and it has already been
                                            // added to D_CtrlList.
                                            continue;
                                        }
                                        catch
                                        {

                                            continue;

                                        }
                                    }

                                }

                                D_CtrlList.Add(CtrlList_D_Message.NewCtrl);

                                LinearLayout New_Ctrl_Layout = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null) as LinearLayout;
                                TableRow _tableRow = New_Ctrl_Layout.FindViewById<TableRow>(Resource.Id.Ctrl_Layout_tableRow1);
                                TextView Text_1 = New_Ctrl_Layout.FindViewById<TextView>(Resource.Id.Ctrl_Layout_Text);
                                EditText N_Edit = New_Ctrl_Layout.FindViewById<EditText>(Resource.Id.Ctrl_Layout_Edit);
                                Button N_Button_Del = New_Ctrl_Layout.FindViewById<Button>(Resource.Id.Ctrl_Layout_Del);
                                Button N_Button_Enter = New_Ctrl_Layout.FindViewById<Button>(Resource.Id.Ctrl_Layout_BtnEnter);
                                Button N_Button_Select = New_Ctrl_Layout.FindViewById<Button>(Resource.Id.Ctrl_Layout_Btn_Select);



                                N_Button_Enter.Visibility = ViewStates.Gone;
                                N_Button_Select.Visibility = ViewStates.Gone;
                                N_Button_Del.Visibility = ViewStates.Gone;

                                N_Edit.SetHintTextColor(HintTextColor);
                                N_Edit.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                // The left padding is the label width plus 5, so the text starts
                                // past the label.
                                N_Edit.SetPadding(K_Edit_Width + 5, 0, 43, 0);
                                N_Edit.SetSingleLine(false);

                                N_Edit.SetMinHeight(K_Edit_Height);

                                Text_1.LayoutParameters.Width = K_Edit_Width;
                                Text_1.Text = ctrlRs[0]["FieldName"].ToString();

                                Text_1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                N_Button_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                N_Button_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                // Only fields that are in use are attached to the layout. Unused
                                // ones are still built, tagged, set up and kept in D_CtrlList.
                                if ((Convert.ToBoolean(ctrlRs[0]["IsUsing"]) == true))
                                {
                                    // In image mode, iDCtrl_ShowImage is still 0 for the first
                                    // in-use single field, so that field goes full width above the
                                    // image table. The next three go into the column beside the
                                    // image, and any after that go full width again.
                                    if (IsDCtrl_ShowImage && iDCtrl_ShowImage == 1)
                                    {
                                        // The image table is attached only when the first field
                                        // needs it. Its LayoutParameters exist only after AddView,
                                        // so the sizes are set afterwards. -1 is MatchParent and
                                        // -2 is WrapContent.
                                        if (ctrl_Number == 0)
                                        {
                                            New_D_Layout.AddView(tableLayout);

                                            tableLayout.LayoutParameters.Width = -1;
                                            tableLayout.LayoutParameters.Height = -2;
                                            ctrl_LinearLayout.LayoutParameters.Height = -2;
                                            // The image is three rows tall at 3 px spacing each.
                                            // Example: a K_Edit_Height of 60 gives (60 + 3) * 3 =
                                            // 189.
                                            Image_ImageView.LayoutParameters.Height = (K_Edit_Height + 3) * 3;
                                        }

                                        if (ctrl_Number < 3)
                                        {
                                            ctrl_Number += 1;

                                            ctrl_LinearLayout.AddView(New_Ctrl_Layout);

                                            New_Ctrl_Layout.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350);
                                            // Obj6 "A" marks fields that sit in the column beside
                                            // the image.
                                            CtrlList_D_Message.NewCtrl.Obj6 = "A";
                                        }
                                        else
                                        {
                                            New_D_Layout.AddView(New_Ctrl_Layout);
                                        }
                                    }
                                    else
                                    {
                                        iDCtrl_ShowImage = 1;
                                        New_D_Layout.AddView(New_Ctrl_Layout);
                                    }
                                }

                                // The edit and its buttons share one tag, so a handler can match a
                                // button to its edit.
                                N_Edit.Tag = -k;
                                N_Button_Enter.Tag = -k;
                                N_Button_Select.Tag = -k;

                                CtrlList_D_Message.NewCtrl.CtrlName = N_Edit;
                                CtrlList_D_Message.NewCtrl.Ctrl_Button_Del = N_Button_Del;
                                CtrlList_D_Message.NewCtrl.Ctrl_Button = N_Button_Select;
                                CtrlList_D_Message.NewCtrl.Ctrl_Button_Enter = N_Button_Enter;

                                Set_D_Ctrl_Edit(ctrlRs[0], N_Edit, Text_1, N_Button_Enter, N_Button_Select, ref CtrlList_D_Message.NewCtrl);

                                k += 1;

                                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);

                                N_Button_Del.Click += delegate
                                {
                                };
                            }
                            else if (ctrlRs.Length == 2)
                            {
                                New_D_Ctrl_Double Ctrl = new New_D_Ctrl_Double();

                                newCtrlList.Add(ctrlRs[0]["TableOrder"].ToString());
                                newCtrlList.Add(ctrlRs[1]["TableOrder"].ToString());

                                View view = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Double_Layout, null);
                                TableLayout tableLayout1 = view.FindViewById<TableLayout>(Resource.Id.Ctrl_Double_Layout_tableLayout1);
                                TableLayout tableLayout2 = view.FindViewById<TableLayout>(Resource.Id.Ctrl_Double_Layout_tableLayout2);
                                TableRow TableR_1 = view.FindViewById<TableRow>(Resource.Id.Ctrl_Double_Layout_tableRow1);
                                TableRow TableR_2 = view.FindViewById<TableRow>(Resource.Id.Ctrl_Double_Layout_tableRow2);
                                TextView Text_1 = view.FindViewById<TextView>(Resource.Id.Ctrl_Double_Layout_Text1);
                                TextView Text_2 = view.FindViewById<TextView>(Resource.Id.Ctrl_Double_Layout_Text2);
                                Ctrl.N_Edit1 = view.FindViewById<EditText>(Resource.Id.Ctrl_Double_Layout_Edit1);
                                Ctrl.N_Edit2 = view.FindViewById<EditText>(Resource.Id.Ctrl_Double_Layout_Edit2);
                                Button N_Button_Del1 = view.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Del1);
                                Button N_Button_Del2 = view.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Del2);
                                Button N_Button_Select1 = view.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Btn_Select1);
                                Button N_Button_Select2 = view.FindViewById<Button>(Resource.Id.Ctrl_Double_Layout_Btn_Select2);

                                N_Button_Select1.Visibility = ViewStates.Gone;
                                N_Button_Select2.Visibility = ViewStates.Gone;
                                N_Button_Del1.Visibility = ViewStates.Gone;
                                N_Button_Del2.Visibility = ViewStates.Gone;

                                Ctrl.N_Edit1.SetHintTextColor(HintTextColor);
                                Ctrl.N_Edit2.SetHintTextColor(HintTextColor);
                                Ctrl.N_Edit1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                Ctrl.N_Edit2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                Ctrl.N_Edit1.SetPadding(K_Edit_Width + 5, 0, 43, 0);
                                // The second half's label is 40 narrower, and its edit's left
                                // padding is reduced to match.
                                Ctrl.N_Edit2.SetPadding(K_Edit_Width - 40 + 5, 0, 43, 0);

                                Ctrl.N_Edit1.SetSingleLine(true);
                                Ctrl.N_Edit2.SetSingleLine(true);

                                Ctrl.N_Edit1.SetMinHeight(K_Edit_Height);
                                Ctrl.N_Edit2.SetMinHeight(K_Edit_Height);

                                Text_1.LayoutParameters.Width = K_Edit_Width;
                                Text_2.LayoutParameters.Width = K_Edit_Width - 40;
                                Text_1.Text = ctrlRs[0]["FieldName"].ToString();
                                Text_2.Text = ctrlRs[1]["FieldName"].ToString();

                                Text_1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                Text_2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                N_Button_Select1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                                N_Button_Select2.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                                // `==` binds tighter than `|`, so this reads as a | (b == true).
                                // For bool values that is simply "either field in use".
                                if (Convert.ToBoolean(ctrlRs[0]["IsUsing"]) | Convert.ToBoolean(ctrlRs[1]["IsUsing"]) == true)
                                {
                                    if (Convert.ToBoolean(ctrlRs[0]["IsUsing"]) && Convert.ToBoolean(ctrlRs[1]["IsUsing"]))
                                    {
                                        New_D_Layout.AddView(view);

                                        // The <前口> and <后口> markers are removed from the second
                                        // label only when both halves are shown.
                                        Text_2.Text = Text_2.Text.Trim().Replace("<前口>", "").Replace("<后口>", "");
                                    }
                                    else if (Convert.ToBoolean(ctrlRs[0]["IsUsing"]))
                                    {
                                        New_D_Layout.AddView(view);
                                        tableLayout1.LayoutParameters.Width = -1;
                                        tableLayout2.Visibility = ViewStates.Gone;


                                    }
                                    else if (Convert.ToBoolean(ctrlRs[1]["IsUsing"]))
                                    {
                                        New_D_Layout.AddView(view);
                                        tableLayout2.LayoutParameters.Width = -1;
                                        tableLayout1.Visibility = ViewStates.Gone;


                                        // When only the second half is shown, it takes the full
                                        // label width, the same as a first field.
                                        Ctrl.N_Edit2.SetPadding(K_Edit_Width + 5, 0, 43, 0);
                                        Text_2.LayoutParameters.Width = K_Edit_Width;
                                    }
                                }


                                Ctrl.N_Edit1.Tag = -k;
                                N_Button_Select1.Tag = -k;
                                k += 1;

                                Ctrl.N_Edit2.Tag = -k;
                                N_Button_Select2.Tag = -k;
                                k += 1;

                                Ctrl.NewCtrl_1 = new CtrlMessage();
                                if (ctrlRs[0]["EditType"].ToString() == "textLable_ChangeColor" || ctrlRs[0]["EditType"].ToString() == "textLable_PickList")
                                    ctrlRs[0]["EditType"] = "textLabel";

                                if (ctrlRs[0]["EditType"].ToString().ToUpper() == "UButton".ToUpper())
                                {
                                    Ctrl.NewCtrl_1.CtrlType = "SelfButton";
                                    Ctrl.NewCtrl_1.Is_U_Button = true;
                                }
                                else
                                {
                                    Ctrl.NewCtrl_1.CtrlType = ctrlRs[0]["EditType"].ToString();
                                }

                                Ctrl.NewCtrl_1.Ctrl_DataRow = ctrlRs[0];
                                Ctrl.NewCtrl_1.DataType = ctrlRs[0]["dataType"].ToString();
                                Ctrl.NewCtrl_1.ColumnType = ctrlRs[0]["EditType"].ToString();
                                Ctrl.NewCtrl_1.ShowText = "";
                                Ctrl.NewCtrl_1.ReturnID = "";

                                Ctrl.NewCtrl_1.CtrlName = Ctrl.N_Edit1;
                                D_CtrlList.Add(Ctrl.NewCtrl_1);

                                Ctrl.NewCtrl_1.Ctrl_Button_Del= N_Button_Del1;
                                Ctrl.NewCtrl_1.Ctrl_Button = N_Button_Select1;
                                // The paired fields get no Enter button. Only single rows pass one
                                // in.
                                Set_D_Ctrl_Edit(ctrlRs[0], Ctrl.N_Edit1, Text_1, null, N_Button_Select1, ref Ctrl.NewCtrl_1);

                                Ctrl.NewCtrl_2 = new CtrlMessage();
                                if (ctrlRs[1]["EditType"].ToString() == "textLable_ChangeColor" || ctrlRs[1]["EditType"].ToString() == "textLable_PickList")
                                    ctrlRs[1]["EditType"] = "textLabel";

                                if (ctrlRs[1]["EditType"].ToString().ToUpper() == "UButton".ToUpper())
                                {
                                    Ctrl.NewCtrl_2.CtrlType = "SelfButton";
                                    Ctrl.NewCtrl_2.Is_U_Button = true;
                                }
                                else
                                {
                                    Ctrl.NewCtrl_2.CtrlType = ctrlRs[1]["EditType"].ToString();
                                }

                                Ctrl.NewCtrl_2.Ctrl_DataRow = ctrlRs[1];
                                Ctrl.NewCtrl_2.DataType = ctrlRs[1]["dataType"].ToString();
                                Ctrl.NewCtrl_2.ColumnType = ctrlRs[1]["EditType"].ToString();
                                Ctrl.NewCtrl_2.ShowText = "";
                                Ctrl.NewCtrl_2.ReturnID = "";

                                Ctrl.NewCtrl_2.CtrlName = Ctrl.N_Edit2;
                                D_CtrlList.Add(Ctrl.NewCtrl_2);

                                Ctrl.NewCtrl_2.Ctrl_Button_Del = N_Button_Del2;
                                Ctrl.NewCtrl_2.Ctrl_Button = N_Button_Select2;

                                Set_D_Ctrl_Edit(ctrlRs[1], Ctrl.N_Edit2, Text_2, null, N_Button_Select2, ref Ctrl.NewCtrl_2);

                                Ctrl.N_Edit1.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);
                                Ctrl.N_Edit2.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);

                                // Obj5 tells the two halves apart: "输入" for the first field and
                                // "输入2" for the second.
                                Ctrl.NewCtrl_1.Obj5 = "输入";
                                Ctrl.NewCtrl_2.Obj5 = "输入2";

                                // Obj4 holds "输入" when one half is hidden. Otherwise both halves
                                // store the width of the first half's table, even when the pair
                                // was never attached because neither field is in use.
                                if (tableLayout1.Visibility == ViewStates.Gone || tableLayout2.Visibility == ViewStates.Gone)
                                {
                                    Ctrl.NewCtrl_1.Obj4 = "输入";
                                    Ctrl.NewCtrl_2.Obj4 = "输入";
                                }
                                else
                                {
                                    Ctrl.NewCtrl_1.Obj4 = tableLayout1.LayoutParameters.Width;
                                    Ctrl.NewCtrl_2.Obj4 = tableLayout1.LayoutParameters.Width;
                                }
                                N_Button_Del1.Click += Ctrl.ClickDelete1;
                                N_Button_Del2.Click += Ctrl.ClickDelete2;

                            }

                        }

                    }


                }

                // The quantity-check row is added only on a full fill, not when
                // isChangeGoodsMessage is true. It always comes after every field.
                if (!isChangeGoodsMessage)
                {
                    New_D_Ctrl_Number ctrlQty = new New_D_Ctrl_Number();
                    View View_qty = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                    ctrlQty.tableRow_Number = View_qty.FindViewById<TableRow>(Resource.Id.Ctrl_Layout_tableRow1);
                    TextView textView1 = View_qty.FindViewById<TextView>(Resource.Id.Ctrl_Layout_Text);
                    ctrlQty.N_Edit_Number = View_qty.FindViewById<EditText>(Resource.Id.Ctrl_Layout_Edit);

                    Button N_Button_Del = View_qty.FindViewById<Button>(Resource.Id.Ctrl_Layout_Del);
                    Button N_Button_Enter = View_qty.FindViewById<Button>(Resource.Id.Ctrl_Layout_BtnEnter);
                    Button N_Button_Select = View_qty.FindViewById<Button>(Resource.Id.Ctrl_Layout_Btn_Select);

                    N_Button_Del.Visibility = ViewStates.Gone;

                    ctrlQty.N_Edit_Number.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    ctrlQty.N_Edit_Number.SetPadding(K_Edit_Width + 5, 0, 43, 0);

                    ctrlQty.N_Edit_Number.SetSingleLine(false);
                    // InputTypes.Null keeps the keyboard from typing into the check-quantity
                    // field.
                    ctrlQty.N_Edit_Number.InputType = InputTypes.Null;
                    ctrlQty.N_Edit_Number.SetMinHeight(K_Edit_Height);

                    textView1.LayoutParameters.Width = K_Edit_Width;

                    textView1.Text = "核对数量";
                    textView1.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_Button_Enter.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;
                    N_Button_Select.TextSize = Ctrl_TextSize + CommonVariable.System_TextSize;

                    textView1.SetTextColor(Android.Graphics.Color.Red);
                    ctrlQty.N_Edit_Number.SetTextColor(Android.Graphics.Color.Red);

                    New_D_Layout.AddView(View_qty);

                    // These fields expose the check row to the rest of the class. Unlike ordinary
                    // fields, this row gets no tag and is not added to D_CtrlList.
                    TextView_Check_Number = ctrlQty.N_Edit_Number;
                    Button_Check_EnterValue = N_Button_Enter;
                    Button_Check_SelectValue = N_Button_Select;

                    Button_Check_EnterValue.Text = "完成核对";
                    // Both buttons are shown here, while ordinary rows start with them hidden.
                    Button_Check_EnterValue.Visibility = ViewStates.Visible;
                    Button_Check_SelectValue.Visibility = ViewStates.Visible;
                    Button_Check_SelectValue.Text = "选择产品";

                    Button_Check_EnterValue.Click += (s, v) =>
                    {
                    };

                    Button_Check_SelectValue.Click += (s, v) =>
                    {
                    };

                    ctrlQty.N_Edit_Number.FocusChange += ctrlQty.N_Edit_Number_FocusChange;
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the build. Fields already attached stay in the layout, and the
                // error is reported with BillName, or "" when it is null.
                FunctionSet.MessgeError(this, ex, "", "首次填充单据单据控件", BillName ?? "", true);
            }
        }
        #endregion

        /// <summary>
        /// This wraps a single CtrlMessage in a field so it can be passed by ref, which a property
        /// could not be.
        /// </summary>
        protected class CtrlList_D
        {
            public CtrlList_D()
            {
                this.NewCtrl = null;

            }

            public CtrlMessage NewCtrl;
        }
    }
}
