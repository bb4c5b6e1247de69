/*
 * Shows a three-tab settings dialog where the user picks which bill entries appear in the left
 * menu, then saves the choice. The candidate entries come from the Menu, AddBill and Specific
 * tables of the shared CommonVariable.DataSet_XML_Message, each checked against
 * FunctionSet.Open_Bill. An entry starts checked when the activity's dataset_left first table
 * already has a row with the same LeftMenu value. On confirm, that table is rebuilt from the
 * checked entries and written as XML to Config/Left_File.dll under FunctionSet.GetSaveFolder().
 * Both datasets must already be loaded, because a missing Menu table or dataset_left table makes
 * the outer catch end the handler with no dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Android.Views;
using FentaRix;
using System.Linq;
using System.IO;
using Android.Content.Res;
using Java.IO;
using static FentaRix.Global_Variables;
namespace XH_Bill
{
    public partial class Bill_Activity:Activity
    {
        /// <summary>
        /// Any exception thrown while building the dialog is swallowed by the outer catch, so the
        /// user sees nothing rather than an error.
        /// </summary>
        protected void Left_Menu_Add(object sender, EventArgs e)
        {
            try
            {
                // This layout is only the root passed to Inflate with attachToRoot false, so view1
                // gets LinearLayout layout parameters without being attached; the height change at
                // the end relies on those parameters.
                Android.Widget.LinearLayout linearLayout = new Android.Widget.LinearLayout(this);
                View view1 = LayoutInflater.Inflate(Resource.Layout.Left_Menu_Add, linearLayout, false);
                var tabs = view1.FindViewById<TabHost>(Resource.Id.tabHost1);
                tabs.Setup();
                // The AddTab order fixes the tab indices 0, 1 and 2 that the title styling below
                // addresses, whatever the spec variable names say.
                var tabSpec1 = tabs.NewTabSpec("机上工业");
                tabSpec1.SetIndicator("机上工业");
                tabSpec1.SetContent(Resource.Id.Menu_Add_linearLayout_Tab1);
                tabs.AddTab(tabSpec1);
                var tabSpec3 = tabs.NewTabSpec("协会机构");
                tabSpec3.SetIndicator("协会机构");
                tabSpec3.SetContent(Resource.Id.Menu_Add_linearLayout_Tab2);
                tabs.AddTab(tabSpec3);
                var tabSpec2 = tabs.NewTabSpec("工作联系单");
                tabSpec2.SetIndicator("工作联系单");
                tabSpec2.SetContent(Resource.Id.Menu_Add_linearLayout_Tab3);
                tabs.AddTab(tabSpec2);

                ((TextView)tabs.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 15;
                ((TextView)tabs.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 15;
                ((TextView)tabs.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).TextSize = 15;
                ((TextView)tabs.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabs.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabs.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);

                ListView menu_Add_ListView1 = view1.FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
                ListView menu_Add_ListView2 = view1.FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
                ListView menu_Add_ListView3 = view1.FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);

                // Both values are read from the first Menu row as comma-separated entries. The
                // third '/'-separated part of each entry is a number, and -1 hides the entry.
                string Form_Info1 = CommonVariable.DataSet_XML_Message.Tables["Menu"].Rows[0]["JSGC"].ToString();
                string Form_Info2 = CommonVariable.DataSet_XML_Message.Tables["Menu"].Rows[0]["XHJG"].ToString();

                List<string> item1 = new List<string>();
                List<string> item1_Value = new List<string>();

                List<string> item2 = new List<string>();
                List<string> item2_Value = new List<string>();

                List<string> item3 = new List<string>();
                List<string> item3_id = new List<string>();


                // Example: an entry "abc_id/x/3" has M_Strings[2] = "3", so it is kept with key
                // "abc" and value "3". An entry with fewer than three parts, without "_id", or
                // with a non-numeric third part throws, and the outer catch then stops the whole
                // dialog.
                foreach (string i in Form_Info1.Split(','))
                {
                    string[] M_Strings = i.Split('/');
                    if (Convert.ToInt16(M_Strings[2].ToString()) != -1)
                    {
                        string i_key = i.Substring(0,i.IndexOf("_id"));
                        // A null row keeps the entry. A row whose column 4 is an empty string
                        // drops it.
                        DataRow bill_Row = FunctionSet.Open_Bill(i_key);
                        if (bill_Row != null)
                        {
                            if (bill_Row[4].ToString() == "")
                            {
                                continue;
                            }

                        }
                        // These two keys are always left out of the choices, whatever their
                        // number.
                        if (i_key == "sscq_s")
                        {
                            continue;
                        }
                        if (i_key == "bgs_m_bgs")
                        {
                            continue;
                        }
                        item1.Add(i_key);
                        item1_Value.Add(M_Strings[2].ToString());
                    }
                }
                // The same -1 check, Open_Bill check and key exclusions are applied to the XHJG
                // entries.
                foreach (string i in Form_Info2.Split(','))
                {
                    string[] M_Strings = i.Split('/');
                    if (Convert.ToInt16(M_Strings[2].ToString()) != -1)
                    {
                        string i_key = i.Substring(0, i.IndexOf("_id"));
                        DataRow bill_Row = FunctionSet.Open_Bill(i_key);
                        if (bill_Row != null)
                        {
                            if (bill_Row[4].ToString() == "")
                            {
                                continue;
                            }
                        }
                        if (i_key == "sscq_s")
                        {
                            continue;
                        }
                        if (i_key == "bgs_m_bgs")
                        {
                            continue;
                        }
                        item1.Add(i_key);
                        item1_Value.Add(M_Strings[2].ToString());
                    }
                }
                // This try stands alone, so a missing AddBill table (the indexer returns null) or
                // a bad row only ends this step, and the dialog still opens with the remaining
                // lists.
                try
                {
                    if (CommonVariable.DataSet_XML_Message.Tables["AddBill"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["AddBill"].Rows.Count; i++)
                        {
                            string i_key = CommonVariable.DataSet_XML_Message.Tables["AddBill"].Rows[i]["WJBM"].ToString();
                            DataRow bill_Row = FunctionSet.Open_Bill(i_key);
                            if (bill_Row != null)
                            {
                                if (bill_Row[4].ToString() == "")
                                {
                                    continue;
                                }
                            }
                            item2.Add(i_key);
                            // Each AddBill entry gets the same fixed tag string, which is later
                            // saved as its LeftID.
                            item2_Value.Add("工作联系单");
                        }
                    }
                }
                catch
                {

                }

                // Only rows whose IsOpen converts to true are used. A value that cannot convert,
                // such as DBNull, throws into the catch below, so rows after it are skipped and
                // rows before it are kept.
                try
                {
                    if (CommonVariable.DataSet_XML_Message.Tables["Specific"].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["Specific"].Rows.Count; i++)
                        {
                            if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["Specific"].Rows[i]["IsOpen"]))
                            {
                                string i_key = CommonVariable.DataSet_XML_Message.Tables["Specific"].Rows[i]["WJBM"].ToString();
                                DataRow bill_Row = FunctionSet.Open_Bill(i_key);
                                if (bill_Row != null)
                                {
                                    if (bill_Row[4].ToString() == "")
                                    {
                                        continue;
                                    }
                                }
                                // The key is added before the URL is examined, so the three known
                                // URLs each append a matching type label to item3_id, and any
                                // other URL removes the key again. This keeps item3 and item3_id
                                // the same length for the index-based loop below.
                                item3.Add(i_key);
                                string i_URL = CommonVariable.DataSet_XML_Message.Tables["Specific"].Rows[i]["URL"].ToString();
                                if (i_URL == "/BGDocument/BGTypeControl.aspx")//表格
                                {
                                    item3_id.Add("表格文件");
                                }
                                else if (i_URL == "/Forms/Default.aspx")//表单
                                {
                                    item3_id.Add("工作联系单");
                                }
                                else if (i_URL == "/BGDocument/BGTaskControl.aspx")//流程
                                {
                                    item3_id.Add("流程文件");
                                }
                                else
                                {
                                    item3.RemoveAt(item3.Count - 1);
                                }
                            }
                        }
                    }
                }
                catch
                {

                }

                // Each key becomes a ListCheckData with the paired value as its tag. Single quotes
                // are doubled for the DataTable.Select filter, so key "a'b" gives LeftMenu =
                // 'a''b'. A match in the saved menu table makes the item start checked.
                List<ListCheckData> item1_list = new List<ListCheckData>();
                for (int i = 0; i < item1.Count; i++)
                {
                    ListCheckData list_item = new ListCheckData();
                    list_item.CheckText = item1[i];
                    list_item.TagString = item1_Value[i];
                    if (dataset_left.Tables[0].Select("LeftMenu = '" + item1[i].Replace("'", "''") + "'").Length != 0)
                    {
                        list_item.CheckedValue = true;
                    }
                    else
                    {
                        list_item.CheckedValue = false;
                    }
                    item1_list.Add(list_item);
                }
                // The label size is 16 plus the user's CommonVariable.System_TextSize offset. Row
                // height comes from FunctionSet.GetAndroid_Height(70), and the same settings are
                // used for all three lists.
                menu_Add_ListView1.Adapter = new ListCheckAdapter(this, item1_list);
                ((ListCheckAdapter)menu_Add_ListView1.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                ((ListCheckAdapter)menu_Add_ListView1.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

                List<ListCheckData> item2_list = new List<ListCheckData>();
                for (int i = 0; i < item2.Count; i++)
                {
                    ListCheckData list_item = new ListCheckData();
                    list_item.CheckText = item2[i];
                    list_item.TagString = item2_Value[i];
                    if (dataset_left.Tables[0].Select("LeftMenu = '" + item2[i].Replace("'", "''") + "'").Length != 0)
                    {
                        list_item.CheckedValue = true;
                    }
                    else
                    {
                        list_item.CheckedValue = false;
                    }
                    item2_list.Add(list_item);
                }
                menu_Add_ListView2.Adapter = new ListCheckAdapter(this, item2_list);
                ((ListCheckAdapter)menu_Add_ListView2.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                ((ListCheckAdapter)menu_Add_ListView2.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);
                List<ListCheckData> item3_list = new List<ListCheckData>();
                for (int i = 0; i < item3.Count; i++)
                {
                    ListCheckData list_item = new ListCheckData();
                    list_item.CheckText = item3[i];
                    list_item.TagString = item3_id[i];
                    if (dataset_left.Tables[0].Select("LeftMenu = '" + item3[i].Replace("'", "''") + "'").Length != 0)
                    {
                        list_item.CheckedValue = true;
                    }
                    else
                    {
                        list_item.CheckedValue = false;
                    }
                    item3_list.Add(list_item);
                }
                menu_Add_ListView3.Adapter = new ListCheckAdapter(this, item3_list);
                ((ListCheckAdapter)menu_Add_ListView3.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
                ((ListCheckAdapter)menu_Add_ListView3.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);
                // The cancel button has an empty handler, so closing with it leaves dataset_left
                // and the saved file unchanged.
                User_Dialog customizeDialog = new User_Dialog(this, Resource.Style.MyDialog);
                customizeDialog.SetTitle("功能设置");
                customizeDialog.SetMessageView(view1);
                customizeDialog.SetButton1("取消", (dialog_Sender, dialog_Args) =>
                {
                });
                // This runs when the button is pressed, after Left_Menu_Add has already returned,
                // so the method's outer catch does not cover anything in this lambda.
                customizeDialog.SetButton2("确定", (dialog_Sender, dialog_Args) =>
                {
                    // The table is cleared, not merged, so any entry unchecked in the dialog, or
                    // no longer offered as a choice, disappears from the saved menu. Rows are
                    // re-added in tab order: first list, second list, then third.
                    dataset_left.Tables[0].Rows.Clear();

                    // The lambda reads CheckedValue from the same ListCheckData objects that were
                    // given to the adapters, so it saves whatever state those objects hold when
                    // the button is pressed.
                    for (int i = 0; i < item1_list.Count; i++)
                    {
                        if (item1_list[i].CheckedValue)
                        {
                            DataRow Left_Row = dataset_left.Tables[0].NewRow();
                            Left_Row["LeftMenu"] = item1_list[i].CheckText;
                            Left_Row["LeftID"] = item1_list[i].TagString;
                            // LeftType records the tab an entry came from, using the tab label as
                            // the value.
                            Left_Row["LeftType"] = "机上工业";
                            dataset_left.Tables[0].Rows.Add(Left_Row);
                        }
                    }
                    for (int i = 0; i < item2_list.Count; i++)
                    {
                        if (item2_list[i].CheckedValue)
                        {
                            DataRow Left_Row = dataset_left.Tables[0].NewRow();
                            Left_Row["LeftMenu"] = item2_list[i].CheckText;
                            Left_Row["LeftID"] = item2_list[i].TagString;
                            Left_Row["LeftType"] = "协会机构";
                            dataset_left.Tables[0].Rows.Add(Left_Row);
                        }
                    }
                    for (int i = 0; i < item3_list.Count; i++)
                    {
                        if (item3_list[i].CheckedValue)
                        {
                            DataRow Left_Row = dataset_left.Tables[0].NewRow();
                            Left_Row["LeftMenu"] = item3_list[i].CheckText;
                            Left_Row["LeftID"] = item3_list[i].TagString;
                            Left_Row["LeftType"] = "工作联系单";
                            dataset_left.Tables[0].Rows.Add(Left_Row);
                        }
                    }

                    // The old file is removed before writing. If the delete throws, only a toast
                    // is shown and WriteXml below is still attempted.
                    try
                    {
                        if (System.IO.File.Exists(FunctionSet.GetSaveFolder() + "/Config/Left_File.dll"))
                        {
                            System.IO.File.Delete(FunctionSet.GetSaveFolder() + "/Config/Left_File.dll");
                        }
                    }
                    catch
                    {
                        Toast.MakeText(this, "Error:删除文档出错", ToastLength.Short).Show();
                    }
                    // dataset_left is written as XML despite the .dll extension. This happens only
                    // after the delete attempt, even when that attempt failed.
                    dataset_left.WriteXml(FunctionSet.GetSaveFolder() + "/Config/Left_File.dll");
                });
                customizeDialog.Show();
                // The height is set after Show on the parameters that Inflate created from the
                // LinearLayout root, using the same GetAndroid_Height scaling as the list rows.
                view1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(550);
            }
            catch
            {

            }
        }
    }
}
