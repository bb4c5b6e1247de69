/*
 * Builds the bill screen's right-hand filter menu from scratch inside menuContainer. The menu is
 * made of rows of styled checkboxes, query buttons and thin white dividers, all sized to one
 * shared button height. Each filter checkbox is registered in Right_Menu_CtrlList and wired to
 * Right_Menu_CheckBox_Save. The buttons route to PrintBill, PrintBillWithPrinterSelection,
 * CheckBill, ShowWxPayDialog or handlers supplied by billExtension. Some sections are conditional:
 * the review row needs the check privilege, the quality row needs Is_ColorSize to be false, and
 * the purchase button needs IsShow_Pay to report true. Right_Menu_Ctrl_SetValue runs only once the
 * whole menu has been built.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// NoInlining stops the JIT from folding this method into its callers, so it keeps its own
        /// stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Right_Menu_Set()
        {
            // An exception anywhere below leaves the views already added in menuContainer and
            // skips Right_Menu_Ctrl_SetValue. Control then jumps to the catch, which shows a
            // localized error.
            try
            {
                // Clearing the container first makes a repeated call rebuild the menu instead of
                // stacking a second copy under the first.
                menuContainer.RemoveAllViews();

                // One height, obtained from Right_Menu_Ctrl_Height through GetAndroid_Height, is
                // reused for every checkbox and button so the rows line up.
                int ButtonHeight = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                LinearLayout LayFilter = new LinearLayout(this);
                LayFilter.Orientation = Orientation.Horizontal;

                CheckBox CheckFilter_UndoutIn = new CheckBox(this);
                CheckBox CheckFilter_NNum = new CheckBox(this);
                // The boxes join the row before their LayoutParameters are read. A view created in
                // code has no layout parameters until a parent assigns defaults in AddView, so
                // touching them earlier would throw and end in the catch.
                LayFilter.AddView(CheckFilter_UndoutIn);
                LayFilter.AddView(CheckFilter_NNum);
                CheckFilter_UndoutIn.Text = XH_Bill.Languages_Class.GetLanguages("我的单据");
                CheckFilter_NNum.Text = XH_Bill.Languages_Class.GetLanguages("未处理");
                // Both boxes share Right_Menu_CheckBox_Save as their click handler. Apart from the
                // caption, the tag string is the one value set here that differs between them.
                CheckFilter_UndoutIn.Tag = "User";
                CheckFilter_NNum.Tag = "NotNum";
                CheckFilter_UndoutIn.Click += Right_Menu_CheckBox_Save;
                CheckFilter_NNum.Click += Right_Menu_CheckBox_Save;
                // Adding the box to Right_Menu_CtrlList keeps it reachable after this method
                // returns, including by Right_Menu_Ctrl_SetValue at the end.
                Right_Menu_CtrlList.Add(CheckFilter_UndoutIn);
                Right_Menu_CtrlList.Add(CheckFilter_NNum);

                // In a horizontal row the first box wraps its caption and the second uses
                // MatchParent, so the second takes the remaining width.
                CheckFilter_UndoutIn.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                CheckFilter_UndoutIn.LayoutParameters.Height = ButtonHeight;
                CheckFilter_NNum.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                CheckFilter_NNum.LayoutParameters.Height = ButtonHeight;

                // The ARGB string gives opaque white, matching the Color.White used on the
                // buttons.
                CheckFilter_UndoutIn.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                CheckFilter_NNum.SetTextColor(Color.ParseColor("#FFFFFFFF"));

                CheckFilter_UndoutIn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CheckFilter_NNum.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                // The row is added to menuContainer before its own width and height are set, for
                // the same null-parameter reason as its children.
                menuContainer.AddView(LayFilter);
                LayFilter.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                LayFilter.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                /////QuerButton
                Button Quer_Btn = new Button(this);
                // The button is attached before its LayoutParameters are used; its height matches
                // the checkbox rows.
                menuContainer.AddView(Quer_Btn);
                Quer_Btn.Text = XH_Bill.Languages_Class.GetLanguages("查询");
                Quer_Btn.SetTextColor(Color.White);
                Quer_Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Quer_Btn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Quer_Btn.LayoutParameters.Height = ButtonHeight;
                // Clicking this first query button runs PrintBill.
                Quer_Btn.Click += PrintBill;

                //分割线
                LinearLayout Line_Lay = new LinearLayout(this);
                menuContainer.AddView(Line_Lay);
                Line_Lay.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                // The 2-pixel white strip acts as a divider, with 8-pixel margins above and below.
                // The cast that follows assumes menuContainer hands out MarginLayoutParams; any
                // other type would throw into the outer catch.
                Line_Lay.LayoutParameters.Height = 2;
                Line_Lay.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line_Lay.LayoutParameters).SetMargins(0, 8, 0, 8);

                #region 3
                //增加PC打印
                LinearLayout Filter_PC = new LinearLayout(this);
                // This second group repeats the first row's structure and captions but carries the
                // tags Date_02 and Date_03.
                Filter_PC.Orientation = Orientation.Horizontal;

                CheckBox CheckFilter_PC_02 = new CheckBox(this);
                CheckBox CheckFilter_PC_03 = new CheckBox(this);
                Filter_PC.AddView(CheckFilter_PC_02);
                Filter_PC.AddView(CheckFilter_PC_03);

                CheckFilter_PC_02.Text = XH_Bill.Languages_Class.GetLanguages("我的单据");
                CheckFilter_PC_03.Text = XH_Bill.Languages_Class.GetLanguages("未处理");

                CheckFilter_PC_02.Tag = "Date_02";
                CheckFilter_PC_03.Tag = "Date_03";

                CheckFilter_PC_02.Click += Right_Menu_CheckBox_Save;
                CheckFilter_PC_03.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(CheckFilter_PC_02);
                Right_Menu_CtrlList.Add(CheckFilter_PC_03);

                CheckFilter_PC_02.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                CheckFilter_PC_02.LayoutParameters.Height = ButtonHeight;
                CheckFilter_PC_03.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                CheckFilter_PC_03.LayoutParameters.Height = ButtonHeight;

                CheckFilter_PC_02.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                CheckFilter_PC_03.SetTextColor(Color.ParseColor("#FFFFFFFF"));

                CheckFilter_PC_02.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CheckFilter_PC_03.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                menuContainer.AddView(Filter_PC);
                Filter_PC.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Filter_PC.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                /////QuerButton

                Button Quer_Btn_PC_Print = new Button(this);
                menuContainer.AddView(Quer_Btn_PC_Print);
                // Unlike the other buttons, this caption comes from the PC_Print_BtnText field
                // instead of a translation lookup.
                Quer_Btn_PC_Print.Text = PC_Print_BtnText;
                Quer_Btn_PC_Print.SetTextColor(Color.White);
                Quer_Btn_PC_Print.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Quer_Btn_PC_Print.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Quer_Btn_PC_Print.LayoutParameters.Height = ButtonHeight;
                // This button runs PrintBillWithPrinterSelection rather than PrintBill.
                Quer_Btn_PC_Print.Click += PrintBillWithPrinterSelection;

                //分割线
                LinearLayout Line_Lay3 = new LinearLayout(this);
                menuContainer.AddView(Line_Lay3);
                Line_Lay3.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Line_Lay3.LayoutParameters.Height = 2;
                Line_Lay3.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line_Lay3.LayoutParameters).SetMargins(0, 8, 0, 8);
                #endregion

                // The review section starts as visible and is switched off by either of two
                // checks. Example: if IsBill_Check is true and billExtension is null, the section
                // stays visible.
                bool IsYH_View = true;
                if (!User_Privilege.IsBill_Check)
                {
                    IsYH_View = false;
                }
                else
                {
                    // The extension is asked only when the privilege is already granted and an
                    // extension exists. A null billExtension leaves the decision to
                    // User_Privilege.IsBill_Check alone.
                    if (billExtension != null && !billExtension.IsBill_Check_Jurisdiction(this, BillName))
                    {
                        IsYH_View = false;
                    }
                }

                // When hidden, the SenderID and NotCheck boxes are never created, so they are
                // absent from Right_Menu_CtrlList as well as from the screen.
                if (IsYH_View)
                {
                    LinearLayout Filter_YH = new LinearLayout(this);
                    Filter_YH.Orientation = Orientation.Horizontal;

                    CheckBox CheckFilter_YH = new CheckBox(this);
                    CheckBox CheckFilter_PC_02_1 = new CheckBox(this);
                    Filter_YH.AddView(CheckFilter_YH);
                    Filter_YH.AddView(CheckFilter_PC_02_1);

                    CheckFilter_YH.Text = XH_Bill.Languages_Class.GetLanguages("我的单据");
                    CheckFilter_PC_02_1.Text = XH_Bill.Languages_Class.GetLanguages("待审核");

                    // These tags distinguish the review pair from the other boxes that share the
                    // same caption.
                    CheckFilter_YH.Tag = "SenderID";
                    CheckFilter_PC_02_1.Tag = "NotCheck";

                    CheckFilter_YH.Click += Right_Menu_CheckBox_Save;
                    CheckFilter_PC_02_1.Click += Right_Menu_CheckBox_Save;
                    Right_Menu_CtrlList.Add(CheckFilter_YH);
                    Right_Menu_CtrlList.Add(CheckFilter_PC_02_1);

                    CheckFilter_YH.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    CheckFilter_YH.LayoutParameters.Height = ButtonHeight;
                    CheckFilter_PC_02_1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    CheckFilter_PC_02_1.LayoutParameters.Height = ButtonHeight;

                    CheckFilter_YH.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                    CheckFilter_PC_02_1.SetTextColor(Color.ParseColor("#FFFFFFFF"));

                    CheckFilter_YH.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    CheckFilter_PC_02_1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                    menuContainer.AddView(Filter_YH);
                    Filter_YH.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Filter_YH.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                    /////QuerButton

                    Button Quer_Btn_YH = new Button(this);
                    menuContainer.AddView(Quer_Btn_YH);
                    Quer_Btn_YH.Text = XH_Bill.Languages_Class.GetLanguages("查询");
                    Quer_Btn_YH.SetTextColor(Color.White);
                    Quer_Btn_YH.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    Quer_Btn_YH.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Quer_Btn_YH.LayoutParameters.Height = ButtonHeight;
                    // The review query button runs CheckBill.
                    Quer_Btn_YH.Click += CheckBill;

                    //分割线
                    LinearLayout Line_Lay2 = new LinearLayout(this);
                    menuContainer.AddView(Line_Lay2);
                    Line_Lay2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Line_Lay2.LayoutParameters.Height = 2;
                    Line_Lay2.SetBackgroundColor(Color.White);
                    ((ViewGroup.MarginLayoutParams)Line_Lay2.LayoutParameters).SetMargins(0, 8, 0, 8);
                }

                // This single checkbox takes the full width on its own line instead of sitting in
                // a horizontal row.
                CheckBox CheckFilter_PC = new CheckBox(this);
                menuContainer.AddView(CheckFilter_PC);
                CheckFilter_PC.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                CheckFilter_PC.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CheckFilter_PC.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                CheckFilter_PC.LayoutParameters.Height = ButtonHeight;

                CheckFilter_PC.Text = XH_Bill.Languages_Class.GetLanguages("创建人");
                CheckFilter_PC.Tag = "CreaterID";
                CheckFilter_PC.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(CheckFilter_PC);

                //分割线
                LinearLayout Line_Lay1 = new LinearLayout(this);
                menuContainer.AddView(Line_Lay1);
                Line_Lay1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Line_Lay1.LayoutParameters.Height = 2;
                Line_Lay1.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line_Lay1.LayoutParameters).SetMargins(0, 8, 0, 8);

                CheckBox Filter_DateType = new CheckBox(this);
                menuContainer.AddView(Filter_DateType);
                Filter_DateType.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                Filter_DateType.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Filter_DateType.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Filter_DateType.LayoutParameters.Height = ButtonHeight;

                // The caption and tag here come from LookupStrings.StringLookup.NG7y7jFGA9 by
                // index, not from the language table.
                Filter_DateType.Text = LookupStrings.StringLookup.NG7y7jFGA9(1920);
                Filter_DateType.Tag = LookupStrings.StringLookup.NG7y7jFGA9(1944);
                Filter_DateType.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(Filter_DateType);

                //分割线
                LinearLayout Line_Lay4 = new LinearLayout(this);
                menuContainer.AddView(Line_Lay4);
                Line_Lay4.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Line_Lay4.LayoutParameters.Height = 2;
                Line_Lay4.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line_Lay4.LayoutParameters).SetMargins(0, 8, 0, 8);

                // The start and end date boxes share one horizontal row. The end box gets a
                // caption from the lookup table that may be replaced further down.
                CheckBox CheckFilter_StartDate1 = new CheckBox(this);

                CheckBox CheckFilter_EndDate1 = new CheckBox(this);

                LinearLayout Filter_StartDate1 = new LinearLayout(this);
                Filter_StartDate1.Orientation = Orientation.Horizontal;
                Filter_StartDate1.AddView(CheckFilter_StartDate1);
                Filter_StartDate1.AddView(CheckFilter_EndDate1);

                CheckFilter_StartDate1.Text = XH_Bill.Languages_Class.GetLanguages("日期从");
                CheckFilter_EndDate1.Text = LookupStrings.StringLookup.NG7y7jFGA9(1998);
                CheckFilter_StartDate1.Tag = LookupStrings.StringLookup.NG7y7jFGA9(2010);
                CheckFilter_EndDate1.Tag = LookupStrings.StringLookup.NG7y7jFGA9(2040);
                Right_Menu_CtrlList.Add(CheckFilter_StartDate1);
                Right_Menu_CtrlList.Add(CheckFilter_EndDate1);

                CheckFilter_StartDate1.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                CheckFilter_StartDate1.LayoutParameters.Height = ButtonHeight;
                CheckFilter_EndDate1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                CheckFilter_EndDate1.LayoutParameters.Height = ButtonHeight;

                CheckFilter_StartDate1.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                CheckFilter_EndDate1.SetTextColor(Color.ParseColor("#FFFFFFFF"));

                CheckFilter_StartDate1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CheckFilter_EndDate1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                // The date boxes are wired to the shared save handler like the others, just after
                // registration and styling.
                CheckFilter_StartDate1.Click += Right_Menu_CheckBox_Save;
                CheckFilter_EndDate1.Click += Right_Menu_CheckBox_Save;

                menuContainer.AddView(Filter_StartDate1);
                Filter_StartDate1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Filter_StartDate1.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                //分割线
                LinearLayout Line_Lay5 = new LinearLayout(this);
                menuContainer.AddView(Line_Lay5);
                Line_Lay5.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Line_Lay5.LayoutParameters.Height = 2;
                Line_Lay5.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line_Lay5.LayoutParameters).SetMargins(0, 8, 0, 8);

                // If CodeColumnName is non-empty, the end box's caption becomes the translated
                // prefix followed by selectedSizeName. If it is empty, the box is hidden instead.
                if (CodeColumnName != "")
                {
                    CheckFilter_EndDate1.Text = XH_Bill.Languages_Class.GetLanguages("日期至") + selectedSizeName;
                }
                else
                {
                    // Gone removes the box from layout, leaving the start box alone in the row.
                    // The hidden box stays in Right_Menu_CtrlList.
                    CheckFilter_EndDate1.Visibility = ViewStates.Gone;
                }

                // The three-way quality filter is built only when Global_Variables.Is_ColorSize is
                // false.
                if (!Global_Variables.Is_ColorSize)
                {
                    // This caption label is not registered in Right_Menu_CtrlList and has no click
                    // handler; it only heads the row below.
                    TextView TextView1 = new TextView(this);
                    menuContainer.AddView(TextView1);
                    TextView1.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                    TextView1.Text = Languages_Class.GetLanguages("合格与否");
                    TextView1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    TextView1.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                    LinearLayout LayFilter_IsFG = new LinearLayout(this);
                    LayFilter_IsFG.Orientation = Orientation.Horizontal;

                    // Of the three boxes, the first two wrap their captions and the third fills
                    // the remaining width. Their tags are IsFG_All, IsFG_Ok and IsFG_False.
                    CheckBox CheckFilter_IsFG = new CheckBox(this);
                    CheckBox CheckFilter_IsFG2 = new CheckBox(this);
                    CheckBox CheckFilter_IsFG3 = new CheckBox(this);
                    LayFilter_IsFG.AddView(CheckFilter_IsFG);
                    LayFilter_IsFG.AddView(CheckFilter_IsFG2);
                    LayFilter_IsFG.AddView(CheckFilter_IsFG3);
                    CheckFilter_IsFG.Text = XH_Bill.Languages_Class.GetLanguages("全部");
                    CheckFilter_IsFG2.Text = XH_Bill.Languages_Class.GetLanguages("合格");
                    CheckFilter_IsFG3.Text = XH_Bill.Languages_Class.GetLanguages("不合格");
                    CheckFilter_IsFG.Tag = "IsFG_All";
                    CheckFilter_IsFG2.Tag = "IsFG_Ok";
                    CheckFilter_IsFG3.Tag = "IsFG_False";
                    Right_Menu_CtrlList.Add(CheckFilter_IsFG);
                    Right_Menu_CtrlList.Add(CheckFilter_IsFG2);
                    Right_Menu_CtrlList.Add(CheckFilter_IsFG3);

                    CheckFilter_IsFG.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    CheckFilter_IsFG.LayoutParameters.Height = ButtonHeight;
                    CheckFilter_IsFG2.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    CheckFilter_IsFG2.LayoutParameters.Height = ButtonHeight;
                    CheckFilter_IsFG3.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    CheckFilter_IsFG3.LayoutParameters.Height = ButtonHeight;

                    CheckFilter_IsFG.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                    CheckFilter_IsFG2.SetTextColor(Color.ParseColor("#FFFFFFFF"));
                    CheckFilter_IsFG3.SetTextColor(Color.ParseColor("#FFFFFFFF"));

                    CheckFilter_IsFG.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    CheckFilter_IsFG2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    CheckFilter_IsFG3.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                    CheckFilter_IsFG.Click += Right_Menu_CheckBox_Save;
                    CheckFilter_IsFG2.Click += Right_Menu_CheckBox_Save;
                    CheckFilter_IsFG3.Click += Right_Menu_CheckBox_Save;

                    menuContainer.AddView(LayFilter_IsFG);
                    LayFilter_IsFG.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    LayFilter_IsFG.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;

                    ////分割线
                    LinearLayout Line_Lay2_1 = new LinearLayout(this);
                    menuContainer.AddView(Line_Lay2_1);
                    Line_Lay2_1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Line_Lay2_1.LayoutParameters.Height = 2;
                    Line_Lay2_1.SetBackgroundColor(Color.White);
                    ((ViewGroup.MarginLayoutParams)Line_Lay2_1.LayoutParameters).SetMargins(0, 8, 0, 8);
                }

                // From here on, the helpers Right_Menu_CheckBox_Add and Right_Menu_Button_Add
                // build entries from the activity, a caption and a tag or click target.
                Right_Menu_CheckBox_Add(this, "管理员", "Is_Administrator");

                bool Is_Pay = false;
                // IsShow_Pay reports through the ref argument. Is_Pay stays false unless that call
                // sets it, so the purchase button is left out by default.
                XH_Bill.User_ChangeClass.IsShow_Pay(ref Is_Pay);
                if (Is_Pay)
                {
                    // The purchase button opens ShowWxPayDialog.
                    Right_Menu_Button_Add(this, "购买管理员权限", ShowWxPayDialog);
                }

                Right_Menu_CheckBox_Add(this, "排序", "Is_Sort_MainColID");

                if (billExtension != null)
                {
                    // menuContainer is passed by ref, so the extension can add its own views after
                    // the built-in entries.
                    billExtension.IsAdd_Right_SetInge_View(this, ref menuContainer);
                }

                if (billExtension != null)
                {
                    // Any exception from the extension's button is swallowed here. The outer error
                    // message is then not shown, and Right_Menu_Ctrl_SetValue still runs.
                    try
                    {
                        // An empty ButtonText means no extra button. The button is added only if
                        // the extension fills in a caption.
                        string ButtonText = "";
                        Button ButtonIns = new Button(this);
                        // ButtonIns goes in by ref, so the extension may configure the prepared
                        // button or hand back a different one.
                        billExtension.IsAdd_SetInge_Button(this, ref menuContainer, ref ButtonText, ref ButtonIns);

                        // Example: if the extension leaves ButtonText as "", nothing is added. Any
                        // non-empty caption is applied to ButtonIns before the helper places it.
                        if (ButtonText != "")
                        {
                            ButtonIns.Text = ButtonText;
                            Right_Menu_Button_Add(this, ButtonText, ButtonIns);
                        }
                    }
                    catch
                    {

                    }
                }

                // Called last, after every control has been created and registered in
                // Right_Menu_CtrlList.
                Right_Menu_Ctrl_SetValue();
            }
            catch
            {
                // The caught exception itself is discarded. The user sees only this translated
                // message through MessgeError, with the activity as context.
                Global_Variables.FunctionSet.MessgeError(this, null, XH_Bill.Languages_Class.GetLanguages("二级菜单绑定错误，请通知系统开发商进行设置。"), "", "", true);
            }

        }
    }
}
