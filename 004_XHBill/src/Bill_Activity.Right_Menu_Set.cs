/*
 * Builds the bill screen's right-hand settings menu and handles the customer top-up payment dialog
 * that the menu can open. Right_Menu_Set empties Right_Set_Layout and rebuilds it from top to
 * bottom. The order is: two print rows, an approval row gated by privilege, a QR scan button,
 * standalone option boxes, a camera row, an optional color/size row, customer and salesperson
 * entries, then rows supplied by User_Change. Each checkbox created here is stored in
 * Right_Menu_CtrlList and wired to Right_Menu_CheckBox_Save, and Right_Menu_Ctrl_SetValue runs
 * only after all of them are registered. Money_Flow_Onclick totals one column of D_DataTable,
 * pre-fills that total into a WeChat Pay dialog, and handles submitting or skipping.
 */
using System;
using Android.Content;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using Android.Graphics;
using FentaRix;
using Mono.Data.Sqlite;
using Android.Webkit;
using Android.Util;
using Android.Net;
using static Android.Provider.ContactsContract.CommonDataKinds;
using static Android.Renderscripts.ScriptGroup;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        #region 属性

        /// <summary>
        ///  右侧菜单选项
        /// </summary>
        protected void Right_Menu_Set()
        {
            // The whole build sits inside one try. An exception at any step stops the rebuild at
            // that point, keeps the rows already added on screen, and shows a generic error
            // message instead of the remaining rows.
            try
            {
                // Clearing first means a repeated call rebuilds the menu instead of appending a
                // second copy of every row.
                Right_Set_Layout.RemoveAllViews();
                // Right_Menu_Ctrl_Height is converted once, and the result is reused as the height
                // of every checkbox and button below, so changing that one value resizes all rows
                // together.
                int CheckBox_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                LinearLayout menu_ctrl;
                CheckBox Menu_CheckBox, Menu_CheckBox2;
                //复选框，并列
                menu_ctrl = new LinearLayout(this);
                // Horizontal orientation puts the two checkboxes of each pair side by side on one
                // line.
                menu_ctrl.Orientation = Orientation.Horizontal;                     //横向
                Menu_CheckBox = new CheckBox(this);
                Menu_CheckBox2 = new CheckBox(this);
                // Children are added to menu_ctrl before their LayoutParameters are used. An
                // Android view only receives LayoutParams when a parent adds it, so setting Width
                // before AddView would hit a null reference.
                menu_ctrl.AddView(Menu_CheckBox);
                menu_ctrl.AddView(Menu_CheckBox2);
                Menu_CheckBox.Text = "允许";
                Menu_CheckBox2.Text = "打印";
                // Every box shares Right_Menu_CheckBox_Save as its Click handler, so the Tag
                // string is the only value set here that tells one box's click apart from
                // another's.
                Menu_CheckBox.Tag = "Is_Print";
                Menu_CheckBox2.Tag = "Print_Times";
                Menu_CheckBox.Click += new EventHandler(Right_Menu_CheckBox_Save);
                Menu_CheckBox2.Click += new EventHandler(Right_Menu_CheckBox_Save);
                // Registering the box in Right_Menu_CtrlList is what lets
                // Right_Menu_Ctrl_SetValue, called at the end, reach it.
                this.Right_Menu_CtrlList.Add(Menu_CheckBox);
                this.Right_Menu_CtrlList.Add(Menu_CheckBox2);
                // The left box wraps its own text, and the right box, set to MatchParent, takes
                // the rest of the row's width.
                Menu_CheckBox.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                Menu_CheckBox.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_CheckBox2.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox.SetTextColor(Color.White);
                Menu_CheckBox2.SetTextColor(Color.White);
                Menu_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Menu_CheckBox2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                // The row follows the same rule as its children: it is added to Right_Set_Layout
                // first, and only then is its width and height set.
                this.Right_Set_Layout.AddView(menu_ctrl);
                menu_ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                //添加按钮
                Button Menu_Button = new Button(this);
                this.Right_Set_Layout.AddView(Menu_Button);
                Menu_Button.Text = "打印/查看";
                Menu_Button.SetTextColor(Color.White);
                Menu_Button.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Menu_Button.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_Button.LayoutParameters.Height = CheckBox_Height;
                // This is the print/view button; its clicks go to Right_Menu_Button_Onclik.
                Menu_Button.Click += Right_Menu_Button_Onclik;
                //横线
                LinearLayout menu_ctrl_space = new LinearLayout(this);
                this.Right_Set_Layout.AddView(menu_ctrl_space);
                menu_ctrl_space.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                // A 2-pixel-high white strip acts as a divider. Its height is raw pixels and is
                // not passed through GetAndroid_Height like the row heights.
                menu_ctrl_space.LayoutParameters.Height = 2;
                // The cast on the next line works only if Right_Set_Layout hands out
                // margin-capable layout params; an InvalidCastException would end the rebuild
                // through the outer catch. The margins add 8 pixels above and below the line.
                menu_ctrl_space.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)menu_ctrl_space.LayoutParameters).SetMargins(0, 8, 0, 8);
                //复选框，并列
                menu_ctrl = new LinearLayout(this);
                menu_ctrl.Orientation = Orientation.Horizontal;                     //横向
                Menu_CheckBox = new CheckBox(this);
                Menu_CheckBox2 = new CheckBox(this);
                menu_ctrl.AddView(Menu_CheckBox);
                menu_ctrl.AddView(Menu_CheckBox2);
                Menu_CheckBox.Text = "允许";
                Menu_CheckBox2.Text = "打印";
                // The second print row repeats the first one with the tags Is_Print2 and
                // Print_Times2, which keeps its settings apart from the first row's.
                Menu_CheckBox.Tag = "Is_Print2";
                Menu_CheckBox2.Tag = "Print_Times2";
                Menu_CheckBox.Click += new EventHandler(Right_Menu_CheckBox_Save);
                Menu_CheckBox2.Click += new EventHandler(Right_Menu_CheckBox_Save);
                this.Right_Menu_CtrlList.Add(Menu_CheckBox);
                this.Right_Menu_CtrlList.Add(Menu_CheckBox2);
                Menu_CheckBox.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                Menu_CheckBox.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_CheckBox2.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox.SetTextColor(Color.White);
                Menu_CheckBox2.SetTextColor(Color.White);
                Menu_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Menu_CheckBox2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                this.Right_Set_Layout.AddView(menu_ctrl);
                menu_ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                //添加普通打印按钮
                Button Menu_Button2 = new Button(this);
                this.Right_Set_Layout.AddView(Menu_Button2);
                // The label comes from PC_Print_BtnText instead of a fixed string, and clicks go
                // to Right_Menu_Button_Print_Onclik.
                Menu_Button2.Text = PC_Print_BtnText;
                Menu_Button2.SetTextColor(Color.White);
                Menu_Button2.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Menu_Button2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_Button2.LayoutParameters.Height = CheckBox_Height;
                Menu_Button2.Click += Right_Menu_Button_Print_Onclik;
                //横线
                LinearLayout menu_ctrl_space2 = new LinearLayout(this);
                this.Right_Set_Layout.AddView(menu_ctrl_space2);
                menu_ctrl_space2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl_space2.LayoutParameters.Height = 2;
                menu_ctrl_space2.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)menu_ctrl_space2.LayoutParameters).SetMargins(0, 8, 0, 8);
                //复选框，并列
                bool Check = true;
                // The approval row appears only if the user has the IsBill_Check privilege. When
                // User_Change is set, it must also allow approval for BillName. When User_Change is
                // null, the privilege alone decides.
                if (!User_Privilege.IsBill_Check)
                {
                    Check = false;
                }
                else if (User_Change != null)
                {
                    if (!User_Change.IsBill_Check_Jurisdiction(this, BillName))
                    {
                        Check = false;
                    }
                }
                // When Check is false, the checkbox pair, its button and its divider are all
                // skipped, so the scan button comes straight after the second print row's divider.
                if (Check)
                {
                    menu_ctrl = new LinearLayout(this);
                    menu_ctrl.Orientation = Orientation.Horizontal;                     //横向
                    Menu_CheckBox = new CheckBox(this);
                    Menu_CheckBox2 = new CheckBox(this);
                    menu_ctrl.AddView(Menu_CheckBox);
                    menu_ctrl.AddView(Menu_CheckBox2);
                    Menu_CheckBox.Text = "允许";
                    Menu_CheckBox2.Text = "审批";
                    // The Is_Check and Check_Times tags only reach the shared save handler when
                    // this row is built.
                    Menu_CheckBox.Tag = "Is_Check";
                    Menu_CheckBox2.Tag = "Check_Times";
                    Menu_CheckBox.Click += new EventHandler(Right_Menu_CheckBox_Save);
                    Menu_CheckBox2.Click += new EventHandler(Right_Menu_CheckBox_Save);
                    this.Right_Menu_CtrlList.Add(Menu_CheckBox);
                    this.Right_Menu_CtrlList.Add(Menu_CheckBox2);
                    Menu_CheckBox.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    Menu_CheckBox.LayoutParameters.Height = CheckBox_Height;
                    Menu_CheckBox2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Menu_CheckBox2.LayoutParameters.Height = CheckBox_Height;
                    Menu_CheckBox.SetTextColor(Color.White);
                    Menu_CheckBox2.SetTextColor(Color.White);
                    Menu_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    Menu_CheckBox2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    this.Right_Set_Layout.AddView(menu_ctrl);
                    menu_ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    menu_ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                    //添加按钮
                    Button Menu_Button_Check = new Button(this);
                    this.Right_Set_Layout.AddView(Menu_Button_Check);
                    Menu_Button_Check.Text = "审核/结账查看";
                    Menu_Button_Check.SetTextColor(Color.White);
                    Menu_Button_Check.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    Menu_Button_Check.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Menu_Button_Check.LayoutParameters.Height = CheckBox_Height;
                    // The approval/checkout button uses New_Check_Print as its handler instead of
                    // a Right_Menu handler.
                    Menu_Button_Check.Click += New_Check_Print;
                    //横线
                    LinearLayout space_check = new LinearLayout(this);
                    this.Right_Set_Layout.AddView(space_check);
                    space_check.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    space_check.LayoutParameters.Height = 2;
                    space_check.SetBackgroundColor(Color.White);
                    ((ViewGroup.MarginLayoutParams)space_check.LayoutParameters).SetMargins(0, 8, 0, 8);
                }
                //添加按钮
                Button Menu_Button_Scanning = new Button(this);
                this.Right_Set_Layout.AddView(Menu_Button_Scanning);
                Menu_Button_Scanning.Text = "二维码扫描";
                Menu_Button_Scanning.SetTextColor(Color.White);
                Menu_Button_Scanning.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Menu_Button_Scanning.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_Button_Scanning.LayoutParameters.Height = CheckBox_Height;
                // The QR scan button's clicks go to Right_Menu_Button_Scanning_Print_Onclik.
                Menu_Button_Scanning.Click += Right_Menu_Button_Scanning_Print_Onclik;
                //横线
                LinearLayout menu_ctrl_space_Scanning = new LinearLayout(this);
                this.Right_Set_Layout.AddView(menu_ctrl_space_Scanning);
                menu_ctrl_space_Scanning.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl_space_Scanning.LayoutParameters.Height = 2;
                menu_ctrl_space_Scanning.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)menu_ctrl_space_Scanning.LayoutParameters).SetMargins(0, 8, 0, 8);
                // This is a standalone full-width checkbox with no horizontal wrapper row. Like
                // the paired boxes, it is added before its LayoutParameters are touched.
                CheckBox Menu_CheckBox_Back = new CheckBox(this);
                this.Right_Set_Layout.AddView(Menu_CheckBox_Back);
                Menu_CheckBox_Back.SetTextColor(Color.White);
                Menu_CheckBox_Back.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Menu_CheckBox_Back.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_CheckBox_Back.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox_Back.Text = "自动返回";
                Menu_CheckBox_Back.Tag = "AutoBack";
                Menu_CheckBox_Back.Click += new EventHandler(Right_Menu_CheckBox_Save);
                this.Right_Menu_CtrlList.Add(Menu_CheckBox_Back);
                //横线
                LinearLayout menu_ctrl_space3 = new LinearLayout(this);
                this.Right_Set_Layout.AddView(menu_ctrl_space3);
                menu_ctrl_space3.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl_space3.LayoutParameters.Height = 2;
                menu_ctrl_space3.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)menu_ctrl_space3.LayoutParameters).SetMargins(0, 8, 0, 8);
                // The ChengPin box follows the same single-checkbox pattern as AutoBack, with its
                // own Tag.
                CheckBox Menu_CheckBox_ChengPin = new CheckBox(this);
                this.Right_Set_Layout.AddView(Menu_CheckBox_ChengPin);
                Menu_CheckBox_ChengPin.SetTextColor(Color.White);
                Menu_CheckBox_ChengPin.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Menu_CheckBox_ChengPin.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_CheckBox_ChengPin.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox_ChengPin.Text = "等比拉伸";
                Menu_CheckBox_ChengPin.Tag = "ChengPin";
                Menu_CheckBox_ChengPin.Click += new EventHandler(Right_Menu_CheckBox_Save);
                this.Right_Menu_CtrlList.Add(Menu_CheckBox_ChengPin);
                //横线
                LinearLayout menu_ctrl_space5 = new LinearLayout(this);
                this.Right_Set_Layout.AddView(menu_ctrl_space5);
                menu_ctrl_space5.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl_space5.LayoutParameters.Height = 2;
                menu_ctrl_space5.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)menu_ctrl_space5.LayoutParameters).SetMargins(0, 8, 0, 8);
                //复选框，并列
                menu_ctrl = new LinearLayout(this);
                menu_ctrl.Orientation = Orientation.Horizontal;                     //横向
                Menu_CheckBox = new CheckBox(this);
                Menu_CheckBox2 = new CheckBox(this);
                menu_ctrl.AddView(Menu_CheckBox);
                menu_ctrl.AddView(Menu_CheckBox2);
                // In the camera row, Menu_CheckBox2 is changed again a few lines below, after its
                // divider has been added.
                Menu_CheckBox.Text = "拍照";
                Menu_CheckBox2.Text = "张数";
                Menu_CheckBox.Tag = "Camera";
                Menu_CheckBox2.Tag = "Camera_Number";
                Menu_CheckBox.Click += new EventHandler(Right_Menu_CheckBox_Save);
                Menu_CheckBox2.Click += new EventHandler(Right_Menu_CheckBox_Save);
                this.Right_Menu_CtrlList.Add(Menu_CheckBox);
                this.Right_Menu_CtrlList.Add(Menu_CheckBox2);
                Menu_CheckBox.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                Menu_CheckBox.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Menu_CheckBox2.LayoutParameters.Height = CheckBox_Height;
                Menu_CheckBox.SetTextColor(Color.White);
                Menu_CheckBox2.SetTextColor(Color.White);
                Menu_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Menu_CheckBox2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                this.Right_Set_Layout.AddView(menu_ctrl);
                menu_ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                //横线
                LinearLayout menu_ctrl_space4 = new LinearLayout(this);
                this.Right_Set_Layout.AddView(menu_ctrl_space4);
                menu_ctrl_space4.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                menu_ctrl_space4.LayoutParameters.Height = 2;
                menu_ctrl_space4.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)menu_ctrl_space4.LayoutParameters).SetMargins(0, 8, 0, 8);

                //PC发布地址
                if (this.Scan_ColumnName != "")
                {
                    // Menu_CheckBox2 still points to the camera row's second box (Tag
                    // Camera_Number), so this only relabels that box and keeps its Tag and
                    // handler. The test is only against the empty string, so a null
                    // Scan_ColumnName also takes this branch.
                    Menu_CheckBox2.Text = "发布到" + this.Scan_ColumnText;
                }
                else
                {
                    // Gone removes the box from the layout and leaves the camera box alone in its
                    // row, but the box stays in Right_Menu_CtrlList.
                    Menu_CheckBox2.Visibility = ViewStates.Gone;
                }

                // The color/size block appears only when Is_ColorSize is false. It consists of a
                // caption TextView, a row of three checkboxes, and a divider.
                if (!Global_Variables.Is_ColorSize)
                {
                    TextView tv = new TextView(this);
                    this.Right_Set_Layout.AddView(tv);
                    tv.SetTextColor(Color.White);
                    tv.Text = "颜色尺码统一设置";
                    tv.LayoutParameters.Width = Android.Views.ViewGroup.LayoutParams.MatchParent;
                    tv.LayoutParameters.Height = Android.Views.ViewGroup.LayoutParams.WrapContent;
                    menu_ctrl = new LinearLayout(this);
                    menu_ctrl.Orientation = Orientation.Horizontal;                     //横向
                    // The first two boxes wrap their text, and the third fills whatever width is
                    // left in the row.
                    CheckBox Menu_CheckBox3 = new CheckBox(this);
                    CheckBox Menu_CheckBox4 = new CheckBox(this);
                    CheckBox Menu_CheckBox5 = new CheckBox(this);
                    menu_ctrl.AddView(Menu_CheckBox3);
                    menu_ctrl.AddView(Menu_CheckBox4);
                    menu_ctrl.AddView(Menu_CheckBox5);
                    Menu_CheckBox3.Text = "颜色";
                    Menu_CheckBox4.Text = "尺寸";
                    Menu_CheckBox5.Text = "数量";
                    Menu_CheckBox3.Tag = "SetInge_Color";
                    Menu_CheckBox4.Tag = "SetInge_Size";
                    Menu_CheckBox5.Tag = "SetInge_OP_Size";
                    Menu_CheckBox3.Click += new EventHandler(Right_Menu_CheckBox_Save);
                    Menu_CheckBox4.Click += new EventHandler(Right_Menu_CheckBox_Save);
                    Menu_CheckBox5.Click += new EventHandler(Right_Menu_CheckBox_Save);
                    this.Right_Menu_CtrlList.Add(Menu_CheckBox3);
                    this.Right_Menu_CtrlList.Add(Menu_CheckBox4);
                    this.Right_Menu_CtrlList.Add(Menu_CheckBox5);
                    Menu_CheckBox3.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    Menu_CheckBox3.LayoutParameters.Height = CheckBox_Height;
                    Menu_CheckBox4.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    Menu_CheckBox4.LayoutParameters.Height = CheckBox_Height;
                    Menu_CheckBox5.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    Menu_CheckBox5.LayoutParameters.Height = CheckBox_Height;
                    Menu_CheckBox3.SetTextColor(Color.White);
                    Menu_CheckBox4.SetTextColor(Color.White);
                    Menu_CheckBox5.SetTextColor(Color.White);
                    Menu_CheckBox3.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    Menu_CheckBox4.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    Menu_CheckBox5.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    this.Right_Set_Layout.AddView(menu_ctrl);
                    menu_ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    menu_ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                    //横线
                    LinearLayout menu_ctrl_space9 = new LinearLayout(this);
                    this.Right_Set_Layout.AddView(menu_ctrl_space9);
                    menu_ctrl_space9.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    menu_ctrl_space9.LayoutParameters.Height = 2;
                    menu_ctrl_space9.SetBackgroundColor(Color.White);
                    ((ViewGroup.MarginLayoutParams)menu_ctrl_space9.LayoutParameters).SetMargins(0, 8, 0, 8);
                }

                //零售客户
                Right_Menu_CheckBox_Add(this, "零售客户", "Retail_CustomerID");
                // Is_Pay starts as false and can only become true through the ref argument of
                // IsShow_Pay. Only then is the top-up button added, wired to Money_Flow_Onclick
                // below.
                bool Is_Pay = false;
                User_ChangeClass.IsShow_Pay(ref Is_Pay);
                if (Is_Pay)
                {
                    Right_Menu_Button_Add(this, "零售客户充值", Money_Flow_Onclick);
                }


                //业务员
                Right_Menu_CheckBox_Add(this, "业务员", "EBIS_ID");

                //添加自定义菜单
                if (User_Change != null)
                {
                    // Right_Set_Layout is passed by ref so that User_Change can add its own rows directly
                    // into the menu.
                    User_Change.IsAdd_Right_SetInge_View(this, ref Right_Set_Layout);
                }

                //添加自定义按钮
                try
                {
                    // Failures while adding the custom button are caught here and ignored, so
                    // Right_Menu_Ctrl_SetValue still runs. Exceptions outside this inner try go to
                    // the outer catch and its error message.
                    if (User_Change != null)
                    {
                        // The name starts empty and the Button is created in advance, and
                        // IsAdd_SetInge_Button can fill either one through ref. If the name is
                        // still empty after the call, no custom button is added and the pre-made
                        // Button is left unattached.
                        string setinge_Name = "";
                        Button setInge_Button = new Button(this);
                        User_Change.IsAdd_SetInge_Button(this, ref Right_Set_Layout, ref setinge_Name, ref setInge_Button);
                        if (setinge_Name != "")
                        {
                            // The button gets its text before it is passed to
                            // Right_Menu_Button_Add together with the same name.
                            setInge_Button.Text = setinge_Name;
                            Right_Menu_Button_Add(this, setinge_Name, setInge_Button);
                        }
                    }
                }
                catch
                {
                }

                // This runs last so that every checkbox registered above is in Right_Menu_CtrlList
                // when it runs, including those from the privilege-gated and color/size rows.
                Right_Menu_Ctrl_SetValue();
                
            }
            catch
            {
                // This is reached for any exception not caught inside the method and shows an
                // error message box for this activity.
                FunctionSet.MessgeError(this, null, "设置右侧菜单出错.");
            }
        }

        /// <summary>
        /// Top-up click handler. It sums the bill's amount column, opens a payment dialog
        /// pre-filled with that sum, and either submits through WxPayApi.Pay or skips. Every
        /// failure path is swallowed or shown as a toast or message box, so no exception leaves
        /// this handler.
        /// </summary>
        private void Money_Flow_Onclick(object sender, EventArgs e)
        {
            // Any exception not handled further in is swallowed silently here, and the user sees
            // nothing.
            try
            {
                decimal Total_Money;
                Total_Money = 0;
                string Payment;
                // This try covers a missing D_DataTable or a missing DA_Field entry in M_SqlRow.
                // The loop stops, and whatever was summed so far, possibly 0, is used as the
                // payment.
                try
                {
                    // The column to sum is named by M_SqlRow["DA_Field"] and is looked up again
                    // for every row.
                    for (int n = 0; n < this.D_DataTable.Rows.Count; n++)
                    {
                        try
                        {
                            // A row whose value cannot be converted is skipped, not treated as an
                            // error. For example, rows holding 12.345, "abc" and 7.5 sum to
                            // 19.845.
                            Total_Money += Convert.ToDecimal(this.D_DataTable.Rows[n][this.M_SqlRow["DA_Field"].ToString()]);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {

                }

                // Math.Round on a decimal rounds half to even by default, so 19.845 becomes 19.84
                // while 19.855 becomes 19.86. ToString follows the current culture's decimal
                // separator.
                Payment = Math.Round(Total_Money, 2).ToString();
                
                try
                {
                    Android.Widget.EditText Money_Edit = new EditText(this);
                    Android.Widget.EditText PayCode_Edit = new EditText(this);
                    // Pay_SelectType builds the input layout and can replace both EditText
                    // references through ref. Money_Edit is filled only after this call, so the
                    // pre-filled amount lands in whichever field it returned.
                    LinearLayout layout2 = WxPayApi.Pay_SelectType(this, false, "", ref Money_Edit, ref PayCode_Edit);
                    Money_Edit.Text = Payment;
                    // The configuration check runs after the layout is built. If APPID, MCHID or
                    // KEY is empty, a toast is shown and the method returns without opening any
                    // dialog.
                    if (WxPayConfig.APPID == "" || WxPayConfig.MCHID == "" || WxPayConfig.KEY == "")
                    {
                        Toast.MakeText(this, "没有设置选填参数,微信支付无效!", ToastLength.Long).Show();
                        return;
                    }
                    // The dialog shows the payment layout and offers two buttons: submit (提交) and
                    // skip (跳过).
                    User_Dialog Pay_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                    Pay_Dialog.SetTitle("消费");
                    Pay_Dialog.SetTitleSize(25);
                    Pay_Dialog.SetMessageView(layout2);
                    Pay_Dialog.SetButton1("提交", (a, b) =>
                    {
                        try
                        {
                            // CreateHandler(this) is called before WxPayApi.Pay. On success, the
                            // parameterless CreateHandler() is used to stop timer 0.
                            PayHandler.CreateHandler(this);
                            string Opts = "";
                            // The amount is read from Money_Edit when the button is pressed, so
                            // any edit the user makes to the pre-filled total is what gets sent.
                            // Element 0 of the result is "1" on success, and element 1 holds the
                            // text shown on failure.
                            string[] Isok = WxPayApi.Pay(this, Opts, YH_Order_ClassSet.ToNext_BtnText, "", Go_YH_Order, Money_Edit.Text, WxPay_Callback);

                            //设置生成订单
                            if (Isok[0].ToString() == "1")
                            {
                                PayHandler.CreateHandler().StopTimer(0);
                            }
                            else
                            {
                                // Returning before Dismiss keeps the dialog open after a failed
                                // payment, so the user can retry or skip.
                                FunctionSet.MessageBox(this, "支付失败!" + Isok[1], "支付提示");
                                return;
                            }
                            Pay_Dialog.Dismiss();
                        }
                        catch
                        {
                            // On an exception, the toast appears and Dismiss is never reached, so
                            // the dialog also stays open here.
                            Toast.MakeText(this, "充值失败，请重新连接,或联系管理人员!", ToastLength.Short).Show();
                        }
                    });
                    Pay_Dialog.SetButton2("跳过", (a, b) =>
                    {
                        // Skipping closes through ExplorerAppClose and resets NeedHolePay and
                        // WeChatPayState before the dialog is dismissed.
                        FunctionSet.ExplorerAppClose();                        
                        WxPayConfig.NeedHolePay = false;
                        WxPayConfig.WeChatPayState = "";
                        Pay_Dialog.Dismiss();
                    });
                    Pay_Dialog.Show();
                    // The layout's height is set only after Show. The value 220 goes through the
                    // same GetAndroid_Height conversion that sizes the menu rows.
                    layout2.LayoutParameters.Height = FunctionSet.GetAndroid_Height(220);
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
