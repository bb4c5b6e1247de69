/*
 * Rebuilds the activity's right-side settings menu from scratch inside Right_Set_Layout. It stacks
 * rows of styled check boxes, full-width buttons and thin white separator lines. Every check box
 * built here gets a Tag, is wired to the shared Right_Menu_CheckBox_Save handler and is added to
 * Right_Menu_CtrlList. Some groups appear only under conditions: the posting group needs the
 * bill-check privilege and may be vetoed by User_Change, the type box needs a non-empty
 * Scan_ColumnName, and the colour/size group appears only while Global_Variables.Is_ColorSize is
 * false. User_Change may then append its own views and a button, and Right_Menu_Ctrl_SetValue is
 * called last, once every control exists.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using FentaRix;
using Android.Views.InputMethods;
using Java.Util.Regex;
using Java.Text;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 设置右菜单布局.
        /// </summary> 
        protected void Right_Menu_Set()
        {
            // Everything is built inside one try block. If any step throws, the rest of the menu
            // is not built, Right_Menu_Ctrl_SetValue is skipped, and the error is reported by the
            // catch at the end.
            try
            {
                //清空右菜单.
                Right_Set_Layout.RemoveAllViews();

                // Right_Menu_Ctrl_Height is converted once through GetAndroid_Height. The result
                // is the fixed height of every check box and button below, while row containers
                // and the heading use wrap-content height (-2).
                int Height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                /////第1组
                LinearLayout Layout_Adisk = new LinearLayout(this);
                // A horizontal row holds the two boxes side by side. The first box wraps its text
                // (-2), and the second uses match-parent (-1) to fill the remaining width.
                Layout_Adisk.Orientation = Orientation.Horizontal;
                CheckBox AdiskOut = new CheckBox(this);
                CheckBox AdiskIn = new CheckBox(this);
                // LayoutParameters are only created when a view is added to a parent, so each
                // AddView must come before the width and height assignments below it. Otherwise
                // LayoutParameters would be null and the outer catch would fire.
                Layout_Adisk.AddView(AdiskOut);
                Layout_Adisk.AddView(AdiskIn);
                AdiskOut.Text = "现货-调出";
                AdiskIn.Text = "现货-调入";
                // Both boxes share one click handler, so their distinct Tag strings are the only
                // per-box data set here besides the label. Keep each Tag unique across the menu.
                AdiskOut.Tag = "AdiskOut";
                AdiskIn.Tag = "AdiskIn";
                AdiskOut.Click += Right_Menu_CheckBox_Save;
                AdiskIn.Click += Right_Menu_CheckBox_Save;
                // Right_Menu_CtrlList collects the check boxes so Right_Menu_Ctrl_SetValue can
                // work over them after the whole menu is built.
                Right_Menu_CtrlList.Add(AdiskOut);
                Right_Menu_CtrlList.Add(AdiskIn);
                AdiskOut.LayoutParameters.Width = -2;
                AdiskOut.LayoutParameters.Height = Height;
                AdiskIn.LayoutParameters.Width = -1;
                AdiskIn.LayoutParameters.Height = Height;
                AdiskOut.SetTextColor(Color.White);
                AdiskIn.SetTextColor(Color.White);
                // CSS_Checkbox_Style replaces the default check mark. Together with white text,
                // every box in the menu is given the same look.
                AdiskOut.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                AdiskIn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Right_Set_Layout.AddView(Layout_Adisk);
                Layout_Adisk.LayoutParameters.Width = -1;
                Layout_Adisk.LayoutParameters.Height = -2;

                // Each group is followed by a full-width button of the common height. This one
                // uses its own handler, Button_Adisk_Click, rather than the shared check-box
                // handler.
                Button Button_Adisk = new Button(this);
                Right_Set_Layout.AddView(Button_Adisk);
                Button_Adisk.Text = "Button_1";
                Button_Adisk.SetTextColor(Color.White);
                Button_Adisk.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Button_Adisk.LayoutParameters.Width = -1;
                Button_Adisk.LayoutParameters.Height = Height;
                Button_Adisk.Click += Button_Adisk_Click;

                // The separator is an empty LinearLayout, 2 pixels tall and white, with 8-pixel
                // top and bottom margins. The cast to MarginLayoutParams depends on
                // Right_Set_Layout handing out margin-capable params; if the cast gave null, the
                // SetMargins call would throw into the outer catch.
                LinearLayout line_0_0 = new LinearLayout(this);
                Right_Set_Layout.AddView(line_0_0);
                line_0_0.LayoutParameters.Width = -1;
                line_0_0.LayoutParameters.Height = 2;
                line_0_0.SetBackgroundColor(Color.White);
                (line_0_0.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                /////第2组
                LinearLayout Layout_Bdisk = new LinearLayout(this);
                // The second group repeats the first group's layout exactly: a wrap-width box, a
                // fill-width box, then a button and a separator.
                Layout_Bdisk.Orientation = Orientation.Horizontal;
                CheckBox BdiskOut = new CheckBox(this);
                CheckBox BdiskIn = new CheckBox(this);
                Layout_Bdisk.AddView(BdiskOut);
                Layout_Bdisk.AddView(BdiskIn);
                BdiskOut.Text = "电子-调出";
                BdiskIn.Text = "电子-调入";
                BdiskOut.Tag = "BdiskOut";
                BdiskIn.Tag = "BdiskIn";
                BdiskOut.Click += Right_Menu_CheckBox_Save;
                BdiskIn.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(BdiskOut);
                Right_Menu_CtrlList.Add(BdiskIn);
                BdiskOut.LayoutParameters.Width = -2;
                BdiskOut.LayoutParameters.Height = Height;
                BdiskIn.LayoutParameters.Width = -1;
                BdiskIn.LayoutParameters.Height = Height;
                BdiskOut.SetTextColor(Color.White);
                BdiskIn.SetTextColor(Color.White);
                BdiskOut.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                BdiskIn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Right_Set_Layout.AddView(Layout_Bdisk);
                Layout_Bdisk.LayoutParameters.Width = -1;
                Layout_Bdisk.LayoutParameters.Height = -2;

                // Button_Bdisk_Click handles this button. Like the first, it is added straight to
                // Right_Set_Layout, so it sits under its row at full width.
                Button Button_Bdisk = new Button(this);
                Right_Set_Layout.AddView(Button_Bdisk);
                Button_Bdisk.Text = "Button_2";
                Button_Bdisk.SetTextColor(Color.White);
                Button_Bdisk.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Button_Bdisk.LayoutParameters.Width = -1;
                Button_Bdisk.LayoutParameters.Height = Height;
                Button_Bdisk.Click += Button_Bdisk_Click;

                LinearLayout line_0_1 = new LinearLayout(this);
                Right_Set_Layout.AddView(line_0_1);
                line_0_1.LayoutParameters.Width = -1;
                line_0_1.LayoutParameters.Height = 2;
                line_0_1.SetBackgroundColor(Color.White);
                (line_0_1.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                //单据通过
                if (Bill_Assemble_Activity.User_Privilege.IsBill_Check)
                {
                    // The approval group needs the user's IsBill_Check privilege. When User_Change
                    // is null, that privilege alone is enough. When it is set,
                    // IsBill_Check_Jurisdiction can still veto the group for this BillName.
                    bool IsBill_Check = true;

                    //单据通过权限.
                    if (User_Change != null)
                    {
                        // The jurisdiction check is asked for the current BillName. It only runs
                        // when User_Change exists, so it can remove the group but never add it.
                        if (!User_Change.IsBill_Check_Jurisdiction(this, BillName))
                        {
                            IsBill_Check = false;
                        }
                    }

                    if (IsBill_Check)
                    {
                        // The posting group is built only when both checks pass. When it is
                        // skipped, its two check boxes never enter Right_Menu_CtrlList and its
                        // button and separator are absent too.
                        LinearLayout Layout_Disk = new LinearLayout(this);
                        Layout_Disk.Orientation = Orientation.Horizontal;
                        CheckBox Disk12 = new CheckBox(this);
                        CheckBox Disk34 = new CheckBox(this);
                        Layout_Disk.AddView(Disk12);
                        Layout_Disk.AddView(Disk34);
                        Disk12.Text = "A盘-单据过账";
                        Disk34.Text = "B盘-单据过账";
                        // These tags, Disk12 and Disk34, like all others, reach the shared handler
                        // only for boxes that were actually built. They are absent whenever the
                        // privilege checks drop the group.
                        Disk12.Tag = "Disk12";
                        Disk34.Tag = "Disk34";
                        Disk12.Click += Right_Menu_CheckBox_Save;
                        Disk34.Click += Right_Menu_CheckBox_Save;
                        Right_Menu_CtrlList.Add(Disk12);
                        Right_Menu_CtrlList.Add(Disk34);
                        Disk12.LayoutParameters.Width = -2;
                        Disk12.LayoutParameters.Height = Height;
                        Disk34.LayoutParameters.Width = -1;
                        Disk34.LayoutParameters.Height = Height;
                        Disk12.SetTextColor(Color.White);
                        Disk34.SetTextColor(Color.White);
                        Disk12.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                        Disk34.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                        Right_Set_Layout.AddView(Layout_Disk);
                        Layout_Disk.LayoutParameters.Width = -1;
                        Layout_Disk.LayoutParameters.Height = -2;

                        Button Button_Disk = new Button(this);
                        Right_Set_Layout.AddView(Button_Disk);
                        Button_Disk.Text = "Button_3";
                        Button_Disk.SetTextColor(Color.White);
                        Button_Disk.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                        Button_Disk.LayoutParameters.Width = -1;
                        Button_Disk.LayoutParameters.Height = Height;
                        // Button_Disk_Click is attached only inside the privilege branch, so this
                        // handler is reachable only for users who pass both checks.
                        Button_Disk.Click += Button_Disk_Click;

                        LinearLayout line_3_3 = new LinearLayout(this);
                        Right_Set_Layout.AddView(line_3_3);
                        line_3_3.LayoutParameters.Width = -1;
                        line_3_3.LayoutParameters.Height = 2;
                        line_3_3.SetBackgroundColor(Color.White);
                        (line_3_3.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);
                    }
                }

                ////提交第2轮
                CheckBox TheRound2 = new CheckBox(this);
                // TheRound2 is a single full-width box added directly to Right_Set_Layout, not
                // wrapped in a row container.
                Right_Set_Layout.AddView(TheRound2);
                TheRound2.SetTextColor(Color.White);
                TheRound2.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                TheRound2.LayoutParameters.Width = -1;
                TheRound2.LayoutParameters.Height = Height;
                TheRound2.Text = "第2轮";
                TheRound2.Tag = "TheRound2";
                TheRound2.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(TheRound2);


                LinearLayout line_3_4 = new LinearLayout(this);
                Right_Set_Layout.AddView(line_3_4);
                line_3_4.LayoutParameters.Width = -1;
                line_3_4.LayoutParameters.Height = 2;
                line_3_4.SetBackgroundColor(Color.White);
                (line_3_4.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                // CheckBox_1 follows the same single-box pattern as TheRound2: full width, common
                // height, shared handler and its own Tag.
                CheckBox CheckBox_1 = new CheckBox(this);
                Right_Set_Layout.AddView(CheckBox_1);
                CheckBox_1.SetTextColor(Color.White);
                CheckBox_1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CheckBox_1.LayoutParameters.Width = -1;
                CheckBox_1.LayoutParameters.Height = Height;
                CheckBox_1.Text = "CheckBox_1";
                CheckBox_1.Tag = "CheckBox_1";
                CheckBox_1.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(CheckBox_1);

                LinearLayout line_3_6 = new LinearLayout(this);
                Right_Set_Layout.AddView(line_3_6);
                line_3_6.LayoutParameters.Width = -1;
                line_3_6.LayoutParameters.Height = 2;
                line_3_6.SetBackgroundColor(Color.White);
                (line_3_6.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                // This row is built the same way as the first two groups, but its click handlers
                // are wired after the list add. Order does not matter here, since nothing fires
                // until the menu is shown.
                LinearLayout Layout_TheRound2 = new LinearLayout(this);
                Layout_TheRound2.Orientation = Orientation.Horizontal;
                CheckBox TheRound2_CtrlSamelayer = new CheckBox(this);
                CheckBox TheRound2_CtrlType = new CheckBox(this);
                Layout_TheRound2.AddView(TheRound2_CtrlSamelayer);
                Layout_TheRound2.AddView(TheRound2_CtrlType);
                TheRound2_CtrlSamelayer.Text = "与A/B同层";
                TheRound2_CtrlType.Text = "操作类型";
                TheRound2_CtrlSamelayer.Tag = "TheRound2_CtrlSamelayer";
                TheRound2_CtrlType.Tag = "TheRound2_CtrlType";
                Right_Menu_CtrlList.Add(TheRound2_CtrlSamelayer);
                Right_Menu_CtrlList.Add(TheRound2_CtrlType);
                // TheRound2_CtrlSamelayer takes wrap width. TheRound2_CtrlType fills the rest of
                // the row, so hiding it below leaves the first box alone in the row.
                TheRound2_CtrlSamelayer.LayoutParameters.Width = -2;
                TheRound2_CtrlSamelayer.LayoutParameters.Height = Height;
                TheRound2_CtrlType.LayoutParameters.Width = -1;
                TheRound2_CtrlType.LayoutParameters.Height = Height;
                TheRound2_CtrlSamelayer.SetTextColor(Color.White);
                TheRound2_CtrlType.SetTextColor(Color.White);
                TheRound2_CtrlSamelayer.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                TheRound2_CtrlType.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                TheRound2_CtrlSamelayer.Click += Right_Menu_CheckBox_Save;
                TheRound2_CtrlType.Click += Right_Menu_CheckBox_Save;
                Right_Set_Layout.AddView(Layout_TheRound2);
                Layout_TheRound2.LayoutParameters.Width = -1;
                Layout_TheRound2.LayoutParameters.Height = -2;

                LinearLayout line_3_5 = new LinearLayout(this);
                Right_Set_Layout.AddView(line_3_5);
                line_3_5.LayoutParameters.Width = -1;
                line_3_5.LayoutParameters.Height = 2;
                line_3_5.SetBackgroundColor(Color.White);
                (line_3_5.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                // The type box is shown only when Scan_ColumnName is non-empty. Its label then shows
                // TheRound2_TypeValue instead of the text set earlier.
                if (Scan_ColumnName != "")
                {
                    // The label set earlier is overwritten here. For example, a
                    // TheRound2_TypeValue of "Box" gives "Value: Box". A null Scan_ColumnName also
                    // counts as not equal to "", so it takes this branch.
                    TheRound2_CtrlType.Text = "Value: " + TheRound2_TypeValue;
                }
                else
                {
                    // Gone removes the box from layout entirely, so it takes no space. It stays in
                    // Right_Menu_CtrlList with its handler attached.
                    TheRound2_CtrlType.Visibility = ViewStates.Gone;
                }

                ///色码尺码是否启用
                if (!Global_Variables.Is_ColorSize)
                {
                    // This plain heading sits above the colour/size row and, unlike the check
                    // boxes, uses wrap-content height.
                    TextView _TextView = new TextView(this);
                    Right_Set_Layout.AddView(_TextView);
                    _TextView.SetTextColor(Color.White);
                    _TextView.Text = "颜色与尺码";
                    _TextView.LayoutParameters.Width = -1;
                    _TextView.LayoutParameters.Height = -2;

                    // The colour/size group is built only when Global_Variables.Is_ColorSize is
                    // false.
                    LinearLayout Layout_ColorSize = new LinearLayout(this);
                    Layout_ColorSize.Orientation = Orientation.Horizontal;
                    CheckBox IsColorSize_True = new CheckBox(this);
                    CheckBox IsColorSize_False = new CheckBox(this);
                    CheckBox IsColorSize_Display = new CheckBox(this);
                    Layout_ColorSize.AddView(IsColorSize_True);
                    Layout_ColorSize.AddView(IsColorSize_False);
                    Layout_ColorSize.AddView(IsColorSize_Display);
                    IsColorSize_True.Text = "开启";
                    IsColorSize_False.Text = "关闭";
                    IsColorSize_Display.Text = "显示";
                    IsColorSize_True.Tag = "IsColorSize_True";
                    IsColorSize_False.Tag = "IsColorSize_False";
                    IsColorSize_Display.Tag = "IsColorSize_Display";
                    IsColorSize_True.Click += Right_Menu_CheckBox_Save;
                    IsColorSize_False.Click += Right_Menu_CheckBox_Save;
                    IsColorSize_Display.Click += Right_Menu_CheckBox_Save;
                    Right_Menu_CtrlList.Add(IsColorSize_True);
                    Right_Menu_CtrlList.Add(IsColorSize_False);
                    Right_Menu_CtrlList.Add(IsColorSize_Display);
                    IsColorSize_True.LayoutParameters.Width = -2;
                    IsColorSize_True.LayoutParameters.Height = Height;
                    IsColorSize_False.LayoutParameters.Width = -2;
                    IsColorSize_False.LayoutParameters.Height = Height;
                    // In the three-box row, the first two boxes wrap their text and only the last
                    // (-1) stretches to fill what is left.
                    IsColorSize_Display.LayoutParameters.Width = -1;
                    IsColorSize_Display.LayoutParameters.Height = Height;
                    IsColorSize_True.SetTextColor(Color.White);
                    IsColorSize_False.SetTextColor(Color.White);
                    IsColorSize_Display.SetTextColor(Color.White);
                    IsColorSize_True.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    IsColorSize_False.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    IsColorSize_Display.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    Right_Set_Layout.AddView(Layout_ColorSize);
                    Layout_ColorSize.LayoutParameters.Width = -1;
                    Layout_ColorSize.LayoutParameters.Height = -2;

                    // Its separator lives inside the same branch, so no extra line is drawn when
                    // the group is absent.
                    LinearLayout line_3_1 = new LinearLayout(this);
                    Right_Set_Layout.AddView(line_3_1);
                    line_3_1.LayoutParameters.Width = -1;
                    line_3_1.LayoutParameters.Height = 2;
                    line_3_1.SetBackgroundColor(Color.White);
                    (line_3_1.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);
                }

                //查看单据
                Right_Menu_CheckBox_Add(this, "单据查看(PDA)", "IsView_Bill");
                //保存单据
                Right_Menu_CheckBox_Add(this, "单据保存(PDA)", "IsSave_Go_Out");

                ///扩展实现该方法-增加右上菜单的控件显示.
                if (User_Change != null)
                {
                    // Right_Set_Layout is passed by ref, so the hook may add views to it or
                    // replace the field itself. Anything added here sits below the built-in
                    // groups.
                    User_Change.IsAdd_Right_SetInge_View(this, ref Right_Set_Layout);
                }
                // This null check is separate from the one above, so the button hook runs even if
                // the view hook only partly changed the layout.
                if (User_Change != null)
                {
                    // This inner catch swallows any failure of the button hook, so
                    // Right_Menu_Ctrl_SetValue is still reached instead of the outer error report.
                    try
                    {
                        // Value_2 starts empty. The hook signals that it wants a button by filling
                        // it; if it stays "", no extra button is added.
                        string Value_2 = "";
                        Button Button_MeFist = new Button(this);
                        // Both the text and the Button are passed by ref, so the hook may supply a
                        // button of its own in place of Button_MeFist.
                        User_Change.IsAdd_SetInge_Button(this, ref Right_Set_Layout, ref Value_2, ref Button_MeFist);
                        if (Value_2 != "")
                        {
                            Button_MeFist.Text = Value_2;
                            // The label is set on the button before Right_Menu_Button_Add, which
                            // is also given the same text.
                            Right_Menu_Button_Add(this, Value_2, Button_MeFist);
                        }
                    }
                    catch
                    {
                    }
                }

                ///设置菜单属性并且显示菜单.
                Right_Menu_Ctrl_SetValue();
            }
            catch
            {
                // MessgeError is called with code "999" and empty detail strings. The menu may
                // then be left partly built, holding only the controls added before the failure.
                Global_Variables.FunctionSet.MessgeError(this, null, "999", "", "", true);
            }

        }

    }
}
