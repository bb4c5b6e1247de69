using System;
using System.Collections.Generic;

//调用Android系统库
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Runtime;
using Android.Graphics;

using System.Data;   //创建 dataTable

using FentaRix;     //导入自定义函数库
using static FentaRix.Global_Variables;


namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]  //设置图片路径
#endif
     public partial class Bill_Check_Activity : Activity
    {
        private IBill_Check_Activity m_bill_check_activity;  // 定义单据 接口变量

        private bool CheckBarcodeValue = false;
        private bool CheckScan = false;
#if REPEATED_MEMBER // declared in Bill_Check_Activity.cs
        protected EditText EText_Barcode;  // barcode
        protected TextView D_TextView1;  //仓库等提示
#endif

        //保存面板声明
        private LinearLayout Left_Menu_Ctrl_View;
        private string IDValue;
#if REPEATED_MEMBER // declared in Bill_Check_Activity.ALL_Check.cs
        public string BillName;
        public int Right_Menu_Ctrl_Height;
        public List<object> Right_Menu_CtrlList;
#endif

        private DataSet dstr_Tables;

        protected void Right_Menu_CheckBox_Save(object sender, EventArgs e) { 
        try
        {
        if ( sender==null){ return ; }
        
        string DEF_Value = "";
        string ID = "";

        CheckBox DRC = (CheckBox)sender;
        // Every checkbox wired to this handler needs a Tag; a null Tag throws and shows the error
        // message instead of saving.
        ID = DRC.Tag.ToString();

            if (DRC.Checked)
            {
                DEF_Value = "True";
            }
            else
            {
                DEF_Value = "False";
            }

            // The key is BillName, a dot, then the tag, so "入库" with tag "X" is stored under
            // "入库.X". The value is the text "True" or "False".
            FunctionSet.SaveLoginSetValue(this, BillName + "." + ID, DEF_Value, true, "");


            //////易·通过条码判断是物料还是单位
            if (ID == "进出单BarcodeValue")
            {
                CheckBarcodeValue = DRC.Checked;
            }

            //下面isChecked是新值
            if (ID == "扫描内径条形码")
            {
                CheckScan = DRC.Checked;
            }

switch (ID) {
//装箱 易·通过条码判断是物料还是单位 
case "按物料保存单位条码":
    //易·成品入库 通过条码判断是物料还是单位
    int i5_class = Right_Menu_CheckBox_Select("按单位保存条码");
    // Only a tick clears the partner; unticking leaves partners alone, so at most one option in
    // each pair or group stays ticked. The partner must already be ticked before it is touched.
    if (i5_class > -1 && DRC.Checked &&  ((CheckBox)Right_Menu_CtrlList[i5_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i5_class]).Checked = false;
    // The partner's stored value is written here directly, under the same "BillName.ID" key scheme
    // as above, so the saved settings match the screen.
    FunctionSet.SaveLoginSetValue(this, BillName + ".按单位保存条码", "False", true, "");
    }
    int i6_class = Right_Menu_CheckBox_Select("按单位保存条码(自适应)");
    if (i6_class > -1 && DRC.Checked &&  ((CheckBox)Right_Menu_CtrlList[i6_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i6_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".按单位保存条码(自适应)", "False", true, "");
    }
break;
case "按单位保存条码":
    //易·成品入库 通过条码判断是物料还是单位
    int i9_class = Right_Menu_CheckBox_Select("按物料保存单位条码");
    if (i9_class > -1 && DRC.Checked && ((CheckBox)Right_Menu_CtrlList[i9_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i9_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".按物料保存单位条码", "False", true, "");
    }
    int i10_class = Right_Menu_CheckBox_Select("按单位保存条码(自适应)");
    if (i10_class > -1 && DRC.Checked && ((CheckBox)Right_Menu_CtrlList[i10_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i10_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".按单位保存条码(自适应)", "False", true, "");
    }
break;
case "按单位保存条码(自适应)":
    //易·成品入库 通过条码判断是物料还是单位
    int i11_class = Right_Menu_CheckBox_Select("按物料保存单位条码");
    if (i11_class > -1 && DRC.Checked && ((CheckBox)Right_Menu_CtrlList[i11_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i11_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".按物料保存单位条码", "False", true, "");
    }
    int i12_class = Right_Menu_CheckBox_Select("按单位保存条码");
    if (i12_class > -1 && DRC.Checked && ((CheckBox)Right_Menu_CtrlList[i12_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i12_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".按单位保存条码", "False", true, "");
    }
break;
//装箱


case "不连续重复扫描单据":
    //易·成品入库 是否连续重复扫描单据
    int i13_class = Right_Menu_CheckBox_Select("单据1次性扫描分录");
    if (i13_class > -1 && DRC.Checked &&  ((CheckBox)Right_Menu_CtrlList[i13_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i13_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".单据1次性扫描分录", "False", true, "");
    }
break;
case "单据1次性扫描分录":
    //易·成品入库 是否连续重复扫描单据
    int i14_class = Right_Menu_CheckBox_Select("不连续重复扫描单据");
    if (i14_class > -1 && DRC.Checked &&  ((CheckBox)Right_Menu_CtrlList[i14_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i14_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".不连续重复扫描单据", "False", true, "");
    }
break;


case "维护送明细":
    //维护送明细
    int i15_class = Right_Menu_CheckBox_Select("明细显示全部物料");
    if (i15_class > -1 && DRC.Checked &&   ((CheckBox)Right_Menu_CtrlList[i15_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i15_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".明细显示全部物料", "False", true, "");
    }
break;
case "明细显示全部物料":
    //维护送明细
    int i17_class = Right_Menu_CheckBox_Select("维护送明细");
    if (i17_class > -1 && DRC.Checked &&   ((CheckBox)Right_Menu_CtrlList[i17_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i17_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".维护送明细", "False", true, "");
    }
break;
case "明细隐藏已完结物料":
    int i19_class = Right_Menu_CheckBox_Select("明细显示已完结物料");
    if (i19_class > -1 && DRC.Checked &&   ((CheckBox)Right_Menu_CtrlList[i19_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i19_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".明细显示已完结物料", "False", true, "");
    }
break;
case "明细显示已完结物料":
    int i21_class = Right_Menu_CheckBox_Select("明细隐藏已完结物料");
    if (i21_class > -1 && DRC.Checked &&   ((CheckBox)Right_Menu_CtrlList[i21_class]).Checked) {
    ((CheckBox)Right_Menu_CtrlList[i21_class]).Checked = false;
    FunctionSet.SaveLoginSetValue(this, BillName + ".明细隐藏已完结物料", "False", true, "");
    }
break;

} //switch ID 结束

            // The prompts are reset on every checkbox change, not just the barcode option. They
            // follow the last known CheckBarcodeValue.
            if (CheckBarcodeValue)
            {
                //////易·通过条码判断是物料还是单位
                EText_Barcode.Hint = "模具号" + IDValue;
                this.D_TextView1.Text = IDValue + "..";
            }
            else
            {
                EText_Barcode.Hint = "物料条码";

        this.D_TextView1.Text = "请扫描你要盘点的物料条码";
            }


            try
            {
                // Failures while saving the last settings are swallowed, so they never raise the
                // error message shown below.
                if ((m_bill_check_activity != null))
                {
                    m_bill_check_activity.Save_SetIng_Last(this, BillName);
                }
            }
            catch 
            {
            }
        }
        catch
        {
            FunctionSet.MessgeError(this, null, "调用此方法产生异常,请检查,", "", "", true);
        }
    } //应是end,不要乱改


    //保存Edit数据
     protected void Right_Menu_Edit_Save(object sender, Android.Text.TextChangedEventArgs e)
         {
        try 
        {
            if (sender == null) {
                return;
            }
            string DEF_Value = "";
            string ID = "";

            EditText EDT = (EditText)sender;
            ID = EDT.Tag.ToString();

            // This runs on every text change, so each keystroke saves the trimmed text.
            DEF_Value = EDT.Text.Trim();

            FunctionSet.SaveLoginSetValue(this, BillName + "." + ID, DEF_Value, true, "");

            try
            {
                if ((m_bill_check_activity != null))
                {
                    m_bill_check_activity.Save_SetIng_Last(this, BillName);
                }
            }
            catch 
            {
            }

        }
        catch
        {
            FunctionSet.MessgeError(this, null, "调用此方法产生异常,请检查,", "", "", true);
        }
        } //应是end,不要乱改   

    //界面中添加一级菜单按钮
    protected void Left_Menu_Set()
    {
        // An exception on any row is swallowed and stops the loop, so buttons for the later rows
        // are silently left out.
        try
        {
            // Old buttons are cleared first so that rebuilding the menu does not duplicate them.
            Left_Menu_Ctrl_View.RemoveAllViews();
            dstr_Tables = FunctionSet.ReadXML("XH_Bill.xml.BillSet", "");
            // A missing or empty settings file becomes an empty table with the expected columns.
            // The loop then runs zero times and no buttons appear.
            if (dstr_Tables == null) {
                dstr_Tables = new DataSet();
            }

            if (dstr_Tables.Tables.Count == 0)
            {
                DataTable stablesys = new DataTable();

                stablesys.Columns.Add("Text_TV", typeof(string));
                stablesys.Columns.Add("DEF_Value", typeof(string));
                stablesys.Columns.Add("SetName", typeof(string));

                stablesys.TableName = "BillSet";
                dstr_Tables.Tables.Add(stablesys);
            }

            for (int i = 0; i < dstr_Tables.Tables[0].Rows.Count; i++)
            {
            // The tag is DEF_Value, a dash, then SetName; for example "A" and "B" give "A-B".
            string ID = dstr_Tables.Tables[0].Rows[i]["DEF_Value"].ToString() + "-" + dstr_Tables.Tables[0].Rows[i]["SetName"].ToString();


    Left_Menu_Button_Add(this,dstr_Tables.Tables[0].Rows[i]["Text_TV"].ToString(),ID);



            }
        }
        catch
        { }
    }

    // Button公共方法
    public void Left_Menu_Button_Add(Context context, string Button_Text, string btn_Tag)
    {
        try
        {

            int BtnHeight = 0;  //按钮式样
            int BtnColor = 1;   //画布按钮颜色

            // The height comes from Right_Menu_Ctrl_Height, so it must be set before the menu is
            // built.
            BtnHeight = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
            BtnColor = Resource.Drawable.Btn_ClickColor;

            //设置按钮式样
            Button D_Btn = new Button(this);
            // The button is added to the layout before its size is set, because LayoutParameters
            // stays null until a parent assigns default parameters; setting Width or Height first
            // would throw.
            Left_Menu_Ctrl_View.AddView(D_Btn);
            D_Btn.Text = Button_Text;
            D_Btn.SetTextColor(Color.White);

            D_Btn.SetBackgroundResource(BtnColor);

            D_Btn.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
            D_Btn.LayoutParameters.Height = BtnHeight;
            D_Btn.TextSize = 15;

            //添加分割线
            LinearLayout D_LMenu = new LinearLayout(this);
            Left_Menu_Ctrl_View.AddView(D_LMenu);
            D_LMenu.LayoutParameters.Width = ViewGroup.LayoutParams.FillParent;
            // This is a 2-pixel white divider with 8-pixel margins above and below.
            D_LMenu.LayoutParameters.Height = 2;
            D_LMenu.SetBackgroundColor(Color.White);
            ((ViewGroup.MarginLayoutParams)(D_LMenu.LayoutParameters)).SetMargins(0, 8, 0, 8);

            //按钮单击事件
            D_Btn.Click += Left_Btn_Click;

            //保存Tag值
            D_Btn.Tag = btn_Tag;
        }
        catch 
        { }
    }//public void Left_Menu_Button_Add(int Btn_Index,string Button_Text 

}//AvtationClass-->class Bill_Check_Activity-->CheckBox_ICS <--end
}//namespace XH_Bill--><--end
