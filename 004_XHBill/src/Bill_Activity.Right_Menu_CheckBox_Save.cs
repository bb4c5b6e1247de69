/*
 * Persists the bill screen's right-menu settings as the user changes them, and builds the left
 * menu of buttons. Each check box and edit box carries its setting name in its Tag, and its value
 * is saved through FunctionSet.SaveLoginSetValue under BillName joined to that name. Some check
 * boxes form exclusive groups, so checking one unchecks and saves its peers in
 * Right_Menu_CtrlList. After every save, User_Change.Save_SetIng_Last is called if User_Change is
 * set. Left_Menu_Set clears Left_Set_Layout and refills it from an XML-backed DataSet, calling
 * Left_Menu_Button_Add once per row.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Provider;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;


namespace XH_Bill
{
    /// <summary>
    /// 单据管理
    /// </summary>
    public partial class Bill_Activity : Activity
    {
        #region Right_Menu_CheckBox_Save(CheckBox选择保存)
        /// <summary>
        ///  CheckBox选择保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Right_Menu_CheckBox_Save(object sender, EventArgs e)
        {
            try
            {
                // A null sender returns at once, with nothing saved and no error shown.
                if (sender == null) { return; }
                string Value = "", Name = "";
                CheckBox obj_CheckBox = (CheckBox)sender;
                // The Tag holds the setting name. A missing Tag, or a sender that is not a
                // CheckBox, throws here and ends in the outer catch's error message.
                Name = obj_CheckBox.Tag.ToString();
                // The checked and unchecked states map to the strings from vsHMfvwbmB(6136) and
                // vsHMfvwbmB(5830). The unchecked string is also what the exclusion branches below
                // write for a peer they clear.
                Value = obj_CheckBox.Checked ? eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6136) : eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830);
                // The clicked box's own state is stored first under BillName + vsHMfvwbmB(462) +
                // Name. So it is saved whether or not any exclusion branch below runs.
                FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(462) + Name, Value, true, "");
                // These two options are also mirrored into fields. This must happen before the
                // scan-type display below, which reads Is_Scan_Column.
                if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6892))
                {
                    Is_Scan_Column = obj_CheckBox.Checked;
                }
                if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6862))
                {
                    Is_BarCode_Rule = obj_CheckBox.Checked;
                }
                //自动互斥
                if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7002))
                {
                    // The three names from 7002, 7026 and 7052 form one group where at most one
                    // may be checked. Example: checking 7026 while 7002 is checked and 7052 is not
                    // unchecks the 7002 box, saves 5830 under BillName + 7568, and leaves 7052
                    // alone.
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7026));
                    // A negative index means the peer box was not found, so it is skipped. The
                    // Checked test on the clicked box means that unchecking never touches peers;
                    // only turning a box on clears the others.
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        // A peer is saved under its own fixed key, not under BillName + 462 +
                        // Name. The same peer always uses the same key (7510, 7538 or 7568)
                        // whichever box cleared it.
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7510), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                    int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7052));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7538), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7026))
                {
                    // Same three-way rule seen from the 7026 box: it clears 7002 and 7052.
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7002));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7568), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                    int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7052));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7538), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7052))
                {
                    // Same three-way rule seen from the 7052 box: it clears 7002 and 7026.
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7002));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7568), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                    int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7026));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7510), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6542))
                {
                    // From here on the groups are pairs: 6542/6562, 6594/6614 and 6658/6678.
                    // Checking either box of a pair unchecks and saves the other one.
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6562));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7594), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6562))
                {
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6542));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7616), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6594))
                {
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6614));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7638), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6614))
                {
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6594));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7660), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6658))
                {
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6678));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7682), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                else if (Name == eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6678))
                {
                    int int_Select_Index = Right_Menu_CheckBox_Select(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6658));
                    if (int_Select_Index > -1 && obj_CheckBox.Checked && ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked)
                    {
                        ((CheckBox)Right_Menu_CtrlList[int_Select_Index]).Checked = false;
                        FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7704), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830), true, "");
                    }
                }
                #region 显示扫描类型
                // The scan-type hint and label are refreshed after every check box change, not
                // only when the scan option itself changes. They always reflect the current
                // Is_Scan_Column.
                if (Is_Scan_Column)
                {
                    // With column scanning on, the hint is a fixed prefix followed by
                    // Scan_ColumnText, and the label puts Scan_ColumnText before a fixed suffix.
                    EText_Barcode.Hint = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7726) + Scan_ColumnText;
                    Lab_ScanType.Text = Scan_ColumnText + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3574);
                }
                else
                {
                    // With column scanning off, both the hint and the label use fixed strings.
                    EText_Barcode.Hint = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7734);
                    Lab_ScanType.Text = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7746);
                }
                #endregion
                // This call has its own try so that its failure is ignored rather than raising the
                // error message. It runs after every save above, so it sees the final values.
                try
                {
                    if (User_Change != null)
                    {
                        User_Change.Save_SetIng_Last(this, BillName);
                    }
                }
                catch { }
            }
            catch
            {
                // Reached for any exception in the steps above, including a bad sender or Tag.
                // Saves already done are not rolled back.
                FunctionSet.MessgeError(this, null, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7756), "", "", true);
            }
        }
        #endregion
        #region Right_Menu_Edit_Save(Edit保存)
        /// <summary>
        ///  EditText输入保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Right_Menu_Edit_Save(object sender, TextChangedEventArgs e)
        {
            // This handler takes TextChangedEventArgs, so it runs on each text change and saves
            // every intermediate value as the user types.
            try
            {
                if (sender == null) { return; }
                string Value = "", Name = "";
                EditText obj_Edittext = (EditText)sender;
                // As with the check boxes, the Tag is the setting name, and a missing Tag leads to
                // the error message below.
                Name = obj_Edittext.Tag.ToString();
                // The text is trimmed before saving, so leading and trailing spaces are never
                // stored. An empty box saves an empty string.
                Value = obj_Edittext.Text.Trim();
                // The key format matches Right_Menu_CheckBox_Save, so check box and edit settings
                // share one naming scheme under BillName.
                FunctionSet.SaveLoginSetValue(this, BillName + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(462) + Name, Value, true, "");
                try
                {
                    // Failures here are swallowed, as in the check box handler.
                    if (User_Change != null)
                    {
                        User_Change.Save_SetIng_Last(this, BillName);
                    }
                }
                catch { }
            }
            catch
            {
                FunctionSet.MessgeError(this, null, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7756), "", "", true);
            }
        }
        #endregion
        #region Left_Menu_Set(设置左侧菜单)
        /// <summary>
        /// 设置左侧菜单
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Left_Menu_Set()
        {
            try
            {

                // The layout is cleared first so that calling this again rebuilds the menu instead
                // of adding duplicate buttons.
                Left_Set_Layout.RemoveAllViews();
                // On non-PDA devices one fixed button comes first, with the same string from
                // vsHMfvwbmB(22190) as its text and tag.
                if (!CommonVariable.System_IsPDA)
                {
                    Left_Menu_Button_Add(this, eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22190), eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(22190));
                }
                // A null result or a DataSet with no tables falls back to an empty table with the
                // three expected string columns. The loop then adds no buttons instead of failing.
                Left_Menu_DataSet = FunctionSet.ReadXML(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7780), "");
                if (Left_Menu_DataSet == null)
                {
                    Left_Menu_DataSet = new DataSet();
                }
                if (Left_Menu_DataSet.Tables.Count == 0)
                {
                    DataTable obj_DataTable_Menu = new DataTable();
                    obj_DataTable_Menu.Columns.Add(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7814), typeof(string));
                    obj_DataTable_Menu.Columns.Add(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7834), typeof(string));
                    obj_DataTable_Menu.Columns.Add(eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7854), typeof(string));
                    obj_DataTable_Menu.TableName = eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7868);
                    Left_Menu_DataSet.Tables.Add(obj_DataTable_Menu);
                }
                // Only Tables[0] is read. If a loaded table lacks any of the three columns, row
                // access throws, and the silent catch leaves whatever buttons were already added.
                for (int i = 0; i < Left_Menu_DataSet.Tables[0].Rows.Count; i++)
                {
                    // Example: a row with columns 7834 = A and 7854 = B gets the tag A +
                    // vsHMfvwbmB(7326) + B. Its text comes from column 7814.
                    string Tag = Left_Menu_DataSet.Tables[0].Rows[i][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7834)].ToString() + eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7326) + Left_Menu_DataSet.Tables[0].Rows[i][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7854)].ToString();
                    Left_Menu_Button_Add(this, Left_Menu_DataSet.Tables[0].Rows[i][eMlAynQCPv3KvOqdFS.NKWZLPCDSITfyQNXX6.vsHMfvwbmB(7814)].ToString(), Tag);
                }




            }
            catch { }
        }
        #endregion
        #region Left_Menu_Button_Add(添加左侧按钮)
        /// <summary>
        /// 添加左侧按钮
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Button_Text"></param>
        /// <param name="btn_Tag"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Left_Menu_Button_Add(Context context, string Button_Text, string btn_Tag)
        {
            try
            {

                // The button height comes from FunctionSet.GetAndroid_Height applied to
                // Right_Menu_Ctrl_Height, so left and right menu controls share one height
                // setting.
                int setHeight = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                Button btn = new Button(this);
                // The button is added before its LayoutParameters are touched, because a view
                // built without parameters gets them only when added to a parent. Setting Width
                // first would hit a null.
                Left_Set_Layout.AddView(btn);
                btn.Text = Button_Text;
                btn.SetTextColor(Android.Graphics.Color.White);
                btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                // A width of -1 is Android's MATCH_PARENT, so the button fills the menu's width.
                btn.LayoutParameters.Width = -1;
                btn.LayoutParameters.Height = setHeight;
                btn.TextSize = 15f;
                // A 2-pixel-high white LinearLayout follows each button as a divider, with 8 above
                // and below. It is also added before its parameters are changed.
                LinearLayout La = new LinearLayout(this);
                Left_Set_Layout.AddView(La);
                La.LayoutParameters.Width = -1;
                ((ViewGroup.MarginLayoutParams)La.LayoutParameters).SetMargins(0, 8, 0, 8);
                La.LayoutParameters.Height = 2;
                La.SetBackgroundColor(Color.White);
                // The handler is attached after the view setup, so a failure above leaves a button
                // that does nothing when clicked. The tag set next is read back as btn.Tag from
                // the clicked button.
                btn.Click += new EventHandler(Left_Btn_Click);
                btn.Tag = btn_Tag;
            }
            catch { }
        }
        #endregion
    }
}
