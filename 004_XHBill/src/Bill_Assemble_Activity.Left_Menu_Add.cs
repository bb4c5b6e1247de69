using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;

using Android.Support;
using Android.Support.V4.App;

using Android.Support.V4.Widget;

using FentaRix;
using static FentaRix.Global_Variables;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Com.Nineoldandroids.View;
#endif

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 左侧菜单设定
        /// </summary>
        protected void Left_Menu_Add(object sender, EventArgs e)
        {
            // Any exception in building the dialog ends the method with an error message, so a
            // malformed setting or missing table means the dialog is not shown.
            try
            {


                //菜单选项显示
                LinearLayout linearLayout = new LinearLayout(this);

                // The LinearLayout is passed only so the layout's root layout_* attributes become
                // LayoutParameters; with attachToRoot false the view is not added to it, and
                // LayoutParameters is already set when the height is changed after Show.
                View view = LayoutInflater.Inflate(Resource.Layout.Left_Menu_Add, linearLayout, false);

                TabHost tabHost = view.FindViewById<TabHost>(Resource.Id.tabHost1);
                // Setup must run before AddTab when the TabHost comes from an inflated layout
                // rather than a TabActivity.
                tabHost.Setup();
                tabHost.AddTab(tabHost.NewTabSpec("Tab1").SetIndicator("单据列表").SetContent(Resource.Id.Menu_Add_linearLayout_Tab1));
                tabHost.AddTab(tabHost.NewTabSpec("Tab2").SetIndicator("轻量单据").SetContent(Resource.Id.Menu_Add_linearLayout_Tab2));
                tabHost.AddTab(tabHost.NewTabSpec("Tab3").SetIndicator("插件单据").SetContent(Resource.Id.Menu_Add_linearLayout_Tab3));
                (tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title) as TextView).TextSize = 15;
                (tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title) as TextView).TextSize = 15;
                (tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title) as TextView).TextSize = 15;
                (tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title) as TextView).SetTextColor(CommonVariable.EditTextColor);
                (tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title) as TextView).SetTextColor(CommonVariable.EditTextColor);
                (tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title) as TextView).SetTextColor(CommonVariable.EditTextColor);
                //工具栏列表设置
                ListView Menu_Add_ListView1 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
                ListView Menu_Add_ListView2 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
                ListView Menu_Add_ListView3 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);

                // Both settings are comma-separated entries. Each entry needs a name ending before
                // its first '<' and at least three '/'-separated parts, the third a 16-bit
                // integer. For example, "A<b>/c/2" gives the name "A" and the tag "2". An empty
                // setting, or an empty field such as after a trailing comma, gives no entry.
                string[] str = CommonVariable.DataSet_XML_Message.Tables["系统工作模块"].Rows[0]["菜单_单据选择"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string[] str1 = CommonVariable.DataSet_XML_Message.Tables["系统工作模块"].Rows[0]["菜单_插件选择"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                List<string> str_content = new List<string>();
                List<string> str_content1 = new List<string>();
                List<string> str_TagName = new List<string>();
                List<string> str_TagName1 = new List<string>();
                List<string> str_content2 = new List<string>();
                List<string> str_content3 = new List<string>();

                foreach (string tr in str)
                {
                    string[] d = tr.Split('/');
                    // A third part of -1 keeps the entry out of the list. Non-numeric or
                    // out-of-range values throw and abort the method.
                    if (Convert.ToInt16(d[2].ToString()) != -1)
                    {
                        string t1 = tr.Substring(0, tr.IndexOf("<"));
                        DataRow data = FunctionSet.Open_Bill(t1);
                        // Names for which Open_Bill returns a row with an empty load-error reason
                        // are skipped. Only names that return null, or a row with a non-empty
                        // reason, reach the list.
                        if (data != null && data["加载出错原因"].ToString() == "")
                        {
                            continue;
                        }
                        // Inside a switch, continue applies to the enclosing foreach, so each
                        // listed name is dropped from the menu. The second loop repeats the same
                        // list, so both must be edited together to exclude a name everywhere.
                        switch (t1)
                        {
                            case "产品价格控制单": continue;
                            case "代金券单": continue;
                            case "工作日历单": continue;
                            case "工作区分单": continue;
                            case "关系型调查单": continue;
                            case "关系型调查单–多选": continue;
                            case "关系型调查单–单选": continue;
                            case "关系型调查单–填空": continue;
                            case "货物类型单": continue;
                            case "计划打印机": continue;
                            case "加盟店资料单": continue;
                            case "企业间业务往来单": continue;
                            case "请假单": continue;
                            case "人员地址单": continue;
                            case "人员过滤单": continue;
                            case "销售会员单": continue;
                            case "销售组分配单": continue;
                            case "许可关联单": continue;
                            case "餐台使用纪录单": continue;
                            case "规格明细单": continue;
                            case "回访统计单": continue;
                            case "会员类型单": continue;
                            case "进出记录单": continue;
                            case "送货职务审批单": continue;
                            case "体检套餐审批单": continue;
                            case "体征数据登记单": continue;
                        }
                        // str_content and str_TagName are always appended together, so index i in
                        // one matches index i in the other when the tab-1 items are built.
                        str_content.Add(t1);
                        str_TagName.Add(d[2].ToString());
                    }

                }
                // Plugin-selection entries use the same format and filters, and they are added to
                // the same tab-1 lists as the document entries, not to tab 3.
                foreach (string tr in str1)
                {
                    string[] d = tr.Split('/');
                    if (Convert.ToInt16(d[2].ToString()) != -1)
                    {
                        string t1 = tr.Substring(0, tr.IndexOf("<"));
                        DataRow data = FunctionSet.Open_Bill(t1);
                        if (data != null && data["加载出错原因"].ToString() == "")
                        {
                            continue;
                        }
                        switch (t1)
                        {
                            case "产品价格控制单": continue;
                            case "代金券单": continue;
                            case "工作日历单": continue;
                            case "工作区分单": continue;
                            case "关系型调查单": continue;
                            case "关系型调查单–多选": continue;
                            case "关系型调查单–单选": continue;
                            case "关系型调查单–填空": continue;
                            case "货物类型单": continue;
                            case "计划打印机": continue;
                            case "加盟店资料单": continue;
                            case "企业间业务往来单": continue;
                            case "请假单": continue;
                            case "人员地址单": continue;
                            case "人员过滤单": continue;
                            case "销售会员单": continue;
                            case "销售组分配单": continue;
                            case "许可关联单": continue;
                            case "餐台使用纪录单": continue;
                            case "规格明细单": continue;
                            case "回访统计单": continue;
                            case "会员类型单": continue;
                            case "进出记录单": continue;
                            case "送货职务审批单": continue;
                            case "体检套餐审批单": continue;
                            case "体征数据登记单": continue;
                        }
                        str_content.Add(t1);
                        str_TagName.Add(d[2].ToString());
                    }

                }
                // A missing table or bad value here is swallowed so tabs 2 and 3 can still be
                // built. Rows added before the failure stay in the list.
                try
                {
                    if (CommonVariable.DataSet_XML_Message.Tables["单据管理_轻量单据"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["单据管理_轻量单据"].Rows.Count; i++)
                        {
                            string t1 = CommonVariable.DataSet_XML_Message.Tables["单据管理_轻量单据"].Rows[i]["LB_Name"].ToString();
                            DataRow data = FunctionSet.Open_Bill(t1);
                            if (data != null && data["加载出错原因"].ToString() == "")
                            {
                                continue;
                            }
                            str_content1.Add(t1);
                            // Every light document gets the same tag.
                            str_TagName1.Add("轻量");
                        }
                    }
                }
                catch
                {
                }
                try
                {

                    if (CommonVariable.DataSet_XML_Message.Tables["单据管理_单据插件列表"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["单据管理_单据插件列表"].Rows.Count; i++)
                        {
                            // Only rows whose PJ_UsedSign is true are listed. A DBNull value
                            // throws, which ends this loop and keeps only the rows already added.
                            if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["单据管理_单据插件列表"].Rows[i]["PJ_UsedSign"]) == true)
                            {
                                string t1 = CommonVariable.DataSet_XML_Message.Tables["单据管理_单据插件列表"].Rows[i]["PJ_BillName"].ToString();
                                DataRow data = FunctionSet.Open_Bill(t1);
                                if (data != null && data["加载出错原因"].ToString() == "")
                                {
                                    continue;
                                }
                                str_content2.Add(t1);
                                //取出插件工作标志
                                string t3 = CommonVariable.DataSet_XML_Message.Tables["单据管理_单据插件列表"].Rows[i]["PJ_Sign"].ToString();
                                // PJ_Sign is mapped to the tag stored with the plugin item: "前烟后"
                                // becomes "烧烤单", "自定义" becomes "轻量", and "自定义39" is kept as is.
                                // str_content3 is read by the same index as str_content2 when tab
                                // 3 is built.
                                if (t3 == "前烟后")
                                {
                                    str_content3.Add("烧烤单");
                                }
                                else if (t3 == "自定义")
                                {
                                    str_content3.Add("轻量");
                                }
                                else if (t3 == "自定义39")
                                {
                                    str_content3.Add("自定义39");
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                // An item starts checked when Left_Menu_DataSet.Tables[0] already has at least one row
                // whose Menu_Name equals its text. Duplicates in that table still show as a single
                // checked item.
                List<ListCheckData> ListCheckDataLS1 = new List<ListCheckData>();
                for (int i = 0; i < str_content.Count; i++)
                {
                    ListCheckData data = new ListCheckData();
                    data.CheckText = str_content[i];
                    data.TagString = str_TagName[i];
                    if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + str_content[i] + "'").Length != 0)
                    {
                        data.CheckedValue = true;
                    }
                    else
                    {
                        data.CheckedValue = false;
                    }
                    ListCheckDataLS1.Add(data);
                }
                // Each list uses a label size of 16 plus the user's text-size offset, and a row
                // height of 70 scaled through GetAndroid_Height. The same settings are repeated
                // for the other two tabs.
                Menu_Add_ListView1.Adapter = new ListCheckAdapter(this, ListCheckDataLS1);
                (Menu_Add_ListView1.Adapter as ListCheckAdapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                (Menu_Add_ListView1.Adapter as ListCheckAdapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                List<ListCheckData> ListCheckDataLS2 = new List<ListCheckData>();
                for (int i = 0; i < str_content1.Count; i++)
                {
                    ListCheckData data = new ListCheckData();
                    data.CheckText = str_content1[i];
                    data.TagString = str_TagName1[i];
                    if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + str_content1[i] + "'").Length != 0)
                    {
                        data.CheckedValue = true;
                    }
                    else
                    {
                        data.CheckedValue = false;
                    }
                    ListCheckDataLS2.Add(data);
                }
                Menu_Add_ListView2.Adapter = new ListCheckAdapter(this, ListCheckDataLS2);
                (Menu_Add_ListView2.Adapter as ListCheckAdapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                (Menu_Add_ListView2.Adapter as ListCheckAdapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                List<ListCheckData> ListCheckDataLS3 = new List<ListCheckData>();
                for (int i = 0; i < str_content2.Count; i++)
                {
                    ListCheckData data = new ListCheckData();
                    data.CheckText = str_content2[i];
                    data.TagString = str_content3[i];
                    if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + str_content2[i] + "'").Length != 0)
                    {
                        data.CheckedValue = true;
                    }
                    else
                    {
                        data.CheckedValue = false;
                    }
                    ListCheckDataLS3.Add(data);
                }
                Menu_Add_ListView3.Adapter = new ListCheckAdapter(this, ListCheckDataLS3);
                (Menu_Add_ListView3.Adapter as ListCheckAdapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                (Menu_Add_ListView3.Adapter as ListCheckAdapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                User_Dialog builder = new User_Dialog(this, Resource.Style.MyDialog);
                builder.SetTitle("添加工具菜单");
                builder.SetMessageView(view);
                builder.SetButton1("取消", (s, ee) =>
                {

                });
                builder.SetButton2("确认", (s, ee) =>
                {

                    // Each tab's check state is synced into Left_Menu_DataSet.Tables[0]. A checked item
                    // with no matching Menu_Name row gets a new row; an unchecked item has its
                    // matching rows marked deleted. For_Sign records the source tab: "普通" for tab
                    // 1, "轻量" for tab 2 and "插件" for tab 3.
                    List<ListCheckData> ListItemCount = (Menu_Add_ListView1.Adapter as ListCheckAdapter).DataList;
                    for (int i = 0; i < ListItemCount.Count; i++)
                    {
                        if (ListItemCount[i].CheckedValue == true)
                        {
                            // This existence check keeps a second check of the same name from
                            // adding a duplicate row.
                            if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + ListItemCount[i].CheckText + "'").Length == 0)
                            {
                                DataRow row = Left_Menu_DataSet.Tables[0].NewRow();
                                row["Menu_Name"] = ListItemCount[i].CheckText;
                                row["Menu_Content"] = ListItemCount[i].TagString;
                                row["For_Sign"] = "普通";
                                Left_Menu_DataSet.Tables[0].Rows.Add(row);
                            }
                        }
                        else
                        {
                            if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + ListItemCount[i].CheckText + "'").Length > 0)
                            {
                                for (int j = 0; j < Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + ListItemCount[i].CheckText + "'").Length; j++)
                                {
                                    Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + ListItemCount[i].CheckText + "'")[j].Delete();
                                }
                            }
                        }
                    }
                    // Tab 2 follows the same add/remove rule, and Menu_Content takes the item's
                    // tag, which is always "轻量" here.
                    for (int i = 0; i < (Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList.Count; i++)
                    {
                        if ((Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList[i].CheckedValue == true)
                        {
                            if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList[i].CheckText + "'").Length == 0)
                            {
                                DataRow row = Left_Menu_DataSet.Tables[0].NewRow();
                                row["Menu_Name"] = (Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList[i].CheckText;
                                row["Menu_Content"] = (Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList[i].TagString;
                                row["For_Sign"] = "轻量";
                                Left_Menu_DataSet.Tables[0].Rows.Add(row);
                            }
                        }
                        else
                        {
                            if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList[i].CheckText + "'").Length > 0)
                            {
                                for (int j = 0; j < Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList[i].CheckText + "'").Length; j++)
                                {
                                    Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView2.Adapter as ListCheckAdapter).DataList[i].CheckText + "'")[j].Delete();
                                }
                            }
                        }
                    }
                    // Tab 3 follows the same rule, and Menu_Content takes the tag mapped from
                    // PJ_Sign.
                    for (int i = 0; i < (Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList.Count; i++)
                    {
                        if ((Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList[i].CheckedValue == true)
                        {
                            if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList[i].CheckText + "'").Length == 0)
                            {
                                DataRow row = Left_Menu_DataSet.Tables[0].NewRow();
                                row["Menu_Name"] = (Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList[i].CheckText;
                                row["Menu_Content"] = (Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList[i].TagString;
                                row["For_Sign"] = "插件";
                                Left_Menu_DataSet.Tables[0].Rows.Add(row);
                            }
                        }
                        else
                        {
                            if (Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList[i].CheckText + "'").Length > 0)
                            {
                                for (int j = 0; j < Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList[i].CheckText + "'").Length; j++)
                                {
                                    Left_Menu_DataSet.Tables[0].Select("Menu_Name='" + (Menu_Add_ListView3.Adapter as ListCheckAdapter).DataList[i].CheckText + "'")[j].Delete();
                                }
                            }
                        }
                    }
                });
                builder.Show();
                // The dialog body gets a fixed height of 550 scaled through GetAndroid_Height,
                // whatever the number of items.
                view.LayoutParameters.Height = FunctionSet.GetAndroid_Height(550);
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "添加工具菜单", this.BillName ?? "", true);
            }
        }
    }
}
