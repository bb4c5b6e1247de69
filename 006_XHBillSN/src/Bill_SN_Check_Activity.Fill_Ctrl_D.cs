/*
 * Rebuilds the detail-entry area of the bill screen from the "Ctrl" configuration rows whose
 * C_GUID matches Bill_XMLID. Fill_Ctrl_D first clears the target layout and the shared D_CtrlList.
 * It then walks D_CtrlRows in ascending C_Column order and turns each row into one of three
 * things: the existing barcode box, a single caption-and-edit row, or a two-field row inflated
 * from New_Ctrl_Double_Layout. Each created CtrlMessage is added to D_CtrlList and handed to
 * Set_D_Ctrl_Edit. The edits are tagged with descending negative numbers from -100. An optional
 * goods image can sit beside three of the fields, and unless goods details are being changed, a
 * red order-quantity row with add and undo buttons is appended last.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics.Drawables;

using Android.Media;
using System.Data;


using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;


namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Clears and refills New_D_Layout and D_CtrlList, so any CtrlMessage references held from
        /// an earlier call no longer belong to the list. When isChangeGoodsMessage is true, the
        /// trailing order-quantity row and its buttons are not built, so amountTextView,
        /// cancelButton and editButton keep whatever they held before. Any exception is reported
        /// through FunctionSet.MessgeError, and the layout can then be left partly built.
        /// </summary>
        protected virtual void Fill_Ctrl_D(ref LinearLayout New_D_Layout, bool isChangeGoodsMessage)
        {
            try
            {
                // Both the views and the control list are emptied before rebuilding, so calling
                // this twice does not duplicate rows or leave stale entries in D_CtrlList.
                New_D_Layout.RemoveAllViews();

                D_CtrlList.Clear();

                // The caption width and minimum row height grow by four units per System_TextSize
                // step before FunctionSet converts them for the device. For example,
                // SetLabel_Width 80 with System_TextSize 2 passes 88 to GetAndroid_Width.
                int ctrlWidth = FunctionSet.GetAndroid_Width(this.SetLabel_Width + CommonVariable.System_TextSize * 4);
                int ctrlHeight = FunctionSet.GetAndroid_Height(this.Ctrl_Hight + CommonVariable.System_TextSize * 4);

                TableLayout ImageTableLayout = null;
                TableRow imageTableRow = null;
                LinearLayout imageLinearLayout = null;

                // Tag counter for the created edits and buttons. Tags are stored as -Number, so
                // the first control gets -100, the next -101, and so on; the barcode box and each
                // half of a pair also consume one value.
                int Number = 100;

                // Reset so that, when no image is shown, Image_ImageView stays null rather than
                // pointing at a view from an earlier build.
                this.Image_ImageView = null;


                // isShowImage becomes 1 after the first visible single control is placed, and
                // isShowImageRow counts how many later controls went into the column beside the
                // image, up to three.
                int isShowImageRow = 0;
                int isShowImage = 0;

                if (this.IsDCtrl_ShowImage)
                {
                    // The image block is one TableLayout holding one TableRow: a vertical
                    // LinearLayout in column 0 for up to three field rows, and the ImageView in
                    // column 1, which is made stretchable to take the remaining width.
                    ImageTableLayout = new TableLayout(this);
                    imageTableRow = new TableRow(this);
                    imageLinearLayout = new LinearLayout(this);

                    this.Image_ImageView = new ImageView(this);

                    ImageTableLayout.AddView(imageTableRow);
                    imageTableRow.AddView(imageLinearLayout);
                    imageTableRow.AddView(this.Image_ImageView);

                    imageLinearLayout.Orientation = Android.Widget.Orientation.Vertical;
                    ImageTableLayout.SetColumnStretchable(1, true);

                    // An empty Tag is set here; clicks go to ShowGoodsImage.
                    Image_ImageView.Tag = "";
                    Image_ImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                    Image_ImageView.Click += ShowGoodsImage;
                }

                List<string> Row = new List<string>();
                // RowSort is allocated but not read in this method.
                int[] RowSort = new int[this.D_CtrlRows.Length];

                // Parallel arrays: iC_IDs holds each row's C_Column and iC_ID its C_ID, so sorting
                // the first while swapping the second in step keeps each pair together.
                int[] iC_IDs = new int[this.D_CtrlRows.Length];
                int[] iC_ID = new int[this.D_CtrlRows.Length];

                for (int i = 0; i < this.D_CtrlRows.Length; i++)
                {
                    iC_IDs[i] = Convert.ToInt32(this.D_CtrlRows[i]["C_Column"]);
                    iC_ID[i] = Convert.ToInt32(this.D_CtrlRows[i]["C_ID"]);
                }

                // Bubble sort by C_Column that moves C_ID along with it. Only a strictly greater
                // value is swapped, so rows sharing a column keep their original order. For
                // example, columns [3,1,2] with IDs [10,11,12] end as columns [1,2,3] and IDs
                // [11,12,10].
                for (int i = 0; i < iC_IDs.Length - 1; i++)
                {
                    for (int j = 0; j < iC_IDs.Length - 1 - i; j++)
                    {
                        if (iC_IDs[j] > iC_IDs[j + 1])
                        {
                            int Temp = iC_IDs[j];
                            iC_IDs[j] = iC_IDs[j + 1];
                            iC_IDs[j + 1] = Temp;


                            Temp = iC_ID[j];
                            iC_ID[j] = iC_ID[j + 1];
                            iC_ID[j + 1] = Temp;
                        }
                    }
                }

                // Visits controls in sorted column order. For each C_ID, a linear scan finds the
                // first D_CtrlRows index with that C_ID; -1 means none was found and the ID is
                // skipped.
                for (int k = 0; k < iC_ID.Length; k++)
                {
                    int Index = -1;

                    for (int i = 0; i < this.D_CtrlRows.Length; i++)
                    {
                        if (Convert.ToInt32(this.D_CtrlRows[i]["C_ID"]) == iC_ID[k])
                        {
                            Index = i;
                            break;
                        }
                    }

                    // Rows with a blank C_Data are skipped entirely: no view and no D_CtrlList
                    // entry.
                    if ((Index != -1) && (this.D_CtrlRows[Index]["C_Data"].ToString().Trim() != ""))
                    {
                        string sC_ID = this.D_CtrlRows[Index]["C_ID"].ToString();

                        // Row records every C_ID already rendered. Because a two-field row adds
                        // both IDs, the partner row is not rendered a second time when its own
                        // turn in the sort comes.
                        if (!Row.Contains(sC_ID))
                        {                           //  添加行数据（联合主键）
                            #region 是否在进行权限判断

                            try
                            {
                                // With IsNotShowPrice set, a row whose caption contains 价 (price),
                                // 额 (amount), 差异数 (difference), 扣款 (deduction), 折扣 (discount) or
                                // 利润 (profit) has its C_Visible set to false. The row is still
                                // built below but is not added to the layout. Any exception here
                                // is swallowed, so a failed check leaves visibility unchanged.
                                if (User_Privilege.IsNotShowPrice)
                                {
                                    if ((this.D_CtrlRows[Index]["C_Caption"].ToString().Contains("价")) ||
                                        (this.D_CtrlRows[Index]["C_Caption"].ToString().Contains("额")) ||
                                        (this.D_CtrlRows[Index]["C_Caption"].ToString().Contains("差异数")) ||
                                        (this.D_CtrlRows[Index]["C_Caption"].ToString().Contains("扣款")) ||
                                        (this.D_CtrlRows[Index]["C_Caption"].ToString().Contains("折扣")) ||
                                        (this.D_CtrlRows[Index]["C_Caption"].ToString().Contains("利润")))
                                    {
                                        this.D_CtrlRows[Index]["C_Visible"] = false;
                                    }
                                }
                            }
                            catch
                            {

                            }
                            #endregion


                            DataRow[] CtrlRows;

                            // With the image shown, rows are looked up by C_ID alone, so each
                            // control gets its own line and fields are never paired. Without the
                            // image, every row sharing the same C_Column is fetched so two of them
                            // can share one line.
                            if (IsDCtrl_ShowImage)
                            {
                                CtrlRows = CommonVariable.DataSet_XML_Message.Tables["Ctrl"].Select("C_ID='" + sC_ID + "' and C_GUID='" + this.Bill_XMLID + "'");
                            }
                            else
                            {
                                string sC_Column = this.D_CtrlRows[Index]["C_Column"].ToString();

                                CtrlRows = CommonVariable.DataSet_XML_Message.Tables["Ctrl"].Select("C_Column='" + sC_Column + "' and C_GUID='" + this.Bill_XMLID + "'");

                                // Of two rows sharing a column, when exactly one is visible (the
                                // conditions form an exclusive or), the lookup falls back to this
                                // control's own C_ID so it renders as a full-width single row.
                                // When both or neither are visible, the pair is kept.
                                if (CtrlRows.Length == 2)
                                {
                                    if ((Convert.ToBoolean(CtrlRows[0]["C_Visible"]) && !Convert.ToBoolean(CtrlRows[1]["C_Visible"])) ||
                                        (!Convert.ToBoolean(CtrlRows[0]["C_Visible"]) && Convert.ToBoolean(CtrlRows[1]["C_Visible"])))
                                    {
                                        CtrlRows = CommonVariable.DataSet_XML_Message.Tables["Ctrl"].Select("C_ID='" + sC_ID + "' and C_GUID='" + this.Bill_XMLID + "'");
                                                    // 判断用何种方式产生控件
                                    }
                                }
                            }

                            // Only a lookup result of one or two rows produces a control; zero
                            // rows, or three or more in the same column, render nothing for this
                            // C_ID.
                            if (CtrlRows.Length == 1)
                            {
                                CtrlHolder ctrlHolder = new CtrlHolder();

                                string sC_RowID = CtrlRows[0]["C_ID"].ToString();

                                // The ID comes from the fetched row, which matches sC_ID because
                                // both lookups by C_ID use it.
                                Row.Add(sC_RowID);

                                ctrlHolder.NewCtrl = new CtrlMessage();

                                // Number and decimal input styles (数字输入框, 小数输入框) have their C_Data
                                // blanked, so their CtrlType becomes an empty string instead of
                                // whatever C_Data named.
                                if ((CtrlRows[0]["C_Style"].ToString() == "数字输入框") || (CtrlRows[0]["C_Style"].ToString() == "小数输入框"))
                                {
                                    CtrlRows[0]["C_Data"] = "";
                                }

                                // C_Data is compared case-insensitively by upper-casing both
                                // sides. Ctrl_U is treated as a barcode control flagged with
                                // Is_U_Button; any other value is used as the CtrlType directly.
                                if (CtrlRows[0]["C_Data"].ToString().ToUpper() == "Ctrl_U".ToUpper())
                                {
                                    ctrlHolder.NewCtrl.CtrlType = "Ctrl_BarCode";
                                    ctrlHolder.NewCtrl.Is_U_Button = true;
                                }
                                else
                                {
                                    ctrlHolder.NewCtrl.CtrlType = CtrlRows[0]["C_Data"].ToString();
                                }

                                ctrlHolder.NewCtrl.Ctrl_DataRow = CtrlRows[0];
                                ctrlHolder.NewCtrl.DataType = CtrlRows[0]["C_DataType"].ToString();
                                ctrlHolder.NewCtrl.ColumnType = CtrlRows[0]["C_Style"].ToString();
                                ctrlHolder.NewCtrl.ShowText = "";
                                ctrlHolder.NewCtrl.ReturnID = "";
                                ctrlHolder.NewCtrl.Obj5 = false;

                                // A barcode row with a text (文本输入框) or multi-line text (多行文本输入框)
                                // style does not get an inflated row; it reuses the screen's
                                // existing EText_Barcode box. A barcode row with any other style
                                // falls through to the generic row below.
                                if (CtrlRows[0]["C_Data"].ToString().ToUpper() == "Ctrl_BarCode".ToUpper())
                                {
                                    if ((ctrlHolder.NewCtrl.ColumnType == "文本输入框") || (ctrlHolder.NewCtrl.ColumnType == "多行文本输入框"))
                                    {
                                        this.EText_Barcode.Tag = -Number;  //条码

                                        ctrlHolder.NewCtrl.CtrlName = this.EText_Barcode;

                                        EText_Barcode.SetSingleLine(true);

                                        // Key-up events on the barcode box are routed to
                                        // BarCode_KeyUpEvent through an EditTextKeyListener.
                                        EditTextKeyListener keyListener = new EditTextKeyListener();
                                        keyListener.KeyUpEvent += BarCode_KeyUpEvent;

                                        EText_Barcode.SetOnKeyListener(keyListener);
                                        EText_Barcode.SetTextColor(Android.Graphics.Color.Blue);

                                        // Ctrl_D_BarCode keeps a direct reference to this control
                                        // in addition to its entry in D_CtrlList.
                                        this.Ctrl_D_BarCode = ctrlHolder.NewCtrl;

                                        this.D_CtrlList.Add(ctrlHolder.NewCtrl);

                                        Number++;


                                        try
                                        {
                                            // The login setting BillName + "_Scan_IsLargeScan"
                                            // equal to 隐藏 (hide) sets isInitialized; any other
                                            // value, including the empty default, clears it.
                                            this.isInitialized = FunctionSet.ReadLoginSetValue(this, BillName + "_Scan_IsLargeScan", "").ToString() == "隐藏" ? true : false;

                                            // C_ErrorNotes holds "search/filter". For example,
                                            // "A/B" gives LastSearchText "A" and LastFilterText
                                            // "B". Text without a slash becomes the search text,
                                            // with the filter defaulting to 货号 (item number). An
                                            // empty value leaves both fields unchanged.
                                            string controler = ctrlHolder.NewCtrl.Ctrl_DataRow["C_ErrorNotes"].ToString();

                                            if (controler != "")
                                            {
                                                if (controler.Contains("/"))
                                                {
                                                    this.LastSearchText = controler.Split('/')[0].ToString();
                                                    this.LastFilterText = controler.Split('/')[1].ToString();
                                                }
                                                else
                                                {
                                                    this.LastSearchText = controler;
                                                    this.LastFilterText = "货号";
                                                }
                                            }

                                            // The hint reads 扫一扫添 (scan to add) followed by the
                                            // filter text, and the barcode label shows the filter
                                            // text plus a trailing space.
                                            if (this.isInitialized)
                                            {
                                                EText_Barcode.Hint = "扫一扫添" + this.LastFilterText;

                                                Lab_Barcode.Text = this.LastFilterText +" ";
                                            }

                                            // Skips the generic row construction below. The catch
                                            // also continues, so a failure reading the setting
                                            // still leaves the barcode control registered, with
                                            // only the later steps skipped.
                                            continue;
                                        }
                                        catch
                                        {
                                            continue;
                                        }
                                    }
                                }

                                // EditClearContext pairs this holder with its edit box so the
                                // delete button's click handler can reach both.
                                EditClearContext editClearContext = new EditClearContext();
                                editClearContext.Holder = ctrlHolder;

                                // The control is registered before the visibility check, so hidden
                                // controls still appear in D_CtrlList even though their view is
                                // never added to a layout.
                                this.D_CtrlList.Add(ctrlHolder.NewCtrl);

                                View layoutView = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);  //得到新控件的布局                                
                                TableRow layoutTableRow = (TableRow)layoutView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);

                                TextView N_Caption =
                                    (TextView)layoutView.FindViewById(Resource.Id.Ctrl_Layout_Text);

                                EditText N_Edit =
                                           (EditText)layoutView.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                                editClearContext.N_Edit = N_Edit;

                                Button N_Button_Del =
                                           (Button)layoutView.FindViewById(Resource.Id.Ctrl_Layout_Del);

                                Button N_Button_Enter =
                                    (Button)layoutView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);

                                Button N_Button_Select =
                                           (Button)layoutView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                                
                                // All three buttons start hidden here; Set_D_Ctrl_Edit receives
                                // the enter and select buttons afterwards.
                                N_Button_Enter.Visibility = ViewStates.Gone;
                                N_Button_Select.Visibility = ViewStates.Gone;
                                N_Button_Del.Visibility = ViewStates.Gone;

                                N_Edit.SetHintTextColor(HintTextColor);
                                N_Edit.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);
                                // The left padding equals the caption width plus 5, and the right
                                // padding is 43. SetSingleLine(false) lets single-field rows wrap,
                                // unlike the two-field rows.
                                N_Edit.SetPadding(ctrlWidth + 5, 0, 43, 0);
                                N_Edit.SetSingleLine(false);
                                N_Edit.SetMinHeight(ctrlHeight);
                                N_Caption.LayoutParameters.Width = ctrlWidth;
                                N_Caption.Text = CtrlRows[0]["C_Caption"].ToString();
                                N_Caption.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);
                                N_Button_Enter.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize);
                                N_Button_Select.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize);

                                // Only visible rows are attached to a layout; an invisible row
                                // keeps its views, tags and handlers but is never shown.
                                if (Convert.ToBoolean(CtrlRows[0]["C_Visible"]))
                                {
                                    if (IsDCtrl_ShowImage)
                                    {
                                        // In image mode, the first visible control goes straight
                                        // into New_D_Layout above the image block. The next three
                                        // go into the column beside the image, and all later ones
                                        // go back into New_D_Layout below it.
                                        if (isShowImage == 1)
                                        {
                                            if (isShowImageRow == 0)
                                            {
                                                // The image block is attached only when the second
                                                // visible control arrives, so it is never shown if
                                                // there is at most one visible control. Its layout
                                                // parameters are set after AddView so they apply to
                                                // the parameters the parent just assigned.
                                                New_D_Layout.AddView(ImageTableLayout);

                                                ImageTableLayout.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
                                                ImageTableLayout.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                                                imageLinearLayout.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                                                // The image height covers the three stacked rows
                                                // plus 3 per row. For example, ctrlHeight 40 gives
                                                // (40 + 3) * 3 = 129.
                                                Image_ImageView.LayoutParameters.Height = (ctrlHeight + 3) * 3;
                                            }

                                            if (isShowImageRow < 3)
                                            {
                                                isShowImageRow++;

                                                imageLinearLayout.AddView(layoutView);

                                                // Rows beside the image are narrowed to a converted
                                                // width of 350, and Obj6 is set to true only on
                                                // these controls.
                                                layoutView.LayoutParameters.Width = FunctionSet.GetAndroid_Width(350);

                                                ctrlHolder.NewCtrl.Obj6 = true;
                                            }
                                            else
                                            {
                                                New_D_Layout.AddView(layoutView);
                                            }
                                        }
                                        else
                                        {
                                            isShowImage = 1;

                                            New_D_Layout.AddView(layoutView);
                                        }
                                    }
                                    else
                                    {
                                        New_D_Layout.AddView(layoutView);
                                    }
                                }

                                // The edit and its enter and select buttons share one tag, so a
                                // handler can match a button to its edit. The delete button is
                                // given no tag.
                                N_Edit.Tag = -Number;
                                N_Button_Enter.Tag = -Number;
                                N_Button_Select.Tag = -Number;

                                ctrlHolder.NewCtrl.CtrlName = N_Edit;
                                ctrlHolder.NewCtrl.Ctrl_Button_Del = N_Button_Del;
                                ctrlHolder.NewCtrl.Ctrl_Button = N_Button_Select;
                                ctrlHolder.NewCtrl.Ctrl_Button_Enter = N_Button_Enter;

                                // Configuration is applied after the views are stored in the
                                // CtrlMessage, and it is passed by ref so Set_D_Ctrl_Edit works on
                                // the same instance held in D_CtrlList. Number is advanced only
                                // afterwards.
                                Set_D_Ctrl_Edit(CtrlRows[0], N_Edit, N_Caption, N_Button_Enter, N_Button_Select, ref ctrlHolder.NewCtrl);
                                Number++;

                                N_Edit.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);

                                N_Button_Del.Click += editClearContext.ClearEditAndCtrl;
                            }
                            else if (CtrlRows.Length == 2)
                            {
                                // DoubleControlHolder keeps both edit boxes and both CtrlMessages
                                // so each delete button can clear its own side.
                                DoubleControlHolder doubleControlHolder = new DoubleControlHolder();

                                // Both IDs are marked as rendered here, before any views are
                                // built, so the partner is skipped later even if building this row
                                // fails.
                                Row.Add(CtrlRows[0]["C_ID"].ToString());
                                Row.Add(CtrlRows[1]["C_ID"].ToString());

                                View layoutView = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Double_Layout, null);  //得到新控件的布局

                                TableLayout layout_tableLayout1 =
                                    (TableLayout)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout1);
                                TableLayout layout_tableLayout2 =
                                        (TableLayout)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableLayout2);

                                TableRow layout_tableRow1 =
                                    (TableRow)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow1);
                                TableRow layout_tableRow2 =
                                      (TableRow)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_tableRow2);

                                TextView N_Caption1 =
                                  (TextView)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Text1);
                                TextView N_Caption2 =
                                    (TextView)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Text2);

                                EditText N_Edit1 =
                                           (EditText)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit1);
                                EditText N_Edit2 =
                                           (EditText)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Edit2);
                                doubleControlHolder.N_Edit1 = N_Edit1;
                                doubleControlHolder.N_Edit2 = N_Edit2;

                                Button N_Button1 =
                                  (Button)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Del1);
                                Button N_Button2 =
                                  (Button)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Del2);

                                Button N_Button_Select1 =
                                           (Button)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select1);
                                Button N_Button_Select2 =
                                           (Button)layoutView.FindViewById(Resource.Id.Ctrl_Double_Layout_Btn_Select2);
                                N_Button1.Visibility = ViewStates.Gone;
                                N_Button2.Visibility = ViewStates.Gone;
                                N_Button_Select1.Visibility = ViewStates.Gone;
                                N_Button_Select2.Visibility = ViewStates.Gone;

                                N_Edit1.SetHintTextColor(HintTextColor);
                                N_Edit2.SetHintTextColor(HintTextColor);

                                N_Edit1.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);
                                N_Edit2.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);

                                N_Edit1.SetPadding(ctrlWidth + 5, 0, 43, 0);
                                // The second caption is 40 narrower than the first, and its edit
                                // padding shrinks with it. For example, ctrlWidth 200 gives the
                                // second caption 160 and a left padding of 165.
                                N_Edit2.SetPadding(ctrlWidth - 40 + 5, 0, 43, 0);

                                N_Edit1.SetSingleLine(true);
                                N_Edit2.SetSingleLine(true);

                                N_Edit1.SetMinHeight(ctrlHeight);
                                N_Edit2.SetMinHeight(ctrlHeight);

                                N_Caption1.LayoutParameters.Width = ctrlWidth;
                                N_Caption2.LayoutParameters.Width = ctrlWidth - 40;

                                N_Caption1.Text = CtrlRows[0]["C_Caption"].ToString();
                                N_Caption2.Text = CtrlRows[1]["C_Caption"].ToString();

                                N_Caption1.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);
                                N_Caption2.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);

                                N_Button_Select1.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize);
                                N_Button_Select2.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize);

                                // When both halves are visible, the row is shown as built and the
                                // second caption loses its trailing full-width or ASCII colon.
                                // When only one is visible, that half fills the width and the
                                // other half is hidden. When neither is visible, the row is not
                                // added at all.
                                if ((Convert.ToBoolean(CtrlRows[0]["C_Visible"])) || (Convert.ToBoolean(CtrlRows[1]["C_Visible"])))
                                {
                                    if (Convert.ToBoolean(CtrlRows[0]["C_Visible"]) && Convert.ToBoolean(CtrlRows[1]["C_Visible"]))
                                    {
                                        New_D_Layout.AddView(layoutView);
                                        N_Caption2.Text = N_Caption2.Text.Trim().Replace("：", "").Replace(":", "");
                                    }
                                    else if (Convert.ToBoolean(CtrlRows[0]["C_Visible"]))
                                    {
                                        New_D_Layout.AddView(layoutView);

                                        layout_tableLayout1.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
                                        layout_tableLayout2.Visibility = ViewStates.Gone;
                                    }
                                    else if (Convert.ToBoolean(CtrlRows[1]["C_Visible"]))
                                    {
                                        New_D_Layout.AddView(layoutView);

                                        layout_tableLayout2.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
                                        layout_tableLayout1.Visibility = ViewStates.Gone;

                                        // When only the second half is shown, its caption width
                                        // and edit padding are restored to the full single-row
                                        // values so it lines up with the single rows.
                                        N_Edit2.SetPadding(ctrlWidth + 5, 0, 43, 0);             //标题宽度调整时
                                        N_Caption2.LayoutParameters.Width = ctrlWidth;
                                    }
                                }

                                // The two halves take consecutive tags. For example, with Number
                                // at 103, the first edit and select button get -103 and the second
                                // pair gets -104.
                                N_Edit1.Tag = -Number;
                                N_Button_Select1.Tag = -Number;
                                Number++;

                                N_Edit2.Tag = -Number;
                                N_Button_Select2.Tag = -Number;
                                Number++;

                                doubleControlHolder.NewCtrl_1 = new CtrlMessage();
                                // Same C_Data blanking for number/decimal styles and Ctrl_U
                                // mapping as for single controls, applied separately to each half.
                                if ((CtrlRows[0]["C_Style"].ToString() == "数字输入框") || (CtrlRows[0]["C_Style"].ToString() == "小数输入框"))
                                {
                                    CtrlRows[0]["C_Data"] = "";
                                }

                                if (CtrlRows[0]["C_Data"].ToString().ToUpper() == "Ctrl_U".ToUpper())
                                {
                                    doubleControlHolder.NewCtrl_1.CtrlType = "Ctrl_BarCode";
                                    doubleControlHolder.NewCtrl_1.Is_U_Button = true;
                                }
                                else
                                {
                                    doubleControlHolder.NewCtrl_1.CtrlType = CtrlRows[0]["C_Data"].ToString();
                                }

                                doubleControlHolder.NewCtrl_1.Ctrl_DataRow = CtrlRows[0];
                                doubleControlHolder.NewCtrl_1.DataType = CtrlRows[0]["C_DataType"].ToString();
                                doubleControlHolder.NewCtrl_1.ColumnType = CtrlRows[0]["C_Style"].ToString();
                                doubleControlHolder.NewCtrl_1.ShowText = "";
                                doubleControlHolder.NewCtrl_1.ReturnID = "";
                                doubleControlHolder.NewCtrl_1.CtrlName = N_Edit1;
                                // Each half is added to D_CtrlList as soon as its CtrlMessage is
                                // filled, so the first half precedes the second in the list.
                                D_CtrlList.Add(doubleControlHolder.NewCtrl_1);

                                doubleControlHolder.NewCtrl_1.Ctrl_Button_Del = N_Button1;
                                doubleControlHolder.NewCtrl_1.Ctrl_Button = N_Button_Select1;

                                // No enter button exists in the two-field layout, so null is
                                // passed in its place.
                                Set_D_Ctrl_Edit(CtrlRows[0], N_Edit1, N_Caption1, null, N_Button_Select1, ref doubleControlHolder.NewCtrl_1);

                                //  第2个控件
                                doubleControlHolder.NewCtrl_2 = new CtrlMessage();
                                if ((CtrlRows[1]["C_Style"].ToString() == "数字输入框") || (CtrlRows[1]["C_Style"].ToString() == "小数输入框"))
                                {
                                    CtrlRows[1]["C_Data"] = "";
                                }
                                if (CtrlRows[1]["C_Data"].ToString().ToUpper() == "Ctrl_U".ToUpper())
                                {
                                    doubleControlHolder.NewCtrl_2.CtrlType = "Ctrl_BarCode";
                                    doubleControlHolder.NewCtrl_2.Is_U_Button = true;
                                }
                                else
                                {
                                    doubleControlHolder.NewCtrl_2.CtrlType = CtrlRows[1]["C_Data"].ToString();
                                }

                                doubleControlHolder.NewCtrl_2.Ctrl_DataRow = CtrlRows[1];
                                doubleControlHolder.NewCtrl_2.DataType = CtrlRows[1]["C_DataType"].ToString();
                                doubleControlHolder.NewCtrl_2.ColumnType = CtrlRows[1]["C_Style"].ToString();
                                doubleControlHolder.NewCtrl_2.ShowText = "";
                                doubleControlHolder.NewCtrl_2.ReturnID = "";
                                doubleControlHolder.NewCtrl_2.CtrlName = N_Edit2;
                                D_CtrlList.Add(doubleControlHolder.NewCtrl_2);

                                doubleControlHolder.NewCtrl_2.Ctrl_Button_Del = N_Button2;
                                doubleControlHolder.NewCtrl_2.Ctrl_Button = N_Button_Select2;
                                
                                Set_D_Ctrl_Edit(CtrlRows[1], N_Edit2, N_Caption2, null, N_Button_Select2, ref doubleControlHolder.NewCtrl_2);



                                N_Edit1.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);
                                N_Edit2.FocusChange += new EventHandler<View.FocusChangeEventArgs>(New_Edit_FocusChange);


                                // Obj5 marks the side: false for the first half, true for the
                                // second. Single controls also carry false.
                                doubleControlHolder.NewCtrl_1.Obj5 = false;
                                doubleControlHolder.NewCtrl_2.Obj5 = true;

                                // Obj4 is false when either half was hidden. Otherwise both halves
                                // carry the first table's layout width, including when neither
                                // half is visible, since neither table is Gone in that case.
                                if ((layout_tableLayout1.Visibility == ViewStates.Gone) || (layout_tableLayout2.Visibility == ViewStates.Gone))
                                {
                                    doubleControlHolder.NewCtrl_1.Obj4 = false;
                                    doubleControlHolder.NewCtrl_2.Obj4 = false;
                                }
                                else
                                {
                                    doubleControlHolder.NewCtrl_1.Obj4 = layout_tableLayout1.LayoutParameters.Width;
                                    doubleControlHolder.NewCtrl_2.Obj4 = layout_tableLayout1.LayoutParameters.Width;
                                }

                                N_Button1.Click += doubleControlHolder.ClearFirstInput;

                                N_Button2.Click += doubleControlHolder.ClearSecondInput;
                            }
                        }
                    }
                }


                // The order-quantity row is appended after every configured field, so it is always
                // the last row in New_D_Layout.
                if (!isChangeGoodsMessage)
                {
                    #region 订货数量行

                    NumberFocusContext numberFocusContext = new NumberFocusContext();

                    // The row reuses the single-control layout, with its caption fixed to 订货数量
                    // (order quantity) and both caption and value drawn in red.
                    View Number_layoutView = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);  //得到新控件的布局

                    TableRow tableRow_Number =
                             (TableRow)Number_layoutView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                    // NumberFocusContext holds the row and its edit for the focus-change handler
                    // attached at the end.
                    numberFocusContext.tableRow_Number = tableRow_Number;

                    TextView N_Caption_Number =
                             (TextView)Number_layoutView.FindViewById(Resource.Id.Ctrl_Layout_Text);

                    EditText N_Edit_Number =
                              (EditText)Number_layoutView.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                    numberFocusContext.N_Edit_Number = N_Edit_Number;

                    Button N_Button_Del =
                    (Button)Number_layoutView.FindViewById(Resource.Id.Ctrl_Layout_Del);

                    Button N_Button_Enter =
                    (Button)Number_layoutView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);

                    Button N_Button_Select =
                    (Button)Number_layoutView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);

                    N_Button_Del.Visibility = ViewStates.Gone;


                    N_Edit_Number.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);
                    N_Edit_Number.SetPadding(ctrlWidth + 5, 0, 43, 0);
                    N_Edit_Number.SetSingleLine(false);
                    // InputTypes.Null declares no text input type for the edit, so typing into it
                    // is not the intended way to change it.
                    N_Edit_Number.InputType = Android.Text.InputTypes.Null;
                    N_Edit_Number.SetMinHeight(ctrlHeight);

                    N_Caption_Number.LayoutParameters.Width = ctrlWidth;
                    N_Caption_Number.Text = "订货数量";
                    N_Caption_Number.TextSize = (this.Ctrl_TextSize + CommonVariable.System_TextSize);

                    N_Button_Enter.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize);
                    N_Button_Select.TextSize = (Ctrl_TextSize + CommonVariable.System_TextSize);

                    N_Caption_Number.SetTextColor(Android.Graphics.Color.Red);
                    N_Edit_Number.SetTextColor(Android.Graphics.Color.Red);

                    New_D_Layout.AddView(Number_layoutView);

                    // The three fields keep these views for use outside this method. cancelButton
                    // holds the layout's enter button, labelled 添加 (add) and wired to
                    // Add_Goods_Enter_Click. editButton holds the select button, labelled 撤消
                    // (undo) and wired to ClearSelectionAndFocusBarcode. Neither is given a tag,
                    // unlike the field buttons.
                    this.amountTextView = N_Edit_Number;
                    this.cancelButton = N_Button_Enter;
                    this.editButton = N_Button_Select;

                    cancelButton.Text = "添加";

                    cancelButton.Visibility = ViewStates.Visible;
                    editButton.Visibility = ViewStates.Visible;
                    editButton.Text = "撤消";

                    cancelButton.Click += Add_Goods_Enter_Click;
                    editButton.Click += ClearSelectionAndFocusBarcode;

                    N_Edit_Number.FocusChange += numberFocusContext.OnNumberFocusChanged;
                    #endregion
                }
            }
            catch (Exception E)
            {
                // The error is reported with the message 界面控件产生错误！ (an error occurred while
                // creating the interface controls), and a null BillName is replaced by an empty
                // string. Views and list entries added before the failure stay in place.
                FunctionSet.MessgeError(this, E, "", "界面控件产生错误！", this.BillName ?? "", true);
            }
        }
    }
}
