/*
 * Saves the right-hand menu's CheckBox and EditText values as login settings and builds the
 * left-hand menu from an XML file. Each saved value goes under the key BillName + "_RM_" + the
 * control's Tag, and both save handlers then ask billExtension to store the settings as the latest
 * ones. The CheckBox handler also keeps mutually exclusive options from being checked together,
 * and it updates the UseCodeFilter and BarCodeRuleEnabled flags and the barcode hint and title
 * text. Left_Menu_Set clears leftSetLayout and calls Left_Menu_Button_Add once per XML row, adding
 * a button and a separator line each time.
 */
using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;
using System.Runtime.CompilerServices;

using Android.Content.PM;
using Android.Content.Res;

using Android.Hardware;



namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 右方菜单：CheckBox储存Value
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Right_Menu_CheckBox_Save(object sender, EventArgs e)
        {
            try
            {
                // A null sender returns before anything is saved or changed.
                if (sender == null) { return; }
                string value = "";
                string destin = "";
                // The cast and Tag.ToString() assume a CheckBox with a non-null Tag; otherwise the
                // exception reaches the outer catch, which shows the error message.
                CheckBox CBox = (CheckBox)sender;
                destin = CBox.Tag.ToString();
                // Checked state is stored as the strings "Y" or "N", not as a boolean.
                value = CBox.Checked == true ? "Y" : "N";

                // Key example: with BillName "A" and Tag "SJYQMX_WB", the value is saved under
                // "A_RM_SJYQMX_WB".
                FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + destin, value);
                // These flags follow this box on both check and uncheck, so unchecking clears them
                // as well.
                if (destin == "SJYQMX_WJ") { UseCodeFilter = CBox.Checked; }
                if (destin == "SJYQMX_WB") { BarCodeRuleEnabled = CBox.Checked; }

                // Each case enforces exclusivity inside a group: SJYQMX_YC/WJ/WB as a group of
                // three, and SJDDLX_PT/ZT, SJXZ_Sort/Last and SJCK_SJ/WrUp as pairs. When this box
                // is checked, any partner that is also checked is unchecked and saved as "N". Tags
                // outside these groups fall to default and are only saved.
                switch (destin)
                {
                    case "SJYQMX_YC":
                        // Right_Menu_CheckBox_Select gives a position in Right_Menu_CtrlList, and
                        // the code treats -1 or lower as not found, so a missing partner control
                        // is skipped.
                        int k = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WJ);
                        // All three conditions must hold: the partner exists, this box is now
                        // checked and the partner is checked. Unchecking this box therefore never
                        // changes its partners.
                        if (k > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k]).Checked = false;
                            // The partner's stored setting is written directly as well, so it
                            // stays "N" even if the partner's own handler does not save it.
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WJ, "N");
                        }

                        // The second partner of the three-way group is handled the same way, so
                        // checking YC clears both WJ and WB.
                        int k1 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WB);
                        if (k1 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k1]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k1]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WB, "N");
                        }
                        break;
                    case "SJYQMX_WJ":
                        int k2 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJYQMX_YC);
                        if (k2 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k2]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k2]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJYQMX_YC, "N");
                        }

                        int k3 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WB);
                        if (k3 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k3]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k3]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WB, "N");
                        }
                        break;
                    case "SJYQMX_WB":
                        int k4 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJYQMX_YC);
                        if (k4 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k4]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k4]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJYQMX_YC, "N");
                        }

                        int k5 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WJ);
                        if (k5 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k5]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k5]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJYQMX_WJ, "N");
                        }
                        break;
                    // From here on, the cases use the Right_Menu_Wid constants instead of string
                    // literals, and each has a single partner.
                    case Bill_FZ_Function.Right_Menu_Wid.SJDDLX_PT:
                        int k6 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJDDLX_ZT);
                        if (k6 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k6]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k6]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJDDLX_ZT, "N");
                        }
                        break;
                    case Bill_FZ_Function.Right_Menu_Wid.SJDDLX_ZT:
                        int k7 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJDDLX_PT);
                        if (k7 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k7]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k7]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJDDLX_PT, "N");
                        }
                        break;
                    case Bill_FZ_Function.Right_Menu_Wid.SJXZ_Sort:
                        int k8 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJXZ_Last);
                        if (k8 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k8]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k8]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJXZ_Last, "N");
                        }
                        break;
                    case Bill_FZ_Function.Right_Menu_Wid.SJXZ_Last:
                        int k9 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJXZ_Sort);
                        if (k9 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k9]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k9]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJXZ_Sort, "N");
                        }
                        break;
                    case Bill_FZ_Function.Right_Menu_Wid.SJCK_SJ:
                        int k10 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJCK_WrUp);
                        if (k10 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k10]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k10]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJCK_WrUp, "N");
                        }
                        break;
                    case Bill_FZ_Function.Right_Menu_Wid.SJCK_WrUp:
                        int k11 = Right_Menu_CheckBox_Select(Bill_FZ_Function.Right_Menu_Wid.SJCK_SJ);
                        if (k11 > -1 && CBox.Checked && ((CheckBox)Right_Menu_CtrlList[k11]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[k11]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + Bill_FZ_Function.Right_Menu_Wid.SJCK_SJ, "N");
                        }
                        break;
                    default:
                        break;
                }

                // Runs after every checkbox change, even for unrelated tags, so the barcode hint
                // and detail title always reflect the current UseCodeFilter and selectedSizeName.
                if (UseCodeFilter == true)
                {
                    EText_Barcode.Hint = "修改：" + selectedSizeName;
                    detailTitleText.Text = selectedSizeName + "管理(修改主单/分组内容)";
                }
                else
                {
                    EText_Barcode.Hint = "条码扫描";
                    detailTitleText.Text = "未设置分组";
                }

                // A separate try keeps a failure in billExtension from showing the error message,
                // because the setting itself has already been saved above.
                try
                {
                    //最后另存设置
                    if (billExtension != null)
                    {
                        billExtension.Save_SetIng_Last(this, BillName);
                    }
                }
                catch { }
            }
            catch
            {
                // Any other failure, such as a bad cast or a null Tag, shows the generic error
                // message instead of crashing the activity.
                FunctionSet.MessgeError(this, null);
            }
        }

        /// <summary>
        /// 右方菜单：EditText储存Value
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Right_Menu_Edit_Save(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                // As in the CheckBox handler, a null sender saves nothing.
                if (sender == null) { return; }
                string value = "";
                string destin = "";
                EditText EText = (EditText)sender;
                destin = EText.Tag.ToString();
                // The value is trimmed before it is saved; for example, "  12 " is stored as "12".
                // It is saved on every text change, so typing a value writes once per edit.
                value = EText.Text.Trim();

                // The key scheme matches the CheckBox handler, so a control's Tag selects its
                // setting in either handler.
                FunctionSet.SaveLoginSetValue(this, BillName + "_RM_" + destin, value);
                try
                {
                    //最后另存设置
                    if (billExtension != null)
                    {
                        // The latest-settings save runs after each edit and ignores its own
                        // failures, as in the CheckBox handler.
                        billExtension.Save_SetIng_Last(this, BillName);
                    }
                }
                catch { }
            }
            catch
            {
                FunctionSet.MessgeError(this, null);
            }
        }

        /// <summary>
        /// 加载左菜单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Left_Menu_Set()
        {
            try
            {
                // Existing buttons are removed first, so calling Left_Menu_Set again rebuilds the
                // menu instead of appending duplicates.
                leftSetLayout.RemoveAllViews();

                selectDataSet = FunctionSet.ReadXML(@"Xml/Menu_File/Left_Menu.xml");
                // When reading fails or returns null, an empty DataSet is used instead, so the
                // code below never dereferences null.
                if (selectDataSet == null) { selectDataSet = new DataSet(); }
                // Without tables, an empty Left_Menu table with the expected columns is added, so
                // Tables[0] exists and the loop simply runs zero times.
                if (selectDataSet.Tables.Count == 0)
                {
                    DataTable DT = new DataTable();
                    DT.Columns.Add("Button_Num", typeof(string));
                    DT.Columns.Add("Button_Text", typeof(string));
                    DT.Columns.Add("btn_Tag", typeof(string));
                    DT.TableName = "Left_Menu";
                    selectDataSet.Tables.Add(DT);
                }

                // Only the first table is read. Button_Num is not used here, so buttons appear in
                // the file's row order.
                for (int i = 0; i < selectDataSet.Tables[0].Rows.Count; i++)
                {
                    // Example: Button_Text "Print" and btn_Tag "P1" give the tag "Print_P1".
                    string s = selectDataSet.Tables[0].Rows[i]["Button_Text"].ToString() + "_" + selectDataSet.Tables[0].Rows[i]["btn_Tag"].ToString();
                    // The Button_Text column is passed as the displayed text, and the joined string
                    // becomes the tag.
                    Left_Menu_Button_Add(this, selectDataSet.Tables[0].Rows[i]["Button_Text"].ToString(), s);
                };
            }
            catch { }
        }

        /// <summary>
        /// 左方菜单增加项目(读取自生成)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Left_Menu_Button_Add(Context context, string Button_Text, string btn_Tag)
        {
            // Exceptions here are swallowed silently, unlike the save handlers, which show an
            // error message.
            try
            {
                // The button height comes from Right_Menu_Ctrl_Height through
                // FunctionSet.GetAndroid_Height, so left and right menu rows share one height
                // setting.
                int ctrl_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                Button _Button = new Button(this);
                // The view is added before LayoutParameters is used, because adding it to the
                // parent is what assigns default layout parameters; without that step, setting
                // Width would dereference null.
                leftSetLayout.AddView(_Button);
                _Button.Text = Button_Text;
                _Button.SetTextColor(Android.Graphics.Color.White);
                _Button.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Button.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                _Button.LayoutParameters.Height = ctrl_Height;
                _Button.TextSize = 15;

                LinearLayout Lay_Line = new LinearLayout(this);
                leftSetLayout.AddView(Lay_Line);
                Lay_Line.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Lay_Line.LayoutParameters.Height = 2;
                Lay_Line.SetBackgroundColor(Android.Graphics.Color.White);
                (Lay_Line.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                // All left-menu buttons share Left_Btn_Click, and each one carries the joined
                // text_tag string in its Tag.
                _Button.Click += Left_Btn_Click;
                _Button.Tag = btn_Tag;
            }
            catch { }
        }
    }
}
