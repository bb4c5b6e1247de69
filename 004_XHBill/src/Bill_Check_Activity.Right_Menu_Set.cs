/*
 * Rebuilds the right-hand settings panel of Bill_Check_Activity from scratch. It clears
 * Right_Set_Layout, then stacks rows of checkboxes, buttons and thin white divider lines into it
 * in a fixed order. Every checkbox is registered in Right_Menu_CtrlList and uses the shared
 * Right_Menu_CheckBox_Save click handler, while each button gets its own handler. Some sections
 * depend on state: the bill-check privilege, Global_Variables.Is_ColorSize, the jzBarCode bill
 * record, User_ChangeClass.IsShow_Pay and the optional Bill_Check_Event extension.
 * Right_Menu_Ctrl_SetValue runs only after everything is added, and any exception in the main body
 * shows an error through Global_Variables.FunctionSet.MessgeError.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using Android.Hardware;

using FentaRix;
using eMlAynQCPv3KvOqdFS;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 生成右侧菜单
        /// </summary>
        protected void Right_Menu_Set()
        {
            // The outer try covers the whole build, so one failing step stops every later one. The
            // panel then keeps only the views added before the failure, and the user sees the
            // error message from the catch.
            try
            {
                // Clearing first lets this method run again without stacking a second copy of
                // every row under the first.
                Right_Set_Layout.RemoveAllViews();
                // Computed once and reused as the height of every button and checkbox below, so
                // all menu controls share one height.
                int Btn_Right_Height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                // A horizontal row holding two checkboxes: the first wraps its text (-2 is
                // WRAP_CONTENT) and the second fills the rest of the width (-1 is MATCH_PARENT).
                LinearLayout row1 = new LinearLayout(this);
                row1.Orientation = Orientation.Horizontal;
                CheckBox checkBoxScan = new CheckBox(this);
                CheckBox checkBoxBill = new CheckBox(this);                
                // The checkboxes go into the row before their LayoutParameters are touched. A new
                // view has no LayoutParameters until a parent gives it defaults in AddView, so the
                // width and height lines below would hit null without this step.
                row1.AddView(checkBoxScan);
                row1.AddView(checkBoxBill);
                // Texts and Tags come from NKWZLPCDSITfyQNXX6.vsHMfvwbmB by number. Row 2 reuses
                // texts 6514 and 6530 with different Tags (6594, 6614), so the two rows can look
                // the same yet stay distinct by Tag.
                checkBoxScan.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6514);
                checkBoxBill.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6530);
                checkBoxScan.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6542);
                checkBoxBill.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6562);
                // All checkboxes share Right_Menu_CheckBox_Save, so the Tag and Text set on each
                // box are the only values that tell them apart.
                checkBoxScan.Click += Right_Menu_CheckBox_Save;
                checkBoxBill.Click += Right_Menu_CheckBox_Save;
                // Registering here puts the box in the list that Right_Menu_Ctrl_SetValue is
                // called after, at the end of this method.
                Right_Menu_CtrlList.Add(checkBoxScan);
                Right_Menu_CtrlList.Add(checkBoxBill);
                checkBoxScan.LayoutParameters.Width = -2;
                checkBoxScan.LayoutParameters.Height = Btn_Right_Height;
                checkBoxBill.LayoutParameters.Width = -1;
                checkBoxBill.LayoutParameters.Height = Btn_Right_Height;
                checkBoxScan.SetTextColor(Android.Graphics.Color.White);
                checkBoxBill.SetTextColor(Android.Graphics.Color.White);
                // Replaces the platform check mark with the app's CSS_Checkbox_Style drawable, to
                // suit the white text.
                checkBoxScan.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBoxBill.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                // The row is added to the panel before its own size is set, for the same
                // null-LayoutParameters reason as its checkboxes.
                this.Right_Set_Layout.AddView(row1);
                row1.LayoutParameters.Width = -1;
                row1.LayoutParameters.Height = -2;

                // A full-width button on its own line, handled by Btn_Scan_A_Click.
                Button btn_Scan_A = new Button(this);
                this.Right_Set_Layout.AddView(btn_Scan_A);
                btn_Scan_A.Text = "全部条码";
                btn_Scan_A.SetTextColor(Android.Graphics.Color.White);
                btn_Scan_A.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn_Scan_A.LayoutParameters.Width = -1;
                btn_Scan_A.LayoutParameters.Height = Btn_Right_Height;
                btn_Scan_A.Click += Btn_Scan_A_Click;

                // Divider: an empty LinearLayout 2 pixels tall, as wide as the panel, painted
                // white, with 8 pixels of margin above and below from the margins set next.
                LinearLayout row1_line = new LinearLayout(this);
                this.Right_Set_Layout.AddView(row1_line);
                row1_line.LayoutParameters.Width = -1;
                row1_line.LayoutParameters.Height = 2;
                row1_line.SetBackgroundColor(Android.Graphics.Color.White);
                // The cast works only if Right_Set_Layout gives its children
                // LinearLayout.LayoutParams, as a LinearLayout does. With another container type
                // it throws, and the outer catch ends the build.
                LinearLayout.LayoutParams lp1 = (LinearLayout.LayoutParams)row1_line.LayoutParameters;
                lp1.SetMargins(0, 8, 0, 8);

                
                // Second checkbox row, built the same way as the first; only the Tags differ.
                LinearLayout row2 = new LinearLayout(this);
                row2.Orientation = Orientation.Horizontal;
                CheckBox checkBoxScan2 = new CheckBox(this);
                CheckBox checkBoxBill2 = new CheckBox(this);
                row2.AddView(checkBoxScan2);
                row2.AddView(checkBoxBill2);
                checkBoxScan2.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6514);
                checkBoxBill2.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6530);
                checkBoxScan2.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6594);
                checkBoxBill2.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6614);
                checkBoxScan2.Click += Right_Menu_CheckBox_Save;
                checkBoxBill2.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(checkBoxScan2);
                Right_Menu_CtrlList.Add(checkBoxBill2);
                checkBoxScan2.LayoutParameters.Width = -2;
                checkBoxScan2.LayoutParameters.Height = Btn_Right_Height;
                checkBoxBill2.LayoutParameters.Width = -1;
                checkBoxBill2.LayoutParameters.Height = Btn_Right_Height;
                checkBoxScan2.SetTextColor(Android.Graphics.Color.White);
                checkBoxBill2.SetTextColor(Android.Graphics.Color.White);
                checkBoxScan2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBoxBill2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                this.Right_Set_Layout.AddView(row2);
                row2.LayoutParameters.Width = -1;
                row2.LayoutParameters.Height = -2;

                // The label comes from the field PC_Print_BtnText, not a literal, so it shows
                // whatever that field holds at the moment the menu is built.
                Button btn_Print_Label = new Button(this);
                this.Right_Set_Layout.AddView(btn_Print_Label);
                btn_Print_Label.Text = PC_Print_BtnText;
                btn_Print_Label.SetTextColor(Android.Graphics.Color.White);
                btn_Print_Label.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn_Print_Label.LayoutParameters.Width = -1;
                btn_Print_Label.LayoutParameters.Height = Btn_Right_Height;
                btn_Print_Label.Click += Btn_Print_Label_Click;

                LinearLayout row2_line = new LinearLayout(this);
                this.Right_Set_Layout.AddView(row2_line);
                row2_line.LayoutParameters.Width = -1;
                row2_line.LayoutParameters.Height = 2;
                row2_line.SetBackgroundColor(Android.Graphics.Color.White);
                LinearLayout.LayoutParams lp2 = (LinearLayout.LayoutParams)row2_line.LayoutParameters;
                lp2.SetMargins(0, 8, 0, 8);


                // The third group appears only if the user has the IsBill_Check privilege and,
                // when an extension exists, IsBill_Check_Jurisdiction also allows BillName.
                // Example: privilege true with Bill_Check_Event null gives true; privilege true
                // but the extension returns false gives false; privilege false gives false without
                // asking the extension.
                bool isam_press = true;
                if (!User_Privilege.IsBill_Check)
                {
                    isam_press = false;
                }
                else if (Bill_Check_Event != null && !Bill_Check_Event.IsBill_Check_Jurisdiction(this, BillName))
                {
                    isam_press = false;
                }
                // row3, btn_Check_Pro and their divider are added or skipped together, so every
                // later view moves up when the group is missing.
                if (isam_press)
                {
                    LinearLayout row3 = new LinearLayout(this);
                    row3.Orientation = Orientation.Horizontal;
                    CheckBox checkBoxScan3 = new CheckBox(this);
                    CheckBox checkBoxBill3 = new CheckBox(this);
                    row3.AddView(checkBoxScan3);
                    row3.AddView(checkBoxBill3);
                    checkBoxScan3.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6514);
                    // Unlike rows 1 and 2, the second box here uses text 6646, though the first
                    // box keeps text 6514.
                    checkBoxBill3.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6646);
                    checkBoxScan3.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6658);
                    checkBoxBill3.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6678);
                    checkBoxScan3.Click += Right_Menu_CheckBox_Save;
                    checkBoxBill3.Click += Right_Menu_CheckBox_Save;
                    Right_Menu_CtrlList.Add(checkBoxScan3);
                    Right_Menu_CtrlList.Add(checkBoxBill3);
                    checkBoxScan3.LayoutParameters.Width = -2;
                    checkBoxScan3.LayoutParameters.Height = Btn_Right_Height;
                    checkBoxBill3.LayoutParameters.Width = -1;
                    checkBoxBill3.LayoutParameters.Height = Btn_Right_Height;
                    checkBoxScan3.SetTextColor(Android.Graphics.Color.White);
                    checkBoxBill3.SetTextColor(Android.Graphics.Color.White);
                    checkBoxScan3.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    checkBoxBill3.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                    this.Right_Set_Layout.AddView(row3);
                    row3.LayoutParameters.Width = -1;
                    row3.LayoutParameters.Height = -2;

                    Button btn_Check_Pro = new Button(this);
                    this.Right_Set_Layout.AddView(btn_Check_Pro);
                    btn_Check_Pro.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6698);
                    btn_Check_Pro.SetTextColor(Android.Graphics.Color.White);
                    btn_Check_Pro.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    btn_Check_Pro.LayoutParameters.Width = -1;
                    btn_Check_Pro.LayoutParameters.Height = Btn_Right_Height;
                    btn_Check_Pro.Click += Btn_Check_Pro_Click;

                    LinearLayout row3_line = new LinearLayout(this);
                    this.Right_Set_Layout.AddView(row3_line);
                    row3_line.LayoutParameters.Width = -1;
                    row3_line.LayoutParameters.Height = 2;
                    row3_line.SetBackgroundColor(Android.Graphics.Color.White);
                    LinearLayout.LayoutParams lp3 = (LinearLayout.LayoutParams)row3_line.LayoutParameters;
                    lp3.SetMargins(0, 8, 0, 8);
                }


                // This button is added whether or not the privilege group above was shown.
                Button btn_Check_Single = new Button(this);
                this.Right_Set_Layout.AddView(btn_Check_Single);
                btn_Check_Single.Text = "条码选检";
                btn_Check_Single.SetTextColor(Android.Graphics.Color.White);
                btn_Check_Single.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn_Check_Single.LayoutParameters.Width = -1;
                btn_Check_Single.LayoutParameters.Height = Btn_Right_Height;
                btn_Check_Single.Click += Btn_Check_Single_Click;

                LinearLayout row4_line = new LinearLayout(this);
                this.Right_Set_Layout.AddView(row4_line);
                row4_line.LayoutParameters.Width = -1;
                row4_line.LayoutParameters.Height = 2;
                row4_line.SetBackgroundColor(Android.Graphics.Color.White);
                LinearLayout.LayoutParams lp4 = (LinearLayout.LayoutParams)row4_line.LayoutParameters;
                lp4.SetMargins(0, 8, 0, 8);

                //选项反选
                CheckBox checkBoxRight = new CheckBox(this);
                // A single full-width checkbox sits directly in the panel, not in a horizontal
                // row.
                this.Right_Set_Layout.AddView(checkBoxRight);
                checkBoxRight.SetTextColor(Android.Graphics.Color.White);
                checkBoxRight.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBoxRight.LayoutParameters.Width = -1;
                checkBoxRight.LayoutParameters.Height = Btn_Right_Height;
                checkBoxRight.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6710);
                // This Tag is a plain literal of two parts joined by "|", and it is the same form
                // of value the shared save handler receives from every other checkbox.
                checkBoxRight.Tag = "jzBarCode|ySetGray";
                checkBoxRight.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(checkBoxRight);

                LinearLayout row5_line = new LinearLayout(this);
                this.Right_Set_Layout.AddView(row5_line);
                row5_line.LayoutParameters.Width = -1;
                row5_line.LayoutParameters.Height = 2;
                row5_line.SetBackgroundColor(Android.Graphics.Color.White);
                LinearLayout.LayoutParams lp5 = (LinearLayout.LayoutParams)row5_line.LayoutParameters;
                lp5.SetMargins(0, 8, 0, 8);

                //选项比色
                CheckBox checkBoxColor = new CheckBox(this);                
                // Built like the box above, with its own literal text and Tag.
                this.Right_Set_Layout.AddView(checkBoxColor);
                checkBoxColor.SetTextColor(Android.Graphics.Color.White);
                checkBoxColor.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBoxColor.LayoutParameters.Width = -1;
                checkBoxColor.LayoutParameters.Height = Btn_Right_Height;
                checkBoxColor.Text = "比色";
                checkBoxColor.Tag = "jzBarCode|ySetColor";
                checkBoxColor.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(checkBoxColor);

                LinearLayout row6_line = new LinearLayout(this);
                this.Right_Set_Layout.AddView(row6_line);
                row6_line.LayoutParameters.Width = -1;
                row6_line.LayoutParameters.Height = 2;
                row6_line.SetBackgroundColor(Android.Graphics.Color.White);
                LinearLayout.LayoutParams lp6 = (LinearLayout.LayoutParams)row6_line.LayoutParameters;
                lp6.SetMargins(0, 8, 0, 8);

                //选项批检
                LinearLayout row7 = new LinearLayout(this);
                // Unlike the other rows, these two boxes are registered in Right_Menu_CtrlList
                // before their click handlers are attached, which makes no difference at run time.
                row7.Orientation = Orientation.Horizontal;
                CheckBox checkBoxBatch1 = new CheckBox(this);
                CheckBox checkBoxBatch2 = new CheckBox(this);
                row7.AddView(checkBoxBatch1);
                row7.AddView(checkBoxBatch2);
                checkBoxBatch1.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6834);
                checkBoxBatch2.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6850);
                checkBoxBatch1.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6862);
                checkBoxBatch2.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6892);
                Right_Menu_CtrlList.Add(checkBoxBatch1);
                Right_Menu_CtrlList.Add(checkBoxBatch2);
                checkBoxBatch1.LayoutParameters.Width = -2;
                checkBoxBatch1.LayoutParameters.Height = Btn_Right_Height;
                checkBoxBatch2.LayoutParameters.Width = -1;
                checkBoxBatch2.LayoutParameters.Height = Btn_Right_Height;
                checkBoxBatch1.SetTextColor(Android.Graphics.Color.White);
                checkBoxBatch2.SetTextColor(Android.Graphics.Color.White);
                checkBoxBatch1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBoxBatch2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                checkBoxBatch1.Click += Right_Menu_CheckBox_Save;
                checkBoxBatch2.Click += Right_Menu_CheckBox_Save;

                this.Right_Set_Layout.AddView(row7);
                row7.LayoutParameters.Width = -1;
                row7.LayoutParameters.Height = -2;

                LinearLayout row7_line = new LinearLayout(this);
                this.Right_Set_Layout.AddView(row7_line);
                row7_line.LayoutParameters.Width = -1;
                row7_line.LayoutParameters.Height = 2;
                row7_line.SetBackgroundColor(Android.Graphics.Color.White);
                LinearLayout.LayoutParams lp7 = (LinearLayout.LayoutParams)row7_line.LayoutParameters;
                lp7.SetMargins(0, 8, 0, 8);

                // The second batch option appears only when BarCode_SelectColumn is non-empty. Otherwise it
                // is set to Gone, so it takes no space. It still stays in Right_Menu_CtrlList, so
                // restoring saved values still reaches it.
                if (BarCode_SelectColumn != "")
                {
                    // The text is the fixed prefix from vsHMfvwbmB(6934) followed by
                    // BarCode_SelectColumnText, so the box names the selected column.
                    checkBoxBatch2.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6934) + BarCode_SelectColumnText;
                }
                else
                {
                    checkBoxBatch2.Visibility = ViewStates.Gone;
                }


                // The heading and three-box size row are built only when
                // Global_Variables.Is_ColorSize is false; otherwise the panel goes straight to the
                // optional extra buttons.
                if (!Global_Variables.Is_ColorSize)
                {
                    // Heading text for the size row, full width and only as tall as its text.
                    TextView textView1 = new TextView(this);
                    this.Right_Set_Layout.AddView(textView1);
                    textView1.SetTextColor(Android.Graphics.Color.White);
                    textView1.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6942);
                    textView1.LayoutParameters.Width = -1;
                    textView1.LayoutParameters.Height = -2;

                    // Three size boxes in one row: the first two wrap their text and the third
                    // takes the remaining width.
                    LinearLayout row8 = new LinearLayout(this);
                    row8.Orientation = Orientation.Horizontal;
                    CheckBox checkBoxSize1 = new CheckBox(this);
                    CheckBox checkBoxSize2 = new CheckBox(this);
                    CheckBox checkBoxSize3 = new CheckBox(this);
                    row8.AddView(checkBoxSize1);
                    row8.AddView(checkBoxSize2);
                    row8.AddView(checkBoxSize3);
                    checkBoxSize1.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6966);
                    checkBoxSize2.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6978);
                    checkBoxSize3.Text = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6990);
                    checkBoxSize1.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7002);
                    checkBoxSize2.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7026);
                    checkBoxSize3.Tag = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7052);
                    checkBoxSize1.Click += Right_Menu_CheckBox_Save;
                    checkBoxSize2.Click += Right_Menu_CheckBox_Save;
                    checkBoxSize3.Click += Right_Menu_CheckBox_Save;
                    Right_Menu_CtrlList.Add(checkBoxSize1);
                    Right_Menu_CtrlList.Add(checkBoxSize2);
                    Right_Menu_CtrlList.Add(checkBoxSize3);
                    checkBoxSize1.LayoutParameters.Width = -2;
                    checkBoxSize1.LayoutParameters.Height = Btn_Right_Height;
                    checkBoxSize2.LayoutParameters.Width = -2;
                    checkBoxSize2.LayoutParameters.Height = Btn_Right_Height;
                    checkBoxSize3.LayoutParameters.Width = -1;
                    checkBoxSize3.LayoutParameters.Height = Btn_Right_Height;
                    checkBoxSize1.SetTextColor(Android.Graphics.Color.White);
                    checkBoxSize2.SetTextColor(Android.Graphics.Color.White);
                    checkBoxSize3.SetTextColor(Android.Graphics.Color.White);
                    checkBoxSize1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    checkBoxSize2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    checkBoxSize3.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                    this.Right_Set_Layout.AddView(row8);
                    row8.LayoutParameters.Width = -1;
                    row8.LayoutParameters.Height = -2;

                    LinearLayout row8_line = new LinearLayout(this);
                    this.Right_Set_Layout.AddView(row8_line);
                    row8_line.LayoutParameters.Width = -1;
                    row8_line.LayoutParameters.Height = 2;
                    row8_line.SetBackgroundColor(Android.Graphics.Color.White);
                    LinearLayout.LayoutParams lp8 = (LinearLayout.LayoutParams)row8_line.LayoutParameters;
                    lp8.SetMargins(0, 8, 0, 8);
                }

                //如存在下载了案例,则加入案例列表
                try
                {
                    // Looks up the jzBarCode bill record. A null result adds nothing. A missing
                    // isModel column or any other failure throws into the inner catch, which is
                    // empty, so the rest of the menu still builds.
                    DataRow mrs = Global_Variables.FunctionSet.Open_Bill("jzBarCode");
                    if (mrs != null)
                    {
                        // The value is compared as text, so only an exact "1" adds the button.
                        if (mrs["isModel"].ToString() == "1")
                        {
                            // Adds a button named jzBarCode through Right_Menu_Button_Add, wired
                            // to Btn_All_Check_OnClick.
                            Right_Menu_Button_Add(this, "jzBarCode", new System.EventHandler(this.Btn_All_Check_OnClick));
                        }
                    }
                }
                catch
                {

                }
                
                


                // Adds one more checkbox through the shared helper Right_Menu_CheckBox_Add, with a
                // name and a value that both come from vsHMfvwbmB.
                Right_Menu_CheckBox_Add(this, NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7080), NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7096));
                

                // The flag starts false, so if IsShow_Pay leaves it unchanged the approve-print
                // button is not added.
                bool Activity_View_IsShowPay = false;
                User_ChangeClass.IsShow_Pay(ref Activity_View_IsShowPay);
                if (Activity_View_IsShowPay)
                {
                    Right_Menu_Button_Add(this, "Btn_Approve_Print", new System.EventHandler(this.Btn_Approve_Print_Click));
                }


                // A null Bill_Check_Event means there is no extension, and both hooks below are
                // skipped.
                if (Bill_Check_Event != null)
                {
                    // Right_Set_Layout is passed by ref, so the extension can add views to the
                    // container. In principle it can also replace the container, and later steps
                    // then use whatever the field holds.
                    Bill_Check_Event.IsAdd_Right_SetInge_View(this, ref Right_Set_Layout);
                }
                
                //追加设置内容
                if (Bill_Check_Event != null)
                {
                    // Failures inside the extension's button hook are swallowed, so
                    // Right_Menu_Ctrl_SetValue below still runs.
                    try
                    {
                        // Menu_Name starts empty and serves as the signal: the hook sets it to a
                        // name when it wants a button added.
                        string Menu_Name = "";
                        // The button is created here and passed by ref, so the hook can set it up
                        // or replace it. It is used only when a name comes back.
                        Button btn_Check = new Button(this);
                        Bill_Check_Event.IsAdd_SetInge_Button(this, ref Right_Set_Layout, ref Menu_Name, ref btn_Check);
                        // With an empty name the prepared button is never added and is simply
                        // dropped.
                        if (Menu_Name != "")
                        {
                            // The returned name is both the button's text and the name passed to
                            // Right_Menu_Button_Add.
                            btn_Check.Text = Menu_Name;
                            Right_Menu_Button_Add(this, Menu_Name, btn_Check);
                        }
                    }
                    catch
                    {

                    }
                }


                // Called last, after every control has been registered in Right_Menu_CtrlList and
                // both extension hooks have run.
                Right_Menu_Ctrl_SetValue();

            }
            catch
            {
                // Reached only from the outer try, since both inner blocks catch their own errors.
                // The message text comes from vsHMfvwbmB(7186).
                Global_Variables.FunctionSet.MessgeError(this, null, NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7186), "", "", true);
            }
        }
    }
}
