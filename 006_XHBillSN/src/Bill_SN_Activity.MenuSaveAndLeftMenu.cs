/*
 * Builds the activity's side menus and keeps their settings. Toggling a right-menu checkbox or
 * editing a right-menu text box saves the new value under a key built from BillName. Checking
 * certain checkboxes also unchecks and saves "0" for their partner boxes in Right_Menu_CtrlList.
 * After a checkbox change, the barcode hint is updated from isInitialized. Left_Menu_Set rebuilds
 * the left menu from Right_Menu_Ctrl_XML.xml, passing each row to Left_Menu_Button_Add, which adds
 * a full-width button and a white separator line, all sharing Left_Btn_Click.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Data;
using static FentaRix.Global_Variables;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region    右边栏设置菜单保存

        /// <summary>
        /// 右边栏 Right_Menu_Set 复选框控件控件的保存动作 -保存到下次登陆
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Right_Menu_CheckBox_Save(object sender, EventArgs e)
        {
            try
            {
                // With no sender there is nothing to read a tag from, so it returns without saving
                // and without showing an error.
                if (sender == null) return;
                string strMsg = "";
                string strTag = "";
                // A sender that is not a CheckBox, or one with a null Tag, throws here and ends in
                // the outer catch's error message before anything is saved.
                CheckBox tempEText = (CheckBox)sender;
                strTag = tempEText.Tag.ToString();
                // Checked state is stored as the text "1" or "0", not as a boolean.
                strMsg = tempEText.Checked ? "1" : "0";
                // Key example: with BillName "X" and tag "cbox_Set_Barcode" the value goes under
                // "X_Right_Menu_cbox_Set_Barcode", so tags must be unique within one bill.
                FunctionSet.SaveLoginSetValue(this, BillName + "_Right_Menu_" + strTag, strMsg);
                if (strTag == "cbox_Set_Barcode")
                {
                    // isInitialized is assigned only when the sender itself is the barcode box; it
                    // decides the barcode hint set after the exclusion block.
                    isInitialized = tempEText.Checked;
                }
                if (strTag == "cbox_Set_AutoSave")
                {
                    // isEditing follows the auto-save box the same way.
                    isEditing = tempEText.Checked;
                }

                //互斥参数-开始
                if (strTag == ResourceStrings.ReadStoredString(2464))
                {
                    // Exclusion pair with the barcode box: an index above -1 counts as found. The
                    // partner is only touched when the sender was just checked, so unchecking
                    // never changes the other box.
                    int i = Right_Menu_CheckBox_Select("cbox_Set_Barcode");
                    if (i > -1 && tempEText.Checked)
                    {
                        // The partner is cleared only if it is checked, and its "0" goes under a
                        // key made from BillName and a stored string rather than "_Right_Menu_"
                        // plus its tag.
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3002), "0");
                        }
                    }
                }
                else if (strTag == "cbox_Set_Barcode")
                {
                    // Mirror of the case above: checking the barcode box clears its partner if
                    // that partner is checked.
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2464));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3046), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(2372))
                {
                    // First member of a three-way group with 2372, 2396 and 2422: checking any one
                    // clears whichever of the other two are checked, so at most one stays on.
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2396));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3076), "0");
                        }
                    }

                    // The second partner is looked up and cleared independently of the first, so a
                    // missing first partner does not stop it.
                    int j = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2422));
                    if (j > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[j];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3104), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(2396))
                {
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2372));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3134), "0");
                        }
                    }

                    int j = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2422));
                    if (j > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[j];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3104), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(2422))
                {
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2372));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3134), "0");
                        }
                    }

                    int j = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2396));
                    if (j > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[j];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3076), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(1924))
                {
                    // The tags 1924/1944, 1976/1996 and 2028/2048 each form a two-way pair:
                    // checking one clears the other.
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1944));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3160), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(1944))
                {
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1924));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3182), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(1976))
                {
                    // Same two-way rule for the 1976/1996 pair.
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1996));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3204), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(1996))
                {
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(1976));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3226), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(2028))
                {
                    // Same two-way rule for the 2028/2048 pair.
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2048));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3248), "0");
                        }
                    }
                }
                else if (strTag == ResourceStrings.ReadStoredString(2048))
                {
                    int i = Right_Menu_CheckBox_Select(ResourceStrings.ReadStoredString(2028));
                    if (i > -1 && tempEText.Checked)
                    {
                        CheckBox temp = (CheckBox)Right_Menu_CtrlList[i];
                        if (temp.Checked)
                        {
                            temp.Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(3270), "0");
                        }
                    }
                }
                //互斥参数-结束

                if (isInitialized)
                {
                    // This runs after every checkbox change, not only the barcode box. For
                    // example, if ExtraValue is "A", the hint becomes "请输入A" and detailText shows
                    // "A".
                    EText_Barcode.Hint = "请输入" + ExtraValue;
                    detailText.Text = ExtraValue + "";
                }
                else
                {
                    // With barcode mode off, the field asks for a bill number and detailText is
                    // cleared.
                    EText_Barcode.Hint = "请输入单据号";
                    detailText.Text = "";
                }

                try
                {
                    // Skipped when billHandler is null. Its own catch means a failure here is
                    // ignored silently instead of showing the save error.
                    if (billHandler != null)
                    {
                        billHandler.Save_SetIng_Last(this, BillName);
                    }//保存最后一次的设置信息
                }
                catch { }
            }
            catch
            {
                // Values already written before the failure stay saved; only the dialog reports
                // the error.
                FunctionSet.MessgeError(this, null, "保存设置错误!", "", "");
            }
        }

        /// <summary>
        /// 右边栏 Right_Menu_Set 输入控件的保存动作 - 保存到下次登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Right_Menu_Edit_Save(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // As in the checkbox handler, a null sender returns without saving or any message.
                if (sender == null) return;
                string strMsg = "";
                string strTag = "";
                // TextChanged fires on each edit, so the value is re-saved on every keystroke,
                // with surrounding spaces trimmed.
                EditText tempEText = (EditText)sender;
                strTag = tempEText.Tag.ToString();
                strMsg = tempEText.Text.Trim();
                // Same key scheme as the checkboxes, so an edit box and a checkbox sharing a tag
                // would overwrite each other's value.
                FunctionSet.SaveLoginSetValue(this, BillName + "_Right_Menu_" + strTag, strMsg);

                try
                {
                    if (billHandler != null)
                    {
                        // Also called on every keystroke; failures are ignored silently as in the
                        // checkbox handler.
                        billHandler.Save_SetIng_Last(this, BillName);
                    }//保存最后一次的设置信息
                }
                catch { }
            }
            catch
            {
                // Any exception before this point, such as a null Tag, shows the same save-error
                // dialog.
                FunctionSet.MessgeError(this, null, "保存设置错误!", "", "");
            }
        }

        #endregion

        #region    左边栏展开菜单

        /// <summary>
        /// 设置左边栏 Left_Menu_Set 自定义按钮
        /// </summary>
        protected void Left_Menu_Set()
        {
            try
            {
                // Clears the menu first so that calling this again rebuilds it instead of
                // appending duplicates.
                leftMenuLayout.RemoveAllViews();

                //非手持看需要清除按钮
                if (!CommonVariable.System_IsPDA)
                {
                    // On non-PDA devices the first button is always "清除", using the same text as
                    // its tag.
                    Left_Menu_Button_Add(this, "清除", "清除");
                }

                // A null result is replaced by an empty DataSet so the table check below can run.
                dataSetCache = FunctionSet.ReadXML("Right_Menu_Ctrl_Xml.xml", "");
                if (dataSetCache == null)
                {
                    dataSetCache = new DataSet();
                }
                // The default table has the expected columns but no rows, so the loop adds no
                // buttons when the XML is missing or empty.
                if (dataSetCache.Tables.Count == 0)
                {
                    //默认的
                    DataTable dt_Table = new DataTable();
                    dt_Table.Columns.Add("控件名称", typeof(string));
                    dt_Table.Columns.Add("内容", typeof(string));
                    dt_Table.Columns.Add("类型", typeof(string));
                    dt_Table.TableName = "参数";
                    dataSetCache.Tables.Add(dt_Table);
                }
                // Only the first table is read. If it lacks one of the three columns, the lookup
                // throws, the catch swallows it, and buttons added so far remain.
                for (int i = 0; i < dataSetCache.Tables[0].Rows.Count; i++)
                {
                    // The tag joins content and type with "_"; for example, content "P" and type
                    // "Q" give the tag "P_Q".
                    string str_BtnTag = dataSetCache.Tables[0].Rows[i]["内容"].ToString() + "_" + dataSetCache.Tables[0].Rows[i]["类型"].ToString();
                    Left_Menu_Button_Add(this, dataSetCache.Tables[0].Rows[i]["控件名称"].ToString(), str_BtnTag);
                }
            }
            catch { }
        }

        /// <summary>
        /// 左边栏添加按钮
        /// </summary>
        public void Left_Menu_Button_Add(Context context, string Button_Text, string btn_Tag)
        {
            try
            {
                //定义控件大小
                int i_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                // The button is added to the layout before its size is set, because a view's
                // LayoutParameters are only assigned once it has a parent.
                Button btn_cs = new Button(this);
                leftMenuLayout.AddView(btn_cs);
                btn_cs.Text = Button_Text;
                btn_cs.SetTextColor(Android.Graphics.Color.White);
                btn_cs.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                // -1 is MATCH_PARENT, so the button fills the menu's width; its height comes from
                // converting Right_Menu_Ctrl_Height.
                btn_cs.LayoutParameters.Width = -1;
                btn_cs.LayoutParameters.Height = i_Height;
                btn_cs.TextSize = 15;


                // Separator below each button: a 2-pixel white line with 8-pixel margins above and
                // below. The cast needs the parent's default layout params to support margins.
                LinearLayout ll_Xian = new LinearLayout(this);
                leftMenuLayout.AddView(ll_Xian);
                ll_Xian.LayoutParameters.Width = -1;
                ll_Xian.LayoutParameters.Height = 2;
                ll_Xian.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)ll_Xian.LayoutParameters).SetMargins(0, 8, 0, 8);


                // Every left-menu button shares Left_Btn_Click, so buttons are told apart only by
                // the tag set next.
                btn_cs.Click += new EventHandler(Left_Btn_Click);
                // The tag is assigned after the handler is attached, but before any click can
                // happen.
                btn_cs.Tag = btn_Tag;
            }
            catch { }
        }
        #endregion
    }
}
