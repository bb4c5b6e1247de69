/*
 * Builds the activity's right-hand settings menu and saves each setting as soon as the user
 * changes it. The Add methods each append a control and a 2-pixel white divider to menuContainer.
 * Edit boxes and checkboxes are tagged and recorded in Right_Menu_CtrlList, and the tag forms the
 * storage key BillName + "_" + tag. Right_Menu_Ctrl_SetValue copies stored values into the
 * recorded controls, so it has effect only after the Add calls have run. Edits save on every text
 * change. Checkbox clicks save "1" or "0", keep certain boxes mutually exclusive, refresh the
 * barcode hint and then pass the bill name to billCheckHandler.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using System;
using static FentaRix.Global_Variables;
using System.Data.Common;
using Java.Util;
using Android.Content.PM;
using Android.Graphics;
using Uri = Android.Net.Uri;
using Java.Lang.Reflect;
using Java.Util.Concurrent.Atomic;
using Android;

using System.Runtime.CompilerServices;
using Mono.Data.Sqlite;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Right_Menu_Ctrl_SetValue()
        {
            try
            {
                // Visits every recorded control in the order the Add methods registered them;
                // buttons are never recorded, so they are skipped.
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string tempStr = "";
                    string TagStr = "";
                    // Matches the exact runtime class name, so a control of any other type
                    // (including a subclass) falls through and is left unchanged.
                    switch (Right_Menu_CtrlList[i].GetType().Name)
                    {
                        case "EditText":
                            {
                                EditText temp_EditText = (EditText)Right_Menu_CtrlList[i];
                                // The tag is the key suffix set by the Add methods; a control with
                                // a null tag throws here, and the outer catch then stops loading
                                // every control after it.
                                TagStr = temp_EditText.Tag.ToString();
                                // Example: BillName "B1" and tag "Qty" read the key "B1_Qty"; the
                                // "" default stands for a value that was never stored.
                                tempStr = FunctionSet.ReadLoginSetValue(this, BillName + "_" + TagStr, "").ToString();
                                // Assigning Text raises TextChanged, which Right_Menu_Edit_Add
                                // wired to Right_Menu_Edit_Save, so loading writes the trimmed
                                // value back and also calls Save_SetIng_Last.
                                temp_EditText.Text = tempStr;
                            }
                            break;
                        case "CheckBox":
                            {
                                CheckBox temp_CheckBox = (CheckBox)Right_Menu_CtrlList[i];
                                TagStr = temp_CheckBox.Tag.ToString();
                                tempStr = FunctionSet.ReadLoginSetValue(this, BillName + "_" + TagStr, "").ToString();
                                // This one tag is on by default: every stored value except "0"
                                // checks it, including the "" returned when nothing was ever
                                // saved.
                                if(TagStr == ResourceStrings.ReadStoredString(2166))
								{
                                    // Example: nothing stored gives "" and the box ends up
                                    // checked; only a saved "0" unchecks it.
                                    if (tempStr == "0")
									{
                                        temp_CheckBox.Checked = false;
                                    }
                                    else
									{
                                        temp_CheckBox.Checked = true;
                                    }
                                }
                                else if (tempStr == "1")
                                {
                                    // For the other tags only "1" checks the box; "0" or "" leave
                                    // its current state, which for a newly created CheckBox is
                                    // unchecked. Setting Checked in code does not raise Click, so
                                    // Right_Menu_CheckBox_Save does not run during loading.
                                    temp_CheckBox.Checked = true;
                                }
                             }
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Right_Menu_Edit_Add(Context context, string Lab_Text, string Edit_Tag)
        {
            try
            {
                // Converts Right_Menu_Ctrl_Height into the pixel height given to the edit box; the
                // label above it keeps a wrapping height.
                int AH = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                TextView btn_L = new TextView(this);
                // The view is added before its LayoutParameters are touched because the parent
                // assigns default parameters during AddView; before that they are null, and the
                // assignments below would throw into the catch.
                this.menuContainer.AddView(btn_L);
                btn_L.SetTextColor(Android.Graphics.Color.White);
                btn_L.Text = Lab_Text;
                // -1 is MATCH_PARENT (full container width) and -2 is WRAP_CONTENT.
                btn_L.LayoutParameters.Width = -1;
                btn_L.LayoutParameters.Height = -2;

                EditText btn_E = new EditText(this);
                this.menuContainer.AddView(btn_E);
                btn_E.Text = "";
                btn_E.SetTextColor(Android.Graphics.Color.Blue);
                btn_E.SetBackgroundResource(Resource.Drawable.bg_edittext);

                // The tag is the key suffix used by saving, by loading and by
                // Right_Menu_CheckBox_Select.
                btn_E.Tag = Edit_Tag;
                btn_E.LayoutParameters.Width = -1;
                btn_E.LayoutParameters.Height = AH;

                // Divider 2 pixels tall and full width; the cast used for its margins expects
                // menuContainer to hand out LinearLayout.LayoutParams, and any other type would
                // throw into the catch.
                LinearLayout btn_Line = new LinearLayout(this);
                this.menuContainer.AddView(btn_Line);
                btn_Line.LayoutParameters.Width = -1;
                btn_Line.LayoutParameters.Height = 2;
                btn_Line.SetBackgroundColor(Android.Graphics.Color.White);
                ((LinearLayout.LayoutParams)btn_Line.LayoutParameters).SetMargins(0, 8, 0, 8);

                // The handler is attached after Text was set to "", so that assignment saves
                // nothing; every later change, typed or set by Right_Menu_Ctrl_SetValue, is saved.
                btn_E.TextChanged += Right_Menu_Edit_Save;
                btn_E.SetCursorVisible(false);
                // InputTypes.Null keeps the soft keyboard from opening while the box has no input
                // type; the first click switches to plain text, shows the cursor and takes focus.
                btn_E.InputType = Android.Text.InputTypes.Null;
                btn_E.Click += delegate
                {
                    btn_E.SetCursorVisible(true);
                    btn_E.InputType = Android.Text.InputTypes.ClassText;
                    btn_E.RequestFocus();
                    btn_E.RequestFocusFromTouch();
                };
                // Registered last, so if any earlier step throws, the box is on screen but is
                // neither loaded nor searched.
                Right_Menu_CtrlList.Add(btn_E);
            }
            catch
            {

            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, EventHandler Right_Btn_Click)
        {
            try
            {
                // Buttons are not added to Right_Menu_CtrlList, so Right_Menu_Ctrl_SetValue and
                // Right_Menu_CheckBox_Select ignore them.
                int AH = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                Button right_Btn = new Button(this);
                this.menuContainer.AddView(right_Btn);
                right_Btn.Text = Button_Text;
                right_Btn.SetTextColor(Android.Graphics.Color.White);
                right_Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                right_Btn.LayoutParameters.Width = -1;
                right_Btn.LayoutParameters.Height = AH;

                LinearLayout btn_Line = new LinearLayout(this);
                this.menuContainer.AddView(btn_Line);
                btn_Line.LayoutParameters.Width = -1;
                btn_Line.LayoutParameters.Height = 2;
                btn_Line.SetBackgroundColor(Android.Graphics.Color.White);
                ((LinearLayout.LayoutParams)btn_Line.LayoutParameters).SetMargins(0, 8, 0, 8);

                // The caller's handler is attached last; an exception in any earlier step leaves
                // the button without it.
                right_Btn.Click += Right_Btn_Click;
            }
            catch
            {
            }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, Button _Btn)
        {
            try
            {
                int AH = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                // The caller creates _Btn and keeps it; nothing is attached to its Click here.
                // Android refuses to add a view that already has a parent, and that exception is
                // swallowed by the catch.
                this.menuContainer.AddView(_Btn);
                _Btn.Text = Button_Text;
                _Btn.SetTextColor(Android.Graphics.Color.White);
                _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Btn.LayoutParameters.Width = -1;
                _Btn.LayoutParameters.Height = AH;

                LinearLayout btn_Line = new LinearLayout(this);
                this.menuContainer.AddView(btn_Line);
                btn_Line.LayoutParameters.Width = -1;
                btn_Line.LayoutParameters.Height = 2;
                btn_Line.SetBackgroundColor(Android.Graphics.Color.White);
                ((LinearLayout.LayoutParams)btn_Line.LayoutParameters).SetMargins(0, 8, 0, 8);

            }
            catch
            {
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Right_Menu_CheckBox_Add(Context context, string CheckBox_Text, string CheckBox_Tag)
        {
            try
            {
                // The checkbox gets the converted row height; its tag is the storage key suffix,
                // as for edit boxes.
                int AH = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                CheckBox temp_CheckBox = new CheckBox(this);
                this.menuContainer.AddView(temp_CheckBox);
                temp_CheckBox.SetTextColor(Android.Graphics.Color.White);
                temp_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                temp_CheckBox.LayoutParameters.Width = -1;
                temp_CheckBox.LayoutParameters.Height = AH;
                temp_CheckBox.Text = CheckBox_Text;
                temp_CheckBox.Tag = CheckBox_Tag;
                // Click fires only when the user taps, not when Checked is set in code, so loading
                // and the exclusivity logic do not re-enter this save handler.
                temp_CheckBox.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(temp_CheckBox);

                LinearLayout btn_Line = new LinearLayout(this);
                this.menuContainer.AddView(btn_Line);
                btn_Line.LayoutParameters.Width = -1;
                btn_Line.LayoutParameters.Height = 2;
                btn_Line.SetBackgroundColor(Android.Graphics.Color.White);
                ((LinearLayout.LayoutParams)btn_Line.LayoutParameters).SetMargins(0, 8, 0, 8);

                Right_Menu_CtrlList.Add(temp_CheckBox);
            }
            catch
            {
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected int Right_Menu_CheckBox_Select(string TabStr)
        {
            // -1 means no recorded edit box or checkbox carries the tag.
            int Select_Index = -1;
            try
            {
                // The scan does not stop at the first hit, so when several controls share a tag
                // the last index wins.
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string tempStr = "";
                    switch (Right_Menu_CtrlList[i].GetType().Name)
                    {
                        case "EditText":
                        case "CheckBox":
                            // A null tag throws here; the catch then returns whatever index was
                            // found before that control, or -1.
                            tempStr = ((View)Right_Menu_CtrlList[i]).Tag.ToString();
                            if (TabStr == tempStr)
                            {
                                Select_Index = i;
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
            return Select_Index;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected void Right_Menu_CheckBox_Save(object sender, EventArgs e)
        {
            try
            {
                // A null sender is ignored before the cast below can throw.
                if (sender == null)
                {
                    return;
                }
                string tempStr = "";
                string TagStr = "";
                CheckBox temp_CheckBox;
                temp_CheckBox = (CheckBox)sender;
                TagStr = temp_CheckBox.Tag.ToString();
                // Uses the same "1"/"0" encoding that Right_Menu_Ctrl_SetValue reads back.
                tempStr = temp_CheckBox.Checked ? "1" : "0";
                // The clicked state is saved before any group logic, so it stays stored even if a
                // later step fails and the error dialog appears.
                FunctionSet.SaveLoginSetValue(this, BillName + "_" + TagStr, tempStr, true);
                if (TagStr == "Check_Is_Taskname")
				{
                    // isInitialized follows this box; it later decides the barcode hint and is
                    // also cleared by the branch for Check_Is_Barcode_Taskname_Qty.
                    isInitialized = temp_CheckBox.Checked;
                }
                if (TagStr == ResourceStrings.ReadStoredString(2232))
				{
                    autoFillSerial = temp_CheckBox.Checked;
                }

                // Check_Is_Barcode_Taskname_Qty and Check_Is_Taskname exclude each other: checking
                // one clears the other, while unchecking one leaves the other alone.
                if (TagStr == "Check_Is_Barcode_Taskname_Qty")
                {
                    // Finds the partner box by its tag; -1 means this menu has no such box, and
                    // nothing else changes.
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select("Check_Is_Taskname");
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            // The partner is cleared on screen, and its stored value is written as
                            // "0" explicitly, because setting Checked in code raises no Click and
                            // so would not save it.
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_Check_Is_Taskname", "0", true);
                                // The flag is cleared here too, because it only follows
                                // Check_Is_Taskname when that box itself is clicked.
                                isInitialized = false;
                            }
                        }
                    }
                }
                else if (TagStr == "Check_Is_Taskname")
                {
                    // Reverse direction of the same pair; isInitialized was already set from this
                    // box above.
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select("Check_Is_Barcode_Taskname_Qty");
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3046), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(2372))
                {
                    // Three tags form a group in which checking any one clears the other two.
                    // Example: checking the second while the first is on unchecks the first and
                    // stores "0" for it, and the third stays unchanged if it was already off.
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2396));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                // Unlike the "_" + tag form, this key is BillName plus a stored
                                // suffix string.
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3076), "0", true);
                            }
                        }
                    }
                    // The second partner of the group is checked on its own, so both partners can
                    // be cleared by one click.
                    Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2422));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3104), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(2396))
                {
                    // Same three-way rule, started from the second member of the group.
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2372));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3134), "0", true);
                            }
                        }
                    }
                    Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2422));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3104), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(2422))
                {
                    // Same three-way rule, started from the third member of the group.
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2372));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3134), "0", true);
                            }
                        }
                    }
                    Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2396));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3076), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(1924))
                {
                    // The tag pairs starting here, 1924/1944, 1976/1996 and 2028/2048, each behave
                    // like the task-name pair: checking one clears and zeroes the other.
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1944));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3160), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(1944))
                {
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1924));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3182), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(1976))
                {
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1996));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3204), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(1996))
                {
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1976));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3226), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(2028))
                {
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2048));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3248), "0", true);
                            }
                        }
                    }
                }
                else if (TagStr == ResourceStrings.ReadStoredString(2048))
                {
                    int Select_CheckBoxIndex = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2028));
                    if (Select_CheckBoxIndex > -1)
                    {
                        if (temp_CheckBox.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[Select_CheckBoxIndex]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3270), "0", true);
                            }
                        }
                    }
                }

                // Runs after every checkbox save, whichever box was clicked, so the hint and the
                // comparison label always match the current isInitialized.
                if (isInitialized)
				{
                    // With the flag on, the hint reads outer-box number plus LastFilterText, and
                    // the label lists task number and quantity as the fields compared on save.
                    EText_Barcode.Hint = "外箱号+" + LastFilterText;
                    SaveCompareTextView.Text = LastFilterText + ":保存要比较:任务号,数量";
				}
				else
				{
                    // With the flag off, the hint is the outer-box number alone, and the label
                    // lists task number, barcode and quantity.
                    EText_Barcode.Hint = "外箱号";
                    SaveCompareTextView.Text = "保存要比较:任务单号,条码,数量";
                }

                // A failure inside Save_SetIng_Last is swallowed here, so it does not raise the
                // settings error dialog.
                try
                {
                    // With no handler, only the per-bill settings store is updated.
                    if (billCheckHandler != null)
                    {
                        billCheckHandler.Save_SetIng_Last(this, BillName);
                    }
                }
                catch
                {
                }

            }
            catch
            {
                // Any failure above this inner block, such as a null tag or a failed cast, shows
                // this settings-save error; values already written stay written.
                FunctionSet.MessgeError(this, null, "验单设置保存错误，检查相关配置文件是否正常！", "", "", true);
            }
        }


        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected void Right_Menu_Edit_Save(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // A null sender is ignored before the cast below can throw.
                if (sender == null)
                {
                    return;
                }
                string tempStr = "";
                string TagStr = "";
                EditText temp_EditText;
                temp_EditText = (EditText)sender;
                TagStr = temp_EditText.Tag.ToString();
                // Trimmed before storing: "  A12 " is saved as "A12", while the box keeps showing
                // the spaces until the value is loaded again.
                tempStr = temp_EditText.Text.Trim();
                // Runs on every change, so each keystroke rewrites the stored value.
                FunctionSet.SaveLoginSetValue(this, BillName + "_" + TagStr, tempStr, true);

                try
                {
                    if (billCheckHandler != null)
                    {
                        // Failures here are swallowed so that a handler problem is not reported as
                        // a settings-save error.
                        billCheckHandler.Save_SetIng_Last(this, BillName);
                    }
                }
                catch
                {
                }
            }
            catch
            {
                // Shown when the cast, the tag or the store write fails; with a null tag, nothing
                // is saved for that change.
                FunctionSet.MessgeError(this, null, "验单设置保存错误，检查相关配置文件是否正常！", "", "", true);
            }
        }

    }
}
