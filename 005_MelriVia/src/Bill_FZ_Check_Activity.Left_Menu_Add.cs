/*
 * Builds and shows a three-tab dialog that lets the user pick bill numbers and then rewrites the
 * first table of spareDataSet with the picked ones. Tab one lists numbers parsed from the Get and
 * Send fields of the first 采购验单 row. Tab two lists numbers from the 装箱验单单号 table, and tab three
 * lists the visible rows of 国外指令单号待引用. Each candidate is first filtered through Open_Bill. Its
 * checkbox starts ticked when spareDataSet already holds that number. Pressing 确定 clears that
 * table and adds one row for every ticked item across all three tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database.Sqlite;

using FentaRix;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        //11.菜单选择操作（基础类函数）
        protected void Left_Menu_Add(object sender, EventArgs e)
        {
            // Any exception in setup ends the method silently with no dialog shown, and
            // spareDataSet is left untouched.
            try
            {
                // The throwaway layout is only an inflate root with attachToRoot false, which
                // gives the inflated view LayoutParameters; the height change at the end depends
                // on this.
                LinearLayout main_LinearLayout = new LinearLayout(this);
                View view = this.LayoutInflater.Inflate(Resource.Layout.Left_Menu_Add, main_LinearLayout, false);
                TabHost mytabhost = view.FindViewById<TabHost>(Resource.Id.tabHost1);
                // A TabHost found by id rather than hosted by a TabActivity needs Setup before
                // AddTab, or adding tabs throws.
                mytabhost.Setup();
                mytabhost.AddTab(mytabhost.NewTabSpec("tab1").SetIndicator("回退单据").SetContent(Resource.Id.Menu_Add_linearLayout_Tab1));
                mytabhost.AddTab(mytabhost.NewTabSpec("tab2").SetIndicator("待发单据").SetContent(Resource.Id.Menu_Add_linearLayout_Tab2));
                mytabhost.AddTab(mytabhost.NewTabSpec("tab3").SetIndicator("已发单据").SetContent(Resource.Id.Menu_Add_linearLayout_Tab3));
                // Tab indicator children are indexed in the order the tabs were added, so 0, 1 and
                // 2 map to the three tabs above.
                TextView tv1 = ((TextView)mytabhost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title));
                TextView tv2 = ((TextView)mytabhost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title));
                TextView tv3 = ((TextView)mytabhost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title));

                //  控件文字显示大小、颜色
                tv1.TextSize = 15;
                tv2.TextSize = 15;
                tv3.TextSize = 15;
                tv1.SetTextColor(CommonVariable.EditTextColor);
                tv2.SetTextColor(CommonVariable.EditTextColor);
                tv3.SetTextColor(CommonVariable.EditTextColor);
                //  赋值控件
                ListView listview1 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
                ListView listview2 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
                ListView listview3 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);

                //  添加本单据所有已存在单据号
                string bill_nos1 = CommonVariable.DataSet_XML_Message.Tables["采购验单"].Rows[0]["Bill_Get_No"].ToString();
                string bill_nos2 = CommonVariable.DataSet_XML_Message.Tables["采购验单"].Rows[0]["Bill_Send_No"].ToString();

                string[] skipNos =
                {
                    "SKIP_NO_01", "SKIP_NO_02", "SKIP_NO_03", "SKIP_NO_04", "SKIP_NO_05",
                    "SKIP_NO_06", "SKIP_NO_07", "SKIP_NO_08", "SKIP_NO_09", "SKIP_NO_10",
                    "SKIP_NO_11", "SKIP_NO_12", "SKIP_NO_13", "SKIP_NO_14", "SKIP_NO_15",
                    "SKIP_NO_16", "SKIP_NO_17", "SKIP_NO_18", "SKIP_NO_19", "SKIP_NO_20",
                    "SKIP_NO_21", "SKIP_NO_22", "SKIP_NO_23", "SKIP_NO_24", "SKIP_NO_25"
                };

                // Parallel lists: index i of the number list pairs with index i of the third '/'
                // field kept as its tag.
                List<string> Bill_Nos = new List<string>();
                List<string> Bill_Nos_Describe = new List<string>();
                // Get and Send numbers are merged into one pass, so a number present in both
                // fields appears twice. Empty entries (an empty Get or Send field) are skipped.
                foreach (string checkno in bill_nos1.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Concat(bill_nos2.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)))
                {
                    // parts is taken from the whole comma entry, before the number is cut out of
                    // it below.
                    string[] parts = checkno.Split('/');
                    // Each comma entry must split on '/' into at least three fields with a numeric
                    // third field. A third field of -1 leaves the entry out.
                    if (Convert.ToInt16(parts[2]) != -1)
                    {
                        // The bill number is the text before the first SEPARATOR marker; an entry
                        // without it gives IndexOf -1, Substring throws and the whole dialog is
                        // abandoned.
                        string billNo = checkno.Substring(0, checkno.IndexOf("SEPARATOR"));
                        DataRow billRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(billNo);
                        // A number is kept when Open_Bill finds no row, or finds one whose
                        // Check_Num is non-empty, and it is not in skipNos.
                        if ((billRow == null || billRow["Check_Num"].ToString() != "") && !skipNos.Contains(billNo))
                        {
                            Bill_Nos.Add(billNo);
                            Bill_Nos_Describe.Add(parts[2]);
                        }
                    }
                }

                // Two index-aligned pairs: the first pair feeds tab two and the second pair feeds
                // tab three.
                List<string> AddAllowList = new List<string>();
                List<string> AddAllowList_Describe = new List<string>();
                List<string> AddAllowList_IsSend = new List<string>();
                List<string> AddAllowList_IsSend_Describe = new List<string>();

                //  箱码验单
                try
                {
                    // The inner try means a missing table or a bad row only stops this list;
                    // numbers already added stay, and the dialog still opens.
                    if (CommonVariable.DataSet_XML_Message.Tables["装箱验单单号"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["装箱验单单号"].Rows.Count; i++)
                        {
                            string Check_No = CommonVariable.DataSet_XML_Message.Tables["装箱验单单号"].Rows[i]["danhao"].ToString();
                            DataRow checkRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(Check_No);
                            // Same Open_Bill filter as tab one, but with no skipNos exclusion.
                            if (checkRow == null || checkRow["Check_Num"].ToString() != "")
                            {
                                AddAllowList.Add(Check_No);
                                // Every tab-two item gets the same fixed label.
                                AddAllowList_Describe.Add("箱码验单");
                            }
                        }
                    }
                }
                catch { }
                
                //  国外单据
                try
                {
                    // Same inner-catch behaviour: a missing table or bad row halts only this loop.
                    if (CommonVariable.DataSet_XML_Message.Tables["国外指令单号待引用"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["国外指令单号待引用"].Rows.Count; i++)
                        {
                            // Only rows whose shifouxianshi converts to true are offered; a null
                            // or non-boolean value throws and ends the loop.
                            if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["国外指令单号待引用"].Rows[i]["shifouxianshi"]))
                            {
                                string BillNo = CommonVariable.DataSet_XML_Message.Tables["国外指令单号待引用"].Rows[i]["danhao"].ToString();
                                DataRow billRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(BillNo);
                                if (billRow == null || billRow["Check_Num"].ToString() != "")
                                {
                                    AddAllowList_IsSend.Add(BillNo);
                                    string BillType = CommonVariable.DataSet_XML_Message.Tables["国外指令单号待引用"].Rows[i]["leixing"].ToString();
                                    // RK, XX and YK get their label; any other type is labelled
                                    // with its own code, so the two lists stay index-aligned.
                                    if (BillType == "RK")
                                    {
                                        AddAllowList_IsSend_Describe.Add("入库收货");
                                    }
                                    else if (BillType == "XX")
                                    {
                                        AddAllowList_IsSend_Describe.Add("验单");
                                    }
                                    else if (BillType == "YK")
                                    {
                                        AddAllowList_IsSend_Describe.Add("移库");
                                    }
                                    else
                                    {
                                        AddAllowList_IsSend_Describe.Add(BillType);
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }

                //  取被检对象清单
                List<ListCheckData> listcheck1 = new List<ListCheckData>();
                // Tag comes from the parallel describe list, so both lists must have equal length.
                for (int i = 0; i < Bill_Nos.Count; i++)
                {
                    ListCheckData item = new ListCheckData();
                    item.CheckText = Bill_Nos[i];
                    item.TagString = Bill_Nos_Describe[i];
                    // Single quotes are doubled for the DataTable filter syntax, e.g. A'B becomes
                    // '单据号 = 'A''B''. Any matching row already in spareDataSet pre-ticks the box.
                    if (spareDataSet.Tables[0].Select("单据号 = " + "'" + Bill_Nos[i].Replace("'", "''") + "'" + " ").Length != 0)
                    {
                        item.CheckedValue = true;
                    }
                    else
                    {
                        item.CheckedValue = false;
                    }
                    listcheck1.Add(item);
                }
                // Label size is 16 plus the global offset; for example, System_TextSize 2 gives
                // 18.
                listview1.Adapter = new ListCheckAdapter(this, listcheck1);
                ((ListCheckAdapter)listview1.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize; ;
                ((ListCheckAdapter)listview1.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                //  allow list
                List<ListCheckData> listcheck2 = new List<ListCheckData>();
                // Same pre-tick rule as tab one, applied to the box-code check numbers.
                for (int i = 0; i < AddAllowList.Count; i++)
                {
                    ListCheckData item = new ListCheckData();
                    item.CheckText = AddAllowList[i];
                    item.TagString = AddAllowList_Describe[i];
                    if (spareDataSet.Tables[0].Select("单据号 = " + "'" + AddAllowList[i].Replace("'", "''") + "'" + " ").Length != 0)
                    {
                        item.CheckedValue = true;
                    }
                    else
                    {
                        item.CheckedValue = false;
                    }
                    listcheck2.Add(item);
                }
                listview2.Adapter = new ListCheckAdapter(this, listcheck2);
                ((ListCheckAdapter)listview2.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize; ;
                ((ListCheckAdapter)listview2.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                //  国外已发单据select
                List<ListCheckData> listcheck3 = new List<ListCheckData>();
                // Same pre-tick rule, applied to the foreign instruction numbers with their mapped
                // type labels.
                for (int i = 0; i < AddAllowList_IsSend.Count; i++)
                {
                    ListCheckData item = new ListCheckData();
                    item.CheckText = AddAllowList_IsSend[i];
                    item.TagString = AddAllowList_IsSend_Describe[i];
                    if (spareDataSet.Tables[0].Select("单据号 = " + "'" + AddAllowList_IsSend[i].Replace("'", "''") + "'" + " ").Length != 0)
                    {
                        item.CheckedValue = true;
                    }
                    else
                    {
                        item.CheckedValue = false;
                    }
                    listcheck3.Add(item);
                }
                listview3.Adapter = new ListCheckAdapter(this, listcheck3);
                ((ListCheckAdapter)listview3.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize; ;
                ((ListCheckAdapter)listview3.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                //  弹出列表画面
                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("可添加的指令单据");
                dialog.SetMessageView(view);
                // Cancel does nothing, so the existing selection in spareDataSet is kept.
                dialog.SetButton1("取消", (s, e1) =>
                {
                });
                dialog.SetButton2("确定", (s, e1) =>
                {
                    // Clearing first makes the result exactly the ticked set. Unticking an item
                    // removes it, and a number ticked in two tabs yields two rows.
                    spareDataSet.Tables[0].Clear();
                    // Reads the adapters' List_Data, so the ticks the user changed in the dialog
                    // are what get saved.
                    for (int i = 0; i < ((ListCheckAdapter)listview1.Adapter).List_Data.Count; i++)
                    {
                        if (((ListCheckAdapter)listview1.Adapter).List_Data[i].CheckedValue == true)
                        {
                            DataRow addRow = spareDataSet.Tables[0].NewRow();
                            addRow["单据号"] = ((ListCheckAdapter)listview1.Adapter).List_Data[i].CheckText;
                            // Every saved row gets type 指令单, whichever tab it came from.
                            addRow["单据类型"] = "指令单";
                            spareDataSet.Tables[0].Rows.Add(addRow);
                        }
                    }

                    for (int i = 0; i < ((ListCheckAdapter)listview2.Adapter).List_Data.Count; i++)
                    {
                        if (((ListCheckAdapter)listview2.Adapter).List_Data[i].CheckedValue == true)
                        {
                            DataRow addRow = spareDataSet.Tables[0].NewRow();
                            addRow["单据号"] = ((ListCheckAdapter)listview2.Adapter).List_Data[i].CheckText;
                            addRow["单据类型"] = "指令单";
                            spareDataSet.Tables[0].Rows.Add(addRow);
                        }
                    }

                    for (int i = 0; i < ((ListCheckAdapter)listview3.Adapter).List_Data.Count; i++)
                    {
                        if (((ListCheckAdapter)listview3.Adapter).List_Data[i].CheckedValue == true)
                        {
                            DataRow addRow = spareDataSet.Tables[0].NewRow();
                            addRow["单据号"] = ((ListCheckAdapter)listview3.Adapter).List_Data[i].CheckText;
                            addRow["单据类型"] = "指令单";
                            spareDataSet.Tables[0].Rows.Add(addRow);
                        }
                    }
                });
                dialog.Show();
                // Height is set after Show on the inflated view's LayoutParameters; the 550 value
                // goes through GetAndroid_Height, as the item height does.
                view.LayoutParameters.Height = FunctionSet.GetAndroid_Height(550);
            }
            catch { }
        }
    }
}
