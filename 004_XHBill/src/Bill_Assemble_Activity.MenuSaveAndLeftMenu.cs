using Android.App;
using Android.OS;
using Android.Widget;
using static FentaRix.Global_Variables;
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Views;
using Android.Content;
using Android.Renderscripts;
using Android.Graphics;
using Java.Lang;
using Android.Media;
using Android.Views.InputMethods;
using Android.Text;
using Android.Print;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Color = Android.Graphics.Color;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Assemble_Activity.cs
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Assemble_Activity : Android.App.Activity
    {
        #region 定义变量

        private IBill2_Activity IBill2_Activity;

        private bool FH_Auto_Row;

        private bool CT_Auto_Row;

        #region 左菜单
#if REPEATED_MEMBER // declared in Bill_Assemble_Activity.cs
        protected EditText EText_Barcode;
#endif

        private TextView TView_LeftMenu_Name;
        /// <summary>
        /// 左菜单布局
        /// </summary>
        private LinearLayout linearLayout1;
        #endregion

        /// <summary>
        /// 区分单据名称
        /// </summary>
        private string BillNumber;
         
#if REPEATED_MEMBER // declared in Bill_Assemble_Activity.FieldsAndTemporarySave.cs
        protected string BillName;
        /// <summary>
        /// 设置右菜单高度
        /// </summary>
        public int Right_Menu_Ctrl_Height;
#endif

        #region 右菜单变量

#if REPEATED_MEMBER // declared in Bill_Assemble_Activity.FieldsAndTemporarySave.cs
        public List<object> Right_Menu_CtrlList;
#endif

        #endregion

        private DataSet MyLeft_Menu;
        #endregion

        #region 右菜单公共方法

        /// <summary>
        /// 保存右菜单数据CheckBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Right_Menu_CheckBox_Save(object sender, EventArgs e)
        {
            try
            {
                if (sender == null) { return; }
                string vluse = "";
                string tag = "";

                CheckBox my_EText = (CheckBox)sender;
                tag = my_EText.Tag.ToString();
                vluse = my_EText.Checked ? "1" : "0";

                // Each switch is stored per document type under BillName + "_" + tag, as "1" or
                // "0".
                FunctionSet.SaveLoginSetValue(this, BillName + "_" + tag, vluse);

                // Keeps the cached flags in step with the box just toggled. The scan prompt below
                // is built from FH_Auto_Row.
                switch (tag)
                {
                    case "ClearNumber":
                        FH_Auto_Row = my_EText.Checked;
                        break;
                    case "ClearBarcode":
                        CT_Auto_Row = my_EText.Checked;
                        break;
                    default: break;
                }

                //关闭互斥属性
                switch (tag)
                {
                    //菜单组1
                    case "ClearNumber":
                        if (my_EText.Checked == true)
                        {
                            // A lookup result of -1 means that box is not on the right menu, and
                            // it is skipped.
                            int spos = Right_Menu_CheckBox_Select("ClearBarcode");
                            if (spos > -1 && ((CheckBox)sender).Checked && ((CheckBox)Right_Menu_CtrlList[spos]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[spos]).Checked = false;
                                // The turned-off ClearBarcode box is recorded under its own tag.
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "ClearBarcode", "0");
                            }

                        }
                        // This runs whether or not the inner block ran, but its own Checked test
                        // makes it act only when ClearNumber was turned on.
                        int spos2 = Right_Menu_CheckBox_Select("Auto_3nd");
                        if ((spos2 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos2]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos2]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "auto_3nd", "0");
                        }
                        break;
                    //菜单组2
                    case "ClearBarcode":
                        if (my_EText.Checked == true)
                        {
                            int spos = Right_Menu_CheckBox_Select("ClearNumber");
                            if (spos > -1 && ((CheckBox)sender).Checked && ((CheckBox)Right_Menu_CtrlList[spos]).Checked)
                            {
                                ((CheckBox)Right_Menu_CtrlList[spos]).Checked = false;
                                // The turned-off ClearNumber box is recorded under its own tag.
                                FunctionSet.SaveLoginSetValue(this, BillName + "_" + "ClearNumber", "0");
                                FH_Auto_Row = false;
                            }
                        }
                        int spos4 = Right_Menu_CheckBox_Select("Auto_3nd");
                        if ((spos4 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos4]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos4]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "auto_3nd", "0");
                        }
                        break;
                    //菜单组3
                    case "Auto_3nd":
                        int spos6 = Right_Menu_CheckBox_Select("ClearNumber");
                        if ((spos6 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos6]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos6]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "ClearNumber", "0");
                            FH_Auto_Row = false;
                        }

                        int spos7 = Right_Menu_CheckBox_Select("ClearBarcode");
                        if ((spos7 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos7]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos7]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "ClearBarcode", "0");
                        }
                        break;
                    //菜单组4
                    case "Group4_Option1":
                        int spos8 = Right_Menu_CheckBox_Select("Group4_Option2");
                        if ((spos8 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos8]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos8]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "group4_option2", "0");
                        }
                        break;
                    case "Group4_Option2":
                        int spos9 = Right_Menu_CheckBox_Select("Group4_Option1");
                        if ((spos9 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos9]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos9]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "group4_option1", "0");
                        }
                        break;
                    //菜单组5
                    case "Group5_Option1":
                        int spos10 = Right_Menu_CheckBox_Select("Group5_Option2");
                        if ((spos10 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos10]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos10]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "group5_option2", "0");
                        }
                        break;
                    case "Group5_Option2":
                        int spos11 = Right_Menu_CheckBox_Select("Group5_Option1");
                        if ((spos11 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos11]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos11]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "group5_option1", "0");
                        }
                        break;
                    //菜单组6
                    case "Group6_Option1":
                        int spos12 = Right_Menu_CheckBox_Select("Group6_Option2");
                        if ((spos12 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos12]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos12]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "group6_option2", "0");
                        }
                        break;
                    case "Group6_Option2":
                        int spos13 = Right_Menu_CheckBox_Select("Group6_Option1");
                        if ((spos13 > -1) && ((CheckBox)sender).Checked == true && ((CheckBox)Right_Menu_CtrlList[spos13]).Checked == true)
                        {
                            ((CheckBox)Right_Menu_CtrlList[spos13]).Checked = false;
                            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "group6_option1", "0");
                        }
                        break;

                    default: break;
                }

                // The prompt depends only on FH_Auto_Row, so it shows BillNumber while ClearNumber
                // is on and the barcode wording otherwise.
                if (FH_Auto_Row)
                {
                    EText_Barcode.Hint = "请用PDA扫描[" + BillNumber;
                    TView_LeftMenu_Name.Text = BillNumber + ":";
                }
                else
                {
                    EText_Barcode.Hint = "请用PDA扫描[条码]";
                    TView_LeftMenu_Name.Text = "条码:";
                }

                // This has its own catch so that a failure here does not show the save-error
                // message. The switch value was already stored above.
                try
                {
                    if (IBill2_Activity != null)
                    {
                        IBill2_Activity.Save_SetIng_Last(this, BillName);
                    }
                }
                catch { }
            }
            catch
            {
                FunctionSet.MessgeError(this, null, "保存右菜单数据失败", "", "", true);
            }
        }

        /// <summary>
        /// 保存右菜单数据EditText
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Right_Menu_Edit_Save(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (sender == null) { return; }
                string vluse = "";
                string tag = "";

                EditText my_EText = (EditText)sender;
                tag = my_EText.Tag.ToString();

                // This runs on every text change, so each keystroke stores the trimmed text. A
                // blank field is stored as an empty string.
                vluse = my_EText.Text.Trim();

                FunctionSet.SaveLoginSetValue(this, BillName + "_" + tag, vluse);

                try
                {
                    if (IBill2_Activity != null)
                    {
                        IBill2_Activity.Save_SetIng_Last(this, BillName);
                    }
                }
                catch { }

            }
            catch
            {
                FunctionSet.MessgeError(this, null, "保存右菜单数据失败", "", "", true);
            }
        }
        #endregion

        #region 左菜单公共方法

        /// <summary>
        /// 加载左菜单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Left_Menu_Set()
        {
            try
            {
                // Old buttons are cleared first so that reloading does not add the menu twice.
                linearLayout1.RemoveAllViews();
                MyLeft_Menu = FunctionSet.ReadXML("Left_Menu.xml", "");
                // A missing or empty file gives an empty table with the expected columns. The loop
                // then runs zero times and the menu stays empty.
                if (MyLeft_Menu == null)
                {
                    MyLeft_Menu = new DataSet();
                }
                if (MyLeft_Menu.Tables.Count == 0)
                {
                    DataTable menuTable = new DataTable();
                    menuTable.Columns.Add("Menu_Name", typeof(string));
                    menuTable.Columns.Add("Menu_Type", typeof(string));
                    menuTable.Columns.Add("Action", typeof(string));
                    menuTable.TableName = "Left_Menu";
                    MyLeft_Menu.Tables.Add(menuTable);
                }
                // Only the first table is read.
                for (int i = 0; i < MyLeft_Menu.Tables[0].Rows.Count; i++)
                {
                    // The tag joins type and action with "|". For example, Menu_Type "A" and
                    // Action "B" give "A|B".
                    string btn_Tag = MyLeft_Menu.Tables[0].Rows[i]["Menu_Type"].ToString() + "|" + MyLeft_Menu.Tables[0].Rows[i]["Action"].ToString();
                    Left_Menu_Button_Add(this, MyLeft_Menu.Tables[0].Rows[i]["Menu_Name"].ToString(), btn_Tag);
                }
            }
            catch { }
        }

        /// <summary>
        /// 添加左菜单按钮
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Button_Text"></param>
        /// <param name="btn_Tag"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Left_Menu_Button_Add(Context context, string Button_Text, string btn_Tag)
        {
            try
            {
                // The button height comes from Right_Menu_Ctrl_Height, so left buttons match the
                // right menu controls.
                int btn_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                Button btn = new Button(this);
                // The view is added before LayoutParameters are set. A new view has no layout
                // params until its parent assigns defaults in AddView.
                linearLayout1.AddView(btn);
                btn.Text = Button_Text;
                btn.SetTextColor(Color.White);
                btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                btn.LayoutParameters.Height = btn_Height;
                btn.TextSize = 15f;

                LinearLayout line = new LinearLayout(this);
                // This adds a 2-pixel white line after each button as a separator, with 8 pixels
                // above and below it.
                linearLayout1.AddView(line);
                line.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                line.LayoutParameters.Height = 2;
                line.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)line.LayoutParameters).SetMargins(0, 8, 0, 8);

                // The tag is set right after the handler is attached, before any click can be
                // handled.
                btn.Click += Left_Btn_Click;
                btn.Tag = btn_Tag;
            }
            catch { }
        }
        #endregion
    }
}
