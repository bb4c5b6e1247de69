/*
 * Builds the right-hand settings menu of the bill check screen at runtime and handles the
 * scan-to-collect payment dialog opened from that menu. Right_Menu_Set clears menuContainer, then
 * appends rows of white-text checkboxes, action buttons and thin white separator bars. Each
 * checkbox gets a Tag, is appended to Right_Menu_CtrlList and shares Right_Menu_CheckBox_Save as
 * its click handler, and Right_Menu_Ctrl_SetValue runs only after every control has been added.
 * Several sections appear only when a condition holds: bill-check privilege,
 * Global_Variables.Is_ColorSize being false, a barcode SN bill, a daily-plan bill of type PDA_GZ,
 * IsShow_Pay, or extras from billCheckHandler. ShowPaymentDialog totals an amount column of
 * D_DataTable, pre-fills it in a payment layout, validates the dialog input and then calls
 * CheckAndSaveBill.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Graphics.Drawables;
using Android.Provider;

using Java.IO;

using Mono.Data.Sqlite;

using Android.Hardware;
using Android.Views.Animations;
using Android.Bluetooth;

using XH_Bill;
using XH_Bill_SN;
using FentaRix;

namespace XH_Bill_SN
{
    //============ ========== ========== ========== ========== ==========
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region 列表右上角的 菜单
        /// <summary>
        /// 设置右边菜单的空间
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Right_Menu_Set()
        {
            // Wraps the whole build so any exception not caught further in ends in the single
            // error message at the bottom; views added before the failure stay in menuContainer,
            // so the menu can be left partly built.
            try
            {
                // Clearing first lets this method be called again to rebuild the menu without
                // stacking a second copy of every view.
                menuContainer.RemoveAllViews();

                // One height, converted by GetAndroid_Height from Right_Menu_Ctrl_Height, is
                // shared by every checkbox and button row so all menu rows line up.
                int Ctrl_Height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                //=====
                LinearLayout linearLayout1_1 = new LinearLayout( this);
                // Horizontal orientation puts the two checkboxes side by side on one line.
                linearLayout1_1.Orientation = Orientation.Horizontal;

                CheckBox Table_No_ = new CheckBox( this);
                CheckBox Table_Date = new CheckBox( this);
                // Children are added before their LayoutParameters are touched: a view created in
                // code has no layout params until a parent assigns defaults in AddView, so reading
                // Width earlier would hit null.
                linearLayout1_1.AddView(Table_No_);
                linearLayout1_1.AddView(Table_Date);

                Table_No_.Text = "单号";
                Table_Date.Text = "日期";

                // Every checkbox shares the Right_Menu_CheckBox_Save handler and differs only by
                // its Tag string; each tag used in this method is distinct.
                Table_No_.Tag = "Table_No_";
                Table_Date.Tag = "Table_Date";

                Table_No_.Click += this.Right_Menu_CheckBox_Save;
                Table_Date.Click += this.Right_Menu_CheckBox_Save;

                // Each checkbox is also appended to Right_Menu_CtrlList; the list is filled before
                // Right_Menu_Ctrl_SetValue runs at the end of this method.
                Right_Menu_CtrlList.Add(Table_No_);
                Right_Menu_CtrlList.Add(Table_Date);

                // -2 is WRAP_CONTENT and -1 is MATCH_PARENT, so in this horizontal row the first
                // checkbox takes only the width of its label and the second stretches over the
                // rest.
                Table_No_.LayoutParameters.Width = -2;
                Table_No_.LayoutParameters.Height = Ctrl_Height;
                Table_Date.LayoutParameters.Width = -1;
                Table_Date.LayoutParameters.Height = Ctrl_Height;
                Table_No_.SetTextColor(Color.White);
                Table_Date.SetTextColor(Color.White);

                // Replaces the default check mark with the CSS_Checkbox_Style drawable; this
                // styling, with white text, is repeated for every checkbox in the menu.
                Table_No_.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Table_Date.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);


                // The row joins menuContainer before its own size is set, for the same null-params
                // reason; width -1 spans the menu and height -2 fits the checkbox height.
                menuContainer.AddView(linearLayout1_1);
                linearLayout1_1.LayoutParameters.Width = -1;
                linearLayout1_1.LayoutParameters.Height = -2;


                Button Ctrl_Button1_1 = new Button( this);
                menuContainer.AddView(Ctrl_Button1_1);

                Ctrl_Button1_1.Text = "确定品牌";
                Ctrl_Button1_1.SetTextColor(Color.White);
                Ctrl_Button1_1.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Ctrl_Button1_1.LayoutParameters.Width = -1;
                Ctrl_Button1_1.LayoutParameters.Height = Ctrl_Height;

                // The button reuses Btn_ClickColor as background and the shared Ctrl_Height;
                // clicking it runs PrintBill.
                Ctrl_Button1_1.Click += this.PrintBill;


                //=====
                LinearLayout linearLayout1_2 = new LinearLayout( this);
                // Separator: an empty LinearLayout 2 pixels high with a white background and
                // 8-pixel top and bottom margins, so each divider takes 18 pixels of vertical
                // space; the same pattern closes every section below.
                menuContainer.AddView(linearLayout1_2);
                linearLayout1_2.LayoutParameters.Width = -1;
                linearLayout1_2.LayoutParameters.Height = 2;
                linearLayout1_2.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout1_2.LayoutParameters).SetMargins(0, 8, 0, 8);


                //====================
                LinearLayout linearLayout2_1 = new LinearLayout( this);
                linearLayout2_1.Orientation = Orientation.Horizontal;

                CheckBox Bill_Color_CheckBox = new CheckBox( this);
                CheckBox Bill_Size_CheckBox = new CheckBox( this);
                linearLayout2_1.AddView(Bill_Color_CheckBox);
                linearLayout2_1.AddView(Bill_Size_CheckBox);

                // These two reuse the labels of the first row but carry the tags Bill_Color and
                // Bill_Size, so they remain distinct controls from Table_No_ and Table_Date.
                Bill_Color_CheckBox.Text = "单号";
                Bill_Size_CheckBox.Text = "日期";

                Bill_Color_CheckBox.Tag = "Bill_Color";
                Bill_Size_CheckBox.Tag = "Bill_Size";

                Bill_Color_CheckBox.Click += this.Right_Menu_CheckBox_Save;
                Bill_Size_CheckBox.Click += this.Right_Menu_CheckBox_Save;

                Right_Menu_CtrlList.Add(Bill_Color_CheckBox);
                Right_Menu_CtrlList.Add(Bill_Size_CheckBox);

                Bill_Color_CheckBox.LayoutParameters.Width = -2;
                Bill_Color_CheckBox.LayoutParameters.Height = Ctrl_Height;
                Bill_Size_CheckBox.LayoutParameters.Width = -1;
                Bill_Size_CheckBox.LayoutParameters.Height = Ctrl_Height;
                Bill_Color_CheckBox.SetTextColor(Color.White);
                Bill_Size_CheckBox.SetTextColor(Color.White);

                Bill_Color_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Bill_Size_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);


                menuContainer.AddView(linearLayout2_1);
                linearLayout2_1.LayoutParameters.Width = -1;
                linearLayout2_1.LayoutParameters.Height = -2;


                Button Ctrl_Button2_1 = new Button( this);
                menuContainer.AddView(Ctrl_Button2_1);

                Ctrl_Button2_1.Text = "配色配码";
                Ctrl_Button2_1.SetTextColor(Color.White);
                Ctrl_Button2_1.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Ctrl_Button2_1.LayoutParameters.Width = -1;
                Ctrl_Button2_1.LayoutParameters.Height = Ctrl_Height;

                // Clicking this button runs PrintWithPrinterSelect.
                Ctrl_Button2_1.Click += this.PrintWithPrinterSelect;


                //=====
                LinearLayout linearLayout2_2 = new LinearLayout( this);
                menuContainer.AddView(linearLayout2_2);
                linearLayout2_2.LayoutParameters.Width = -1;
                linearLayout2_2.LayoutParameters.Height = 2;
                linearLayout2_2.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout2_2.LayoutParameters).SetMargins(0, 8, 0, 8);


                // The third section is shown only when the user privilege allows bill checking
                // and, if a billCheckHandler exists, its IsBill_Check_Jurisdiction also returns
                // true for this BillName; with privilege true and a null handler it is shown, and
                // with privilege false the handler is never asked.
                bool is_Bill_Check = true;
                if (User_Privilege.IsBill_Check == false) { is_Bill_Check = false; }
                else
                {
                    if (billCheckHandler != null)
                    {
                        if (billCheckHandler.IsBill_Check_Jurisdiction(this, BillName) == false) { is_Bill_Check = false; }
                    }
                }

                // Everything inside this block, two checkboxes, the CheckBill button and its
                // separator, is skipped when the check fails, so their tags never reach
                // Right_Menu_CtrlList.
                if (is_Bill_Check == true)
                {
                    //====================
                    LinearLayout linearLayout3_1 = new LinearLayout( this);
                    linearLayout3_1.Orientation = Orientation.Horizontal;

                    CheckBox Bill_Color_CheckBox1 = new CheckBox( this);
                    CheckBox Bill_Size_CheckBox1 = new CheckBox( this);
                    linearLayout3_1.AddView(Bill_Color_CheckBox1);
                    linearLayout3_1.AddView(Bill_Size_CheckBox1);

                    Bill_Color_CheckBox1.Text = "单号";
                    Bill_Size_CheckBox1.Text = "制单员工";

                    Bill_Color_CheckBox1.Tag = "Bill_Color1";
                    Bill_Size_CheckBox1.Tag = "Bill_Size1";

                    Bill_Color_CheckBox1.Click += this.Right_Menu_CheckBox_Save;
                    Bill_Size_CheckBox1.Click += this.Right_Menu_CheckBox_Save;

                    Right_Menu_CtrlList.Add(Bill_Color_CheckBox1);
                    Right_Menu_CtrlList.Add(Bill_Size_CheckBox1);

                    Bill_Color_CheckBox1.LayoutParameters.Width = -2;
                    Bill_Color_CheckBox1.LayoutParameters.Height = Ctrl_Height;
                    Bill_Size_CheckBox1.LayoutParameters.Width = -1;
                    Bill_Size_CheckBox1.LayoutParameters.Height = Ctrl_Height;
                    Bill_Color_CheckBox1.SetTextColor(Color.White);
                    Bill_Size_CheckBox1.SetTextColor(Color.White);

                    Bill_Color_CheckBox1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    Bill_Size_CheckBox1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);


                    menuContainer.AddView(linearLayout3_1);
                    linearLayout3_1.LayoutParameters.Width = -1;
                    linearLayout3_1.LayoutParameters.Height = -2;


                    Button Ctrl_Button3_1 = new Button( this);
                    menuContainer.AddView(Ctrl_Button3_1);

                    Ctrl_Button3_1.Text = "选择审核员工";
                    Ctrl_Button3_1.SetTextColor(Color.White);
                    Ctrl_Button3_1.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    Ctrl_Button3_1.LayoutParameters.Width = -1;
                    Ctrl_Button3_1.LayoutParameters.Height = Ctrl_Height;

                    // Clicking this button runs CheckBill.
                    Ctrl_Button3_1.Click += this.CheckBill;


                    //=====
                    LinearLayout linearLayout3_2 = new LinearLayout( this);
                    menuContainer.AddView(linearLayout3_2);
                    linearLayout3_2.LayoutParameters.Width = -1;
                    linearLayout3_2.LayoutParameters.Height = 2;
                    linearLayout3_2.SetBackgroundColor(Color.White);
                    ((ViewGroup.MarginLayoutParams)linearLayout3_2.LayoutParameters).SetMargins(0, 8, 0, 8);

                }


                //=====
                CheckBox Bill_User_Disabled = new CheckBox( this);
                // This checkbox goes straight into menuContainer rather than into a horizontal
                // row, so width -1 makes it span the full menu.
                menuContainer.AddView(Bill_User_Disabled);

                Bill_User_Disabled.SetTextColor(Color.White);
                Bill_User_Disabled.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Bill_User_Disabled.LayoutParameters.Width = -1;
                Bill_User_Disabled.LayoutParameters.Height = Ctrl_Height;
                Bill_User_Disabled.Text = "是否终止已审核成单";
                Bill_User_Disabled.Tag = "Bill_User_Disabled_or_Enable";

                Bill_User_Disabled.Click += this.Right_Menu_CheckBox_Save;

                Right_Menu_CtrlList.Add(Bill_User_Disabled);


                //=====
                LinearLayout linearLayout4 = new LinearLayout( this);
                menuContainer.AddView(linearLayout4);
                linearLayout4.LayoutParameters.Width = -1;
                linearLayout4.LayoutParameters.Height = 2;
                linearLayout4.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout4.LayoutParameters).SetMargins(0, 8, 0, 8);


                //====================
                CheckBox Right_SetInge_Pic_CheckBox = new CheckBox( this);
                // Another single full-width checkbox, tagged SetInge_PicText and wired like the
                // others.
                menuContainer.AddView(Right_SetInge_Pic_CheckBox);

                Right_SetInge_Pic_CheckBox.SetTextColor(Color.White);
                Right_SetInge_Pic_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Right_SetInge_Pic_CheckBox.LayoutParameters.Width = -1;
                Right_SetInge_Pic_CheckBox.LayoutParameters.Height = Ctrl_Height;
                Right_SetInge_Pic_CheckBox.Text = "显示图片";
                Right_SetInge_Pic_CheckBox.Tag = "SetInge_PicText";

                Right_SetInge_Pic_CheckBox.Click += this.Right_Menu_CheckBox_Save;

                Right_Menu_CtrlList.Add(Right_SetInge_Pic_CheckBox);


                //=====
                LinearLayout linearLayout5 = new LinearLayout( this);
                menuContainer.AddView(linearLayout5);
                linearLayout5.LayoutParameters.Width = -1;
                linearLayout5.LayoutParameters.Height = 2;
                linearLayout5.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout5.LayoutParameters).SetMargins(0, 8, 0, 8);


                //====================
                LinearLayout linearLayout7_1 = new LinearLayout( this);
                linearLayout7_1.Orientation = Orientation.Horizontal;

                CheckBox Bill_checkIsBillQty_CheckBox = new CheckBox( this);
                CheckBox Bill_checkIsMultiple_CheckBox = new CheckBox( this);
                linearLayout7_1.AddView(Bill_checkIsBillQty_CheckBox);
                linearLayout7_1.AddView(Bill_checkIsMultiple_CheckBox);

                Bill_checkIsBillQty_CheckBox.Text = "成单设置";
                // The label set here is provisional: further down it is either replaced with a
                // fixed prefix plus LastFilterText or the checkbox is hidden.
                Bill_checkIsMultiple_CheckBox.Text = Bill_checkIsMultiple_Write;

                Bill_checkIsBillQty_CheckBox.Tag = "checkIsBillQty";
                Bill_checkIsMultiple_CheckBox.Tag = "checkIsMultiple";

                Right_Menu_CtrlList.Add(Bill_checkIsBillQty_CheckBox);
                Right_Menu_CtrlList.Add(Bill_checkIsMultiple_CheckBox);

                Bill_checkIsBillQty_CheckBox.LayoutParameters.Width = -2;
                Bill_checkIsBillQty_CheckBox.LayoutParameters.Height = Ctrl_Height;
                Bill_checkIsMultiple_CheckBox.LayoutParameters.Width = -1;
                Bill_checkIsMultiple_CheckBox.LayoutParameters.Height = Ctrl_Height;
                Bill_checkIsBillQty_CheckBox.SetTextColor(Color.White);
                Bill_checkIsMultiple_CheckBox.SetTextColor(Color.White);

                Bill_checkIsBillQty_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Bill_checkIsMultiple_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                Bill_checkIsBillQty_CheckBox.Click += this.Right_Menu_CheckBox_Save;
                Bill_checkIsMultiple_CheckBox.Click += this.Right_Menu_CheckBox_Save;


                menuContainer.AddView(linearLayout7_1);
                linearLayout7_1.LayoutParameters.Width = -1;
                linearLayout7_1.LayoutParameters.Height = -2;


                //=====
                LinearLayout linearLayout7_2 = new LinearLayout( this);
                menuContainer.AddView(linearLayout7_2);
                linearLayout7_2.LayoutParameters.Width = -1;
                linearLayout7_2.LayoutParameters.Height = 2;
                linearLayout7_2.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout7_2.LayoutParameters).SetMargins(0, 8, 0, 8);

                // With a non-empty LastSearchText the label becomes the prefix followed by
                // LastFilterText; with an empty one the checkbox is set to Gone, which hides it
                // and frees its space so the row keeps only the first checkbox. The control stays
                // in Right_Menu_CtrlList either way.
                if (LastSearchText != "")
                {
                    Bill_checkIsMultiple_CheckBox.Text = "是否终止当前" + LastFilterText;
                }
                else
                {
                    Bill_checkIsMultiple_CheckBox.Visibility = ViewStates.Gone;
                }


                // The note-format section, a label, three checkboxes and a separator, appears only
                // when Global_Variables.Is_ColorSize is false.
                if (Global_Variables.Is_ColorSize == false)
                {
                    TextView label_Color_Size = new TextView( this);
                    menuContainer.AddView(label_Color_Size);

                    label_Color_Size.SetTextColor(Color.White);
                    label_Color_Size.Text = "配色配码备注插入方式";
                    label_Color_Size.LayoutParameters.Width = -1;
                    label_Color_Size.LayoutParameters.Height = -2;


                    //====================
                    LinearLayout linearLayout8_1 = new LinearLayout( this);
                    linearLayout8_1.Orientation = Orientation.Horizontal;

                    // Three plain checkboxes tagged checkColorSize0 to checkColorSize2; nothing in
                    // this method makes them mutually exclusive. The first two wrap their labels
                    // and the last fills the rest of the row.
                    CheckBox Bill_checkColorSize0_CheckBox = new CheckBox( this);
                    CheckBox Bill_checkColorSize1_CheckBox = new CheckBox( this);
                    CheckBox Bill_checkColorSize2_CheckBox = new CheckBox( this);
                    linearLayout8_1.AddView(Bill_checkColorSize0_CheckBox);
                    linearLayout8_1.AddView(Bill_checkColorSize1_CheckBox);
                    linearLayout8_1.AddView(Bill_checkColorSize2_CheckBox);

                    Bill_checkColorSize0_CheckBox.Text = "无(默认)";
                    Bill_checkColorSize1_CheckBox.Text = "(颜色-尺码)";
                    Bill_checkColorSize2_CheckBox.Text = "(颜色:尺码)";

                    Bill_checkColorSize0_CheckBox.Tag = "checkColorSize0";
                    Bill_checkColorSize1_CheckBox.Tag = "checkColorSize1";
                    Bill_checkColorSize2_CheckBox.Tag = "checkColorSize2";

                    Right_Menu_CtrlList.Add(Bill_checkColorSize0_CheckBox);
                    Right_Menu_CtrlList.Add(Bill_checkColorSize1_CheckBox);
                    Right_Menu_CtrlList.Add(Bill_checkColorSize2_CheckBox);

                    Bill_checkColorSize0_CheckBox.LayoutParameters.Width = -2;
                    Bill_checkColorSize0_CheckBox.LayoutParameters.Height = Ctrl_Height;
                    Bill_checkColorSize1_CheckBox.LayoutParameters.Width = -2;
                    Bill_checkColorSize1_CheckBox.LayoutParameters.Height = Ctrl_Height;
                    Bill_checkColorSize2_CheckBox.LayoutParameters.Width = -1;
                    Bill_checkColorSize2_CheckBox.LayoutParameters.Height = Ctrl_Height;
                    Bill_checkColorSize0_CheckBox.SetTextColor(Color.White);
                    Bill_checkColorSize1_CheckBox.SetTextColor(Color.White);
                    Bill_checkColorSize2_CheckBox.SetTextColor(Color.White);

                    Bill_checkColorSize0_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    Bill_checkColorSize1_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    Bill_checkColorSize2_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                    Bill_checkColorSize0_CheckBox.Click += this.Right_Menu_CheckBox_Save;
                    Bill_checkColorSize1_CheckBox.Click += this.Right_Menu_CheckBox_Save;
                    Bill_checkColorSize2_CheckBox.Click += this.Right_Menu_CheckBox_Save;


                    menuContainer.AddView(linearLayout8_1);
                    linearLayout8_1.LayoutParameters.Width = -1;
                    linearLayout8_1.LayoutParameters.Height = -2;


                    //=====
                    LinearLayout linearLayout8_2 = new LinearLayout( this);
                    menuContainer.AddView(linearLayout8_2);
                    linearLayout8_2.LayoutParameters.Width = -1;
                    linearLayout8_2.LayoutParameters.Height = 2;
                    linearLayout8_2.SetBackgroundColor(Color.White);
                    ((ViewGroup.MarginLayoutParams)linearLayout8_2.LayoutParameters).SetMargins(0, 8, 0, 8);
                }

                // For bills that IsBarCode_SN_Bill accepts, one more checkbox, tag
                // BarCodeMethod_0, is added through the Right_Menu_CheckBox_Add helper instead of
                // being built inline.
                if (SN_ChangeClass.IsBarCode_SN_Bill(BillName) == true)
                {
                    Right_Menu_CheckBox_Add(this, "BarCodeMethod_0", "扫描唯一码完成成单");
                }


                // Its own try keeps a failed lookup, such as a missing YSZLX column, from aborting
                // the rest of the menu; the error is dropped silently.
                try
                {
                    DataRow drow = Global_Variables.FunctionSet.Open_Bill("每日工作计划");
                    if (drow != null)
                    {
                        // The daily-plan button is added only when that bill's YSZLX value is
                        // exactly PDA_GZ; the comparison is case-sensitive, and a null row skips
                        // it.
                        if ((drow["YSZLX"].ToString()) == "PDA_GZ")
                        {
                            Right_Menu_Button_Add(this, "每日工作计划", ShowStartConfirm);
                        }
                    }
                }
                catch
                {

                }

                // Starts false, so unless IsShow_Pay sets it through the ref parameter no payment
                // button is added.
                bool checkIsShow_Pay = false;
                User_ChangeClass.IsShow_Pay(ref checkIsShow_Pay);
                if (checkIsShow_Pay == true)
                {
                    Right_Menu_Button_Add(this, "扫码成单收款", ShowPaymentDialog);
                }


                //======
                try
                {
                    // The handler receives menuContainer by ref and may add its own views; any
                    // exception it throws is swallowed so the standard menu still completes.
                    if (billCheckHandler != null)
                    {
                        billCheckHandler.IsAdd_Right_SetInge_View(this, ref menuContainer);
                    }
                }
                catch
                {
                }


                //=====================
                if (billCheckHandler != null)
                {
                    try
                    {
                        // An empty name and a fresh Button go to the handler; only if it fills
                        // buttonNameT is the button labelled and added, and because buttonT is
                        // passed by ref the handler may replace it with its own instance.
                        string buttonNameT = "";
                        Button buttonT = new Button(this);

                        billCheckHandler.IsAdd_SetInge_Button(this, ref menuContainer, ref buttonNameT, ref buttonT);

                        if (buttonNameT != "")
                        {
                            buttonT.Text = buttonNameT;
                            Right_Menu_Button_Add(this, buttonNameT, buttonT);
                        }
                    }
                    catch
                    { 
                    }
                }
                //=====================

                Right_Menu_Ctrl_SetValue();
            }
            catch
            {
                // Only exceptions not caught by the inner try blocks reach this message, including
                // any from Right_Menu_Ctrl_SetValue.
                Global_Variables.FunctionSet.MessgeError(this, null, "设置设置列表右上角菜单时出现错误", "", "", true);
            }
        }


        /// <summary>
        /// ShowPaymentDialog, registered above through Right_Menu_Button_Add, totals the amount
        /// column and opens a payment dialog whose confirm button validates input before calling
        /// CheckAndSaveBill; every exception in it is swallowed without a message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowPaymentDialog(object sender, EventArgs e)
        {
            try
            {
                Decimal MonerySum = 0;
                try
                {
                    // Each row adds the value of the column whose name is stored in
                    // M_SqlRow["Col_5"]; a row that fails to convert, such as DBNull or
                    // non-numeric text, is skipped by the inner catch instead of stopping the sum.
                    for (int m = 0; m < D_DataTable.Rows.Count; m++)
                    {
                        try
                        {
                            MonerySum += Convert.ToDecimal(D_DataTable.Rows[m][M_SqlRow["Col_5"].ToString()]);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }

                // Math.Round on a decimal defaults to banker's rounding: rows 12.345 and 7.5 sum
                // to 19.845, which becomes 19.84, not 19.85. ToString uses the current culture,
                // the same culture decimal.TryParse uses when the amount is read back.
                string MoneyText = (Math.Round(MonerySum, 2)).ToString();

                try
                {
                    EditText TextView_Money = new EditText(this);
                    EditText TextView_PaySoucreCode = new EditText(this);
                    // Pay_SelectType builds the payment layout and takes both EditTexts by ref, so
                    // it may swap in the fields that sit inside that layout; the amount is
                    // therefore written after the call, into whatever TextView_Money then refers
                    // to.
                    LinearLayout LineLayout_FK = FentaRix.WxPayApi.Pay_SelectType(this, false, "", ref TextView_Money, ref TextView_PaySoucreCode);

                    TextView_Money.Text = MoneyText;


                    // If any of APPID, MCHID or KEY is empty, a toast is shown and no dialog
                    // opens; the layout built above is then not used.
                    if (FentaRix.WxPayConfig.APPID == "" || FentaRix.WxPayConfig.MCHID == "" || FentaRix.WxPayConfig.KEY == "")
                    {
                        Toast.MakeText(this, "您未配置微信支付参数，请到支付设置界面", ToastLength.Long).Show();
                        return;
                    }


                    User_Dialog Pay_FK_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                    Pay_FK_Dialog.SetTitle("请扫收款码");
                    Pay_FK_Dialog.SetTitleSize(25);
                    Pay_FK_Dialog.SetMessageView(LineLayout_FK);
                    // The confirm handler checks, in order, the payment configuration again (it
                    // runs later, when clicked), a non-blank scanned code, a non-blank amount and
                    // a positive parsable amount; the first failure shows a prompt and returns
                    // without calling CheckAndSaveBill.
                    Pay_FK_Dialog.SetButton1("确定", (sender1, e1) =>
                     {
                         if (WxPayConfig.APPID == "" || WxPayConfig.MCHID == "" || WxPayConfig.KEY == "")
                         {
                             PromptShows("您还未配置微信支付参数");
                             return;
                         }

                         if (string.IsNullOrWhiteSpace(TextView_PaySoucreCode.Text))
                         {
                             PromptShows("未扫描收款码，请点击输入框扫描付款码");
                             // Whitespace-only input is cleared and the field focused so the next
                             // scan lands in it.
                             TextView_PaySoucreCode.Text = "";
                             TextView_PaySoucreCode.RequestFocus();
                             return;
                         }

                         if (string.IsNullOrWhiteSpace(TextView_Money.Text))
                         {
                             PromptShows("您还未输入金额，请输入后继续");
                             return;
                         }

                         // A non-numeric amount is rejected here, as are amounts of zero or
                         // less.
                         decimal inputMoney;
                         if (!decimal.TryParse(TextView_Money.Text, out inputMoney) || inputMoney <= 0)
                         {
                             PromptShows("您输入的金额小于零，请输入后继续");
                             return;
                         }

                         PromptShows("正在处理，请稍后!");
                         // CheckAndSaveBill receives the dialog button's sender and arguments, not
                         // those of the menu button that opened the dialog.
                         CheckAndSaveBill(sender1, e1);
                     });
                    // Cancel has an empty handler here.
                    Pay_FK_Dialog.SetButton2("取消", (sender1, e1) =>
                    {
                    });
                    Pay_FK_Dialog.Show();

                    // The payment layout's height is set only after Show, converted by the same
                    // GetAndroid_Height used for the menu rows.
                    LineLayout_FK.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(220);
                }
                catch
                {

                }
            }
            catch
            {
            }
        }
        #endregion


    }


}
