/*
 * Builds a settings menu of edit boxes, buttons and checkboxes inside detailLayout, keeps each
 * setting across sessions, and fills a left menu from an XML file. The Add methods append each
 * control followed by a thin white divider, and record edit boxes and checkboxes in
 * Right_Menu_CtrlList. Each value is stored under the key BillName + "_" + the control's Tag.
 * Right_Menu_Ctrl_SetValue reads those keys back, so it only has effect after the Add methods have
 * filled the list. Edit changes and checkbox clicks save at once, then call
 * checkHandler.Save_SetIng_Last; checkbox clicks also update flags, clear partner boxes and
 * refresh the barcode hint.
 */
using System;
using System.Data;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Restores every recorded control from its stored value. An EditText gets the stored
        /// string as is. For a CheckBox, the restore rule depends on its tag. Any exception, such
        /// as a null Tag, is swallowed and ends the loop, so later controls keep their current
        /// state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Ctrl_SetValue()
        {
            try
            {
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string ss = "";
                    string sTag = "";
                    // The runtime class's simple name is compared, so only controls whose exact
                    // class is EditText or CheckBox are restored; anything else in the list is
                    // skipped.
                    string sType = Right_Menu_CtrlList[i].GetType().Name;
                    if (sType == "EditText")
                    {
                        EditText ed = (EditText)Right_Menu_CtrlList[i];
                        sTag = ed.Tag.ToString();
                        ss = FunctionSet.ReadLoginSetValue(this, BillName + "_" + sTag, "").ToString();
                        // Assigning Text raises TextChanged, which runs Right_Menu_Edit_Save. That
                        // write stores the same value back and calls Save_SetIng_Last once per
                        // restored edit box.
                        ed.Text = ss;
                        continue;
                    }
                    if (sType == "CheckBox")
                    {
                        CheckBox BtnK = (CheckBox)Right_Menu_CtrlList[i];
                        sTag = BtnK.Tag.ToString();
                        ss = FunctionSet.ReadLoginSetValue(this, BillName + "_" + sTag, "").ToString();
                        // Is_IngCheckBox_Type ends up checked unless the stored value is exactly
                        // "0". For example, a stored "" (no saved value, given the "" default) or
                        // "1" gives Checked = true, while "0" gives false.
                        if (sTag == "Is_IngCheckBox_Type")
                        {
                            if (ss == "0")
                            {
                                BtnK.Checked = false;
                            }
                            else
                            {
                                BtnK.Checked = true;
                            }
                            continue;
                        }
                        // Other checkboxes are only ever set to checked here. A stored "0" or ""
                        // leaves whatever state the box already has.
                        if (ss == "1")
                        {
                            BtnK.Checked = true;
                        }
                        continue;
                    }
                }
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Appends three views: a white label, a read-only edit box tagged with Edit_Tag, and a
        /// divider. It then records the edit box in Right_Menu_CtrlList so it can be restored and
        /// looked up. The box's height comes from
        /// FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height); the label wraps its content
        /// height.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Edit_Add(Context context, string Lab_Text, string Edit_Tag)
        {
            try
            {
                int Ctrl_Heigh = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                // Lable 
                TextView LableBtn_L = new TextView(this);
                // AddView comes before any LayoutParameters access, because the parent assigns
                // default layout params when a view is added. Without that, the Width and Height
                // assignments below would hit null and the catch would drop the rest of the menu
                // item.
                detailLayout.AddView(LableBtn_L);
                LableBtn_L.SetTextColor(Color.White);
                LableBtn_L.Text = Lab_Text;
                // In Android layout params, -1 is MATCH_PARENT and -2 is WRAP_CONTENT. The label
                // therefore spans the full width and is only as tall as its text.
                LableBtn_L.LayoutParameters.Width = -1;
                LableBtn_L.LayoutParameters.Height = -2;

                EditText btn_E = new EditText(this);
                detailLayout.AddView(btn_E);
                // The text is cleared before the TextChanged handler is attached below, so this
                // initial assignment does not write an empty value over the stored setting.
                btn_E.Text = "";
                btn_E.SetTextColor(Color.Blue);
                btn_E.SetBackgroundResource(Resource.Drawable.bg_edittext);
                btn_E.Tag = Edit_Tag;
                btn_E.LayoutParameters.Width = -1;
                btn_E.LayoutParameters.Height = Ctrl_Heigh;
                LinearLayout L = new LinearLayout(this);
                detailLayout.AddView(L);
                L.LayoutParameters.Width = -1;
                L.LayoutParameters.Height = 2;
                L.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)L.LayoutParameters).SetMargins(0, 8, 0, 8);
                // Every text change, including one made in code, saves the trimmed text at once
                // through Right_Menu_Edit_Save.
                btn_E.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(Right_Menu_Edit_Save);
                btn_E.SetCursorVisible(false);//设置输入框中的光标不可见
                // With a hidden cursor and a null input type, the box cannot be typed into
                // directly. The only way to set its value is the Click handler, which passes this
                // box and the caller's context to Select_IB.ShowInputBox.
                btn_E.InputType = Android.Text.InputTypes.Null; //设置输入框里面内容不可以选中
                btn_E.Click += delegate
                {
                    Select_IB.ShowInputBox(btn_E, context);
                };
                Right_Menu_CtrlList.Add(btn_E);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Appends a full-width button and a divider, and wires the caller's handler to its Click.
        /// The button is not added to Right_Menu_CtrlList, so it has no stored value and is not
        /// restored or found by tag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, EventHandler Right_Btn_Click)
        {
            try
            {
                int Ctrl_Heigh = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                Button btn_B = new Button(this);
                detailLayout.AddView(btn_B);
                btn_B.Text = Button_Text;
                btn_B.SetTextColor(Color.White);
                btn_B.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn_B.LayoutParameters.Width = -1;
                btn_B.LayoutParameters.Height = Ctrl_Heigh;
                LinearLayout L = new LinearLayout(this);
                detailLayout.AddView(L);
                L.LayoutParameters.Width = -1;
                L.LayoutParameters.Height = 2;
                L.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)L.LayoutParameters).SetMargins(0, 8, 0, 8);
                btn_B.Click += Right_Btn_Click;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Styles and places a button the caller already holds, so the caller can keep the
        /// reference and attach handlers itself. No click handler is attached here. If _Btn already
        /// has a parent, AddView throws and the catch silently skips the rest.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, Button _Btn)
        {
            try
            {
                int Ctrl_Heigh = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                detailLayout.AddView(_Btn);
                _Btn.Text = Button_Text;
                _Btn.SetTextColor(Color.White);
                _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Btn.LayoutParameters.Width = -1;
                _Btn.LayoutParameters.Height = Ctrl_Heigh;
                LinearLayout L = new LinearLayout(this);
                detailLayout.AddView(L);
                L.LayoutParameters.Width = -1;
                L.LayoutParameters.Height = 2;
                L.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)L.LayoutParameters).SetMargins(0, 8, 0, 8);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Appends a styled checkbox tagged with CheckBox_Tag, then a divider. Its Click is wired
        /// to Right_Menu_CheckBox_Save, so every user toggle is saved and checked against its
        /// partner boxes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_CheckBox_Add(Context context, string CheckBox_Text, string CheckBox_Tag)
        {
            try
            {
                int Ctrl_Heigh = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                CheckBox Check_B = new CheckBox(this);
                detailLayout.AddView(Check_B);
                Check_B.SetTextColor(Color.White);
                Check_B.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Check_B.LayoutParameters.Width = -1;
                Check_B.LayoutParameters.Height = Ctrl_Heigh;
                Check_B.Text = CheckBox_Text;
                Check_B.Tag = CheckBox_Tag;
                Check_B.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(Check_B);

                LinearLayout L = new LinearLayout(this);
                detailLayout.AddView(L);
                L.LayoutParameters.Width = -1;
                L.LayoutParameters.Height = 2;
                L.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)L.LayoutParameters).SetMargins(0, 8, 0, 8);
                Right_Menu_CtrlList.Add(Check_B);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Scans Right_Menu_CtrlList and returns the index of the last EditText or CheckBox whose
        /// Tag text equals TabStr, or -1 if none matches. For example, with a list [EditText "A",
        /// CheckBox "B"], "B" gives 1 and "C" gives -1. If an exception occurs mid-scan, the index
        /// found so far is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected int Right_Menu_CheckBox_Select(string TabStr)
        {
            int i = -1;
            try
            {
                for (int j = 0; j < Right_Menu_CtrlList.Count; j++)
                {
                    string ss = "";
                    string stype = Right_Menu_CtrlList[j].GetType().Name;
                    if (stype == "EditText" || stype == "CheckBox")
                    {
                        View BtnK = (View)Right_Menu_CtrlList[j];
                        ss = BtnK.Tag.ToString();
                        if (TabStr == ss)
                        {
                            i = j;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return i;
        }
        /// <summary>
        /// 保存复选框信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Right_Menu_CheckBox_Save(object sender, EventArgs e)
        {
            try
            {
                // Stores "1" or "0" for the clicked box, updates the flags tied to two tags, and
                // unchecks partner boxes. It then refreshes the barcode hint and calls
                // Save_SetIng_Last. A failure outside the inner try shows an error message instead
                // of crashing.
                if (sender == null)
                {
                    return;
                }
                string ss = "";
                string sTag = "";
                CheckBox BtnK = (CheckBox)sender;
                sTag = BtnK.Tag.ToString();
                if (BtnK.Checked)
                {
                    ss = "1";
                }
                else
                {
                    ss = "0";
                }
                // The value is saved before any partner handling, so the clicked box's own setting
                // is kept even if a later step throws.
                FunctionSet.SaveLoginSetValue(this, BillName + "_" + sTag, ss, true, "");
                //**************  保存参数的时候 并且做相应的处理************************

                if (sTag == "Is_IngCheckBox_Type")
                {
                    // This flag also decides, further down, which hint and label text the barcode
                    // field shows.
                    barCodeSearchEnabled = BtnK.Checked;
                }
                if (sTag == "Is_IngCheckBox_BarCode")
                {
                    IsCurrent_BarCodeRule = BtnK.Checked;
                }

                // The tags form exclusive groups. Other/Current/All user is a group of three.
                // OutTime/CurOutTime, Finished/Unfinished and TC_Finished/TC_Unfinished are pairs.
                // Checking one box unchecks any checked partner and saves "0" for it; unchecking a
                // box changes nothing. For example, checking Is_CurrentUserCheckBox while
                // Is_AllUserCheckBox is checked leaves only Current checked.
                switch (sTag)
                {
                    case "Is_OtherUserCheckBox":
                        //-------  Is_OtherUserCheckBox -- Is_CurrentUserCheckBox - Is_AllUserCheckBox -对应控件值

                        int i_Index = Right_Menu_CheckBox_Select("Is_CurrentUserCheckBox");
                        if ((i_Index > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[i_Index]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[i_Index]).Checked = false;
                                // Setting Checked in code does not raise the partner's Click
                                // handler. The partner's stored value is therefore written here
                                // directly, keeping storage in step with the screen.
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_CurrentUserCheckBox", "0", true, "");

                            }

                        }

                        int j_Index = Right_Menu_CheckBox_Select("Is_AllUserCheckBox");
                        if ((j_Index > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[j_Index]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[j_Index]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_AllUserCheckBox", "0", true, "");

                            }
                        }
                        break;
                    case "Is_CurrentUserCheckBox":
                        //-------  Is_OtherUserCheckBox -- Is_CurrentUserCheckBox - Is_AllUserCheckBox -对应控件值
                        int _i_Index = Right_Menu_CheckBox_Select("Is_OtherUserCheckBox");
                        if ((_i_Index > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[_i_Index]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[_i_Index]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_OtherUserCheckBox", "0", true, "");

                            }

                        }

                        int _j_Index = Right_Menu_CheckBox_Select("Is_AllUserCheckBox");
                        if ((_j_Index > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[_j_Index]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[_j_Index]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_AllUserCheckBox", "0", true, "");

                            }
                        }
                        break;
                    case "Is_AllUserCheckBox":
                        //-------  Is_OtherUserCheckBox -- Is_CurrentUserCheckBox - Is_AllUserCheckBox -对应控件值
                        int __i_Index = Right_Menu_CheckBox_Select("Is_OtherUserCheckBox");
                        if ((__i_Index > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[__i_Index]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[__i_Index]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_OtherUserCheckBox", "0", true, "");

                            }

                        }

                        int __j_Index = Right_Menu_CheckBox_Select("Is_CurrentUserCheckBox");
                        if ((__j_Index > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[__j_Index]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[__j_Index]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_CurrentUserCheckBox", "0", true, "");

                            }

                        }
                        break;


                    // If a partner tag is not in Right_Menu_CtrlList, the lookup returns -1 and
                    // the partner is left alone.
                    case "Is_OutTimeCheckBox":
                        //-------  Is_OutTimeCheckBox -- Is_CurOutTimeCheckBox-对应控件值

                        int i_I = Right_Menu_CheckBox_Select("Is_CurOutTimeCheckBox");
                        if ((i_I > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[i_I]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[i_I]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_CurOutTimeCheckBox", "0", true, "");

                            }

                        }
                        break;
                    case "Is_CurOutTimeCheckBox":
                        //-------  Is_OutTimeCheckBox -- Is_CurOutTimeCheckBox-对应控件值

                        int _i_I = Right_Menu_CheckBox_Select("Is_OutTimeCheckBox");
                        if ((_i_I > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[_i_I]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[_i_I]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_OutTimeCheckBox", "0", true, "");

                            }

                        }
                        break;



                    case "Is_FinishedCheckBox":
                        //-------  Is_FinishedCheckBox -- Is_UnfinishedCheckBox-对应控件值

                        int i_B = Right_Menu_CheckBox_Select("Is_UnfinishedCheckBox");
                        if ((i_B > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[i_B]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[i_B]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_UnfinishedCheckBox", "0", true, "");

                            }

                        }
                        break;
                    case "Is_UnfinishedCheckBox":
                        //-------  Is_FinishedCheckBox -- Is_UnfinishedCheckBox-对应控件值

                        int _i_B = Right_Menu_CheckBox_Select("Is_FinishedCheckBox");
                        if ((_i_B > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[_i_B]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[_i_B]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_FinishedCheckBox", "0", true, "");

                            }

                        }
                        break;

                    case "Is_TC_FinishedCheckBox":
                        //-------  Is_TC_FinishedCheckBox -- Is_TC_UnfinishedCheckBox-对应控件值

                        int i_BB = Right_Menu_CheckBox_Select("Is_TC_UnfinishedCheckBox");
                        if ((i_BB > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[i_BB]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[i_BB]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_TC_UnfinishedCheckBox", "0", true, "");

                            }

                        }
                        break;

                    case "Is_TC_UnfinishedCheckBox":
                        //-------  Is_TC_FinishedCheckBox -- Is_TC_UnfinishedCheckBox-对应控件值

                        int _i_BB = Right_Menu_CheckBox_Select("Is_TC_FinishedCheckBox");
                        if ((_i_BB > -1) && BtnK.Checked)
                        {
                            if (((CheckBox)Right_Menu_CtrlList[_i_BB]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[_i_BB]).Checked = false;
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Is_TC_FinishedCheckBox", "0", true, "");

                            }

                        }
                        break;


                }


                // This runs for every checkbox click, whatever its tag. The barcode field's hint
                // and D_TextView1 always match the current barCodeSearchEnabled value, and both
                // branches write a count of 0.
                if (barCodeSearchEnabled)
                {
                    EText_Barcode.Hint = "输入" + sizeValue;
                    D_TextView1.Text = sizeValue + "   共 0 条";
                }
                else
                {
                    EText_Barcode.Hint = "输入送货单号";
                    D_TextView1.Text = "送货单单据   共 0 条";
                }

                // The inner try keeps a failure in Save_SetIng_Last from reaching the outer catch
                // and showing the error message, because the setting has already been saved by
                // then.
                try
                {
                    if (checkHandler != null)
                    {
                        checkHandler.Save_SetIng_Last(this, BillName);
                    }
                }
                catch (Exception)
                {

                }
            }
            catch (Exception)
            {
                // This is reached on, for example, a null Tag or a sender that is not a CheckBox.
                // The message is shown, and any steps after the failing one are skipped.
                FunctionSet.MessgeError(this, null, "程序设计逻辑错误", "", "", true);

            }
        }

        /// <summary>
        /// Runs on each text change of a menu edit box, including changes made in code, and saves
        /// the trimmed text under the BillName + "_" + Tag key. For example, " 5 " is stored as "5"
        /// while the box still shows the spaces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Right_Menu_Edit_Save(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (sender == null)
                {
                    return;
                }
                string ss = "";
                string sTag = "";
                EditText ed = (EditText)sender;
                sTag = ed.Tag.ToString();
                ss = ed.Text.Trim();
                FunctionSet.SaveLoginSetValue(this, BillName + "_" + sTag, ss, true, "");

                try
                {
                    if (checkHandler != null)
                    {
                        // As in the checkbox handler, a failure here is swallowed because the edit
                        // value has already been saved.
                        checkHandler.Save_SetIng_Last(this, BillName);
                    }
                }
                catch (Exception)
                {

                }
            }
            catch (Exception)
            {
                FunctionSet.MessgeError(this, null, "程序设计逻辑错误", "", "", true);

            }
        }

        /// <summary>
        /// Rebuilds the left menu from the XML file at Path_User. Existing views are removed first,
        /// so repeated calls do not stack duplicate buttons. Each row of the first table becomes
        /// one button via Left_Menu_Button_Add. Any exception stops the rebuild, and the buttons
        /// already added stay.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Left_Menu_Set()
        {

            try
            {
                // 每次清除  再添加
                leftSetLayout.RemoveAllViews();
                // spareDataSet is replaced on every call, so it always reflects the file as last
                // read.
                spareDataSet = FunctionSet.ReadXML(Path_User, "");

                if (spareDataSet == null)
                {
                    // A null result becomes an empty DataSet, so the table check below can run
                    // without a null test.
                    spareDataSet = new DataSet();

                }

                //********  单据不同 右上角菜单栏内显示的按钮就不同 *****************
                if (spareDataSet.Tables.Count == 0)
                {
                    // The empty table added when there are no tables has the expected columns but
                    // no rows. The loop below then adds no buttons, and spareDataSet keeps a table
                    // named Bill_TableName.
                    DataTable dt_1 = new DataTable();
                    dt_1.Columns.Add("OperStr", typeof(string));
                    dt_1.Columns.Add("KeyStr", typeof(string));
                    dt_1.Columns.Add("KeyText", typeof(string));
                    dt_1.TableName = Bill_TableName;
                    spareDataSet.Tables.Add(dt_1);
                }

                // Only Tables[0] is read; any further tables in the file are ignored.
                for (int i = 0; i < spareDataSet.Tables[0].Rows.Count; i++)
                {
                    // The button's second argument joins KeyStr and KeyText with a hyphen; for
                    // example "01" and "Stock" give "01-Stock". A row missing either column
                    // throws, and the catch ends the loop there.
                    string s = spareDataSet.Tables[0].Rows[i]["KeyStr"].ToString() + "-" + spareDataSet.Tables[0].Rows[i]["KeyText"].ToString();
                    Left_Menu_Button_Add(this, spareDataSet.Tables[0].Rows[i]["OperStr"].ToString(), s);
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
