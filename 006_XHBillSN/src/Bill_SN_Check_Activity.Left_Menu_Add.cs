/*
 * Builds and shows a dialog titled 引用表单 with three tabs of checkable table names. The candidates
 * come from the shared DataSet_XML_Message: the Label_NameS and Label_Din lists in the first
 * BillMain_TO_SubBill row feed the first tab, Goods_TO_SubBill rows feed the second, and
 * Pay_TO_SubBill rows marked Isuse feed the third. Each candidate is filtered through
 * FunctionSet.Open_Bill and paired with a tag string. It starts checked when the activity's
 * CheckedItems table already has a row with the same TableName. All of this runs inside one try
 * block with an empty catch, so any failure means no dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using FentaRix;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Event-handler signature; sender and e are never read, so the result depends only on
        /// DataSet_XML_Message and CheckedItems.
        /// </summary>
        protected void Left_Menu_Add(object sender, EventArgs e)
        {
            // The empty catch below swallows every exception, including a malformed label entry or
            // a missing BillMain_TO_SubBill table. The user then sees nothing happen and gets no
            // message.
            try
            {
                // info2 is only the parent passed to Inflate with attachToRoot false, so the view
                // is not added to it. Passing a parent makes the inflater give the view
                // LayoutParameters, which the height change at the end of the method relies on.
                LinearLayout info2 = new LinearLayout(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Left_Menu_Add, info2, false);

                // TableHost的获取
                TabHost tabHost1 = view.FindViewById<TabHost>(Resource.Id.tabHost1);
                // Setup must run before AddTab when the TabHost is not hosted by a TabActivity.
                tabHost1.Setup();
                // The order of the AddTab calls sets the TabWidget child indexes 0, 1 and 2 that
                // the title styling below refers to.
                tabHost1.AddTab(tabHost1.NewTabSpec("Tab1").SetIndicator("单位").SetContent(Resource.Id.Menu_Add_linearLayout_Tab1));
                tabHost1.AddTab(tabHost1.NewTabSpec("Tab2").SetIndicator("商品").SetContent(Resource.Id.Menu_Add_linearLayout_Tab2));
                tabHost1.AddTab(tabHost1.NewTabSpec("Tab3").SetIndicator("付款行或应税行为").SetContent(Resource.Id.Menu_Add_linearLayout_Tab3));

                ((TextView)tabHost1.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 15;
                ((TextView)tabHost1.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 15;
                ((TextView)tabHost1.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).TextSize = 15;

                ((TextView)tabHost1.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabHost1.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabHost1.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);

                //初始化Listview的控件
                ListView Menu_Add_ListView1 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
                // The three lists match the tabs in order: ListView1 holds the label tables,
                // ListView2 the goods rows and ListView3 the payment rows.
                ListView Menu_Add_ListView2 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
                ListView Menu_Add_ListView3 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);


                // Only row 0 is read. If the table has no rows, this throws and the outer catch
                // drops the whole dialog.
                String mainLibrary = CommonVariable.DataSet_XML_Message.Tables["BillMain_TO_SubBill"].Rows[0]["Label_NameS"].ToString();
                String mainLibrary_ForDin = CommonVariable.DataSet_XML_Message.Tables["BillMain_TO_SubBill"].Rows[0]["Label_Din"].ToString();

                // mainLibrarys and mainLibrarys_ForNames are parallel lists filled together, so
                // index i in one matches index i in the other. The same holds for subNames/subDins
                // and lastNames/lastTypes.
                List<String> mainLibrarys = new List<string>();
                List<String> mainLibrarys_ForNames = new List<string>();

                List<String> subNames = new List<string>();
                List<String> subDins = new List<string>();

                List<String> lastNames = new List<string>();
                List<String> lastTypes = new List<string>();

                // Each comma-separated entry must have at least three '/' parts and a '#'. For
                // example, "ABC#x/y/3" gives tempStr[2] = "3", table name "ABC" and tag "3". An
                // entry whose third part is "-1" is skipped. A non-numeric third part, a missing
                // '#', or fewer than three parts throws, and the outer catch aborts the dialog.
                foreach (String mL in mainLibrary.Split(','))
                {
                    String[] tempStr = mL.Split('/');
                    if (Convert.ToInt16(tempStr[2].ToString()) != -1)
                    {
                        String TableName = mL.Substring(0, mL.IndexOf("#"));
                        // Open_Bill's row decides whether the table is offered. A table with no
                        // row is kept. A table that does have a row is kept only when its ZDYMC
                        // field is non-empty.
                        DataRow dr = FunctionSet.Open_Bill(TableName);

                        if ((dr == null) || (dr["ZDYMC"].ToString() != ""))
                        {

                            // The listed names are never offered on the first tab. Any other name
                            // passing the checks above is added along with the third '/' part of
                            // its entry as its tag.
                            switch (TableName)
                            {
                                case "DAN":
                                case "DANZC":
                                case "DANWB":
                                case "DANWBZC":
                                case "DANWBZC_ZC":
                                case "DANWB_COPY1":
                                case "DANWB_COPY2":
                                case "DANZC_COPY1":
                                case "DANZC_COPY2":
                                case "DAN_COPY1":
                                case "DAN_COPY2":
                                case "DAN_COPY3":
                                case "DAN_COPY4":
                                case "DANWB_COPY3":
                                case "DANWB_COPY4":
                                case "DANWB_COPY5":
                                case "DANWB_COPY6":
                                case "DANZC_COPY3":
                                case "DANZC_COPY4":
                                case "DANZC_COPY5":
                                case "DANZC_COPY6":
                                case "DAN_COPY5":
                                case "DAN_COPY6":
                                case "DAN_COPY7":
                                case "DAN_COPY8":

                                    // continue applies to the enclosing foreach. Nothing follows
                                    // the switch, so it behaves the same as break here.
                                    continue;

                                default:

                                    mainLibrarys.Add(TableName);  //放入清单表数据
                                    mainLibrarys_ForNames.Add(tempStr[2].ToString());

                                    break;
                            }
                            
                        }
                    }
                }
                // Label_Din entries go through the same parsing, filtering and exclusions. They
                // are appended to the same lists, so tab 1 shows the Label_NameS tables first and
                // then these. A name present in both lists appears twice.
                foreach (String Subbill in mainLibrary_ForDin.Split(','))
                {
                    String[] tempStr = Subbill.Split('/');
                    if (Convert.ToInt16(tempStr[2].ToString()) != -1)
                    {
                        String TableName = Subbill.Substring(0, Subbill.IndexOf("#"));
                        DataRow dr = FunctionSet.Open_Bill(TableName);

                        if ((dr == null) || (dr["ZDYMC"].ToString() != ""))
                        {

                            switch (TableName)
                            {
                                case "DAN":
                                case "DANZC":
                                case "DANWB":
                                case "DANWBZC":
                                case "DANWBZC_ZC":
                                case "DANWB_COPY1":
                                case "DANWB_COPY2":
                                case "DANZC_COPY1":
                                case "DANZC_COPY2":
                                case "DAN_COPY1":
                                case "DAN_COPY2":
                                case "DAN_COPY3":
                                case "DAN_COPY4":
                                case "DANWB_COPY3":
                                case "DANWB_COPY4":
                                case "DANWB_COPY5":
                                case "DANWB_COPY6":
                                case "DANZC_COPY3":
                                case "DANZC_COPY4":
                                case "DANZC_COPY5":
                                case "DANZC_COPY6":
                                case "DAN_COPY5":
                                case "DAN_COPY6":
                                case "DAN_COPY7":
                                case "DAN_COPY8":

                                    continue;

                                default:

                                    mainLibrarys.Add(TableName);  //放入清单表数据
                                    mainLibrarys_ForNames.Add(tempStr[2].ToString());

                                    break;
                            }

                        }
                    }


                }


                //商品明细
                try
                {
                    if (CommonVariable.DataSet_XML_Message.Tables["Goods_TO_SubBill"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["Goods_TO_SubBill"].Rows.Count; i++)
                        {
                            String Temp_TableName = CommonVariable.DataSet_XML_Message.Tables["Goods_TO_SubBill"].Rows[i]["Remember"].ToString();
                            DataRow Sample_dr = FunctionSet.Open_Bill(Temp_TableName);
                            if ((Sample_dr == null) || (Sample_dr["ZDYMC"].ToString() != ""))
                            {
                                    subNames.Add(Temp_TableName);
                                    // Every goods entry gets the same tag, fxj_Slit1. The Remember
                                    // column supplies the displayed name.
                                    subDins.Add(CommonVariable.fxj_Slit1);
                            }


                        }
                    }
                }
                catch
                {

                }

                //付款行
                try
                {
                    if (CommonVariable.DataSet_XML_Message.Tables["Pay_TO_SubBill"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["Pay_TO_SubBill"].Rows.Count; i++)
                        {
                            if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["Pay_TO_SubBill"].Rows[i]["Isuse"]))
                            {

                                String Temp_Name = CommonVariable.DataSet_XML_Message.Tables["Pay_TO_SubBill"].Rows[i]["Remember"].ToString();
                                DataRow Sample_dr = FunctionSet.Open_Bill(Temp_Name);

                                if ((Sample_dr == null) || (Sample_dr["ZDYMC"].ToString() != ""))
                                {

                                    lastNames.Add(Temp_Name);

                                    // The Type text picks the tag. 供方 maps to fxj_Slit29, 需方 to
                                    // fxj_Slit1 (the same tag as goods rows), and 其  他 (with two
                                    // spaces) to fxj_Slit31. Any other Type adds no tag for that
                                    // name.
                                    String tempTemp = CommonVariable.DataSet_XML_Message.Tables["Pay_TO_SubBill"].Rows[i]["Type"].ToString();

                                    if (tempTemp == "供方")
                                    {
                                        lastTypes.Add(CommonVariable.fxj_Slit29);
                                    }
                                    else if (tempTemp == "需方")
                                    {
                                        lastTypes.Add(CommonVariable.fxj_Slit1);
                                    }
                                    else if (tempTemp == "其  他")
                                    {
                                        lastTypes.Add(CommonVariable.fxj_Slit31);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {

                }

                // listDict is rebuilt three times below, once per tab, and each adapter keeps its
                // own list.
                List<ListCheckData> listDict;


                listDict = new List<ListCheckData>();
                for (int i = 0; i < mainLibrarys.Count; i++)
                {
                    ListCheckData BaseData = new ListCheckData();
                    BaseData.CheckText = mainLibrarys[i];
                    BaseData.TagString = mainLibrarys_ForNames[i];

                    // Single quotes are doubled to escape them in the DataTable filter expression.
                    // For example, A'B becomes TableName='A''B'. Any matching row means the item
                    // was chosen earlier and starts checked. CheckedItems must already have at
                    // least one table.
                    if (CheckedItems.Tables[0].Select("TableName='" + mainLibrarys[i].Replace("'", "''") + "'").Length!=0)
                    {
                        BaseData.CheckedValue = true;
                    }

                    else
                    {
                        BaseData.CheckedValue = false;

                    }

                    listDict.Add(BaseData);
                }





                // Text size is the base 16 plus the user's System_TextSize offset. Row height is
                // 70 units converted by GetAndroid_Height. The other two tabs use the same values.
                Menu_Add_ListView1.Adapter = new ListCheckAdapter(this, listDict);

                ((ListCheckAdapter)Menu_Add_ListView1.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;  //调整字体大小

                ((ListCheckAdapter)Menu_Add_ListView1.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);


                listDict = new List<ListCheckData>();
                for (int i = 0; i < subNames.Count; i++)
                {
                    ListCheckData BaseData = new ListCheckData();
                    BaseData.CheckText = subNames[i];
                    BaseData.TagString = subDins[i];

                    if (CheckedItems.Tables[0].Select("TableName='" + subNames[i].Replace("'", "''") + "'").Length != 0)
                    {
                        BaseData.CheckedValue = true;
                    }
                    else
                    {
                        BaseData.CheckedValue = false;
                    }

                    listDict.Add(BaseData);
                }

                // Goods tab adapter; the tag comes from subDins.
                Menu_Add_ListView2.Adapter = new ListCheckAdapter(this, listDict);

                ((ListCheckAdapter)Menu_Add_ListView2.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;  //调整字体大小

                ((ListCheckAdapter)Menu_Add_ListView2.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);



                listDict = new List<ListCheckData>();
                for (int i = 0; i < lastNames.Count; i++)
                {
                    ListCheckData BaseData = new ListCheckData();
                    BaseData.CheckText = lastNames[i];
                    BaseData.TagString = lastTypes[i];

                    if (CheckedItems.Tables[0].Select("TableName='" + lastNames[i].Replace("'", "''") + "'").Length != 0)
                    {
                        BaseData.CheckedValue = true;
                    }
                    else
                    {
                        BaseData.CheckedValue = false;
                    }

                    listDict.Add(BaseData);
                }

                // Payment tab adapter; the tag comes from lastTypes at the same index as the name.
                Menu_Add_ListView3.Adapter = new ListCheckAdapter(this, listDict);

                ((ListCheckAdapter)Menu_Add_ListView3.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;  //调整字体大小

                ((ListCheckAdapter)Menu_Add_ListView3.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                // The inflated view with its tabs becomes the dialog's message area.
                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("引用表单");
                dialog.SetMessageView(view);

                // Both button callbacks are empty.
                dialog.SetButton1("确定",  (s1, ev1) =>
                {
                });
                dialog.SetButton2("取消", (s1, ev1) =>
                {

                });
                // The dialog is shown before the height is set. view.LayoutParameters is non-null
                // here because the view was inflated against info2.
                dialog.Show();

                //重置窗体
                view.LayoutParameters.Height = FunctionSet.GetAndroid_Height(550);
            }
            catch
            {

            }
        }






    }
}
