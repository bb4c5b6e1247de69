/*
 * Builds the activity's right-side settings menu and a payment dialog that can be reached from it.
 * Right_Menu_Set clears detailLayout and rebuilds it from top to bottom as rows of checkboxes,
 * action buttons and thin white divider lines. Some sections appear only when a privilege check, a
 * global flag, a database lookup or checkHandler allows them. Every checkbox it creates shares the
 * Right_Menu_CheckBox_Save click handler and is registered in Right_Menu_CtrlList, and
 * Right_Menu_Ctrl_SetValue is called only after all of them exist. ShowWxPayDialog is attached as
 * a menu button when IsShow_Pay reports true; it totals the bill's money column from D_DataTable
 * and opens a payment dialog driven by the FentaRix.WxPayConfig settings.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using System.Threading;
using FentaRix;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Rebuilds the whole menu on each call. The outer try turns any exception into one error
        /// message, and views added before the failure stay in detailLayout.
        /// </summary>
        protected void Right_Menu_Set()
        {
            try
            {
                // Clearing first means a repeated call replaces the menu instead of stacking a
                // second copy under the first.
                detailLayout.RemoveAllViews();
                // Computed once and reused as the height of every checkbox row and button below.
                int Ctrl_Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                // First row holds two checkboxes side by side: the first wraps its text and the
                // second stretches over the remaining width.
                LinearLayout linearLayout_Line4_Ctrl = new LinearLayout(this);
                linearLayout_Line4_Ctrl.Orientation = Orientation.Horizontal;
                CheckBox checkBox_Sort = new CheckBox(this);
                CheckBox checkBox_State_Name = new CheckBox(this);
                linearLayout_Line4_Ctrl.AddView(checkBox_Sort);
                linearLayout_Line4_Ctrl.AddView(checkBox_State_Name);
                // Text key 1674 also labels the first checkbox of the page and skip rows, and 1690
                // is reused in the page row, so the labels repeat across rows. Only the Tag keys
                // differ between rows.
                checkBox_Sort.Text = LookupStrings.StringLookup.NG7y7jFGA9(1674);
                checkBox_State_Name.Text = LookupStrings.StringLookup.NG7y7jFGA9(1690);
                checkBox_Sort.Tag = LookupStrings.StringLookup.NG7y7jFGA9(1702);
                checkBox_State_Name.Tag = LookupStrings.StringLookup.NG7y7jFGA9(1722);
                // Both checkboxes share one Click handler, the same one used by every checkbox in
                // this menu.
                checkBox_Sort.Click += Right_Menu_CheckBox_Save;
                checkBox_State_Name.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(checkBox_Sort);
                Right_Menu_CtrlList.Add(checkBox_State_Name);
                // LayoutParameters is non-null here only because AddView above gave each child
                // default parameters. Moving these assignments before the AddView calls would
                // throw a NullReferenceException inside the outer try.
                checkBox_Sort.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                checkBox_Sort.LayoutParameters.Height = Ctrl_Height;
                checkBox_State_Name.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                checkBox_State_Name.LayoutParameters.Height = Ctrl_Height;
                checkBox_Sort.SetTextColor(Android.Graphics.Color.White);
                checkBox_State_Name.SetTextColor(Android.Graphics.Color.White);
                checkBox_Sort.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBox_State_Name.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                // The row must be added to detailLayout before its own LayoutParameters can be set
                // below, for the same reason as its children.
                detailLayout.AddView(linearLayout_Line4_Ctrl);
                linearLayout_Line4_Ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Line4_Ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                // Full-width action button; its work is done in Button_1TimeClick_Click, and its
                // label describes ignoring a second click within one second.
                Button button_1TimeClick = new Button(this);
                detailLayout.AddView(button_1TimeClick);
                button_1TimeClick.Text = "设置为1秒内连续点击两次无效";
                button_1TimeClick.SetTextColor(Android.Graphics.Color.White);
                button_1TimeClick.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                button_1TimeClick.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                button_1TimeClick.LayoutParameters.Height = Ctrl_Height;
                button_1TimeClick.Click += Button_1TimeClick_Click;
                // An empty LinearLayout 2 pixels high with a white background acts as a divider
                // line. The same pattern closes most sections below.
                LinearLayout linearLayout_Option_Line1 = new LinearLayout(this);
                detailLayout.AddView(linearLayout_Option_Line1);
                linearLayout_Option_Line1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Option_Line1.LayoutParameters.Height = 2;
                // The cast requires the parameters detailLayout generates to derive from
                // MarginLayoutParams; otherwise it throws InvalidCastException and the outer catch
                // reports the menu error. The margins give 8 pixels above and below the line.
                linearLayout_Option_Line1.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout_Option_Line1.LayoutParameters).SetMargins(0, 8, 0, 8);
                // Second checkbox pair, built exactly like the first row but with its own Tag
                // keys, 1754 and 1774.
                LinearLayout linearLayout_Page_Ctrl = new LinearLayout(this);
                linearLayout_Page_Ctrl.Orientation = Orientation.Horizontal;
                CheckBox checkBox_Page = new CheckBox(this);
                CheckBox checkBox_PageNum = new CheckBox(this);
                linearLayout_Page_Ctrl.AddView(checkBox_Page);
                linearLayout_Page_Ctrl.AddView(checkBox_PageNum);
                checkBox_Page.Text = LookupStrings.StringLookup.NG7y7jFGA9(1674);
                checkBox_PageNum.Text = LookupStrings.StringLookup.NG7y7jFGA9(1690);
                checkBox_Page.Tag = LookupStrings.StringLookup.NG7y7jFGA9(1754);
                checkBox_PageNum.Tag = LookupStrings.StringLookup.NG7y7jFGA9(1774);
                checkBox_Page.Click += Right_Menu_CheckBox_Save;
                checkBox_PageNum.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(checkBox_Page);
                Right_Menu_CtrlList.Add(checkBox_PageNum);
                checkBox_Page.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                checkBox_Page.LayoutParameters.Height = Ctrl_Height;
                checkBox_PageNum.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                checkBox_PageNum.LayoutParameters.Height = Ctrl_Height;
                checkBox_Page.SetTextColor(Android.Graphics.Color.White);
                checkBox_PageNum.SetTextColor(Android.Graphics.Color.White);
                checkBox_Page.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBox_PageNum.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                detailLayout.AddView(linearLayout_Page_Ctrl);
                linearLayout_Page_Ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Page_Ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                // The back button is wired to Item_AddBill_Click rather than to a handler of its
                // own.
                Button button_Back = new Button(this);
                detailLayout.AddView(button_Back);
                button_Back.Text = "返回";
                button_Back.SetTextColor(Android.Graphics.Color.White);
                button_Back.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                button_Back.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                button_Back.LayoutParameters.Height = Ctrl_Height;
                button_Back.Click += Item_AddBill_Click;
                LinearLayout linearLayout_Option_Line2 = new LinearLayout(this);
                detailLayout.AddView(linearLayout_Option_Line2);
                linearLayout_Option_Line2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Option_Line2.LayoutParameters.Height = 2;
                linearLayout_Option_Line2.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout_Option_Line2.LayoutParameters).SetMargins(0, 8, 0, 8);
                // IsPassed decides whether the skip section appears. If
                // User_Privilege.IsBill_Check is false, it never does. If it is true, a non-null
                // checkHandler can still veto through IsBill_Check_Jurisdiction for BillName,
                // while a null checkHandler leaves the section shown. For example, privilege true
                // with jurisdiction false gives false.
                Boolean IsPassed = true;
                if (Bill_FZ_Check_Activity.User_Privilege.IsBill_Check == false)
                {
                    IsPassed = false;
                }
                else if (checkHandler != null)
                {
                    if (checkHandler.IsBill_Check_Jurisdiction(this, BillName) == false)
                    {
                        IsPassed = false;
                    }
                }
                if (IsPassed == true)
                {
                    //隔位
                    LinearLayout linearLayout_Line5_Ctrl = new LinearLayout(this);
                    linearLayout_Line5_Ctrl.Orientation = Orientation.Horizontal;
                    // Skip row: a title checkbox plus a stretched checkbox, followed by a button
                    // handled by Button_Skip_Set_Click and a divider.
                    CheckBox checkBox_Skip_Check_Title = new CheckBox(this);
                    CheckBox checkBox_Skip_Check = new CheckBox(this);
                    linearLayout_Line5_Ctrl.AddView(checkBox_Skip_Check_Title);
                    linearLayout_Line5_Ctrl.AddView(checkBox_Skip_Check);
                    checkBox_Skip_Check_Title.Text = LookupStrings.StringLookup.NG7y7jFGA9(1674);
                    checkBox_Skip_Check.Text = LookupStrings.StringLookup.NG7y7jFGA9(1794);
                    checkBox_Skip_Check_Title.Tag = LookupStrings.StringLookup.NG7y7jFGA9(1806);
                    checkBox_Skip_Check.Tag = LookupStrings.StringLookup.NG7y7jFGA9(1826);
                    checkBox_Skip_Check_Title.Click += Right_Menu_CheckBox_Save;
                    checkBox_Skip_Check.Click += Right_Menu_CheckBox_Save;
                    Right_Menu_CtrlList.Add(checkBox_Skip_Check_Title);
                    Right_Menu_CtrlList.Add(checkBox_Skip_Check);
                    checkBox_Skip_Check_Title.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    checkBox_Skip_Check_Title.LayoutParameters.Height = Ctrl_Height;
                    checkBox_Skip_Check.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    checkBox_Skip_Check.LayoutParameters.Height = Ctrl_Height;
                    checkBox_Skip_Check_Title.SetTextColor(Android.Graphics.Color.White);
                    checkBox_Skip_Check.SetTextColor(Android.Graphics.Color.White);
                    checkBox_Skip_Check_Title.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    checkBox_Skip_Check.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    detailLayout.AddView(linearLayout_Line5_Ctrl);
                    linearLayout_Line5_Ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    linearLayout_Line5_Ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                    Button button_Skip_Set = new Button(this);
                    detailLayout.AddView(button_Skip_Set);
                    button_Skip_Set.Text = "设置为检查隔位不打印";
                    button_Skip_Set.SetTextColor(Android.Graphics.Color.White);
                    button_Skip_Set.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    button_Skip_Set.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    button_Skip_Set.LayoutParameters.Height = Ctrl_Height;
                    button_Skip_Set.Click += Button_Skip_Set_Click;
                    LinearLayout linearLayout_Option_Line3 = new LinearLayout(this);
                    detailLayout.AddView(linearLayout_Option_Line3);
                    linearLayout_Option_Line3.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    linearLayout_Option_Line3.LayoutParameters.Height = 2;
                    linearLayout_Option_Line3.SetBackgroundColor(Android.Graphics.Color.White);
                    ((ViewGroup.MarginLayoutParams)linearLayout_Option_Line3.LayoutParameters).SetMargins(0, 8, 0, 8);
                }
                // Single-checkbox rows use the same literal for both Text and Tag instead of
                // lookup keys, and fill the full width on their own.
                CheckBox checkBox_SuspendPage = new CheckBox(this);
                detailLayout.AddView(checkBox_SuspendPage);
                checkBox_SuspendPage.SetTextColor(Android.Graphics.Color.White);
                checkBox_SuspendPage.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBox_SuspendPage.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                checkBox_SuspendPage.LayoutParameters.Height = Ctrl_Height;
                checkBox_SuspendPage.Text = "挂起所有页";
                checkBox_SuspendPage.Tag = "挂起所有页";
                checkBox_SuspendPage.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(checkBox_SuspendPage);
                LinearLayout linearLayout_Option_Line5 = new LinearLayout(this);
                detailLayout.AddView(linearLayout_Option_Line5);
                linearLayout_Option_Line5.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Option_Line5.LayoutParameters.Height = 2;
                linearLayout_Option_Line5.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout_Option_Line5.LayoutParameters).SetMargins(0, 8, 0, 8);
                // Same single-checkbox pattern as the one above, with its own literal label and
                // tag.
                CheckBox checkBox_LockColumn = new CheckBox(this);
                detailLayout.AddView(checkBox_LockColumn);
                checkBox_LockColumn.SetTextColor(Android.Graphics.Color.White);
                checkBox_LockColumn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBox_LockColumn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                checkBox_LockColumn.LayoutParameters.Height = Ctrl_Height;
                checkBox_LockColumn.Text = "锁定首列/次列";
                checkBox_LockColumn.Tag = "锁定首列/次列";
                checkBox_LockColumn.Click += Right_Menu_CheckBox_Save;

                Right_Menu_CtrlList.Add(checkBox_LockColumn);
                // Despite its name, this view is only a divider line; the colour and size controls
                // come later and appear only conditionally.
                LinearLayout linearLayout_Color_Size = new LinearLayout(this);
                detailLayout.AddView(linearLayout_Color_Size);
                linearLayout_Color_Size.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Color_Size.LayoutParameters.Height = 2;
                linearLayout_Color_Size.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout_Color_Size.LayoutParameters).SetMargins(0, 8, 0, 8);
                // Inquiry row: the second checkbox's label and visibility are decided further down
                // by Inquire_ColumnName.
                LinearLayout linearLayout_Inquire_Ctrl = new LinearLayout(this);
                linearLayout_Inquire_Ctrl.Orientation = Orientation.Horizontal;
                CheckBox checkBox_Owe_Inquire = new CheckBox(this);
                CheckBox checkBox_Owe_Inquire_Name = new CheckBox(this);
                linearLayout_Inquire_Ctrl.AddView(checkBox_Owe_Inquire);
                linearLayout_Inquire_Ctrl.AddView(checkBox_Owe_Inquire_Name);
                checkBox_Owe_Inquire.Text = LookupStrings.StringLookup.NG7y7jFGA9(1982);
                checkBox_Owe_Inquire_Name.Text = LookupStrings.StringLookup.NG7y7jFGA9(1998);
                checkBox_Owe_Inquire.Tag = LookupStrings.StringLookup.NG7y7jFGA9(2010);
                checkBox_Owe_Inquire_Name.Tag = LookupStrings.StringLookup.NG7y7jFGA9(2040);
                checkBox_Owe_Inquire.Click += Right_Menu_CheckBox_Save;
                checkBox_Owe_Inquire_Name.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(checkBox_Owe_Inquire);
                Right_Menu_CtrlList.Add(checkBox_Owe_Inquire_Name);
                checkBox_Owe_Inquire.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                checkBox_Owe_Inquire.LayoutParameters.Height = Ctrl_Height;
                checkBox_Owe_Inquire_Name.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                checkBox_Owe_Inquire_Name.LayoutParameters.Height = Ctrl_Height;
                checkBox_Owe_Inquire.SetTextColor(Android.Graphics.Color.White);
                checkBox_Owe_Inquire_Name.SetTextColor(Android.Graphics.Color.White);
                checkBox_Owe_Inquire.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBox_Owe_Inquire_Name.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                detailLayout.AddView(linearLayout_Inquire_Ctrl);
                linearLayout_Inquire_Ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Inquire_Ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                LinearLayout linearLayout_Inquire_Line = new LinearLayout(this);
                detailLayout.AddView(linearLayout_Inquire_Line);
                linearLayout_Inquire_Line.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout_Inquire_Line.LayoutParameters.Height = 2;
                linearLayout_Inquire_Line.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)linearLayout_Inquire_Line.LayoutParameters).SetMargins(0, 8, 0, 8);
                // The inquiry-object checkbox is shown, with its label replaced by sizeValue, only
                // when Inquire_ColumnName is non-empty. Otherwise it is set to Gone, so it takes no space
                // in the row and the first checkbox keeps the row to itself.
                if (Inquire_ColumnName != "")
                {
                    checkBox_Owe_Inquire_Name.Text = "查询对象：" + sizeValue;
                }
                else
                {
                    checkBox_Owe_Inquire_Name.Visibility = ViewStates.Gone;
                }
                // The colour/size section appears only while Global_Variables.Is_ColorSize is
                // false. Its three checkboxes (this bill, this product, apply) share one row, with
                // the last one stretched to fill it.
                if (!Global_Variables.Is_ColorSize)
                {
                    TextView ColorSize = new TextView(this);
                    detailLayout.AddView(ColorSize);
                    ColorSize.SetTextColor(Android.Graphics.Color.White);
                    ColorSize.Text = "应用颜色和尺码输入方式";
                    ColorSize.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    ColorSize.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                    LinearLayout linearLayout_Color_Size_Ctrl = new LinearLayout(this);
                    linearLayout_Color_Size_Ctrl.Orientation = Orientation.Horizontal;
                    CheckBox checkBox_Color_Size = new CheckBox(this);
                    CheckBox checkBox_Color_Size_Product = new CheckBox(this);
                    CheckBox checkBox_Color_Size_Bill = new CheckBox(this);
                    linearLayout_Color_Size_Ctrl.AddView(checkBox_Color_Size);
                    linearLayout_Color_Size_Ctrl.AddView(checkBox_Color_Size_Product);
                    linearLayout_Color_Size_Ctrl.AddView(checkBox_Color_Size_Bill);
                    checkBox_Color_Size.Text = "本单";
                    checkBox_Color_Size_Product.Text = "本货";
                    checkBox_Color_Size_Bill.Text = "应用";
                    checkBox_Color_Size.Tag = "本单";
                    checkBox_Color_Size_Product.Tag = "本货";
                    checkBox_Color_Size_Bill.Tag = "应用";
                    checkBox_Color_Size.Click += Right_Menu_CheckBox_Save;
                    checkBox_Color_Size_Product.Click += Right_Menu_CheckBox_Save;
                    checkBox_Color_Size_Bill.Click += Right_Menu_CheckBox_Save;
                    Right_Menu_CtrlList.Add(checkBox_Color_Size);
                    Right_Menu_CtrlList.Add(checkBox_Color_Size_Product);
                    Right_Menu_CtrlList.Add(checkBox_Color_Size_Bill);
                    checkBox_Color_Size.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    checkBox_Color_Size.LayoutParameters.Height = Ctrl_Height;
                    checkBox_Color_Size_Product.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    checkBox_Color_Size_Product.LayoutParameters.Height = Ctrl_Height;
                    checkBox_Color_Size_Bill.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    checkBox_Color_Size_Bill.LayoutParameters.Height = Ctrl_Height;
                    checkBox_Color_Size.SetTextColor(Android.Graphics.Color.White);
                    checkBox_Color_Size_Product.SetTextColor(Android.Graphics.Color.White);
                    checkBox_Color_Size_Bill.SetTextColor(Android.Graphics.Color.White);
                    checkBox_Color_Size.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    checkBox_Color_Size_Product.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    checkBox_Color_Size_Bill.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    detailLayout.AddView(linearLayout_Color_Size_Ctrl);
                    linearLayout_Color_Size_Ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    linearLayout_Color_Size_Ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                    LinearLayout linearLayout_Color_Size_Control = new LinearLayout(this);
                    detailLayout.AddView(linearLayout_Color_Size_Control);
                    linearLayout_Color_Size_Control.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    linearLayout_Color_Size_Control.LayoutParameters.Height = 2;
                    linearLayout_Color_Size_Control.SetBackgroundColor(Android.Graphics.Color.White);
                    ((ViewGroup.MarginLayoutParams)linearLayout_Color_Size_Control.LayoutParameters).SetMargins(0, 8, 0, 8);
                }
                // Right_Menu_CheckBox_Add and Right_Menu_Button_Add append further entries from a
                // key and a label; the button form also takes the handler or button to attach.
                Right_Menu_CheckBox_Add(this, LookupStrings.StringLookup.NG7y7jFGA9(2214), "引用界面：显示业务员簿账");
                // This lookup has its own try/catch, so a failure only leaves out the extra button
                // instead of aborting the rest of the menu.
                try
                {
                    DataRow UAccount_Type_Row = Global_Variables.FunctionSet.Open_Bill(LookupStrings.StringLookup.NG7y7jFGA9(15480));
                    if (UAccount_Type_Row != null)
                    {
                        // The button is added only when the row exists and its UInput_Type column
                        // equals that exact literal. A missing column throws, and the empty catch
                        // then skips the button.
                        if (UAccount_Type_Row["UInput_Type"].ToString() == "金钱拼音码")
                        {
                            Right_Menu_Button_Add(this, LookupStrings.StringLookup.NG7y7jFGA9(15480), new EventHandler(ConfirmStartCheck));
                        }
                    }
                }
                catch { }
                // IsShow_Pay starts false and changes only through the ref argument, so the
                // payment button appears only when that call sets it to true.
                Boolean IsShow_Pay = false;
                XH_Bill.User_ChangeClass.IsShow_Pay(ref IsShow_Pay);
                if (IsShow_Pay)
                {
                    // This menu button opens ShowWxPayDialog below.
                    Right_Menu_Button_Add(this, "设款计算", new EventHandler(ShowWxPayDialog));
                }
                Right_Menu_CheckBox_Add(this, LookupStrings.StringLookup.NG7y7jFGA9(15492), "查单：采用文字识别引擎查单");
                // checkHandler receives detailLayout by ref at this point, so anything it appends
                // comes after the built-in entries.
                if (checkHandler != null)
                {
                    checkHandler.IsAdd_Right_SetInge_View(this, ref detailLayout);
                }
                // The extra button is added only when the handler fills Inge_Add_Text with
                // non-empty text. Because the pre-created Button is passed by ref, the handler may
                // replace it. Any exception here is swallowed so the menu still completes.
                if (checkHandler != null)
                {
                    try
                    {
                        String Inge_Add_Text = "";
                        Button Inge_Add_Button = new Button(this);
                        checkHandler.IsAdd_SetInge_Button(this, ref detailLayout, ref Inge_Add_Text, ref Inge_Add_Button);
                        if (Inge_Add_Text != "")
                        {
                            Inge_Add_Button.Text = Inge_Add_Text;
                            Right_Menu_Button_Add(this, Inge_Add_Text, Inge_Add_Button);
                        }
                    }
                    catch { }
                }
                // Called last, once every checkbox above has been created, laid out and added to
                // Right_Menu_CtrlList.
                Right_Menu_Ctrl_SetValue();
            }
            catch
            {
                // Any failure not caught earlier ends here with a single error message, so a
                // partial menu may remain visible.
                Global_Variables.FunctionSet.MessgeError(this, null, "右侧菜单加载错误。", "", "", true);
            }
        }

        /// <summary>
        /// Click handler for the payment menu button. Every failure is swallowed, so a problem
        /// shows nothing rather than an error.
        /// </summary>
        void ShowWxPayDialog(Object sender, EventArgs e)
        {
            try
            {
                Decimal Money = 0;
                try
                {
                    // Sums the column whose name is stored in M_SqlRow["MProduct_Money_Name"]. A
                    // row whose cell cannot be converted, such as DBNull or text, is skipped; for
                    // example, 10.5, DBNull and 3.25 total 13.75.
                    for (Int32 I = 0; I < D_DataTable.Rows.Count; I++)
                    {
                        try
                        {
                            Money = Money + Convert.ToDecimal(D_DataTable.Rows[I][M_SqlRow["MProduct_Money_Name"].ToString()]);
                        }
                        catch { }
                    }
                }
                catch { }
                // Math.Round on a decimal rounds halves to even by default: 12.345 becomes "12.34"
                // and 12.355 becomes "12.36". An empty table gives "0".
                String Money_Str = Math.Round(Money, 2).ToString();
                // These two payment-type labels are passed on unchanged to Pay_Main.
                String[] Pay_TypeArr = new String[2] { "微信支付", "现金收款" };
                try
                {
                    //输入界面
                    EditText Money_Edit = new EditText(this);
                    EditText PayCode_Edit = new EditText(this);
                    // Pay_SelectType builds the input layout and can swap in its own EditText
                    // instances through ref, so the amount is written only after the call returns.
                    LinearLayout Main_LinearLayout = FentaRix.WxPayApi.Pay_SelectType(this, false, "", ref Money_Edit, ref PayCode_Edit);
                    Money_Edit.Text = Money_Str;
                    //对话框
                    if (FentaRix.WxPayConfig.APPID == "" || FentaRix.WxPayConfig.MCHID == "" || FentaRix.WxPayConfig.KEY == "")
                    {
                        // If any of APPID, MCHID or KEY is empty, the handler stops here with a
                        // toast, before the dialog is created; the layout built above is not
                        // shown.
                        Toast.MakeText(this, "配置信息出错：缺失参数。", ToastLength.Long).Show();
                        return;
                    }
                    // Dialog showing the amount and pay-code inputs, with a confirm button and a
                    // cancel button.
                    User_Dialog Pay_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                    Pay_Dialog.SetTitle("付款通知");
                    Pay_Dialog.SetTitleSize(25);
                    Pay_Dialog.SetMessageView(Main_LinearLayout);
                    Pay_Dialog.SetButton1("确定", (EventHandler)delegate
                    {
                        // Rows[0] is read below for MLsh and UCompany_Name, so an empty table
                        // makes the confirm click do nothing.
                        if (D_DataTable.Rows.Count == 0)
                        {
                            return;
                        }
                        // Pay_Main receives the edited amount, both payment types, the pay-code
                        // field and the config values. The flag passed is true only when
                        // Agent_Company_ID is empty. The Thread is created here but not started;
                        // it carries the receipt-print work.
                        if (FentaRix.WxPayApi.Pay_Main(this, Money_Edit, Pay_TypeArr, PayCode_Edit,
                                FentaRix.WxPayConfig.APPID, FentaRix.WxPayConfig.MCHID, "", FentaRix.WxPayConfig.KEY, true,
                                (FentaRix.WxPayConfig.Agent_Company_ID == "") ? true : false,
                                "业务单号:" + D_DataTable.Rows[0]["MLsh"].ToString(),
                                new Thread(new ThreadStart(delegate
                                {
                                    String UCompany_Name_Str = D_DataTable.Rows[0]["UCompany_Name"].ToString();
                                    String MLsh_Str = D_DataTable.Rows[0]["MLsh"].ToString();
                                    // The print number is the last six characters of MLsh, so MLsh
                                    // must be at least six long; for example, XY1234567 gives
                                    // 234567. Pay_Money, Pay_Type and Pay_Str are read when the
                                    // thread body runs, not when the dialog opens.
                                    Global_Variables.FunctionSet.AppPrint(this, 2, MLsh_Str.Substring(MLsh_Str.Length - 6), UCompany_Name_Str + "\n务单号:" + D_DataTable.Rows[0]["MLsh"].ToString()
                                            + "\n付款：" + FentaRix.WxPayApi.Pay_Money + "元；付款方式：" + FentaRix.WxPayApi.Pay_Type + "。"
                                            + "\n请在【我的】-【业务单审核设置】选择相关设置。"
                                            + "\n" + FentaRix.WxPayApi.Pay_Str, true, false);
                                }))))
                        {
                            // The refresh broadcast is sent only when Pay_Main returns true. Its
                            // key is the form name with 219 appended, so a form named Sale sends
                            // Sale219.
                            Global_Variables.FunctionSet.BroadcastRefreshData(this, M_SqlRow["MForm_Name"].ToString() + "219");
                        }
                    });
                    Pay_Dialog.SetButton2("取消", (EventHandler)delegate
                    {
                        // The cancel button only closes the dialog; no payment call is made.
                        Pay_Dialog.Dismiss();
                    });
                    Pay_Dialog.Show();
                    // The content height is set to GetAndroid_Height(220) after Show has been
                    // called.
                    Main_LinearLayout.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(220);
                }
                catch { }
            }
            catch
            { }
        }
    }
}
