/*
 * Builds a three-tab pick list of bill names from the shared CommonVariable.DataSet_XML_Message,
 * shows it in a User_Dialog, and on confirm appends the ticked names to the first table of
 * Left_Menu_DataSet. Tab one merges two comma-separated strings from the 传递变量 row, tab two reads
 * 待审核单列表 rows, and tab three reads the rows of 单据更改列表 flagged to switch to a new bill. Each
 * candidate is looked up with FunctionSet.Open_Bill and dropped when a row comes back whose
 * 返审变更完成出单状态 is empty. Names already in the table start ticked. Confirming only adds missing names
 * and never removes rows, so unticking an existing entry has no effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using System.Data;
using Android.Net;

using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {

        // 定义菜单-添加事项
        protected void Left_Menu_Add(object sender, EventArgs e)
        {
            // Any exception while building the lists ends the method with an error message, and
            // the dialog is not shown.
            try
            {
                // linearLayout1 is only a parent for inflation. With attachToRoot false, layout1
                // is not added to it but still gets LinearLayout layout params, which the height
                // assignment at the end relies on.
                Android.Widget.LinearLayout linearLayout1 = new Android.Widget.LinearLayout(this);
                View layout1 = LayoutInflater.Inflate(Resource.Layout.Left_Menu_Add, linearLayout1, false);
                TabHost th1 = layout1.FindViewById<TabHost>(Resource.Id.tabHost1);
                // A TabHost found through FindViewById must have Setup called before AddTab, or
                // adding tabs fails.
                th1.Setup();

                // The order of these AddTab calls fixes the TabWidget child indices 0 to 2 that
                // the font and colour lines below address.
                th1.AddTab(th1.NewTabSpec("Menu_Add_linearLayout_Tab1").SetIndicator("已审核验单").SetContent(Resource.Id.Menu_Add_linearLayout_Tab1));
                th1.AddTab(th1.NewTabSpec("Menu_Add_linearLayout_Tab2").SetIndicator("变更核验单").SetContent(Resource.Id.Menu_Add_linearLayout_Tab2));
                th1.AddTab(th1.NewTabSpec("Menu_Add_linearLayout_Tab3").SetIndicator("审核中验单").SetContent(Resource.Id.Menu_Add_linearLayout_Tab3));

                // 设置字体大小
                (th1.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title) as TextView).TextSize = 15;
                (th1.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title) as TextView).TextSize = 15;
                (th1.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title) as TextView).TextSize = 15;

                // 设置背景色
                (th1.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title) as TextView).SetTextColor(CommonVariable.EditTextColor);
                (th1.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title) as TextView).SetTextColor(CommonVariable.EditTextColor);
                (th1.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title) as TextView).SetTextColor(CommonVariable.EditTextColor);


                // menu_1 is filled from the two 反审核 strings, menu_2 from 待审核单列表, and menu_3 from
                // 单据更改列表.
                ListView menu_1 = layout1.FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
                ListView menu_2 = layout1.FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
                ListView menu_3 = layout1.FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);

                // Rows[0] of 传递变量 must exist. A missing table, row or column throws to the outer
                // catch before any dialog appears.
                string 反审核单列表 = CommonVariable.DataSet_XML_Message.Tables["传递变量"].Rows[0]["验单回复的反审核单列表"].ToString();
                string 反审核已完成出单列表 = CommonVariable.DataSet_XML_Message.Tables["传递变量"].Rows[0]["验单回复的反审核已完成出单列表"].ToString();

                // The lists are used in pairs, names and tag strings, matched by index: this pair
                // feeds menu_1, the tables1/tables2 pair feeds menu_2, and the 返审变更出单 pair feeds
                // menu_3.
                List<string> m_单据状态列表 = new List<string>();
                List<string> m_单据id类型 = new List<string>();

                List<string> m_单据状态列表_tables1 = new List<string>();
                List<string> m_单据状态列表_tables2 = new List<string>();

                List<string> m_单据状态列表_返审变更出单 = new List<string>();
                List<string> m_单据id类型_返审变更出单 = new List<string>();


                // Each comma-separated entry must have at least three '/'-separated fields and
                // contain '_'. Otherwise str[2] or Substring throws and the outer catch reports it
                // instead of showing the dialog. An empty list, or an empty entry, gives no entry.
                foreach (string sss in 反审核单列表.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // For example, the entry "ab_7/x/3" splits into ["ab_7", "x", "3"], so str[2]
                    // is "3".
                    string[] str = sss.Split('/');

                    // Convert.ToInt16 throws on a third field that is not a number or is outside
                    // Int16, such as "40000". Entries whose third field is -1 are dropped.
                    if (System.Convert.ToInt16(str[2].ToString()) == -1)
                    {
                        continue;
                    }

                    // Only the text before the first '_' is kept and used as the bill name.
                    // "ab_7/x/3" becomes "ab".
                    string str_返审变更出单 = sss.Substring(0, sss.IndexOf("_"));

                    // Open_Bill runs before the prefix switch, so excluded prefixes are still
                    // looked up. A null result keeps the entry.
                    DataRow dr_返审变更出单 = FunctionSet.Open_Bill(str_返审变更出单);

                    // Only a found row with an empty completion status drops the entry.
                    if (dr_返审变更出单 != null && dr_返审变更出单["返审变更完成出单状态"].ToString() == "")
                    {
                        continue;
                    }

                    // These 30 prefixes are excluded by exact, case-sensitive match. Inside the
                    // switch, continue moves the foreach to the next entry, and default falls
                    // through to the Add calls.
                    switch (str_返审变更出单)
                    {
                        case "gy": continue;
                        case "gy2": continue;
                        case "wt": continue;
                        case "xd_xdgl": continue;
                        case "so": continue;
                        case "JC": continue;
                        case "zszdCG": continue;
                        case "dgcc": continue;
                        case "dgcc2": continue;
                        case "DLGCFB": continue;
                        case "yjsgfb": continue;
                        case "ddpl": continue;
                        case "ddpl2": continue;
                        case "ddpl_sk": continue;
                        case "pzgl": continue;
                        case "jk": continue;
                        case "cc": continue;
                        case "BJFHDT": continue;
                        case "zj": continue;
                        case "cggl": continue;
                        case "jqddpl": continue;
                        case "jqddpl2": continue;
                        case "ddtz": continue;
                        case "ddtz2": continue;
                        case "gysjhcg": continue;
                        case "gysjhzj": continue;
                        case "Czj": continue;
                        case "DJZJSP": continue;
                        case "DJZJTZ": continue;
                        case "XHJH": continue;
                        default: break;
                    }

                    // Duplicates are not merged. The same prefix coming from several entries, or
                    // from both strings, appears once per entry in menu_1.
                    m_单据状态列表.Add(str_返审变更出单);
                    m_单据id类型.Add(str[2].ToString());
                }

                // The same parsing and filtering as the loop above. Results are appended to the
                // same pair, so the first string's entries come first.
                foreach (string sss in 反审核已完成出单列表.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] str = sss.Split('/');

                    if (System.Convert.ToInt16(str[2].ToString()) == -1)
                    {
                        continue;
                    }

                    string str_返审变更出单 = sss.Substring(0, sss.IndexOf("_"));

                    DataRow dr_返审变更出单 = FunctionSet.Open_Bill(str_返审变更出单);

                    if (dr_返审变更出单 != null && dr_返审变更出单["返审变更完成出单状态"].ToString() == "")
                    {
                        continue;
                    }

                    switch (str_返审变更出单)
                    {
                        case "gy": continue;
                        case "gy2": continue;
                        case "wt": continue;
                        case "xd_xdgl": continue;
                        case "so": continue;
                        case "JC": continue;
                        case "zszdCG": continue;
                        case "dgcc": continue;
                        case "dgcc2": continue;
                        case "DLGCFB": continue;
                        case "yjsgfb": continue;
                        case "ddpl": continue;
                        case "ddpl2": continue;
                        case "ddpl_sk": continue;
                        case "pzgl": continue;
                        case "jk": continue;
                        case "cc": continue;
                        case "BJFHDT": continue;
                        case "zj": continue;
                        case "cggl": continue;
                        case "jqddpl": continue;
                        case "jqddpl2": continue;
                        case "ddtz": continue;
                        case "ddtz2": continue;
                        case "gysjhcg": continue;
                        case "gysjhzj": continue;
                        case "Czj": continue;
                        case "DJZJSP": continue;
                        case "DJZJTZ": continue;
                        case "XHJH": continue;
                        default: break;
                    }

                    m_单据状态列表.Add(str_返审变更出单);
                    m_单据id类型.Add(str[2].ToString());

                }

                // Errors here are swallowed. A missing 待审核单列表 table makes Tables[...] return null,
                // and a failure partway keeps the rows added so far. Tab two can therefore be
                // partly filled or empty while the dialog still opens.
                try
                {
                    if (CommonVariable.DataSet_XML_Message.Tables["待审核单列表"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["待审核单列表"].Rows.Count; i++)
                        {
                            string str_sss = CommonVariable.DataSet_XML_Message.Tables["待审核单列表"].Rows[i]["单据名称"].ToString();

                            DataRow dr = FunctionSet.Open_Bill(str_sss);

                            if (dr != null && dr["返审变更完成出单状态"].ToString() == "")
                            {
                                continue;
                            }

                            m_单据状态列表_tables1.Add(str_sss);
                            // Every menu_2 item gets the tag "1", so it is stored with type id 1
                            // on confirm.
                            m_单据状态列表_tables2.Add("1");
                        }
                    }
                }
                catch { }

                // As with the list above, an exception here ends this loop silently and keeps
                // whatever menu_3 entries were already added.
                try
                {
                    if (CommonVariable.DataSet_XML_Message.Tables["单据更改列表"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["单据更改列表"].Rows.Count; i++)
                        {
                            // Convert.ToBoolean throws on a null or non-boolean cell, which ends
                            // the loop for all remaining rows.
                            if (System.Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["单据更改列表"].Rows[i]["是否切换至新单据"]))
                            {
                                string str_sss = CommonVariable.DataSet_XML_Message.Tables["单据更改列表"].Rows[i]["原单据编号"].ToString();
                                DataRow dr = FunctionSet.Open_Bill(str_sss);

                                if (dr != null && dr["返审变更完成出单状态"].ToString() == "")
                                {
                                    continue;
                                }

                                // The original bill number is listed, and its tag comes from the
                                // new bill's result: 变更完成 maps to "0", 审核中 to "1", and 退回 to "-1".
                                m_单据状态列表_返审变更出单.Add(str_sss);
                                string str1 = CommonVariable.DataSet_XML_Message.Tables["单据更改列表"].Rows[i]["新单据之执行结果"].ToString();

                                if (str1 == "变更完成")
                                {
                                    m_单据id类型_返审变更出单.Add("0");
                                }
                                else if (str1 == "审核中")
                                {
                                    m_单据id类型_返审变更出单.Add("1");
                                }
                                else if (str1 == "退回")
                                {
                                    m_单据id类型_返审变更出单.Add("-1");
                                }
                            }
                        }
                    }
                }
                catch { }


                // The three blocks below are identical in shape. Each builds a fresh ListCheckData
                // list from one name/tag pair and binds it to one ListView.
                ListCheckData mItem;
                List<ListCheckData> mItems;

                mItems = new List<ListCheckData>();

                for (int i = 0; i < m_单据状态列表.Count; i++)
                {
                    mItem = new ListCheckData();
                    mItem.CheckText = m_单据状态列表[i];
                    mItem.TagString = m_单据id类型[i];

                    // Quotes are doubled for the DataTable filter syntax, so the name a'b becomes
                    // 单据名称='a''b' and matches literally. Any existing row with that name pre-ticks
                    // the item.
                    if (Left_Menu_DataSet.Tables[0].Select("单据名称=" + "'" + m_单据状态列表[i].Replace("'", "''") + "'").Length != 0)
                    {
                        mItem.CheckedValue = true;
                    }
                    else
                    {
                        mItem.CheckedValue = false;
                    }

                    mItems.Add(mItem);
                }

                // The adapter keeps this list, and on confirm its mListCheckData is read back for
                // the ticked state. Its label size is 16 plus the user's
                // CommonVariable.System_TextSize offset.
                menu_1.Adapter = new FentaRix.ListCheckAdapter(this, mItems);
                (menu_1.Adapter as FentaRix.ListCheckAdapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                (menu_1.Adapter as FentaRix.ListCheckAdapter).ItemHeight = FunctionSet.GetAndroid_Height(70);


                // mItems is reassigned rather than cleared, so menu_1's adapter keeps its own
                // items.
                mItems = new List<ListCheckData>();

                for (int i = 0; i < m_单据状态列表_tables1.Count; i++)
                {
                    mItem = new ListCheckData();
                    mItem.CheckText = m_单据状态列表_tables1[i];
                    mItem.TagString = m_单据状态列表_tables2[i];

                    if (Left_Menu_DataSet.Tables[0].Select("单据名称=" + "'" + m_单据状态列表_tables1[i].Replace("'", "''") + "'").Length != 0)
                    {
                        mItem.CheckedValue = true;
                    }
                    else
                    {
                        mItem.CheckedValue = false;
                    }

                    mItems.Add(mItem);
                }

                menu_2.Adapter = new FentaRix.ListCheckAdapter(this, mItems);
                (menu_2.Adapter as FentaRix.ListCheckAdapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                (menu_2.Adapter as FentaRix.ListCheckAdapter).ItemHeight = FunctionSet.GetAndroid_Height(70);


                // menu_3's names and tags come from two lists filled together in the loop over
                // 单据更改列表, paired by index.
                mItems = new List<ListCheckData>();

                for (int i = 0; i < m_单据状态列表_返审变更出单.Count; i++)
                {
                    mItem = new ListCheckData();
                    mItem.CheckText = m_单据状态列表_返审变更出单[i];
                    mItem.TagString = m_单据id类型_返审变更出单[i];

                    if (Left_Menu_DataSet.Tables[0].Select("单据名称=" + "'" + m_单据状态列表_返审变更出单[i].Replace("'", "''") + "'").Length != 0)
                    {
                        mItem.CheckedValue = true;
                    }
                    else
                    {
                        mItem.CheckedValue = false;
                    }

                    mItems.Add(mItem);
                }

                menu_3.Adapter = new FentaRix.ListCheckAdapter(this, mItems);
                (menu_3.Adapter as FentaRix.ListCheckAdapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                (menu_3.Adapter as FentaRix.ListCheckAdapter).ItemHeight = FunctionSet.GetAndroid_Height(70);


                // 定义对话框
                FentaRix.User_Dialog user_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);

                // layout1, holding the tab host, becomes the dialog's body.
                user_Dialog.SetTitle("添加相关单据");
                user_Dialog.SetMessageView(layout1);
                // Cancel does nothing in its handler, so no table changes are made.
                user_Dialog.SetButton1("取消", (s, args) =>
                {
                });

                // This handler runs later, after Left_Menu_Add has returned, so the outer
                // try/catch does not cover exceptions raised inside it.
                user_Dialog.SetButton2("确定", (s, args) =>
                {
                    DataRow dr;
                    ListCheckData tmp;

                    ((Android.Widget.AbsListView.IOnScrollListener)menu_1.Adapter).OnScroll(menu_1, 0, 0, 0);
                    ((Android.Widget.AbsListView.IOnScrollListener)menu_2.Adapter).OnScroll(menu_2, 0, 0, 0);
                    ((Android.Widget.AbsListView.IOnScrollListener)menu_3.Adapter).OnScroll(menu_3, 0, 0, 0);

                    // Every checked item not yet in the table is appended as a new row, with its
                    // type id parsed from TagString as Int16.
                    for (int i = 0; i < (menu_1.Adapter as FentaRix.ListCheckAdapter).mListCheckData.Count; i++)
                    {
                        // Re-running Select on each item keeps names unique across tabs. A name
                        // ticked in two tabs is added once, because the first add makes the later
                        // Select match.
                        tmp = (menu_1.Adapter as FentaRix.ListCheckAdapter).mListCheckData[i];
                        if (tmp.CheckedValue && Left_Menu_DataSet.Tables[0].Select("单据名称=" + "'" + tmp.CheckText.Replace("'", "''") + "'").Length == 0)
                        {
                            dr = Left_Menu_DataSet.Tables[0].NewRow();
                            dr["单据名称"] = tmp.CheckText;
                            // TagString holds "0", "1", "-1" or the numeric third field parsed
                            // above, and is stored as Int16.
                            dr["单据id类型"] = System.Convert.ToInt16(tmp.TagString);
                            Left_Menu_DataSet.Tables[0].Rows.Add(dr);
                        }
                    }
                    for (int i = 0; i < (menu_2.Adapter as FentaRix.ListCheckAdapter).mListCheckData.Count; i++)
                    {
                        // Tab two's items all carry the tag "1", so rows added from here get type
                        // id 1.
                        tmp = (menu_2.Adapter as FentaRix.ListCheckAdapter).mListCheckData[i];
                        if (tmp.CheckedValue && Left_Menu_DataSet.Tables[0].Select("单据名称=" + "'" + tmp.CheckText.Replace("'", "''") + "'").Length == 0)
                        {
                            dr = Left_Menu_DataSet.Tables[0].NewRow();
                            dr["单据名称"] = tmp.CheckText;
                            dr["单据id类型"] = System.Convert.ToInt16(tmp.TagString);
                            Left_Menu_DataSet.Tables[0].Rows.Add(dr);
                        }
                    }
                    for (int i = 0; i < (menu_3.Adapter as FentaRix.ListCheckAdapter).mListCheckData.Count; i++)
                    {
                        // Tab three's rows take the type id mapped from 新单据之执行结果.
                        tmp = (menu_3.Adapter as FentaRix.ListCheckAdapter).mListCheckData[i];
                        if (tmp.CheckedValue && Left_Menu_DataSet.Tables[0].Select("单据名称=" + "'" + tmp.CheckText.Replace("'", "''") + "'").Length == 0)
                        {
                            dr = Left_Menu_DataSet.Tables[0].NewRow();
                            dr["单据名称"] = tmp.CheckText;
                            dr["单据id类型"] = System.Convert.ToInt16(tmp.TagString);
                            Left_Menu_DataSet.Tables[0].Rows.Add(dr);
                        }
                    }
                });

                // The height is set after Show, on the layout params that came from inflating with
                // a LinearLayout parent. The body is fixed to GetAndroid_Height(550), whatever the
                // list lengths.
                user_Dialog.Show();
                layout1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(550);
            }
            catch (Exception ex)
            {
                // Failures are reported with the dialog title and the current BillName.
                FunctionSet.MessgeError(this, ex, "", "添加相关单据", BillName + "", true);
            }
        }
    }
}
